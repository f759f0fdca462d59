/*
 * Popup that shows another player's profile and card lineup for the power ranking. Initimp caches
 * the labels and sprites under Root, takes prefabs[1] as the card cell template, and starts
 * hidden; releasing a press on Bg11 hides it again. UpdateGridList must run after Initimp: it
 * fills the profile fields, destroys the cells it built last time, then builds one cell per
 * non-null card. setProIcon picks each cell's profession icon from the card's quality band.
 */
using System;
using UnityEngine;
using UI;
using Net.Data;
using System.Collections.Generic;


namespace UI
{
    public class UiZhanLiTips : PanelBase
    {
        private UnityEngine.GameObject mGridItem;

        private UISprite mHead;
        private UISprite mHeadFrame;

        /// <summary>
        /// Cells built by the last UpdateGridList call, kept so the next call can destroy them
        /// before building new ones.
        /// </summary>
        private List<GameObject> mGameObjectList;

        private UILabel mPlayerName;
        private UILabel mPlayerLv;
        private UILabel mPlayerTotalTimes;
        private UILabel mPlayerLabour;
        private GameObject pGrid;


        private const PanelID id = PanelID.ZhanLiBiPinTips;

        public override PanelID GetPanelID()
        {
            return PanelID.ZhanLiBiPinTips;
        }

        public override String GetResPath()//获取预设体路径
        {
            return string.Empty;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            // Index 1 is the card cell template, so the prefab list must hold at least two
            // entries.
            mGridItem = prefabs [1];

            mGameObjectList = new List<GameObject>();

            //获取引用的底色
            mHead = PanelTools.Find<UISprite> (Root, "TouXiangXinXi/TouXiang");
            mHeadFrame = PanelTools.Find<UISprite> (Root, "TouXiangXinXi/TouXiangKuang");
            //获取账户名字
            mPlayerName = PanelTools.Find<UILabel> (Root, "MingZi");
            //获取等级
            mPlayerLv = PanelTools.Find<UILabel> (Root, "DengJi/DengJi");
            // The rank and win-count sections stay hidden here; nothing below fills them.
            PanelTools.Find (Root, "PaiMing").SetActive (false);
            PanelTools.Find (Root, "ShengChangShu").SetActive (false);
            //战斗力
            mPlayerTotalTimes = PanelTools.Find<UILabel> (Root, "ZhanDouLi/ZhanDouLi");
            //最后工会
            mPlayerLabour = PanelTools.Find<UILabel> (Root, "LaiZiGongHui/GongHui");
            //获取grid
            pGrid = PanelTools.FindChild(Root, "Grid");

            UIEventListener.Get(PanelTools.FindChild(Root, "Bg11")).onPress = OnPressHandle;
            SetVisible(false);
        }

        void OnPressHandle(GameObject go, bool b)
        {
            // Only the release (b false) closes the panel; the press itself does nothing.
            if (!b)
            {
                SetVisible(false);
            }
        }

        protected override void onShow()
        {
            base.onShow();
        }

