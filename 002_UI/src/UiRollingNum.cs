/*
 * Counts a UILabel up from 0 toward 2000 in steps of 13 per frame, writing 2000 once the next step
 * would reach it.
 */
using UnityEngine;

//战力数字的滚动类
public class UiRollingNum : MonoBehaviour
{
    UILabel target;
    int currentNumber = 0;
    int targetNumber = 2000;
    int addnumber = 13;
    bool isover= false;
    //是否滚动结束
    bool isrollingOver;
    void Start()
    {
        target = this.gameObject.GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isover)
        {
            if (currentNumber < targetNumber)
            {
                target.text = currentNumber.ToString();
                currentNumber += addnumber;
            }
            // Example: at 1976 the label shows 1976 and the counter becomes 1989. Since 1989 + 13
            // ≥ 2000, the text is overwritten with 2000 in that same frame.
            if (currentNumber + addnumber >= targetNumber)
            {
                target.text = targetNumber.ToString();
            }
        }
    }


}
