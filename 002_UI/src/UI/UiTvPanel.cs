/*
 * Shows moving notices in two separate slots: one for system notices and one for common notices
 * that carry a TvItemData. Initimp finds each slot's label, its HeiDi background sprite and its
 * AnimaTextSystem, and hides both labels. Each show method fills one slot, sizes the background to
 * the text and starts the movement.
 */
using Client;
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using Common;


namespace UI
{
    public class UiTvPanel : PanelBase
    {
        private const PanelID id = PanelID.TvPanel;
        private UILabel pTvlabel;
        private UISprite pHeiDi;
        private AnimaTextSystem pAniSys;
        private UILabel pTvlabel1;
        private UISprite pHeiDi1;
        private AnimaTextSystem pAniSys1;

        public UiTvPanel()
		{}
		public override string GetResPath()
		{
			return "UiTv.prefab";
		}
        public override PanelID GetPanelID()
		{
			return PanelID.TvPanel;
		}
        protected override void Initimp(List<GameObject> prefabs)
        {
            pTvlabel = PanelTools.FindChild<UILabel>(Root, "SystemPromopt");
            pHeiDi = PanelTools.FindChild<UISprite>(pTvlabel.gameObject, "HeiDi");
            pAniSys = pTvlabel.GetComponent<AnimaTextSystem>();
            pTvlabel.gameObject.SetActive(false);
            
            pTvlabel1 = PanelTools.FindChild<UILabel>(Root, "SystemPromopt1");
            pHeiDi1 = PanelTools.FindChild<UISprite>(pTvlabel1.gameObject, "HeiDi");
            pAniSys1 = pTvlabel1.GetComponent<AnimaTextSystem>();
            pTvlabel1.gameObject.SetActive(false);
                  
            SetVisible(false);
        }
          protected override void onShow()
        {
            // Only once initialised: the depth counter is cleared and the root is placed at top
            // depth 101.
            if (isInit)
            {
                // 层级由外部控制
                mDepthCount = 0;
                GameUIManager.me.SetTopPanelDepth(Root, 101);
            }
        }
        public void showSystemNotice(string msg)
        {
            SetVisible(false);
            pTvlabel.gameObject.SetActive(true);
            pTvlabel.text = msg;
            // The background is 50 wider than the label, so a 300-wide label gets a 350-wide
            // backing.
            pHeiDi.width = pTvlabel.width + 50;
            pAniSys.IsMove = true;
            SetVisible(true);
        }

        public void showCommonNotice(string msg,Client.Data.TvItemData data)
        {
            // Unlike the system notice, this makes the panel visible before setting the text. The
            // item data is handed to the animation before it starts moving.
            SetVisible(false);
            pTvlabel1.gameObject.SetActive(true);
            SetVisible(true);
            pTvlabel1.text = msg;
            pHeiDi1.width = pTvlabel1.width + 50;
            pAniSys1.m_itemData = data;
            pAniSys1.IsMove = true;
        }
    }
}
