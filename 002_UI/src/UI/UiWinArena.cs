/*
 * Shows the arena victory panel: on display it switches the background music to the win track,
 * reads the score reward from the battle's buffered network messages and fills both player summary
 * rows. Initimp looks up the panel widgets once, and onShow calls UpdateUi on each display. The
 * Next button first routes the player by GameData.Ins.SceneTypeEnum, either back to the arena
 * record list for a replay or to the default scene with the arena refresh flag raised, and then
 * releases the panel.
 */
using DataMgr;
using Net;
using Net.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 竞技场-胜利
    /// </summary>
    public class UiWinArena : PanelBase
    {
        private const PanelID id = PanelID.ArenaWinPanel;
        private GameObject mAtrribute;
        private GameObject numLab;
        private GameObject jifen;
        private GameObject nojifen;
        private UILabel typeLab;
        private UpDownItem mine;
        private UpDownItem enemy;

        public UiWinArena()
        {
        }

        public override string GetResPath()
        {
            return "UiArenaWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaWinPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // The scored and no-score groups share one spot, and UpdateUi decides which of them
            // stays active.
            this.nojifen = PanelTools.Find(this.Root, "NoJiFen");
            this.jifen = PanelTools.Find(this.Root, "GetJiFen");
            this.numLab = PanelTools.Find(this.Root, "GetJiFen/shuliang");
            this.typeLab = PanelTools.Find<UILabel>(this.Root, "GetJiFen/jifenleixing");
            // CountButton opens the battle statistics panel on top of this one without closing it.
            UIEventListener.Get(PanelTools.Find(this.Root, "CountButton")).onClick = new UIEventListener.VoidDelegate(this.OnDamagePaiHangBtnClick);
            this.mAtrribute = PanelTools.Find(this.Root, "Atrribute");
            this.mAtrribute.SetActive(false);
            UIEventListener.Get(PanelTools.FindChild(this.Root, "ButtonNext")).onClick = new UIEventListener.VoidDelegate(this.ButtonClick);
            // The panel stays hidden until the panel manager shows it, which triggers onShow.
            this.SetVisible(false);
            // "Up" is filled as the local side and "Down" as the opponent, by the flag UpdateUi
            // passes to each row.
            this.mine = new UpDownItem(PanelTools.Find(this.Root, "Up"));
            this.enemy = new UpDownItem(PanelTools.Find(this.Root, "Down"));
        }

        private void OnDamagePaiHangBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            //-----设置音乐-----
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlewin", AudioManager.ChannelName.BgMusic, false, false);
            this.UpdateUi();
        }

        private void UpdateUi()
        {
            // The scored view is the default, and only a score message with Id 0 flips to the
            // no-score view. With no score message at all, the scored view stays and its caption
            // is left untouched.
            this.nojifen.SetActive(false);
            this.jifen.SetActive(true);
            List<MsgData> data = BattleClient.BattleManageController.Instance.GetRewardNetData();
            for (int i = 0; i < data.Count; i++)
            {
                // Every buffered message is scanned, so each score message found is applied in
                // turn.
                if (data[i].MsgId == Convert.ToInt32(MsgId.ACK_ARENA_FIGHT_SCORE))
                {
                    UpStar scoreData = MsgJson.JsonDeserializeObject<UpStar>(data[i].Data);
                    // Id 0 means no score group, and 1 to 3 pick one of three score-type captions
                    // from the string table. Any other Id leaves the caption as it was.
                    switch (scoreData.Id)
                    {
                        case 0:
                            this.jifen.SetActive(false);
                            this.nojifen.SetActive(true);
                            break;
                        case 1:
                            this.typeLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name923);
                            break;
                        case 2:
                            this.typeLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name924);
                            break;
                        case 3:
                            this.typeLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name925);
                            break;
                    }
                    // This step runs for every Id, including 0, so the amount label is driven to
                    // the score value even while its group is hidden.
                    this.numLab.AddComponent<NumberRolling>();
                    this.numLab.GetComponent<NumberRolling>().ItweenValueTo(this.numLab, scoreData.Value, 0, 1);
                }
            }
            this.mine.UpdateUi(true);
            this.enemy.UpdateUi(false);
        }

        private void ButtonClick(GameObject go)
        {
            this.ButtonNextClick();
            PanelManage.ReleaseSingle(PanelID.ArenaWinPanel, this.Root);
        }

        public void ButtonNextClick()
        {
            // The replay branch returns early, so SceneTypeEnum and battleIsSuccess keep their
            // values on this path.
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_ArenaReplay)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName, true);
                //关闭胜利界面
                base.OnCloseBtnClick(null);
                //跳转回放
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRecordPanel, null, true);
                return;
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Arena)
            {
                // The refresh flag is raised before leaving, so it is already set when the default
                // scene loads.
                GameData.Ins.m_isRefreshArenaTimes = true;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName, true);

                //关闭胜利界面
                base.OnCloseBtnClick(null);
            }

            // Any other scene type reaches only this reset, with no scene switch.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.NULL;
            GameData.Ins.battleIsSuccess = true;

        }
    }
}
