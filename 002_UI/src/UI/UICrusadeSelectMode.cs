/*
 * Lets the player pick normal or hard mode for a new expedition. Hard mode stays locked, with its
 * lock object showing, until team level 50 or VIP 8. Either choice sends a reset request with the
 * hard-mode flag. Once the reset completes, the callback hides this panel and returns to the
 * previous one. Closing instead tears down the expedition panels, clears the role models and turns
 * off the main scene display.
 */
using UnityEngine;
using Client.Data;

namespace UI
{
    public class UICrusadeSelectMode : PanelBase
    {
        private const PanelID id = PanelID.CrusadeModeSelectPanel;

        GameObject hardModeToggle;

        public UICrusadeSelectMode()
        {
        }

        public override string GetResPath()
        {
            return "UISelectMode.prefab";
        }
        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            // Holds the lock overlay on the hard mode card; its active state doubles as the "hard
            // mode locked" flag read by OnHardClick.
            hardModeToggle = PanelTools.Find(Root, "Mode2/Lock");
            UIEventListener.Get(PanelTools.Find(Root, "Mode1/Bg/Tu")).onClick = OnNormalClick;
            UIEventListener.Get(PanelTools.Find(Root, "Mode2/Bg/Tu")).onClick = OnHardClick;
            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Backing out closes the whole expedition flow rather than returning to the expedition
            // main panel.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.ExpedPanel, null, false);
            PanelManage.me.GetPanel<UIExpedMain>(PanelID.ExpedPanel).Hide();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CrusadeListPanel, null);
            Singleton<ExpedBeforeBattle>.me.ClearRoleModels();
            Game.Ins.SetMainSceneShow(false);
        }

        protected override void onHide()
        {
            base.onHide();
        }

        protected override void onShow()
        {
            base.onShow();
            // The lock is shown only when level is below 50 and VIP is below 8; level 45 with VIP
            // 8 unlocks hard mode.
            hardModeToggle.SetActive(!((Singleton<UserData>.me.player.TeamLevel >= 50) || (Singleton<UserData>.me.player.Vip >= 8)));
        }
        void OnNormalClick(GameObject go)
        {
            // Normal mode resets with hard mode off. The panel navigation runs in the completion
            // callback, after the reset message is handled.
            DataMgr.DataManager.getCrusadeData().SendResetMsg(() =>
                {
                    SetVisible(false);
                    PanelManage.me.BackPrevPanelDel();
                    Game.Ins.BackJumpInitNull();
                }, false);
        }
        void OnHardClick(GameObject go)
        {
            // While the lock overlay is active the click does nothing.
            if (!hardModeToggle.activeSelf)
            {
                DataMgr.DataManager.getCrusadeData().SendResetMsg(() =>
                    {
                        SetVisible(false);
                        PanelManage.me.BackPrevPanelDel();
                        Game.Ins.BackJumpInitNull();
                    }, true);
            }
        }
    }
}
