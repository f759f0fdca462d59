/*
 * Fills one opponent row of the arena panel from a TopData record and passes its two buttons on to
 * callbacks given by the owning panel. Init must run first, because it caches the child widgets by
 * path and wires the click listeners. UpdateItemUI must then store a record before either button
 * is pressed, since both handlers read topData.
 */
using UnityEngine;
using Client.Data;

namespace UI
{
    class ArenaPlayerItem : MonoBehaviour
    {
        //玩家名称
        private UILabel labelName;
        //玩家排名
        private UILabel labelPaiMing;
        //玩家战斗力
        private UILabel labelFp;
        //玩家等级
        private UILabel labelLavel;

        private UISprite spIcon;

        private UISprite spKuang;

        //点击的事件
        public OnClick OnClickEventHandle;
        public OnTipsClick OnClickTipsHandle;
        public delegate void OnClick(int id, int rankPos);
        public delegate void OnTipsClick(int id, int rankPos);
        /// <summary>
        /// Last record shown. Both click handlers send its Pid and Position, so a press reports
        /// whichever record UpdateItemUI stored most recently.
        /// </summary>
        private Net.Data.TopData topData;

        public void Init(GameObject go, OnClick click, OnTipsClick tipclick)
        {
            labelName = PanelTools.FindChild<UILabel>(go, "WanJiaMingZi");
            labelPaiMing = PanelTools.FindChild<UILabel>(go, "PaiMing");
            labelFp = PanelTools.FindChild<UILabel>(go, "ZhanDouLi");
            labelLavel = PanelTools.Find<UILabel>(go, "DengJi/DengJi");
            spIcon = PanelTools.Find<UISprite>(go, "TouXiangXinXi/TouXiang");
            spKuang = PanelTools.Find<UISprite>(go, "TouXiangXinXi/TouXiangKuang");
            UIEventListener.Get(PanelTools.FindChild(go, "TiaoZhan")).onClick = OnClickHandle;
            UIEventListener.Get(PanelTools.FindChild(go, "TouXiangXinXi")).onClick = OnClickTips;
            OnClickEventHandle = click;
            OnClickTipsHandle = tipclick;
        }

        public void UpdateItemUI(Net.Data.TopData mTopData)
        {
            topData = mTopData;

            spKuang.spriteName = Client.Data.UserData.me.GetFrameHead(topData.Frame);
            labelName.text = topData.Nick;
            // Position is zero-based, so Position 0 is shown as rank 1.
            labelPaiMing.text = (topData.Position + 1).ToString();
            labelFp.text = DataMgr.DataManager.getArenaData().GetFb(topData.Pid).ToString();
            labelLavel.text = topData.Level.ToString();
            spIcon.spriteName = Client.Data.UserData.me.GetHeadPort(topData.Head);
        }

        private void OnClickHandle(GameObject go)
        {
            OnClickEventHandle.Invoke(topData.Pid, topData.Position);
            // These writes happen after the callback has returned. They store the chosen opponent
            // record and the player's own current position in the arena data.
            DataMgr.DataManager.getArenaData().enemyData = topData;
            DataMgr.DataManager.getArenaData().laseData = Singleton<UserData>.me.player.Arena.TopData.Position;
        }

        private void OnClickTips(GameObject go)
        {
            OnClickTipsHandle.Invoke(topData.Pid, topData.Position);
        }
    }
}
