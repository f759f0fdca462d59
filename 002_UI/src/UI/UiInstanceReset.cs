using System.Collections.Generic;
using UnityEngine;

using Net;
using Client.Data;

namespace UI
{
    /// <summary>
    /// Resets an elite stage's tries for the day, opened from the stage's screen when none are
    /// left: it shows the tries left, the reset button asks the server (the reply's stage count
    /// goes into the player's daily times) and the stage's screen shows its tries again.
    /// </summary>
    public class UiInstanceReset : PanelBase
    {
        const PanelID id = PanelID.InstanceResetPanel;

        UILabel mTimesLabel;

        public override string GetResPath()
        {
            return "UiInstanceReset.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.InstanceResetPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            mTimesLabel = PanelTools.Find<UILabel>(Root, "CiShu");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonReset")).onClick = OnResetClick;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mTimesLabel.text = (3 - Singleton<UserData>.me.GetRelationRefTimes(GameData.Ins.currentInsanceId)) + "/" + 3;
        }

        void OnResetClick(GameObject go)
        {
            HttpMgr.me.SendMsg("instance/reset", OnResetBack, false, UrlParam.GenParams("id", GameData.Ins.currentInsanceId));
        }

        void OnResetBack(List<MsgData> listData)
        {
            MsgData data = Singleton<Net.Data.Tools>.me.GetSingleData(Net.Convert.MsgId2Int(MsgId.ACK_HIGH_INSTANCE_REFTIMES), listData);
            if (data != null)
            {
                Net.Data.InstanceReset reset = MsgJson.JsonDeserializeObject<Net.Data.InstanceReset>(data.Data);
                Singleton<UserData>.me.player.Instance.DailyInstanceTimes[reset.RefId] = (byte)reset.Value;
            }
            SetVisible(false);
            PanelManage.me.GetPanel<UiInstanceDesc>(PanelID.InstanceDescPanel).UpdateReset();
        }
    }
}
