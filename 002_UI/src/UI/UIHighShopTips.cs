using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The note that the high shop has opened (after a sweep found it): the go button takes the
    /// player to the high shop, the close button just closes the note.
    /// </summary>
    public class UIHighShopTips : PanelBase
    {
        const PanelID id = PanelID.UIHighShopTip;

        public override string GetResPath()
        {
            return "UiHighShopTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.UIHighShopTip;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonGo")).onClick = OnGoClick;
        }

        void OnGoClick(GameObject go)
        {
            SetVisible(false);
            UIShopManager.mType = ShopType.GaoJi;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
            PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel).HighShop();
        }
    }
}
