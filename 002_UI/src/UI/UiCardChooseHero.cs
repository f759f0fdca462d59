/*
 * Builds two small views used by card screens. HeadItem fills a card head object with portrait,
 * quality frame, level, profession icon, boss mark and up to six stars. It also forwards clicks
 * and presses on that object, with its card, to delegates the caller sets after construction. The
 * tag and protype arguments choose how stars, quality frame and profession icon appear.
 * CardBagItem shows one required item of the quality step from
 * UiCardData.me.qualityArea.needItems, with its icon and held-versus-needed count.
 */
using Client.Data;
using Shared;
using UnityEngine;

namespace UI
{
    internal class HeadItem
    {
        //单击
        public delegate void OnClick(GameObject go, Card card);
        /// <summary>
        /// Assigned by the caller after construction. The handlers attached in the constructor
        /// check it only at click time, so a late assignment still takes effect.
        /// </summary>
        public OnClick m_onClick;
        //长按
        public delegate void OnPress(GameObject go, Card card, bool b);
        public OnPress m_onPress;

        private Card m_card;

        /// <summary>
        /// A grey value below 1 switches to the gray atlas or shader. isSprit false loads a texture
        /// named by the card id from Resources instead of setting a sprite.
        /// </summary>
        public HeadItem(GameObject go, Card card,int tag,int protype ,float grey = 1f,bool isSprit = true)
        {
            m_card = card;
            UIEventListener.Get(go).onClick = onClickHandle;
            UIEventListener.Get(go).onPress = onPressHandle;

            if(!isSprit)
            {
                UITexture ptex = PanelTools.FindChild(go, "renwu_Icon").GetComponent<UITexture>();
                ptex.mainTexture = Resources.Load<Texture2D>("UiBigPic/Images/" + card.data.Id);
                if (grey < 1f)
                {
                    ptex.shader = Game.Ins.GreyShader;
                }
            }
            else
            {
                UISprite ptex = PanelTools.FindChild(go, "renwu_Icon").GetComponent<UISprite>();
                if (grey < 1f)
                {
                    ptex.atlas = Game.Ins.atlasCardheadGrey;
                }
                ptex.spriteName = card.GetCard2DFigurelName();
            }     

            // The quality is padded to four digits after the prefix: quality 7 gives
            // kapaipinzhi_0007 and quality 12 gives kapaipinzhi_0012.
            string spritename = card.card.Quality >= 10 ? "cardquality/kapaipinzhi_00" + card.card.Quality : "cardquality/kapaipinzhi_000" + card.card.Quality;
            PanelTools.FindChild<UISprite>(go, "Quality").spriteName = spritename;

            PanelTools.Find<UILabel>(go, "Level/lvLbl").text = "Lv." + card.card.Level.ToString();
            setProIcon(card.data, card.card.Quality, PanelTools.FindChild<UISprite>(go, "ProIcon"));

            PanelTools.FindChild(go, "BossIcon").SetActive(m_card.data.IsBoss);

            // Tag 1 shows one star fewer than the card's Star; with Star 4, StarClone0 to 2 are on
            // and 3 to 5 off. Any other tag shows Star stars, and tag 2 also swaps in the frame
            // for the quality below, so quality 10 gets kapaipinzhi_0009.
            if (tag == 1)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (i < card.card.Star-1)
                    {
                        PanelTools.Find(go, "Stars/StarClone" + i).SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(go, "Stars/StarClone" + i).SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    if (i < card.card.Star)
                    {
                        PanelTools.Find(go, "Stars/StarClone" + i).SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(go, "Stars/StarClone" + i).SetActive(false);
                    }
                }

                if (tag == 2)
                {
                    PanelTools.Find<UISprite>(go, "Quality").spriteName = 
                        card.card.Quality-1 >= 10 ? ("cardquality/kapaipinzhi_00" + (card.card.Quality-1)) : ("cardquality/kapaipinzhi_000" + (card.card.Quality-1));
                }
            }

