/*
 * Shows the describy object once a press has been held for 0.8 seconds, and hides it on release.
 */
using UnityEngine;

public class CardSkillItem : MonoBehaviour
{
    public GameObject describy;
    private float currtTime;
    private bool Desstar;

    public UILabel skilldes;

    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            this.Desstar = true;
            // Update compares Time.time with this deadline while Desstar stays true.
            this.currtTime = Time.time + 0.8f;
        }
        else
        {
            this.describy.SetActive(false);
            this.Desstar = false;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if ((Time.time > this.currtTime) && this.Desstar)
        {
            this.describy.SetActive(true);
        }
    }
}
