/*
 * Runs the battle defeat panel. Initimp finds the widgets and wires the Next, damage and four menu
 * buttons. onShow plays the defeat music, sets the damage button and the arena score block from
 * GameData.Ins.SceneTypeEnum, and, when no debug battle client exists, starts the fail guide on
 * the skill button. A menu button returns to the card panel on a matching tab. Next sends the
 * player back by scene type, then clears the scene type and the battle client's init flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace UI
{
    public class UIBattleFail : PanelBase
    {
        private const PanelID id = PanelID.BattleFailPanel;
        private GameObject btnNext;
        private GameObject mDamageBtn;

        /// <summary>
        /// Child names under "TuJing"; OnMenuClick maps a clicked name to its index here: 0 to 2
        /// open the growth tab, 3 opens the skill tab.
        /// </summary>
        private string[] menuNames = new string[] { "ZhaoMu", "ZhangBeiQiangHua", "ShengXing", "JiNengShengJi" };

        private GameObject skillBtn;

        GameObject numLab;

        GameObject jifen;

        UILabel typeLab;

        GameObject nojifen;

        public override string GetResPath()
        {
            return "UiBattleFail.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {

            nojifen = PanelTools.Find(Root, "NoJiFen");
            jifen = PanelTools.Find(Root, "GetJiFen");
            numLab = PanelTools.Find(Root, "GetJiFen/shuliang");
            typeLab = PanelTools.Find<UILabel>(Root, "GetJiFen/jifenleixing"); ;

            btnNext = PanelTools.Find(Root, "ButtonNext");

            mDamageBtn = PanelTools.Find(Root, "CountButton");

            UIEventListener.Get(mDamageBtn).onClick = OnDamagePaiHangBtnClick;

            for (int i = 0; i < menuNames.Length; i++)
            {
                UIEventListener.Get(PanelTools.Find(Root, "TuJing/" + menuNames[i])).onClick = OnMenuClick;
            }
            UIEventListener.Get(btnNext.gameObject).onClick = OnNextClick;
            // The fourth menu entry doubles as the target that the fail guide points at.
            skillBtn = PanelTools.Find(Root, "TuJing/" + menuNames[3]);

            // The panel starts hidden and is made visible later through the panel manager.
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            //判断播放音乐
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlelose", AudioManager.ChannelName.BgMusic);
            // The damage ranking button is hidden for the default, trial and training result types
            // and shown for all others.
            mDamageBtn.SetActive(IsSetActiveTrue(GameData.Ins.SceneTypeEnum));

            IsArena(GameData.Ins.SceneTypeEnum);
            // With a debug battle client present, the guide step below is skipped.
            if (BattleClient.BattleClientDebug.GetInstance() != null)
            {
                return;
            }
            // Finishing the guide runs the same path as tapping the skill menu button.
            Singleton<GuideManager>.me.StartBattleFail(skillBtn, Singleton<StringManager>.me.GetById((int)StringIndex.Name701), delegate
                {
                    OnMenuClick(skillBtn);
                }
            );
        }

        /// <summary>
        /// Hides both score blocks outside the arena; in the arena it shows the score block first,
        /// and UpdateUi may swap in the no-score block.
        /// </summary>
        private bool IsArena(EnumType.SceneTypeEnum battleType)
        {
            if (battleType == EnumType.SceneTypeEnum.Battle_Result_To_Arena)
            {
                nojifen.SetActive(false);
                jifen.SetActive(true);
                UpdateUi();
                return true;
            }
            else
            {
                nojifen.SetActive(false);
                jifen.SetActive(false);
                return false;
            }
        }

        private void UpdateUi()
        {
            // Each arena score message in the battle's reward data is parsed as UpStar and
            // applied; with several such messages, the last one decides what is shown.
            List<Net.MsgData> rewardNetData = BattleClient.BattleManageController.Instance.GetRewardNetData();
            for (int i = 0; i < rewardNetData.Count; i++)
            {
                if (rewardNetData[i].MsgId == Convert.ToInt32(Net.MsgId.ACK_ARENA_FIGHT_SCORE))
                {
                    Net.Data.UpStar data = Net.MsgJson.JsonDeserializeObject<Net.Data.UpStar>(rewardNetData[i].Data);
                    // Id 0 means no score and swaps the blocks; ids 1 to 3 pick the score type
                    // text; other ids leave the text unchanged.
                    switch (data.Id)
                    {
                        case 0:
                            jifen.SetActive(false);
                            nojifen.SetActive(true);
                            break;
                        case 1:
                            typeLab.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name923);
                            break;
                        case 2:
                            typeLab.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name924);
                            break;
                        case 3:
                            typeLab.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name925);
                            break;
                    }
                    // NumberRolling is added once and reused each time the panel is shown again.
                    if (numLab.GetComponent<NumberRolling>() == null)
                    {
                        numLab.AddComponent<NumberRolling>();
                    }
                    numLab.GetComponent<NumberRolling>().ItweenValueTo(numLab, data.Value, 0, 1.5f);
                }

            }
        }

        /// <summary>
        /// Passing true detaches the Next handler and false reattaches it, so other code can block
        /// Next for a while.
        /// </summary>
        public void BtnClcik(bool boolen)
        {
            if (boolen)
            {
                UIEventListener.Get(btnNext).onClick = null;
            }
            else
            {
                UIEventListener.Get(btnNext).onClick = OnNextClick;
            }
        }

        bool IsSetActiveTrue(EnumType.SceneTypeEnum battleType)
        {
            if (battleType == EnumType.SceneTypeEnum.Battle_Result_To_Default ||
                battleType == EnumType.SceneTypeEnum.Battle_Result_To_Trial ||
                battleType == EnumType.SceneTypeEnum.Battle_Result_To_Trian)
                return false;
            else
                return true;
        }

        void OnDamagePaiHangBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel);
        }

        private void OnMenuClick(GameObject go)
        {
            // The gain data's type is reset before the panel leaves the battle.
            DataMgr.DataManager.getGainData().ResetType();

            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/main", AudioManager.ChannelName.BgMusic, true);

            //提前做一些切换准备
            int index = 0;
            for (int i = 0; i < menuNames.Length; i++)
            {
                if (go.name == menuNames[i])
                {
                    index = i;
                    break;
                }
            }
            // Time scale goes back to 1 and all panels are hidden before the scene switch below.
            Time.timeScale = 1f;
            PanelManage.me.HideAll();
            Game.Ins.BackJumpInitNull();

            switch (index)
            {
                case 0:
                case 1:
                case 2:
                    Singleton<Client.Data.UiCardData>.me.SetTab(Client.Data.UiCardData.Tab.GrowUpArea);
                    break;
                case 3:
                    Singleton<Client.Data.UiCardData>.me.SetTab(Client.Data.UiCardData.Tab.SkillArea);
                    break;
            }

            //记录原因
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Crusade)
            {
                Client.Data.UiCardData.me.isFromExpedFail = true;
            }
            // For the tower, its state index goes back to 0 and one entry is dropped from the back
            // stack.
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_ThousandLayersTower)//千层塔
            {
                DataMgr.DataManager.getQCTdata().stateIndex = 0;
                PanelManage.me.BackPrevPanelDel(1);
            }

            // Every menu choice ends here: the scene is cleared to the default scene and the card
            // panel opens.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.CardPanel, GameData.DefSceneName);
        }

        void OnNextClick(GameObject go)
        {
            // Time scale is reset before any routing, since every branch leaves the battle.
            Time.timeScale = 1f;
            SetBattleState();

        }
        /// <summary>
        /// Routes by result type. Trial, god beast, training and unknown types drop one back-stack
        /// entry and close. The expedition hands off to ExpedBeforeBattle. Arena and sea routes
        /// load their scene. Replays load the default scene, then open their record panel after the
        /// close.
        /// </summary>
        public void SetBattleState()
        {
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Trial)//经验副本
            {
                PanelManage.me.BackPrevPanelDel(1);
                this.OnCloseBtnClick(null);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_GodAnimal)//神兽征收
            {
                PanelManage.me.BackPrevPanelDel(1);
                this.OnCloseBtnClick(null);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Trian)//训练场
            {
                PanelManage.me.BackPrevPanelDel(1);
                this.OnCloseBtnClick(null);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Crusade) //远征
            {
                SetVisible(false);
                Game.Ins.BackJumpInitNull();
                Singleton<ExpedBeforeBattle>.me.ToFailHandle();
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Arena)//斗技场
            {
                // The refresh flag is set before the scene switch, so arena data is refreshed once
                // the default scene is back.
                GameData.Ins.m_isRefreshArenaTimes = true;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName);
                this.OnCloseBtnClick(null);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayLand)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.SeaWaySceneName);
                this.OnCloseBtnClick(null);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayShip)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.SeaWaySceneName);
                this.OnCloseBtnClick(null);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_ArenaReplay)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName);
                this.OnCloseBtnClick(null);
                // The record panel opens after the scene-clearing switch and the close, so those
                // earlier steps do not hide it.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRecordPanel);
            }
            else if (GameData.Ins.SceneTypeEnum == (EnumType.SceneTypeEnum.Battle_Result_To_SeaWayMainReplay))
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName);
                this.OnCloseBtnClick(null);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLog);
            }
            else
            {
                PanelManage.me.BackPrevPanelDel(1);
                this.OnCloseBtnClick(null);
            }

            // Runs after every branch, so the next battle result must set its scene type again.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.NULL;
            BattleClient.BattleClient.me.hasInit = false;
        }

    }
}
