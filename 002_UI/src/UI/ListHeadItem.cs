/*
 * Fills a hero list head item from a card in its constructor. It decides whether the view button
 * is shown, which atlas (normal or grey) the portrait uses, the quality frame, either a level
 * label or a soul stone count and progress bar, and how many of the six stars are lit. The
 * constructor stores the root object and the card before calling Init, because Init looks up its
 * labels under that root. The view button opens the card's catalogue panel and hides the hero list
 * panel, and clicks reach m_onClick together with the stored card.
 */
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    internal class ListHeadItem
    {
        public delegate void OnClick(GameObject go, Card card);
        /// <summary>
        /// Callback that onClickHandle invokes with the clicked object and the stored card; nothing
        /// is called while it is null.
        /// </summary>
        public ListHeadItem.OnClick m_onClick;

        public delegate void OnPress(GameObject go, Card card, bool b);
        /// <summary>
        /// Card passed to the constructor; the soul stone text, progress, click callback and
        /// catalogue lookup all read it.
        /// </summary>
        private Card m_card;
        private GameObject mRoot;

        public Card mCard;
        public int Id;
        private UILabel mName;
        private UILabel mLinghunName;
        private UISlider mSlider;
        private UISprite mProfession;

        /// <summary>
        /// tujian toggles the view button, grey set to exactly 1 selects the normal atlas and any
        /// other value selects the grey one, cardType shows the level instead of soul stones, and
        /// tag adjusts the star count and quality frame.
        /// </summary>
        public ListHeadItem(bool tujian,GameObject go, Card card, int tag, float grey = 1, bool isSprit = true,bool cardType= false)
        {
            if (tujian)
            {
                PanelTools.Find(go, "chaKanButton").SetActive(true);
                UIEventListener.Get(PanelTools.Find(go, "chaKanButton")).onClick = OnOpenTuJianClick;
            }
            else
            {
                PanelTools.Find(go, "chaKanButton").SetActive(false);
            }
            mRoot = go;
            m_card = card;
            Init();

            if (grey == 1)
            {
                PanelTools.Find<UISprite>(go, "UiHeadItemGird/Icon").atlas = Game.Ins.atlasCardhead;
            }
            else
            {
                PanelTools.Find<UISprite>(go, "UiHeadItemGird/Icon").atlas = Game.Ins.atlasCardheadGrey;
            }


            PanelTools.Find<UISprite>(go, "UiHeadItemGird/Icon").spriteName = card.GetCard2DFigurelName();

            // Pads the quality to four digits for values up to 99: quality 7 gives
            // "kapaipinzhi_0007" and quality 12 gives "kapaipinzhi_0012".
            string name = card.card.Quality >= 10 ? "cardquality/kapaipinzhi_00" + card.card.Quality : "cardquality/kapaipinzhi_000" + card.card.Quality;
            PanelTools.Find<UISprite>(go, "UiHeadItemGird/Quality").spriteName = name;

            //显示等级or灵魂石
            GameObject levelgo = PanelTools.Find(go, "UiHeadItemGird/Level");
            GameObject linghunshi = PanelTools.Find(go, "UiHeadItemGird/LingHunShi");
            if (cardType)
            {
                levelgo.SetActive(true);
                PanelTools.FindChild<UILabel>(levelgo, "lvLbl").text = "Lv." + card.card.Level;
                linghunshi.SetActive(false);
            }
            else
            {
                levelgo.SetActive(false);
                linghunshi.SetActive(true);
                PanelTools.FindChild<UILabel>(linghunshi, "Name").text = m_card.Soulstone.CurrentNum + "/" + m_card.Soulstone.TotalNum;
                PanelTools.FindChild<UISlider>(linghunshi, "Slider").value = m_card.m_progress;
            }

            // Only six star objects exist. With tag 1 one star fewer is lit, so Star 3 lights
            // StarClone0 and StarClone1; otherwise Star 3 lights StarClone0 through StarClone2.
            if (tag == 1)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (i < card.card.Star - 1)
                    {
                        PanelTools.Find(go, "UiHeadItemGird/Stars/StarClone" + i).SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(go, "UiHeadItemGird/Stars/StarClone" + i).SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    if (i < card.card.Star)
                    {
                        PanelTools.Find(go, "UiHeadItemGird/Stars/StarClone" + i).SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(go, "UiHeadItemGird/Stars/StarClone" + i).SetActive(false);
                    }
                }
                // Tag 2 replaces the frame set above with the one for quality minus one, e.g.
                // quality 8 shows "kapaipinzhi_0007".
                if (tag == 2)//进化显示特殊处理
                {
                    string name2 = card.card.Quality - 1 >= 10 ? "cardquality/kapaipinzhi_00" + (card.card.Quality - 1) : "cardquality/kapaipinzhi_000" + (card.card.Quality - 1);
                    PanelTools.Find<UISprite>(go, "UiHeadItemGird/Quality").spriteName = name2;
                }
            }

        }




        private void onClickHandle(GameObject go)
        {
            if (m_onClick != null)
            {
                m_onClick(go, m_card);
            }
        }

        private void onPressHandle(GameObject go, bool b)
        {
        }

        /// <summary>
        /// 插卡牌图鉴
        /// </summary>
        /// <param name="go"></param>
        private void OnOpenTuJianClick(GameObject go)
        {
            // The catalogue data is loaded with the card id before the panel switch, so HeroTuJian
            // opens on this card; the flag set afterwards records that it was opened from the hero
            // list.
            DataMgr.DataManager.getHeroTuJianData().InitCardData(m_card.data.Id);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroTuJian, null, true);
            PanelManage.me.getPanelById(PanelID.HeroListPanel).SetVisible(false);
            DataMgr.DataManager.getHeroTuJianData().IsFromHeroList = true;
        }

        public void Init()
        {
            mName = PanelTools.Find<UILabel>(this.mRoot, "Name/Name");
            mLinghunName = PanelTools.Find<UILabel>(this.mRoot, "UiHeadItemGird/LingHunShi/Name");
            mSlider = PanelTools.Find<UISlider>(this.mRoot, "UiHeadItemGird/LingHunShi/Slider");
            mProfession = PanelTools.Find<UISprite>(this.mRoot, "Name/ZhiYe");
            if(mProfession != null)
            {
            }
        }

        public void UpdateUI(string _name, string _linghuiname, float _value)
        {
            mName.text = _name;
            mLinghunName.text = _linghuiname;
            mSlider.value = _value;
        }

        /// <summary>
        /// Colours both labels by quality band and shows the offset within the band. Color2 holds
        /// the band's first quality (1, 2, 4, 7 or 11). For example, quality 5 falls in the 4–6
        /// band, so the text is "1" and the sign is "+", while quality 4 gives empty text and no
        /// sign. Above 14 the colour stays white but the offset still counts from 11, e.g. 15 gives
        /// "4".
        /// </summary>
        private void SetColorAndText(ref UILabel label, ref UILabel Sign, int Quality)
        {
            Color color = new Color(1f, 1f, 1f);
            int Color2 = 1;

            if (Quality == 1)
            {
                color = new Color(1f, 1f, 1f);
            }
            else
            {
                Color2 = 2;
                if (Quality <= 3)
                {
                    color = new Color(0.02745098f, 0.8470588f, 0.6078432f);
                }
                else
                {

                    Color2 = 4;
                    if (Quality <= 6)
                    {
                        color = new Color(0.003921569f, 0.6117647f, 1f);
                    }
                    else
                    {
                        Color2 = 7;
                        if (Quality <= 10)
                        {
                            color = new Color(0.8941177f, 0, 1f);
                        }
                        else
                        {
                            Color2 = 11;
                            if (Quality <= 14)
                            {
                                color = new Color(1f, 0.6509804f, 12f);
                            }
                        }
                    }
                }
            }

            int num = 0;
            label.color = color;
            label.text = GetQuaStr(Quality, Color2, out num);
            Sign.text = num > 0 ? "+" : string.Empty;
            Sign.color = color;
        }

        /// <summary>
        /// Returns Quality minus the band start as text, or an empty string when that difference is
        /// zero or negative; num receives the raw difference.
        /// </summary>
        private string GetQuaStr(int Quality, int Color, out int num)
        {
            num = Quality - Color;
            string result = string.Empty;
            if (num > 0)
            {
                result = num.ToString();
            }
            return result;
        }
    }
}
