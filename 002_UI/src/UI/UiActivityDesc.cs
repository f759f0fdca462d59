/*
 * Shows the four difficulty stages of the trial entry stored in the activity data's mFirstIndex,
 * with ids 60000 + 1000 * (mFirstIndex + 1) + stage, and the attempts left. Unlocked stages open
 * the instance description screen, and locked ones show a level tip. The UICamera event type is
 * set to UI_2D while this panel is in use and to UI_3D while a tip is up or when leaving.
 * onTipsBack, subscribed to the tip-close message, sets it back to UI_2D.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleClient;
using Client.Data;
using DataMgr;
using SLG;

namespace UI{
    public class UiActivityDesc : PanelBase
    {
        /// <summary>
        /// 活动试炼
        /// </summary>
        private const PanelID id= PanelID.ActivityDescPanel;

        private UILabel mTimes;

        /// <summary>
        /// Background sprite per stage, with index 0 to 3 for stages 1 to 4.
        /// </summary>
        private string[] mBgSpriteName;
        /// <summary>
        /// Attempts left for the entry; a value of 0 blocks stage selection.
        /// </summary>
        private int mReftimes;
        public override string GetResPath()
        {
            return "UiActivityInstanceDesc.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ActivityDescPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mBgSpriteName = new string[4] { "Difficulty/Difficulty_0004", "Difficulty/Difficulty_0003", "Difficulty/Difficulty_0002", "Difficulty/Difficulty_0001" };
            mTimes = PanelTools.Find<UILabel>(Root, "times/WenZi");
            UIEventListener.Get(PanelTools.Find(Root, "Bg/AnchorTopLeft/ButtonBack")).onClick =OnBack;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // The attempt count reads the first instance of the selected entry for both the limit and the used count.
            int refId = 60000 + 1000 * (DataManager.getActivityData().mFirstIndex + 1) + 1;
            // For example, mFirstIndex 0 reads instance 61001, and 3 daily minus 1 used leaves 2.
            mReftimes = Singleton<Table<InstanceData>>.me.GetById(refId).DailyTimes - Singleton<UserData>.me.GetRelationRefTimes(refId);
            mTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name61) + mReftimes;
            UICamera.current.eventType = UICamera.EventType.UI_2D;
            for (int i = 1; i <= 4; i++)
            {
                GameObject obj = PanelTools.FindChild(Root, "NanDu" + i);
                UISprite Bg = PanelTools.FindChild(obj, "Bg").GetComponent<UISprite>();
                // For example, mFirstIndex 1 and stage 4 give 62004.
                int id = 60000 + 1000 * (DataManager.getActivityData().mFirstIndex + 1) + i;
                InstanceData data = Singleton<Table<InstanceData>>.me.GetById(id);
                UILabel DengJi = PanelTools.Find<UILabel>(obj, "NanDuXinXi/KaiQiDengJi");
                DengJi.text = data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name62);
                // Locked and unlocked stages use the same sprite; only the atlas differs.
                if (Singleton<UserData>.me.player.TeamLevel >= data.NeedLevel)
                {
                    Bg.atlas = Game.Ins.atlasTrial;
                    Bg.spriteName = mBgSpriteName[i - 1];
                    UIEventListener.Get(obj).onClick=OnSelectPassHandle;
                }
                else
                {
                    Bg.atlas = Game.Ins.atlasTrialGrey;
                    Bg.spriteName = mBgSpriteName[i - 1];
                    // Removing the select handler makes sure a stage that was open on an earlier
                    // show now only shows the tip.
                    UIEventListener.Get(obj).onClick -= OnSelectPassHandle;
                    UIEventListener.Get(obj).onClick = onShowTip;
                }
            }
        }

        private void onShowTip(GameObject go)
        {
            int id = 60000 + 1000 * (DataManager.getActivityData().mFirstIndex + 1) + int.Parse(go.name.Substring(5, 1));
            InstanceData data = Singleton<Table<InstanceData>>.me.GetById(id);

            UICamera.current.eventType = UICamera.EventType.UI_3D;
            string NeedStr = Singleton<StringManager>.me.GetById(StringIndex.Name63) + data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name64);
            GameData.Ins.ShowTips(NeedStr, 2);
            // When the tip closes, onTipsBack restores UI_2D.
            GlobalEventSet.SubscribeEvent(eEventType.PormoptCloseMsg, onTipsBack,-1);
        }


        private void OnSelectPassHandle(GameObject go)
        {
            // With no attempts left, the panel shows a tip and waits for it to close, as onShowTip
            // does.
            if (mReftimes == 0)
            {
                UICamera.current.eventType = UICamera.EventType.UI_3D;
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name65), 2);
                GlobalEventSet.SubscribeEvent(eEventType.PormoptCloseMsg, onTipsBack, -1);
                return;
            }
            UICamera.current.eventType = UICamera.EventType.UI_3D;
            // The stage digit is character 5 of "NanDuN", and it is stored before the id on the
            // next line, which is built from it.
            DataManager.getActivityData().mSecondIndex = int.Parse(go.name.Substring(5, 1));
            DataManager.getInstaceDescData().curretInstanceId = 60000 + 1000 * (DataManager.getActivityData().mFirstIndex + 1) + DataManager.getActivityData().mSecondIndex;
            DataManager.getInstaceDescData().UpdateInstanceData();
            SetVisible(false);
            DataManager.getGridData().m_gridType = GridType.TrialGrid;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceDescPanel, null);
        }

        private void OnBack(GameObject go)
        {
            UICamera.current.eventType = UICamera.EventType.UI_3D;
            // Drops any pending tip-close subscription, so onTipsBack cannot switch the camera
            // back to UI_2D after leaving.
            GlobalEventSet.me.removeEvent(eEventType.PormoptCloseMsg);
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityPanel, null);
        }

        private bool onTipsBack(EventArgs args)
        {
            GlobalEventSet.me.removeEvent(eEventType.PormoptCloseMsg);
            UICamera.current.eventType = UICamera.EventType.UI_2D;
            return true;
        }

    }
}
