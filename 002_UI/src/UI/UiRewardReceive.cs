/*
 * Reward popup. Initimp finds the reward parent, the Reward template, and a grid, scroll view and
 * two sprites that share one path, then stretches the sprite for four rewards. SetReward clones
 * the template for each reward with an icon and an "X n" count. setTitle prefixes a localized
 * string, and update keeps the scroll view clamped every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DataMgr;
using Client.Data;

namespace UI
{
    public class UiRewardReceive : PanelBase
    {
        const PanelID id = PanelID.RewardReceivePanel;
        /// <summary>
        /// Reward clones are parented here, and the Reward template itself is left in place.
        /// </summary>
        GameObject rewardParent;//奖励的父视图
        public GameObject rewardItem;//单个奖励
        public UIGrid grid;//奖励Grid

        UIScrollView scrollView;
        public UISprite sp;
        public UIRect sp2;

        public override string GetResPath()
        {
            return "UiRewardReceive.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.RewardReceivePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            rewardParent = PanelTools.FindChild(Root, "RewardGrid");
            rewardItem = PanelTools.FindChild(Root, "Reward");
            grid = PanelTools.Find<UIGrid>(Root, "ScrollView_zhangjieSelect/Scroll View2");
            scrollView = PanelTools.Find<UIScrollView>(Root, "ScrollView_zhangjieSelect/Scroll View2");
            sp = PanelTools.Find<UISprite>(Root, "ScrollView_zhangjieSelect/Scroll View2");
            sp2 = PanelTools.Find<UISprite>(Root, "ScrollView_zhangjieSelect/Scroll View2");

            // Adds 79 × (4 − 2) = 158 units to the sprite's starting height.
            dymadicBg(4);//四个的时候吧底板撑开
        }

        public override void update()
        {
            base.update();
            // Runs every frame, pulling the scroll content back inside its bounds.
            scrollView.RestrictWithinBounds(true);
        }

        void setTitle(string title)
        {
            UILabel l = PanelTools.FindChild<UILabel>(Root, "Title");
            // Label text is localized string Name339 followed by the given title.
            l.text = Singleton<StringManager>.me.GetById(StringIndex.Name339)+title;
        }

        /// <summary>
        /// 奖励的图片和文字传进入显示
        /// </summary>
        void SetReward(rewardType rIcon,int num)
        {
            GameObject rewardgo = PanelTools.AddChild(rewardParent, rewardItem);
            // SetActive(true) makes each clone active regardless of the template's own state.
            rewardgo.SetActive(true);

            // Takes the first UISprite and UILabel found on the clone or its children.
            UISprite icoUiSprite = rewardgo.GetComponentInChildren<UISprite>();
            UILabel rLabel = rewardgo.GetComponentInChildren<UILabel>();
            // Types not listed in the switch keep the template's sprite name.
            switch (rIcon)
            {
                case rewardType.gold:
                    icoUiSprite.spriteName = "IC0001_UITASK_ME";
                    break;
                case rewardType.diamond:
                    icoUiSprite.spriteName = "IC0002_UITASK_ME";
                    break;
                case rewardType.exp:
                    icoUiSprite.spriteName = "ICEXP";
                    break;
                case rewardType.tili:
                    icoUiSprite.spriteName = "IC0006_UITASK_ME";
                    break;
                case rewardType.wupin:
                    icoUiSprite.spriteName = "IC0007_UITASK_ME";
                    break;
            }
            rLabel.text = "X " + num.ToString();
            // Flags the grid to lay out its children again on its next update.
            grid.repositionNow = true;
        }


        /// <summary>
        /// 动态改变高度
        /// </summary>
        
        void dymadicBg(int RewardNum)
        {
            // Each reward beyond two adds 79 units. Two leaves the height unchanged, one shrinks
            // it by 79, and five grows it by 237.
            sp.height = sp.height + 79 * (RewardNum - 2);
            Debug.Log(sp2.bottomAnchor.absolute);
        }
    }
}
