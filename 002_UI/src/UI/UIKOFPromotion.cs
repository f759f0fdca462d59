/*
 * Shows a popup after the player's grade changes. Initimp caches the labels and icon and binds the
 * button to hide the panel. InitTitleContent fills the title and body from string-table entries
 * around the current grade name. onShow sets the icon from the same grade row, so both read DPos
 * as it stands when they run.
 */
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using Common;
using SLG;
using DataMgr;

namespace UI
{
    public class UIKOFPromotion : PanelBase
    {
        private const PanelID id = PanelID.KOFPromotionPanel;

        private UILabel m_lContent;
        private UILabel m_lNick;
        private UILabel m_lTitle;
        private UISprite m_sSrprite;


        public override string GetResPath()
        {
            return "UiKOF/UiKOFInfo.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_lContent = PanelTools.FindChild<UILabel>(Root, "WenZi");
            m_lNick = PanelTools.FindChild<UILabel>(Root, "ChengHao");
            m_lTitle = PanelTools.FindChild<UILabel>(Root, "BiaoTi");
            m_sSrprite = PanelTools.FindChild<UISprite>(Root, "icon");
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = OnBackHandle;
            SetVisible(false);
        }

        private void OnBackHandle(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // The icon is the current grade's GradeIcon, prefixed with the "KOF/" atlas path.
            m_sSrprite.spriteName = "KOF/" + Singleton<Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).GradeIcon;
        }

        public void InitTitleContent(int index)
        {
            // Index 1 uses one set of title and body strings and may add a frame line. Any other
            // index uses a second set and leaves the frame line empty.
            if (index == 1)
            {
                m_lTitle.text= Singleton<StringManager>.me.GetById(StringIndex.Name791);
                m_lContent.text= Singleton<StringManager>.me.GetById(StringIndex.Name792)+ Singleton<Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).GradeName+ Singleton<StringManager>.me.GetById(StringIndex.Name793);
                // When the new-frame flag is set, shows the frame name from FrameTeamData looked
                // up by the same DPos, then clears the flag so the line appears only once.
                if (DataManager.getKofData().isHaveNewFram)
                {
                    m_lNick.text= Singleton<StringManager>.me.GetById(StringIndex.Name794)+ Singleton<Table<FrameTeamData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).FrameName+ Singleton<StringManager>.me.GetById(StringIndex.Name795);
                    DataManager.getKofData().isHaveNewFram = false;
                }
                else
                {
                    m_lNick.text = string.Empty;
                }
            }
            else
            {
                m_lTitle.text= Singleton<StringManager>.me.GetById(StringIndex.Name796);
                m_lContent.text= Singleton<StringManager>.me.GetById(StringIndex.Name797)+ Singleton<Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).GradeName+ Singleton<StringManager>.me.GetById(StringIndex.Name793);
                m_lNick.text = string.Empty;
            }
        }
    }

}
