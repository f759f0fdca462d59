/*
 * Shows a newly obtained card's model, name and description, with its feature text added in green.
 * SetCardData stores the card and must be called before the panel is shown, because onShow reads
 * it to switch the model and fill the labels; the Button child only hides the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Client;

namespace UI
{
    public class UiGetNewGodTalk : PanelBase
    {
        private const PanelID id = PanelID.GetNewGodPanel;
        private CardTableData m_carddata;
        private UILabel pShenShouName;
        private UILabel pShenShouDes;
        UiGodNewModel cardmodel;

        public override string GetResPath()
        {
            return "UiGodAnimalGet.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GetNewGodPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = onBack;
            cardmodel = PanelTools.FindChild<UiGodNewModel>(Root, "UiCardModel"); 
            pShenShouName = PanelTools.Find<UILabel>(Root, "XinXi/Label");
            pShenShouDes = PanelTools.Find<UILabel>(Root, "XinXi/JieShao");
            SetVisible(false);
        }

        private void onBack(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            // Only the card's first model name is used.
            cardmodel.SwitchModel(m_carddata.ModelName[0], m_carddata.Id);
            pShenShouName.text = m_carddata.CardName;
            // Desc and Feature are joined by a line break, and Feature is wrapped in an NGUI
            // colour tag; a Feature of "0" counts as none, leaving an empty coloured span.
            pShenShouDes.text = m_carddata.Desc + "\n[5AFF32]" + (m_carddata.Feature.Equals("0") ? string.Empty : m_carddata.Feature) + "[-]";
            base.onShow();
        }

        public void SetCardData(CardTableData carddata)
        {
            m_carddata = carddata;
        }
    }
}
