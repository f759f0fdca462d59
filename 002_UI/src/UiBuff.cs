/*
 * Floating text that appears at a world position, drifts upward for one second, then destroys its
 * own object.
 */
using UnityEngine;

public class UiBuff : MonoBehaviour
{
    private float CurretTime;
    private bool Init;
    void Start()
    {
        CurretTime = Time.time + 1f;
    }

    void Update()
    {
        if (CurretTime > Time.time)
        {
            transform.Translate(Time.deltaTime * Vector3.up / 3);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetValue(string s, Vector3 pos, Color color)
    {
        // Fills the child label and places the object once; SetPostion moves it only right after
        // SetValue, since it clears Init.
        UILabel label = GetComponentInChildren<UILabel>();
        label.text = s;
        label.color = color;
        Init = true;
        SetPostion(pos);
    }

    public void SetPostion(Vector3 pos)
    {
        if (Init)
        {
            Init = false;
            // Projects the world point through the main camera, back through the UI camera, and
            // sets z to 0.
            var LocalPostion = Camera.main.WorldToScreenPoint(pos);
            var Pos = UICamera.currentCamera.ScreenToWorldPoint(LocalPostion);
            Pos.z = 0;
            gameObject.transform.position = Pos;
        }
    }
}
