/*
 * Flies a dropped-item icon in two stages. BeginItemTween plays the scale tween and moves the icon
 * to endPos. BeginNextAnimation then moves it in world space from where it is to targetTrs.
 * MoveOver destroys the icon and raises the box counter. BeginItemTween must run first, because it
 * finds both position tweens.
 */
using UnityEngine;

namespace BattleClient
{
    public class UIDropItem : MonoBehaviour
    {
        private TweenPosition firstTwn;      //动画
        private TweenPosition secondTwn;
        public TweenScale scaleTwn;
        [HideInInspector]
        public Vector3 targetTrs;

        public void BeginItemTween(Vector3 endPos)   //开始动画
        {
            TweenPosition[] twnList = this.GetComponents<TweenPosition>();  //位置动画
            for (int i = 0; i < twnList.Length; i++)
            {
                // Group 0 is the first stage; any other group is the second. If several tweens
                // share a role, the last one found wins.
                if (twnList[i].tweenGroup == 0)
                    firstTwn = twnList[i];
                else
                    secondTwn = twnList[i];
            }
            // The first stage starts from the icon's current position.
            firstTwn.SetStartToCurrentValue();
            firstTwn.to = endPos;
            scaleTwn.PlayForward();
            firstTwn.PlayForward();
        }

        public void BeginNextAnimation()
        {
            secondTwn.from = this.transform.position;
            secondTwn.to = targetTrs;
            // targetTrs is a world position, so the second stage is played in world space.
            secondTwn.worldSpace = true;
            secondTwn.PlayForward();
        }

        public void MoveOver()
        {
            // Unity defers Destroy to the end of the frame, so the counter update below still
            // runs.
            Destroy(this.gameObject);
            BattleDropManager.GetInstance().AddBoxCount();
        }
    }

}
