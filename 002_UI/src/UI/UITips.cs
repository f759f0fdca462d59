/*
 * Builds a small tooltip with a clock line and a purchase-count line. While the player's Vigour is
 * below its maximum, it also shows time until the next and the full refill; otherwise it shows one
 * fixed line. onShow reads the purchase cap from the VIP table once, and update then calls
 * UpdateUI every frame. UpdateUI destroys the previous frame's labels tracked in mGameObjectList
 * and rebuilds them from the shared UiTipsData string list, which it clears and refills on each
 * pass. The background sprite and the text group are then resized and shifted to fit the widest
 * label.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UI;
using UnityEngine;

namespace UI
{
    public class UITips : PanelBase
    {
        private const PanelID id = PanelID.TipsPanel;

        /// <summary>
        ///  用于Destroy的物体.
        /// </summary>
        private List<GameObject> mGameObjectList;

        private GameObject mLabelParent;

        private UISprite mSpBg;

        /// <summary>
        /// Purchase cap for the player's VIP level, read in onShow and shown as the denominator of
        /// the second line.
        /// </summary>
        private int mCount;

        public override string GetResPath()
        {
            return "UiGodAnimalMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.TipsPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mGameObjectList = new List<GameObject>();
            mLabelParent = PanelTools.FindChild(Root, "TextGroup");
            mSpBg = PanelTools.Find<UISprite>(Root, "Bg");
            // The panel stays hidden until it is shown, which triggers onShow.
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mCount = DataManager.getVipData().GetByLevel(Singleton<UserData>.me.player.Vip).Vigour;
            UpdateUI();
            // The tooltip is placed at the last press position, after the labels are built.
            Root.transform.position = GameData.Ins.MousePressPos;
        }

        public override void update()
        {
            base.update();
            // Rebuilding every frame keeps the clock and countdowns current, at the cost of
            // destroying and recreating every label on each call.
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Destroy处理
            for (var i = 0; i < mGameObjectList.Count; i++) Object.Destroy(mGameObjectList[i]);
            mGameObjectList.Clear();

            // The shared list is cleared first so lines do not pile up across frames.
            Singleton<UiTipsData>.me.mStrList.Clear();
            var date = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
            var str1 = Singleton<StringManager>.me.GetById(StringIndex.Name340) + string.Format("{0:HH:mm:ss}", date);
            var str2 = Singleton<StringManager>.me.GetById(StringIndex.Name341) + Singleton<UserData>.me.player.Vigour.BuyTimes + "/" + mCount;

            Singleton<UiTipsData>.me.mStrList.Add(str1);
            Singleton<UiTipsData>.me.mStrList.Add(str2);

            var holdLimitMax = Singleton<UserData>.me.player.Vigour.MaxValue;
            var holdLimitValue = Singleton<UserData>.me.player.Vigour.Value;

            var gap = holdLimitMax - holdLimitValue;
            if (gap > 0)
            {
                // diff is 360 minus (serverTime minus LastReTime); e.g. a difference of 100 gives
                // diff 260, and with gap 3 the full time is (3-1)*360 + 260 = 980.
                var diff = 360 - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.Vigour.LastReTime);
                var Descript = Singleton<StringManager>.me.GetById(StringIndex.Name342) +
                               Utils.GetTimeDiffFormatString(diff);
                var strFullTime = Singleton<StringManager>.me.GetById(StringIndex.Name343) +
                                  Utils.GetTimeDiffFormatString((gap - 1) * 360 + diff);
                var str3 = Singleton<StringManager>.me.GetById(StringIndex.Name344);

                Singleton<UiTipsData>.me.mStrList.Add(Descript);
                Singleton<UiTipsData>.me.mStrList.Add(strFullTime);
                Singleton<UiTipsData>.me.mStrList.Add(str3);
            }
            else
            {
                Singleton<UiTipsData>.me.mStrList.Add(Singleton<StringManager>.me.GetById(StringIndex.Name345));
            }

            // labelHeight ends as 40 times the last index, so five lines give 160 and a background
            // height of 170.
            var labelHeight = 0;
            var maxWidth = 0;
            for (var i = 0; i < Singleton<UiTipsData>.me.mStrList.Count; i++)
            {
                var label = NGUITools.AddChild<UILabel>(mLabelParent);
                mGameObjectList.Add(label.gameObject);
                label.trueTypeFont = Game.Ins.mFont;
                label.fontSize = 20;
                label.overflowMethod = UILabel.Overflow.ResizeFreely;
                label.height = 40;
                label.depth = 1;
                label.pivot = UIWidget.Pivot.TopLeft;
                label.alignment = NGUIText.Alignment.Justified;
                // Labels are stacked downward 30 units apart from the group's top-left.
                label.transform.localPosition = new Vector3(0, -30*i, 0);
                label.text = Singleton<UiTipsData>.me.mStrList[i];
                labelHeight = 40* i;
                
                if (maxWidth < label.width) maxWidth = label.width;
            }
            
            mSpBg.width = maxWidth+20;
            mSpBg.height = labelHeight+10;
            // e.g. a widest label of 200 gives a background 220 wide, and the group moves to x
            // -100 so the text sits centred.
            mLabelParent.transform.localPosition = new Vector3(-maxWidth / 2,-12,0);
        }
    }
}
