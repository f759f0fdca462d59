/*
 * Main expedition panel that shows score, stage progress, remaining daily attempts and the current
 * mode. It links to the rules panel, the expedition shop and a restart flow. Each onShow
 * recomputes every label through UpdateUI and opens the enemy list panel while stages remain.
 * Restart asks for confirmation through a common tip and waits for its close event. It then either
 * goes to mode selection or resets the run in the current mode.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    public class UIExpedMain : PanelBase
    {
        private const PanelID id = PanelID.ExpedPanel;

        UILabel lTimeCount;//剩余次数
        UILabel lScore;//远征积分
        UILabel lProgress;//进度
        UILabel ldisplayMode;

        /// <summary>
        /// Daily attempt allowance: base extra times plus the VIP bonus, recomputed in UpdateUI.
        /// </summary>
        int DaiytTime;

        public UIExpedMain()
        {
        }

        public override string GetResPath()
        {
            return "UiCursadeMain2.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<UnityEngine.GameObject> prefabs)
        {
            lTimeCount = PanelTools.Find<UILabel>(Root, "AnNiuQu/ShenYuCiShu");
            lScore = PanelTools.Find<UILabel>(Root, "AnNiuQu/ScoreLabelBg/ScoreLabel");
            lProgress = PanelTools.Find<UILabel>(Root, "JinDu/Label1");
            m_clostBtn = PanelTools.Find(Root, "AnNiuQu/AnchorTopLeft/ButtonBack");

            UIEventListener.Get(PanelTools.Find(Root, "AnNiuQu/ChaKanGuiZe")).onClick = OnClickGuiZe;//规则
            UIEventListener.Get(PanelTools.Find(Root, "AnNiuQu/DuiHuanJiangLi")).onClick = OnClickDuiHuan;//兑换奖励
            UIEventListener.Get(PanelTools.Find(Root, "AnNiuQu/ChongXinKaiShi")).onClick = OnClickChongXing;
            ldisplayMode = PanelTools.Find<UILabel>(Root, "MoShi/ModeLabel");
            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
            UpdateUI();
            Singleton<GuideManager>.me.ActivityTextTips();
        }
        /// <summary>
        /// Closing also hides the enemy list panel shown beside this one, clears the role models
        /// and turns off the main scene display.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CrusadeListPanel, null);
            Singleton<ExpedBeforeBattle>.me.ClearRoleModels();
            Game.Ins.SetMainSceneShow(false);
        }
        private void OnClickChongXing(GameObject go)
        {
            // The confirmation's result arrives through the PormoptCloseMsg event. That event is
            // removed before OnOkHandle is added here and removed again when OnOkHandle runs,
            // which ties the listener to this confirmation.
            PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name295), ErrorID.Def);
            ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
            ObserverEvent.AddEventListener(SLG.eEventType.PormoptCloseMsg, OnOkHandle);
            
        }
        /// <summary>
        /// Runs once the restart confirmation closes; it drops the expedition-over guide trigger
        /// before deciding where to go.
        /// </summary>
        void OnOkHandle(ObserverEventArgs args)
        {
            ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
            SLG.GlobalEventSet.me.removeEvent((int)SpecialGuideTigger.GuideStep_ExpedOver);
            // After the expedition boss has been defeated once, restarting goes through mode
            // selection. Otherwise the run is reset at once and keeps the player's current
            // hard-mode setting.
            if (Singleton<UserData>.me.player.OneTime.DefeatExpdBoss)
            {
                Hide();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CrusadeListPanel, null);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CrusadeModeSelectPanel, null);
            }
            else
            {
                DataMgr.DataManager.getCrusadeData().SendResetMsg(() =>
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CrusadeListPanel, null);

                        Hide();
                        Game.Ins.BackJumpInitNull();
                    }, Singleton<UserData>.me.player.Expd.HardMode);
            }
        }

        private void OnClickDuiHuan(GameObject go)
        {
            SetVisible(false);
            
            // The shop type is set before the shop panel is switched to.
            UIShopManager.mType = ShopType.YiJi;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel, null);
        }
        private void OnClickGuiZe(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CrusadeRulePanel, null);
        }
        private void OnBackHandle(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityMainScenePanel, null);
        }
        public void UpdateUI()
        {
            lScore.text = Singleton<UserData>.me.player.ExpdScore.ToString();
            // Progress is zero-based, so 0 shows stage 1. A value of 11 after the +1, meaning
            // Progress 10, shows the completed text instead. For example, Progress 3 builds the
            // localized prefix, then 4, the middle text, then "4/10）".
            var curProgress = Singleton<UserData>.me.player.Expd.Progress + 1;
            lProgress.text = curProgress == 11 ? Singleton<StringManager>.me.GetById(StringIndex.Name705) : (Singleton<StringManager>.me.GetById(StringIndex.Name706) + curProgress + Singleton<StringManager>.me.GetById(StringIndex.Name707) + curProgress + "/10）");
            DaiytTime = Singleton<UserData>.me.GetRelationExtTimes((int)RelationShipEnum.EXP_D) ;
            // Only VIP rows whose Level equals the player's VIP add their Expd bonus to the
            // allowance.
            for (int i = 0; i < Singleton<Table<VipData>>.me.GetAllData().Count; i++)
            {
                var data = (VipData)Singleton<Table<VipData>>.me.GetAllData()[i];
                if (data.Level == Singleton<UserData>.me.player.Vip)
                {
                    DaiytTime += Singleton<Table<VipData>>.me.datas[i].Expd;
                }
            }
            // Remaining attempts are the allowance minus the expedition refresh count already
            // used, so an allowance of 5 with 2 used shows 2 left after the label text.
            lTimeCount.text = Singleton<StringManager>.me.GetById(StringIndex.Name61) + (DaiytTime - Singleton<UserData>.me.GetRelationRefTimes((int)RelationRefreshEnum.Expd));
            // While stages remain, that is Progress other than 10, the enemy list panel is opened
            // alongside this one.
            if (Singleton<UserData>.me.player.Expd.Progress == 10)
            {
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CrusadeListPanel, null);
            }
            // The mode label is a shared prefix followed by the hard or normal mode string.
            ldisplayMode.text = Singleton<UserData>.me.player.Expd.HardMode ? (Singleton<StringManager>.me.GetById(StringIndex.Name993) + Singleton<StringManager>.me.GetById(StringIndex.Name714)) : (Singleton<StringManager>.me.GetById(StringIndex.Name993) + Singleton<StringManager>.me.GetById(StringIndex.Name713));
        }


    }
}
