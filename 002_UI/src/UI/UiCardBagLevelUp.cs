/*
 * Shows a two-column scrolling list of the player's hero cards. When a card is clicked or held, it
 * sends an "item/use" request that spends the bag item selected in the bag detail view on that
 * card. onShow selects the hero list and rebuilds it through OptimizeScrollPool, which calls
 * ItemSetHero for each card to place a cell and wrap it in a LevelUpitem. Each LevelUpitem routes
 * its click and press back to this panel, which records the chosen card in m_curCardData. Holding
 * is tracked by mPress, mPreTime and mCurrentTime and polled in update. When the server
 * acknowledges a level or exp change, the matching item reloads its card and redraws its level and
 * exp bar.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Net;
using Client.Data;

namespace UI
{
    public class UICardBagLevelup:PanelBase
    {
        private const PanelID id = PanelID.CardBagLevelUpPanel;
        private OptimizeScrollPool optimizeScroll;
        private GameObject mCardItem;
        private GameObject m_scrollView;
        private List<LevelUpitem> m_items;
        /// <summary>
        /// Card targeted by the next request; a click or press sets it before UpGradeLevel reads
        /// it.
        /// </summary>
        private Card m_curCardData;
        
        float fAddTime;

        /// <summary>
        /// mCurrentTime is when the current hold began and mPreTime when its last repeat was sent;
        /// update reads both only while mPress is true.
        /// </summary>
        float mCurrentTime = 0f;
        float mPreTime = 0;
        bool mPress = false;
        public override string GetResPath()
        {
            return "UiCard/UiCardLevelUpSelect.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.CardBagLevelUpPanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
           
            m_items=new List<LevelUpitem>();
            m_clostBtn=PanelTools.FindChild(Root,"CloseButton");
            // prefabs[1] is the cell template handed to the scroll pool, so Initimp needs at least
            // two prefabs.
            mCardItem = prefabs[1];
            m_scrollView=PanelTools.Find(Root,"ScrollViewBody/ScrollView");
            
            optimizeScroll=PanelTools.FindChild<OptimizeScrollPool>(m_scrollView,"Grid");

            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Common.GameUIManager.me.SetUIPanelDepth(m_scrollView);
            // Select runs before InitList, which reads UiListHeroData.me.mHerolist.
            UiListHeroData.me.Select(1, true);
            InitList();
        }
        private void InitList()
        {
            optimizeScroll.ClearChildList();
            // m_items is cleared along with the pool's children because ItemSetHero appends a new
            // wrapper for every cell the pool sets.
            m_items.Clear();
            optimizeScroll._firstSet = true;
            optimizeScroll.SetData<Card>(ItemSetHero, UiListHeroData.me.mHerolist, mCardItem);
        }

        void ItemSetHero(GameObject obj, int i, object arg3)
        {
            Card curr = arg3 as Card;
            // Cells form two columns 370 apart and rows 126 apart; index 3 lands at (370, -126).
            obj.transform.localPosition = new Vector3(370*(i % 2), -126*(i/2), 0);
            m_items.Add(new LevelUpitem(obj, curr, HeroClickHandle,HeroPressHandle));

        }

        void HeroClickHandle(GameObject go, Card cardData)
        {
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0034", AudioManager.ChannelName.Sound, false, false);
            m_curCardData = cardData;
            // A single click spends one item.
            UpGradeLevel(1);
        }
        void HeroPressHandle(GameObject go, Card cardData,bool isPress)
        {
            m_curCardData = cardData;
            mPress = isPress;
            if (isPress)
            {
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0034", AudioManager.ChannelName.Sound, true, false);
                // Both timestamps start at the press, so the first repeat comes a second later and
                // the tier timing counts from the press.
                mPreTime = Time.time;
                mCurrentTime = Time.time;
                Debuger.Log("press");
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Sound);
                mCurrentTime = 0f;
            }
        }

        void UpGradeLevel(int count)
        {
                // The item id comes from the bag detail selection and the card id from
                // m_curCardData; the response goes to UpgradCallBack.
                HttpMgr.me.SendMsg("item/use",UpgradCallBack,false,UrlParam.GenParams("id", UiBagData.me.detailArea.item.item.Id), UrlParam.GenParams("cardid", m_curCardData.card.Id), UrlParam.GenParams("count", count));           
        }

        public void UpgradCallBack(List<MsgData> listData)
        {
            for (int i =0;i<listData.Count;i++)
            {
                int msgId=listData[i].MsgId;
                // Only level/exp acknowledgements refresh a row; other messages in the batch are
                // ignored.
                if (msgId==(int)MsgId.ACK_LEVEL_AND_EXP)
                {
                    for (int j =0;j<m_items.Count;j++)
                    {
                        // The first row with the same card id takes fresh card data from CardList
                        // and redraws its level and exp bar; name, stars and icons stay as built.
                        if (m_items[j].m_cardData.card.Id==m_curCardData.card.Id)
                        {
                            m_items[j].m_cardData = CardList.me.GetSingleCard(m_curCardData.card.Id);
                            m_items[j].UpdateExpSlider();
                            break;
                        }
                    }
                }
            }
        }


        public override void update()
        {
            base.update();
            fAddTime += Time.deltaTime;
            if (fAddTime > 0.5f)
            {
                
                fAddTime = 0f;
            }
            if (mPress)
            {
                // While held, at most one request goes out per second, with a larger count the
                // longer the hold lasts: a press at time 0 sends 3 near 1s, 5 near 2s, 10 from 3s
                // to 8s and 20 from 9s on.
                if (Time.time - mPreTime >= 1f)
                {
                    Debuger.Log("press time = " + (Time.time - mPreTime));
                    // mPreTime is reset before a tier is chosen so the next check waits another
                    // full second.
                    mPreTime = Time.time;
                    if (Time.time - mCurrentTime >= 9f)
                    {
                        UpGradeLevel(20);
                      
                    }
                    else if (Time.time - mCurrentTime >= 3f)
                    {
                        UpGradeLevel(10);
                    }
                    else if (Time.time - mCurrentTime >= 2f)
                    {

                        UpGradeLevel(5);
                    }
                    else if (Time.time - mCurrentTime >= 1f)
                    {

                        UpGradeLevel(3);
                    }
                }
            }
            
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            
            SetVisible(false);
            // Closing reapplies the bag list's current filter, then hides the bag panel's detail
            // view and repositions and redraws its list.
            UiBagData.me.SetFilter(UiBagData.me.listArea.filter);
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).BagDetails.Hide();
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).RepositionList();
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).UpdateUi();
        }

    }
    /// <summary>
    /// Wraps one list cell: fills it from a Card at construction and forwards its click and press
    /// to the panel's handlers with the cell root and card.
    /// </summary>
    class LevelUpitem
    {
        public GameObject m_root;
        public Card m_cardData;

        Action<GameObject, Card> m_callBack;
        Action<GameObject, Card,bool> m_callBackPress;

        GameObject[] stars;
        public LevelUpitem(GameObject go, Card cardData, Action<GameObject, Card> callBack,Action<GameObject,Card,bool> callBackPress)
        {
            m_callBack = callBack;
            m_callBackPress = callBackPress;
            m_root = go;
            m_cardData = cardData;
            stars = new GameObject[6];
            PanelTools.Find<UISprite>(m_root, "UiHeadItemGird/Icon").spriteName = Utils.GetCard2DFigurelName(m_cardData.card.Id, m_cardData.card.Foster, false);
            PanelTools.Find<UILabel>(m_root, "Name/Name").text =m_cardData.data.CardName;
            // Quality is padded to four digits in the sprite name, so 7 ends in 0007 and 12 ends
            // in 0012.
            string quality = m_cardData.card.Quality >= 10 ? "cardquality/kapaipinzhi_00" + m_cardData.card.Quality : "cardquality/kapaipinzhi_000" + m_cardData.card.Quality;
            PanelTools.Find<UISprite>(m_root, "UiHeadItemGird/Quality").spriteName = quality;
            UpdateExpSlider();
            SetProIcon(m_cardData, PanelTools.Find<UISprite>(m_root, "Name/ZhiYe"));
            UIEventListener.Get(go).onClick = onClickHandle;
            UIEventListener.Get(go).onPress = OnUpgradeLevelHandle;
            // Six star slots, StarClone0 to StarClone5, are looked up once here; SetStars relies
            // on this fixed count.
            for (int i = 0; i < 6; i++)
            {
                stars[i] = PanelTools.Find(go, "UiHeadItemGird/Stars/StarClone" + i);
            }
            SetStars(m_cardData.card.Star);
        }

        /// <summary>
        /// Hides all six slots, then shows the first num of them; num is expected to be between 0
        /// and 6.
        /// </summary>
        void SetStars(int num)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }
            for (int i = 0; i < num; i++)
            {
                stars[i].SetActive(true);
            }
        }

        void OnUpgradeLevelHandle(GameObject go, bool isPress)
        {
            m_callBackPress.Invoke(m_root, m_cardData, isPress);
        }


        public void UpdateExpSlider()
        {
            PanelTools.Find<UILabel>(m_root, "Level/lvLbl").text = m_cardData.card.Level.ToString();
            // The level table's Exp for the current level is the denominator, so 50 exp against a
            // cost of 200 fills the bar to 0.25.
            int cost = Table<LevelCardData>.me.GetById(m_cardData.card.Level).Exp;
            float exp = (float)(m_cardData.card.Exp) / (float)cost;
            PanelTools.Find<UISlider>(m_root, "JinYan/Slider").value = exp;
        }
        void onClickHandle(GameObject go)
        {
            m_callBack.Invoke(m_root, m_cardData);
        }
        /// <summary>
        /// Picks the occupation icon from quality: 1 uses CardProf, 2–3 uses CardQualityProf[0],
        /// 4–6 uses [1], and 7 or more uses [2]; quality below 1 keeps type 0 and uses [0].
        /// </summary>
        void SetProIcon(Card _card, UISprite mCccupation)
        {

            ClassesData data;
            int type = 0;
            if (_card.card.Quality >= 1 && _card.card.Quality < 2)
            {

                type = -1;
            }
            else if (_card.card.Quality >= 2 && _card.card.Quality < 4)
            {


                type = 0;
            }
            else if (_card.card.Quality >= 4 && _card.card.Quality < 7)
            {
                type = 1;
            }
            else if (_card.card.Quality >= 7 && _card.card.Quality < 11)
            {
                type = 2;
            }
            else if (_card.card.Quality >= 11)
            {
                
                type = 11;
            }

            if (type == -1)
            {
                data = Table<ClassesData>.me.GetById(_card.data.CardProf);
            }
            else if (type == 11)
            {
                data =Table<ClassesData>.me.GetById(_card.data.CardQualityProf[2]);
            }
            else
            {
                data = Table<ClassesData>.me.GetById(_card.data.CardQualityProf[type]);
            }
            // If the table has no entry, the sprite keeps its previous name.
            if (data != null)
            {
                mCccupation.spriteName = "Occupation/" + data.Icon;
            }
        }
    }
}
