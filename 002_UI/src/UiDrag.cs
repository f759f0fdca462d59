/*
 * Each frame, keeps this object's local x between -960 and 960; when x reaches either bound, the
 * whole local position is reset to that bound with y and z set to zero.
 */
using UnityEngine;

public class UiDrag : MonoBehaviour
{
    public UiDrag()
    {}

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.transform.localPosition.x >= 960f)
        {
            gameObject.transform.localPosition = new Vector3(960f, 0f, 0f);
        }
        if(gameObject.transform.localPosition.x <= -960f)
        {
            gameObject.transform.localPosition = new Vector3(-960f, 0f, 0f);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        
    }
}
