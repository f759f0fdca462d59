/*
 * Drives the loading screen. Initimp caches the slider, the tip label and the tip table, then
 * hides the panel. Each show that follows initialization resets the slider to zero, lifts the
 * panel to the top depth and picks a random tip. Callers then push progress through ShowLoading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace UI
{
    public class Uiloading : PanelBase
    {
        const PanelID id = PanelID.LoadingPanel;

        UISlider m_sliderLoading;
        float mFadeTime;

        UiLoadingTipsData tipsData;
        UiLoadingTipsData[] tipsDataList;
        UILabel uiLoadingTips;

        public Uiloading()
        {
        }

        override public string GetResPath()
        {
            return "UILogin.prefab";
        }

        override public PanelID GetPanelID()
        {
            return PanelID.LoadingPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            tipsDataList = Singleton<Table<UiLoadingTipsData>>.me.datas;
            m_sliderLoading = PanelTools.FindChild(Root, "Loading").GetComponent<UISlider>();
            uiLoadingTips = PanelTools.Find(Root, "Loading/LoadingTips").GetComponent<UILabel>();
            this.SetVisible(false);
        }

        protected override void onShow()
        {
            if (isInit)
            {
                m_sliderLoading.gameObject.SetActive(true);
                m_sliderLoading.value = 0f;
                // The depth counter is cleared before SetTopPanelDepth, so this panel sits at a
                // fixed top depth of 100 instead of stacking above earlier panels.
                mDepthCount = 0;
                Common.GameUIManager.me.SetTopPanelDepth(Root, 100);
                // The integer overload of Random.Range excludes its upper bound, so the index
                // stays inside the tip table whenever it has at least one row.
                uiLoadingTips.text = tipsDataList[UnityEngine.Random.Range(0, tipsDataList.Length)].Desc;
            }
        }

        /// <summary>
        /// 显示进度
        /// </summary>
        /// <param name="fProgress"></param>
        public void ShowLoading(float fProgress)
        {
            // Takes the same 0-to-1 scale that onShow resets to zero, so 0.5 shows a half-filled
            // bar.
            m_sliderLoading.value = fProgress;
        }
    }
}
