using System.Collections.Generic;
using Client.Data;
using Net;
using Net.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild treasure: how far the guild has dug (Labour.Treasure.Progress, 100 when found)
    /// and the digs the player has left today (3 plus the bought ones, less the ones used). Dig
    /// shows the magnifier while the request runs; the reply (or an error, through
    /// SetFangdaJingFalse) takes it away again.
    /// </summary>
    public class UiLabourTreasure : PanelBase
    {
        const PanelID id = PanelID.LabourTreasurePanel;

        /// <summary>
        /// Digs every member has each day before buying more.
        /// </summary>
        const int DAILY_DIGS = 3;

        UILabel mProgressLabel;
        UILabel mTimesLabel;
        GameObject mFangdaJing;

        public override string GetResPath()
        {
            return "UiLabourTreasure.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourTreasurePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            mProgressLabel = PanelTools.Find<UILabel>(Root, "JinDu/Label");
            mTimesLabel = PanelTools.Find<UILabel>(Root, "CiShu/Label");
            mFangdaJing = PanelTools.Find(Root, "FangDaJing");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonDig")).onClick = OnDigClick;
        }

        protected override void onShow()
        {
            base.onShow();
            SetFangdaJingFalse();
            UpdateUi();
        }

        void UpdateUi()
        {
            Labour labour = UserData.me.player.Labour;
            mProgressLabel.text = (labour.Treasure != null ? labour.Treasure.Progress : 0) + "%";
            mTimesLabel.text = (DAILY_DIGS + labour.DailyDigBuyTimes - labour.DailyDigTimes).ToString();
        }

        /// <summary>
        /// Takes the magnifier away, e.g. when the server refused a dig.
        /// </summary>
        public void SetFangdaJingFalse()
        {
            if (mFangdaJing != null)
            {
                mFangdaJing.SetActive(false);
            }
        }

        void OnDigClick(GameObject go)
        {
            mFangdaJing.SetActive(true);
            HttpMgr.me.SendMsg("labour/dig", OnDigHandle);
        }

        void OnDigHandle(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == Net.Convert.MsgId2Int(MsgId.ACK_LABOUR_TREASURE))
                {
                    NetLabourTreasure msg = MsgJson.JsonDeserializeObject<NetLabourTreasure>(listData[i].Data);
                    UserData.me.player.Labour.Treasure = msg.Treasure;
                }
            }
            SetFangdaJingFalse();
            if (IsVisible())
            {
                UpdateUi();
            }
        }
    }
}
