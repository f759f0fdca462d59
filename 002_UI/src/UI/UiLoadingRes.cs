/*
 * Loading panel that drives table loading and then sends the player to the right login screen.
 * onShow waits 0.1 seconds, then OnDelay starts the table loader coroutine and subscribes to its
 * progress and completion events. Each progress event moves the slider forward by a fixed step. On
 * completion it warms up effect prefabs and several panels, hides itself, picks the login panel
 * from the SDK flag, channel and release version, and finally opens the notice panel.
 * SetLoadingProcess, OnProcess and OnFinished let other code set the bar directly or finish
 * without that branching.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using DataMgr;

namespace UI
{
    /// <summary>
    /// 资源加载界面
    /// </summary>
    public class UiLoadingRes : PanelBase
    {
        const PanelID id = PanelID.LoadingRes;

        public override string GetResPath()
        {
            return "UiLoadingResMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        UISlider sliderProcess;
        protected override void Initimp(List<GameObject> prefabs)
        {
            sliderProcess = PanelTools.Find<UISlider>(Root, "Loading");
            SetVisible(false);
        }

        /// <summary>
        /// Count of progress events received since the last OnDelay, which resets it.
        /// </summary>
        int progress;
        public override void update()
        {
            base.update();
        }

        void OnDelay()
        {
            progress = 0;
            Game.Ins.starupStartCoroutine(TableManager.me.Init());
            // Listeners are added in every OnDelay call, so each showing of the panel subscribes
            // again.
            ObserverEvent.AddEventListener(SLG.eEventType.LoadCsvComplete, onLoadComplete);
            ObserverEvent.AddEventListener(SLG.eEventType.LoadCsvProgress, onLoadPress);
        }

        void onLoadComplete(ObserverEventArgs args)
        {
            Debuger.Log("UiLoadingRes.onLoadComplete:");
            // Asks the resource pool for one pre-created instance of each of six effect prefabs
            // before any panel needs them.
            ResourcesPoolMgr.me.PreInstantiateObjects(1, "UIPrefab/Effect/UI_Effect/", "Card_Effect1", true);
            ResourcesPoolMgr.me.PreInstantiateObjects(1, "UIPrefab/UiEquip2/", "ui_effect_equip_enhance", true);
            ResourcesPoolMgr.me.PreInstantiateObjects(1, "UIPrefab/UiEquip2/", "Effect_EquipStrength_New", true);
            ResourcesPoolMgr.me.PreInstantiateObjects(1, "UIPrefab/Effect/UI_Effect/", "Effect_ZhuangBei_XiLian_Lv", true);
            ResourcesPoolMgr.me.PreInstantiateObjects(1, "UIPrefab/Effect/UI_Effect/", "Effect_ZhuangBei_XiLian_Lan", true);
            ResourcesPoolMgr.me.PreInstantiateObjects(1, "UIPrefab/Effect/UI_Effect/", "Effect_ZhuangBei_XiLian_Zi", true);




            // Return values are ignored; these calls run only for their effect on the panel
            // manager, before this panel hides.
            PanelManage.me.getPanelById(PanelID.BagPanel);
            PanelManage.me.getPanelById(PanelID.HeroListPanel);
            PanelManage.me.getPanelById(PanelID.TaskPanel);
            PanelManage.me.getPanelById(PanelID.CallHeroPanel);
            PanelManage.me.getPanelById(PanelID.InstancePanel);
            PanelManage.me.getPanelById(PanelID.ActivityMainScenePanel);
            PanelManage.me.getPanelById(PanelID.SignPanel);
            PanelManage.me.getPanelById(PanelID.CardPanel);
            this.Hide();


            PanelManage.me.BackPrevPanelDel(100);

            // With the SDK on, a "weixin" channel goes to LoginSelectPanel and any other channel
            // to SelectServer, both clearing the scene. Otherwise isUseDefaultLogin is checked
            // before the release version, so it wins over any version, and LoginPanel is the
            // fallback.
            if (GameData.Ins.isOpenSdk)
            {
                Debuger.Log(" channel ====>>> "+Torlero.LxPluginUser.getInstance().getUserChannelID());
                if (Torlero.LxPluginUser.getInstance().getUserChannelID() == "weixin")
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.LoginSelectPanel, GameData.DefSceneName, true);
                }
                else
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.SelectServer, GameData.DefSceneName, true);
                }
            }
            else if (Game.Ins.isUseDefaultLogin)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LoginPanel, null, true);
            }
            else if (Game.Ins.eReleaseVersion == EReleaseVersion.CHINATAIWAN)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TwAccountManager, null, true);
            }
            else if (Game.Ins.eReleaseVersion == EReleaseVersion.MALAYSIA)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MlLoginMain, null, true);
            }
            else if (Game.Ins.eReleaseVersion == EReleaseVersion.THAILAND)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ThaiLoginMain, null, true);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LoginPanel, null, true);
            }
            // Runs after every branch above, so NoticePanel opens on top of whichever login panel
            // was chosen.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.NoticePanel, null, true);
        }

        void onLoadPress(ObserverEventArgs args)
        {
            progress++;
            // Each event adds 1/57 of the bar, e.g. 19 events give 19/57 ≈ 0.33; the value is not
            // capped here.
            float value = progress / 57f;
            sliderProcess.value = value;
        }

        protected override void onShow()
        {
            base.onShow();
            // Loading starts 0.1 seconds after the panel shows, not inside onShow.
            Game.Ins.InvokeFun(OnDelay, 0.1f);
        }
       

        /// <summary>
        /// Sets the slider directly, bypassing the event counter; OnProcess only forwards here.
        /// </summary>
        public void SetLoadingProcess(float percent)
        {
            sliderProcess.value = percent;
            Debug.Log(percent);
        }
        public void OnProcess(float percent)
        {
            SetLoadingProcess(percent);
        }

        /// <summary>
        /// Unlike onLoadComplete, this does no pre-creation and always goes to LoginPanel.
        /// </summary>
        public void OnFinished()
        {
            this.Hide();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LoginPanel, null, true);
        }
    }

}