        public void UpdateGridList(EventFp mData)
        {
           // Everything from the first '[' on is cut from the nick, so "Tom[S3]" shows as "Tom"; a
           // nick with no '[' is shown whole.
           int index = mData.Player.Nick.IndexOf('[');
            if (index != -1)
            {
                mPlayerName.text = mData.Player.Nick.Substring(0,index);
            }
            else
            {
                 mPlayerName.text = mData.Player.Nick;
            }
      
            mPlayerLv.text = mData.Player.TeamLevel.ToString();
       
            mPlayerTotalTimes.text = mData.FP.ToString();
            // Only an empty guild name is replaced, by string Name93.
            mPlayerLabour.text = mData.Player.Labour == string.Empty ?  Singleton<StringManager>.me.GetById(StringIndex.Name93) : mData.Player.Labour;

       
            int headId = mData.Player.Head;
            // Head 1000 with Sex 0 gets the fixed "C0000_nv" sprite; every other case asks
            // UserData for the portrait name.
            if (headId == 1000 && mData.Player.Sex == 0)
                mHead.spriteName = "C0000_nv";
            else
                mHead.spriteName = Client.Data.UserData.me.GetHeadPort (headId);

            mHeadFrame.spriteName = Client.Data.UserData.me.GetFrameHead (mData.Player.Frame);

            // Clearing the old cells first keeps a previous player's cards from staying on screen.
            PanelTools.DestroyGameObject(mGameObjectList);
            mGameObjectList.Clear();
            int cardOffset = 0;

            for (int j = 0; j < mData.Player.Cards.Length; j++)
            {
                if (mData.Player.Cards[j] != null)
                {
                    // cardOffset counts only non-null cards, so empty slots leave no gap: the
                    // first card sits at x -111, the second at -31, each next one 80 further
                    // right.
                    cardOffset++;

                    CardTableData card = Singleton<Table<CardTableData>>.me.GetById(mData.Player.Cards[j].Id);
                    GameObject card_grid = PanelTools.AddChild(Root, mGridItem);
                    mGameObjectList.Add(card_grid);

                    card_grid.transform.localPosition = new Vector3(-191 + cardOffset * 80, 45, 0);
                    int temp_quality = mData.Player.Cards[j].Quality;

                    // Quality is padded to two digits: quality 7 gives "kapaipinzhi_0007", quality
                    // 12 gives "kapaipinzhi_0012".
                    PanelTools.FindChild<UISprite>(card_grid, "Kuang").spriteName = "cardquality/kapaipinzhi_00" + (temp_quality < 10 ? "0" + temp_quality : temp_quality.ToString());

                    PanelTools.FindChild<UISprite>(card_grid, "TouXiang").spriteName = card.Card2DFigure;

                    // Type 2 cards show no level and no stars; every other type shows "Lv" plus
                    // the level and the star row.
                    if (mData.Player.Cards[j].Type == 2)
                    {
                        PanelTools.FindChild<UILabel>(card_grid, "LvLabel").text = string.Empty;
                        PanelTools.FindChild(card_grid, "Stars").SetActive(false);
                    }
                    else
                    {
                        PanelTools.FindChild(card_grid, "Stars").SetActive(true);
                        PanelTools.FindChild<UILabel>(card_grid, "LvLabel").text = "Lv" + mData.Player.Cards[j].Level;
                    }

                    setProIcon(card, temp_quality, PanelTools.FindChild<UISprite>(card_grid, "ProIcon"));

                    // Exactly six slots, StarClone0 to StarClone5, are toggled: Star 3 lights 0 to
                    // 2 and hides 3 to 5.
                    for (int star = 0; star < 6; star++)
                    {
                        if (star < mData.Player.Cards[j].Star)
                        {
                            PanelTools.Find(card_grid, "Stars/StarClone" + star).SetActive(true);
                        }
                        else
                        {
                            PanelTools.Find(card_grid, "Stars/StarClone" + star).SetActive(false);
                        }

                    }
                }
            }
            // repositionNow makes the UIGrid lay out its children on its next update.
            pGrid.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// 根据神将和品质设置职业图标
        /// icon为-1是表示隐藏
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="quality"></param>
        /// <param name="iconsp"></param>
        private void setProIcon(CardTableData datas, int quality, UISprite iconsp)
        {
            // Quality -1 hides the icon but does not return, so the lookup below still runs.
            if (quality == -1)
            {
                iconsp.gameObject.SetActive(false);
            }

            if (datas == null)
            {
                return;
            }

            ClassesData temp;
            int type = 0;
            // Quality bands map to a type: 1 gives -1 (base CardProf), 2-3 gives 0, 4-6 gives 1,
            // 7-10 gives 2, 11 and up gives 11, which reads entry 2 like 7-10. Quality 5 therefore
            // reads CardQualityProf[1]; values below 1 keep type 0.
            if (quality >= 1 && quality < 2)
            {
                type = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                type = 0;
            }
            else if (quality >= 4 && quality < 7)
            {
                type = 1;
            }
            else if (quality >= 7 && quality < 11)
            {
                type = 2;
            }
            else if (quality >= 11)
            {
                type = 11;
            }

            if (type == -1)
            {
                temp = Singleton<Table<ClassesData>>.me.GetById(datas.CardProf);
            }
            else if (type == 11)
            {
                temp = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[2]);
            }
            else
            {
                temp = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[type]);
            }
            // If the class lookup returns null the sprite keeps its previous name.
            if (temp != null)
                iconsp.spriteName = "Occupation/" + temp.Icon;
        }
    }
}