            // protype 1 or 0 overrides the icon from setProIcon with the next or current entry of
            // UiAdvancedTipsData; any other value keeps it.
            if (protype == 1)
            {
                PanelTools.Find<UISprite>(go, "ProIcon").spriteName = "Occupation/" + Singleton<UiAdvancedTipsData>.me.nextData.Icon.ToString();
            }
            else if (protype == 0)
            {
                PanelTools.Find<UISprite>(go, "ProIcon").spriteName = "Occupation/" + Singleton<UiAdvancedTipsData>.me.curData.Icon.ToString();
            }

        }

        /// <summary>
        /// Lighter variant with no click handlers and no stored card. It sets portrait, level and
        /// Star minus star lit stars, so Star 5 with star 2 lights three.
        /// </summary>
        public HeadItem(GameObject item, Card data, int star)
        {
            PanelTools.Find<UISprite>(item, "renwu_Icon").spriteName = data.GetCard2DFigurelName();
            for (int i = 0; i < 6; i++)
            {
                if (i < (data.card.Star - star))
                {
                    PanelTools.Find(item, "Stars/StarClone" + i).SetActive(true);
                }
                else
                {
                    PanelTools.Find(item, "Stars/StarClone" + i).SetActive(false);
                }
            }
            PanelTools.Find<UILabel>(item, "Level/lvLbl").text = "Lv." + data.card.Level.ToString();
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
            if (m_onPress != null)
            {
                m_onPress(go, m_card, b);
            }
        }

        /// <summary>
        /// Picks the profession for a quality band. Quality 1 uses CardProf, 2 and 3 use
        /// CardQualityProf[0], 4 to 6 use [1], and 7 and above use [2]; for example, quality 5
        /// gives index 1. Quality -1 hides the icon but still sets the sprite from [0], since -1
        /// matches no band. A null table entry leaves the sprite unchanged.
        /// </summary>
        private void setProIcon(CardTableData datas, int quality, UISprite iconsp)
        {
            if (quality == -1)
            {
                iconsp.gameObject.SetActive(false);
            }
            if (datas == null)
            {
                return;
            }
            ClassesData pdata;
            int index = 0;

            if (quality >= 1 && quality < 2)
            {
                index = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                index = 0;
            }
            else if (quality >= 4 && quality < 7)
            {
                index = 1;
            }
            else if (quality >= 7 && quality < 11)
            {
                index = 2;
            }
            else if (quality >= 11)
            {
                // 11 is only a marker; it still reads CardQualityProf[2].
                index = 11;
            }
            if (index == -1)
            {
                pdata = Singleton<Table<ClassesData>>.me.GetById(datas.CardProf);
            }
            else if (index == 11)
            {
                pdata = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[2]);
            }
            else
            {
                pdata = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[index]);
            }

            if (pdata != null)
            {
                iconsp.spriteName = "Occupation/" + pdata.Icon.ToString();
            }
        }
    }

    /// <summary>
    /// Wraps one required-item slot object; Update must be called with that slot's index into
    /// needItems.
    /// </summary>
    internal class CardBagItem
    {
       
        private UISprite lpIcon;
        private UILabel lbItemNum;
        private UILabel lbCondition;
        private GameObject m_thisGo;

        public CardBagItem(GameObject go)
        {
            m_thisGo = go;
            lpIcon      = PanelTools.Find<UISprite>(go, "ItemIcon");
            lbItemNum   = PanelTools.Find<UILabel>(go, "Label");
        }

        /// <summary>
        /// A null entry hides the slot. Otherwise the label reads count/needCount, red when short
        /// and white otherwise; holding 3 of 5 shows 3/5 in red.
        /// </summary>
        public void Update(int pos)
        {
            if (UiCardData.me.qualityArea.needItems[pos]!=null)
            {
                m_thisGo.SetActive(true);
                lpIcon.spriteName = UiCardData.me.qualityArea.needItems[pos].item.item.Icon;
                if (UiCardData.me.qualityArea.needItems[pos].count<UiCardData.me.qualityArea.needItems[pos].needCount)
                {
                    lbItemNum.color =new Color(0.81f,0.22f,0.16f) ;//红色
                }
                else
                {
                    lbItemNum.color = Color.white;
                }
                lbItemNum.text = UiCardData.me.qualityArea.needItems[pos].count + "/" +
                                 UiCardData.me.qualityArea.needItems[pos].needCount;
            }
            else
            {
                m_thisGo.SetActive(false);
            }
        }

    }

}
