/*
 * Animates one digit of a rolling counter with two stacked sprites. numOne shows the current digit
 * and numTwo shows the next one, with wrap-around after 9. While isPlay is set, Update slides the
 * object down by speed units each frame. When it passes -heigh, it snaps back to its starting
 * position and both digits advance by one, which looks like a continuous roll. ResState stops on a
 * given digit by resetting the position and setting both sprites.
 */
using UnityEngine;

public class UiCfRollDiamondItem : MonoBehaviour
{
    /// <summary>
    /// Index i holds the sprite for digit i, so there are ten entries, for 0 through 9.
    /// </summary>
    string[] iconName = new string[] { "XiMeiFuLi/0", "XiMeiFuLi/1", "XiMeiFuLi/2", "XiMeiFuLi/3", "XiMeiFuLi/4", "XiMeiFuLi/5", "XiMeiFuLi/6", "XiMeiFuLi/7", "XiMeiFuLi/8", "XiMeiFuLi/9" };
    public UISprite numOne;
    public UISprite numTwo;
    /// <summary>
    /// Distance moved per frame in local units, so the roll speed depends on the frame rate.
    /// </summary>
    public int speed = 15;
    float heigh;
    public bool isPlay;
    int index;
    Vector3 resPos;
    void Start()
    {

        numOne.spriteName = iconName[index];
        numTwo.spriteName = iconName[index + 1];

        // heigh is the vertical gap between the two sprites, and the move loop uses it as its
        // reset threshold.
        heigh = numTwo.transform.localPosition.y - numOne.transform.localPosition.y;
        // Start records the local position that every reset returns to.
        resPos = gameObject.transform.localPosition;

    }

    void Move()
    {
        gameObject.transform.localPosition = gameObject.transform.localPosition - new Vector3(0f, speed, 0f);
        CheckOutRange();
    }

    void CheckOutRange()
    {

        if (gameObject.transform.localPosition.y <= -heigh)
        {
            gameObject.transform.localPosition = resPos;
            index++;
            // Wraps the digit from 9 back to 0; for example, index 9 becomes 0 and numTwo then
            // shows 1.
            index = index == 10 ? 0 : index;
            numOne.spriteName = iconName[index];
            int next = index + 1;
            next = next == 10 ? 0 : next;

            numTwo.spriteName = iconName[next];
        }

    }


    void Update()
    {
        if (isPlay )
        {
           Move();
        }
    }

    /// <summary>
    /// num must be between 0 and 9, because it indexes iconName directly; the following digit
    /// wraps, so num 9 puts 0 in numTwo.
    /// </summary>
    public void ResState(int num)
    {
        gameObject.transform.localPosition = resPos;
        index = num;
        numOne.spriteName = iconName[index];
        int next = index + 1;
        next = next == 10 ? 0 : next;
        numTwo.spriteName = iconName[next];

    }
}
