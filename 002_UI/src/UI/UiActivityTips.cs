/*
 * Small tip panel that shows a title sprite, a recommendation text and an open-time text for the
 * activity at the activity data's mTipShowIndex, and hides itself when a press on its background
 * is released.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
namespace UI
{
    public class UiActivityTips : PanelBase
    {
        const PanelID id = PanelID.ActivityTipsPanel;

        UISprite mTitleSp;
        UILabel jieshaoLabel;
        UILabel mRecommonGrid;

        /// <summary>
        /// Title sprite per tip index; with five entries, mTipShowIndex must be 0–4 here.
        /// </summary>
        string[] mReverSrite = { "Trial0012", "Trial0011", "Trial0010", "XiuXing/XiuXing026", "XiuXing/XiuXing025" };
        public override string GetResPath()
        {
            return "UiActivityInstanceMainTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ActivityTipsPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mTitleSp = PanelTools.Find<UISprite>(Root, "Bg/MingZi");
            jieshaoLabel = PanelTools.Find(Root, "Bg/JieShao").GetComponent<UILabel>();
            mRecommonGrid = PanelTools.Find<UILabel>(Root, "Bg/JianYi");
            UIEventListener.Get(PanelTools.Find(Root, "Bg")).onPress = OnPressHandle;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // All three fields read the same mTipShowIndex on every show, so it must be in range
            // for this array and both text arrays.
            mTitleSp.spriteName = mReverSrite[DataMgr.DataManager.getActivityData().mTipShowIndex];
            mRecommonGrid.text = DataMgr.DataManager.getActivityData().mTipIntroduce[DataMgr.DataManager.getActivityData().mTipShowIndex];
            jieshaoLabel.text = DataMgr.DataManager.getActivityData().mTipOpenTime[DataMgr.DataManager.getActivityData().mTipShowIndex];
        }

        /// <summary>
        /// Acts only on release (isPress false), so any press and release on the background closes
        /// the tip.
        /// </summary>
        void OnPressHandle(GameObject go,bool isPress)
        {
            if (!isPress)
            {
                Debuger.Log("here is tip press down");
                SetVisible(false);
            }
        }

    }
}
