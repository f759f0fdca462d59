/*
 * Panel that lists the player's arena battle log and replays a chosen entry. onShow raises the
 * scroll view's depth and rebuilds the list from the arena data's log, one row per entry made from
 * the record prefab. A row click goes to OnClickHandle, which hides every panel and starts an
 * arena replay. When the replay ends, BattleReplayOver picks the panel to show next.
 */
using UnityEngine;
using DataMgr;
using System.Collections.Generic;
using Common;
using Deploy;
using BattleClient;
using Client;

namespace UI
{
    public class UIArenaRecord : PanelBase
    {
        const PanelID id = PanelID.ArenaRecordPanel;
        GameObject mGridParent;
        GameObject mRecordItem;
        GameObject mNumberItem;
        UILabel mRankLabel;
        UILabel mPowerLabel;
        UILabel mRivalTimesLabel;
        List<GameObject> mGameObjectList;
        UIScrollView mScrollView;

        public override string GetResPath()
        {
            return "UiArenaRecord.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaRecordPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs[1] is the row template and prefabs[2] the digit template; index 0 is not
            // used here.
            mRecordItem = prefabs[1];
            mNumberItem = prefabs[2];
            mGameObjectList = new List<GameObject>();
            mGridParent= PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            mScrollView= PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount += 1;

			Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView.gameObject);
			UpdateGridList();
        }

        public void UpdateGridList()
        {
            // Rows from the previous show are destroyed first, so repeated shows don't stack
            // duplicate rows.
            PanelTools.DestroyGameObject(mGameObjectList);
            mGameObjectList.Clear();
            if(DataManager.getArenaData().mArenaLog.Logs != null)
            {
                // Rows are placed by hand 100 units apart going down; the third entry (i = 2) sits
                // at y = -200.
                for (int i = 0; i < DataManager.getArenaData().mArenaLog.Logs.Count; i++)
                {
                    GameObject go = PanelTools.AddChild(mGridParent, mRecordItem);
                    mGameObjectList.Add(go);
                    go.transform.localPosition = new Vector3(0, -i * 100, 0);
                    ArenaLogItem item = new ArenaLogItem(go, OnClickHandle, DataManager.getArenaData().mArenaLog.Logs[i], mNumberItem);
                }
            }
            // The scroll view is reset after the rebuild so the list starts at its top.
            mScrollView.ResetPosition();
        }
        private void OnClickHandle(PVPServerBattleData pvpData)
		{
			PanelManage.me.HideAll();
			BattleStartData data = new BattleStartData ();
			data.replay = true;
			data.battleType = BattleInterface.BattleType.BattleType_Arena;
			data.pvpData = pvpData;
			// The replay flag and arena battle type are set, and the pvp data's BattleType is
			// forced to 2 before the battle starts.
			data.pvpData.BattleType = 2;

			BattleManageController.Instance.StartBattle(data,BattleReplayOver);
		}

        private void BattleReplayOver(BattleResultData battleResult)
        {
            // This is set before any branch, so every replay end, skip included, records the
            // arena-replay return scene.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_ArenaReplay;
			if (battleResult.battleResultType == BattleResultType.BattleBreak)
			{
				// A broken-off replay closes this panel and then switches back to the record
				// panel.
				OnCloseBtnClick(null);
				Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRecordPanel, null, true);
			}
			else if (battleResult.battleResultType == BattleResultType.BattleSkip)
			{
			}
			else if (battleResult.battleResultType == BattleResultType.BattleSucceed)
			{
                // A won replay goes to the arena win panel; any result not matched above goes to
                // the battle fail panel.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaWinPanel, null, true);
			}
			else
			{
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
			}
        }

    }
}
