/*
 * Shows a VIP-limit message popup with a button that jumps to the VIP panel. A caller stores the
 * text with SetVipDes, and update copies it into the label every frame while it is non-empty. The
 * jump button hides the popup and primes UiVip so that its next show opens the detail view at the
 * next level, or at level 2 for the sweep case. It then hides the main panel and switches to the
 * VIP panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;


namespace UI
{
    public class UiVipTiShi : PanelBase
    {
        const PanelID id = PanelID.VipTishiPanel;

        private UILabel showLbl;
        public string vipLimitDes;
        private int vipLevel;

        public UiVipTiShi()
        {
        }
        public override string GetResPath()
        {
            return "UiVipTiShi.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.VipTishiPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            showLbl = PanelTools.Find<UILabel>(Root, "ShowLbl");
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            vipLevel = UserData.me.player.Vip;
            UIEventListener.Get(PanelTools.Find(Root, "ButtonBack")).onClick = OnCashHandle;
            showLbl.text = string.Empty;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            vipLevel = UserData.me.player.Vip; ;
            if (vipLevel > 0)
            {
            }
            if (isInit)
            {
                mDepthCount = 0;
                // The depth counter is cleared so the popup sits at a fixed top depth of 25.
                Common.GameUIManager.me.SetTopPanelDepth(Root, 25);
            }
        }

        /// <summary>
        /// Only stores the text; the label changes on the next update call.
        /// </summary>
        public string SetVipDes(string str)
        {
            vipLimitDes = str;
            return vipLimitDes;
        }

        public void _SetVipDes(string str)
        {
            showLbl.text = vipLimitDes;
        }

        public override void update()
        {
            if (vipLimitDes.Length > 0)
            {
                _SetVipDes(vipLimitDes);
            }
        }

        private void OnCashHandle(GameObject go)
        {
            SetVisible(false);

            UiVip _UiVip = PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel);
            // Setting isInDetails to false makes UiVip's onShow toggle open the detail view.
            _UiVip.SetisInDetails(false);
            _UiVip.SetVipTishi(true);
            // Forwards the sweep flag, which makes UiVip show level 2 instead of the player's next
            // level.
            if (PanelManage.me.isSaoDang)
            {
               _UiVip.SetSaoDang(true);
            }
            else
            {
                _UiVip.SetSaoDang(false);
            }

            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
