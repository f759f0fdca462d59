/*
 * End-of-tween callbacks for UI effects. Each callback updates the battle panel's box or coin
 * counter through BattleDropManager, then returns the object to the pool under the UI effect path.
 */
using UnityEngine;

namespace BattleClient
{
    public class TweenOverDestroy : MonoBehaviour
    {
        /// <summary>
        /// The amount TweenOverUpdateCoinCount adds to the panel's coin counter.
        /// </summary>
        public int coinCount=0;  //当前金币数量

        public void TweenOverMoveBoxUI()   //战斗宝箱
        {
            BattleDropManager.GetInstance().AddBoxCount();  //添加宝箱数量
            DestroyRes();
        }

        public void TweenOverUpdateCoinCount()  //战斗金币
        {
            BattleDropManager.GetInstance().AddCoinCount(coinCount);  //金币数量增加
            DestroyRes();
        }

        public void DestroyRes()  //销毁资源
        {
            ObjectsPoolMgr.me.ProcessEffectObjectDead(this.gameObject, "UIPrefab/Effect/UI_Effect/", false);  
        }
    }
}
