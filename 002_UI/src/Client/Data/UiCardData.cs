/*
 * Holds the hero card screen's shared state as a singleton: the selected card within a snapshot of
 * the player's cards, its equipment and suit counts, its experience and star figures, and the
 * current tab. init takes the snapshot from CardList. Refresh, SetNext and SetPrev move index and
 * call UpdateCard, which fills card, mainPanel and suit from the snapshot, the live card list and
 * the tables. The red-dot checks walk all cards, and CheckHeroRed combines the star-up,
 * quality-step, skill-point and empty-slot tests for each one. The equipment helpers share the
 * _posEquipList buffer, so a list that PosEquipList returns changes on its next call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;
using Net.Data;
using UI;
using DataMgr;

namespace Client.Data
{
    public class UiCardData : Singleton<UiCardData>
    {
        /// <summary>
        /// 获取英雄之魂按钮是否关闭
        /// </summary>
        public bool mGoIsClick = false;
        /// <summary>
        /// 获取英雄之魂按钮GameObject
        /// </summary>
        public GameObject mGo;
        /// <summary>
        /// 英雄选择时点击的卡牌ID
        /// </summary>
        public int CurrentClickIndex = 0;

        /// <summary>
        /// Level caps for skill slots 1 to 4, read as SkillMaxLevel[slot - 1] in
        /// CheckSkillPointMax.
        /// </summary>
        public int[] SkillMaxLevel = new int[] { 80, 80, 60, 40 };
        /// <summary>
        /// Skill slot i opens once the card quality reaches mSkillQualityArray[i-1].
        /// </summary>
        public int[] mSkillQualityArray = new int[] { 2, 0, 4, 7};
        private string _str;
		public bool isClick = true;

        /// <summary>
        /// Position of the selected card in m_FixCardList. UpdateCard reselects the card only when
        /// 0 &lt;= index &lt; m_FixCardList.Count.
        /// </summary>
        public int index;
        /// <summary>
        /// When non-zero, UpdateCard moves index to this card's position, and GetNewCardIndex sets
        /// it back to 0 once the card is found.
        /// </summary>
        public int m_cardId;

        public Card card;
        public Equip equip;
        
        public Tab tab;

        public QualityArea qualityArea = new QualityArea();
        public SkillArea skillArea = new SkillArea();
        public ProfileArea profileArea = new ProfileArea();
        public PropertyArea propertyArea = new PropertyArea();
        public MainPanel mainPanel = new MainPanel();
        public SuitItem suit = new SuitItem();
        
        /// <summary>
        /// A copy of CardList.cards taken by init, which sets the browsing order. Cards added later
        /// do not appear until init runs again, and UpdateCard calls init only when this list is
        /// empty.
        /// </summary>
        public List<Card> m_FixCardList = new List<Card>();
        public bool isCanClick = true;

        /// <summary>
        /// 是否点击了一键按钮
        /// </summary>
        public bool jiHuoBtnShow = true;
        /// <summary>
        /// 是否从战斗战报失败进入英雄界面
        /// </summary>
        public bool isFromExpedFail = false;
        /// <summary>
        /// 是否显示需要的等级
        /// </summary>
        public bool isShowNeedLevel = false;
        /// <summary>
        /// 需要的等级
        /// </summary>
        public int QuaNeedLevel = 0;


        public int m_extraVal;                                        //培养额外增加的属性
        public int m_extraKey;                                        //培养额外增加的属性类型
        public List<Item> m_items;                                         //材料

        /// <summary>
        /// Sent as the "step" parameter by msgQualityUp.
        /// </summary>
        public int m_curQualityStep = 0;                               //进阶当前进度
        public int m_openQualityNum = 0;

        public bool m_isShowQualitySuccess;							// 是否展示英雄进阶成功的界面

		public string mShowAddPro; // 英雄进阶 属性增加提示文字
		public bool mIsShow = false; //英雄进阶中 是否有属性增加表格的属性数值

        public bool isClickQuality = false;

        public bool isBreakOneKeyStep = false; //是否连击进阶
		private bool IsBreakKeyStep = false;

        /// <summary>
        /// 当前卡牌的进阶需要金币数
        /// </summary>
        public int cardQualityNeedCoin = 0;
        /// <summary>
        /// UpdateCard replaces this with the bag's equips, each cast to Equip.
        /// </summary>
        public List<Equip> pChangeEquips = new List<Equip>();
        public List<Item> equipPicecs = new List<Item>();
        /// <summary>
        /// A buffer reused by every PosEquipList call, which clears it and returns it.
        /// </summary>
        public List<Equip> _posEquipList = new List<Equip>();
        List<Equip> m_equiplist = new List<Equip>();

        private Item[] _AllEquips;
        private Equip mequip;
        private EquipmentData equipType;
        public Equip _onEquip; //可以穿上的装备
        
        public string addrId;
        public string onEquipId;

        /// <summary>
        /// Ids of the cards that CheckRedPoint flagged, rebuilt on every call.
        /// </summary>
        public List<int> pRedCardId = new List<int>();

        /// <summary>
        /// The current card's talents (its non-zero pursuit skills), which the skill tab shows and
        /// refreshes; UpdateCard fills it.
        /// </summary>
        public List<InheritSkill> UpgradeFactorSkill = new List<InheritSkill>();

        #region 卡牌红点显示

        /// <summary>
        /// True if any skill id of any card does not end in the digit 1, judged on its decimal
        /// text. For example, 10012 returns true at once, while 10011 lets the search go on. With
        /// no cards it returns false.
        /// </summary>
        public bool IsHaveSkillup()
        {
            Card[] card = Singleton<CardList>.me.cards.ToArray();

            for (int j = 0; j < card.Length; j++)
            {
                int[] cardskill = card[j].card.Skills;

                for (int i = 0; i < cardskill.Length; i++)
                {
                    _str = cardskill[i].ToString();
                    if (_str.Substring(_str.Length - 1, 1) != "1")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as one card has Quality above 1.
        /// </summary>
        public bool IsHaveQualityup()
        {
            Card[] card = Singleton<CardList>.me.cards.ToArray();

            for (int j = 0; j < card.Length; j++)
            {
                if (card[j].card.Quality > 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as one card has a non-zero Step value.
        /// </summary>
        public bool IsHaveQualityStepup()
        {

            Card[] card = Singleton<CardList>.me.cards.ToArray();

            for (int j = 0; j < card.Length; j++)
            {
                if (card[j].card.Step != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search of the live card list by card id.
        /// </summary>
        public bool IsHaveCard(int id)
        {
            Card[] card = Singleton<CardList>.me.cards.ToArray();
            for (int j = 0; j < card.Length; j++)
            {
                if (card[j].card.Id == id)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Sets index only. Refresh also calls UpdateCard. The lower-case init() is a different
        /// method that resets the materials and the snapshot.
        /// </summary>
        public void Init(int index)
        {
            this.index = index;
        }

        public void Refresh(int index)
        {
            Init(index);
            
            UpdateCard();
        }

        /// <summary>
        /// Moves index to the snapshot position of cardId without calling UpdateCard. If the id is
        /// not in the snapshot, index is left unchanged.
        /// </summary>
        public void RefreshToFirstCard(int cardId)
        {
            for (int i = 0; i < m_FixCardList.Count; i++)
            {
                if (m_FixCardList[i].card.Id == cardId)
                {
                    index = i;
                    break;
                }
            }
        }

        public void SetTab(Tab tab)
        {
            this.tab = tab;
        }

        /// <summary>
        /// Wraps past the end: with 5 cards, index 4 becomes 5 and then 0. Leaving an equip tab
        /// returns to EquipArea with equipIndex -1, so no slot stays selected for the new card.
        /// </summary>
        public void SetNext()
        {
            index ++;
            if (index >= m_FixCardList.Count)
            {
                index = 0;
            }
            if (tab == Tab.EquipArea || tab == Tab.EquipChangeArea)
            {
                tab = Tab.EquipArea;
                mainPanel.equipIndex = -1;
            }
            UpdateCard();
        }

        /// <summary>
        /// Wraps to the last card. With an empty snapshot, Count - 1 is -1, so index is held at 0.
        /// </summary>
        public void SetPrev()
        {
            index --;
            if (index < 0 )
            {
                index = m_FixCardList.Count - 1;
                if (index < 0)
                {
                    index = 0;
                }
            }
            if (tab == Tab.EquipArea || tab == Tab.EquipChangeArea)
            {
                tab = Tab.EquipArea;
                mainPanel.equipIndex = -1;
            }

            UpdateCard();
        }

        /// <summary>
        /// Creates the material list the first time and clears it afterwards, then retakes the card
        /// snapshot from CardList.
        /// </summary>
        public void init()
        {
            if (m_items == null)
            {
                m_items = new List<Item>();
            }
            else
            {
                m_items.Clear();
            }
            m_FixCardList = new List<Card>(Singleton<CardList>.me.cards);
        }


        /// <summary>
        /// Requires card to be set by UpdateCard. It sends the current card id and
        /// m_curQualityStep, and UpqualityCallback runs when the response arrives.
        /// </summary>
        public void msgQualityUp()
        {
            HttpMgr.me.SendMsg("card/upstep", UpqualityCallback, false,
                UrlParam.GenParams("id", Singleton<UiCardData>.me.card.card.Id),
                UrlParam.GenParams("step", m_curQualityStep));
        }

        /// <summary>
        /// Hides the quality panel, shows the success panel if m_isShowQualitySuccess is set, and
        /// runs UpdateCard before the card panel's UpdateUi so the panel reads the refreshed data.
        /// </summary>
        void UpqualityCallback(List<MsgData> allData)
        {
            AudioManager.me.Play("Audios/ui/U_0007", AudioManager.ChannelName.Sound);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CardQualityPanel);
            if (m_isShowQualitySuccess)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QualitySuccessPanel);
            }
            UpdateCard();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).m_cardQualityPanel.EffectGo();
        }

        /// <summary>
        /// Returns the snapshot position of m_cardId and clears m_cardId. If the card is not found,
        /// it returns 0 and leaves m_cardId set, so the next UpdateCard searches again.
        /// </summary>
        private int GetNewCardIndex()
        {   // 获得某卡牌最新的index
            for (int i = 0; i < m_FixCardList.Count; i++)
            {
                if (m_FixCardList[i].card.Id == m_cardId)
                {
                    m_cardId = 0;
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Quality bands are 0–1, 2–3, 4–6 and 7–10. Any other value, including a negative one,
        /// falls to the last branch, so quality 12 or -1 gets the same three colours. Channels are
        /// written as 0–255 values divided by 255f.
        /// </summary>
        public Color[] GetColorsByQuality(int cardquality)
        {
            Color[] colors = new Color[3];
            if (cardquality >= 0 && cardquality < 2)//白色卡牌
            {
                colors[0] = new Color(227 / 255f, 230 / 255f, 235 / 255f, 1);
                colors[1] = new Color(163 / 255f, 169 / 255f, 178 / 255f, 1);
                colors[2] = new Color(65 / 255f, 65 / 255f, 65 / 255f, 1);
            }
            else if (cardquality >= 2 && cardquality < 4)  //绿色卡牌
            {
                colors[0] = new Color(26 / 255f, 224 / 255f, 32 / 255f, 1);
                colors[1] = new Color(5 / 255f, 165 / 255f, 28 / 255f, 1);
                colors[2] = new Color(4 / 255f, 72 / 255f, 11 / 255f, 1);
            }
            else if (cardquality >= 4 && cardquality < 7)//蓝色卡牌
            {
                colors[0] = new Color(86 / 255f, 188 / 255f, 1, 1);
                colors[1] = new Color(10 / 255f, 99 / 255f, 198 / 255f, 1);
                colors[2] = new Color(4 / 255f, 40 / 255f, 69 / 255f, 1);
            }
            else if (cardquality >= 7 && cardquality < 11)//紫色卡牌
            {
                colors[0] = new Color(247 / 255f, 105 / 255f, 232 / 255f, 1);
                colors[1] = new Color(183 / 255f, 37 / 255f, 170 / 255f, 1);
                colors[2] = new Color(45 / 255f, 0 / 255f, 0 / 255f, 1);
            }
            else //橙色卡牌
            {
                colors[0] = new Color(1, 228 / 255f, 3 / 255f, 1);
                colors[1] = new Color(1, 134 / 255f, 15 / 255f, 1);
                colors[2] = new Color(77 / 255f, 47 / 255f, 5 / 255f, 1);
            }

            return colors;
        }

        /// <summary>
        /// Clears the suit data, takes the snapshot if it is empty, resolves index, and selects the
        /// card. It then rebuilds the equip slots, suit counts, experience, drug counts, star
        /// figures and the bag equip list for that card.
        /// </summary>
        public void UpdateCard()
        {
            suit.mSuit.Clear();
            mainPanel.haveFourSuit = false;
            // An empty snapshot, for example on the first open, is taken here before index is
            // used.
            if (m_FixCardList.Count == 0)
            {
                init();
            }
            
            if (m_cardId != 0)
            {
                index = GetNewCardIndex();
            }
            
            if (index >= 0 && index < m_FixCardList.Count)
            {
                // Prefers the live card from CardList so that values changed since the snapshot
                // are used. If the live lookup returns null, the snapshot entry is used instead.
                card = Singleton<CardList>.me.GetSingleCard(m_FixCardList[index].card.Id);
                if (card != null)
                {
                    qualityArea.lastFightPower = card.card.Fp;
                    // Keeps only the non-zero pursuit-skill ids, so [5, 0, 7] gives two talents, 5
                    // and 7. On the snapshot fallback, UpgradeFactorSkill keeps its previous
                    // contents.
                    UpgradeFactorSkill = System.Array.FindAll(card.card.PursuitSkills, id => id != 0).Select(id => new InheritSkill { Id = id }).ToList();
                }
                else
                {
                    card = m_FixCardList[index];
                    qualityArea.lastFightPower = card.card.Fp;
                }
                // 英雄商店卡牌展示的时候 经常出现集合变化导致的越界问题
                if (DataManager.getGainData().m_panelType == PanelFromType.Card)
                {
                    
                    // When the gain data's panel type is Card, index is realigned to where this
                    // card sits in the snapshot.
                    Singleton<UiCardData>.me.RefreshToFirstCard(card.card.Id);
                }
                
            }
            // Reads whichever card the steps above left selected.
            for (int i = 0; i < card.card.Equips.Length; i++)
            {
                // A slot id of 0 means empty. Each filled slot is counted under its suit id, and
                // its equip id is recorded at type[Type - 1], so Type must be 1 to 4. The fourth
                // piece of one suit sets haveFourSuit.
                if (card.card.Equips[i] != 0)
                {
                    mainPanel.equips[i] = Singleton<EquipList>.me.GetSingleEquip(card.card.Equips[i]);
                    var getData = mainPanel.equips[i].EquipDatas;
                    if ( suit.mSuit.ContainsKey(mainPanel.equips[i].EquipDatas.SuiteId) )
                    {
                        suit.mSuit[getData.SuiteId].type[getData.Type - 1] = getData.Id;
                        suit.mSuit[getData.SuiteId].count++;
                        if( suit.mSuit[getData.SuiteId].count == 4 )
                        {
                            mainPanel.haveFourSuit = true;
                        }
                    }
                    else
                    {
                        var newMset = new MSuite();
                        newMset.count = 1;
                        newMset.type[getData.Type - 1] = getData.Id;
                        suit.mSuit.Add(getData.SuiteId, newMset);
                    }
                }
                else
                {
                    mainPanel.equips[i] = null;
                }
            }

            mainPanel.levelExp = card.card.Exp;   //将英雄身上的Exp更改为相应英雄的Exp
            mainPanel.levelMaxExp = Singleton<Table<LevelCardData>>.me.GetById(card.card.Level).Exp;  

            mainPanel.expDrugCount0 = Singleton<UiBagData>.me.GetDrugCountById(2001);  
            mainPanel.expDrugCount1 = Singleton<UiBagData>.me.GetDrugCountById(2002); 
            mainPanel.expDrugCount2 = Singleton<UiBagData>.me.GetDrugCountById(2003);   
            CardStarData data = card.cardStarData;
            // At Star 6, starMaxExp is set to -1 and the star table is not read. Otherwise the
            // fragments needed are data.Star[Star], so a 2-star card reads Star[2].
            if (card.card.Star == 6)
            {
                mainPanel.starMaxExp = -1;
            }
            else
            {
                mainPanel.starMaxExp = data.Star[card.card.Star];
            }
            // The fragment count in the bag and the fragment id both come from the card's star
            // data.
            mainPanel.starExp = Singleton<UiBagData>.me.GetDrugCountById(data.NeedItemId);
            mainPanel.mStarNeedId = data.NeedItemId;

            pChangeEquips.Clear();
            pChangeEquips = Singleton<EquipList>.me.mBagEquip.ConvertAll(c => (Equip)c);
        }

        /// <summary>
        /// equipType is a 0-based slot and is passed on as equipType + 1, because equip Type starts
        /// at 1. Returns 1 when the bag holds any equip of that type and 3 otherwise, without
        /// comparing it with what the card wears.
        /// </summary>
        public int CheckIsCanEquip(int equipType, Card mCard) //检查这张卡的该装备位置上能否穿更好的装备
        {
            int isCheck = 3;// 1可以 3 不可以

            List<Equip> tempList = PosEquipList(equipType + 1, mCard);

            if (tempList.Count > 0)
            {
                isCheck = 1;
            }

            return isCheck;
        }

        /// <summary>
        /// Collects the bag items of type 9 into equipPicecs and sorts them with Utils.EquipPicec.
        /// </summary>
        public void GetEquipPicec()
        {
            equipPicecs.Clear();
            for (int i = 0; i < Singleton<BagList>.me.mBags.Count; i++)
            {
                Item item = Singleton<BagList>.me.mBags[i];
                if (item.item.ItemType == 9)//道具编辑器里多了一类(9)为装备碎片
                {
                    equipPicecs.Add(item);
                }
            }
            equipPicecs.Sort(Utils.EquipPicec);
        }

        /// <summary>
        /// True when any fragment's count reaches its item Value. For example, Value 30 with count
        /// 30 returns true.
        /// </summary>
        public bool RedPointEquipPiece()
        {
            for (int i = 0; i < Singleton<BagList>.me.mBags.Count; i++)
            {
                Item item = Singleton<BagList>.me.mBags[i];
                if (item.item.ItemType == 9 && item.count >= item.item.Value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An equipPos of 0 keeps every bag equip. Any other value keeps only the equips whose Type
        /// matches. Sorting happens only when isEquipMain is set.
        /// </summary>
        public List<Equip> PosEquipList(int equipPos, Card mcard, bool isEquipMain = false)
        {
            _posEquipList.Clear();
            _AllEquips = Singleton<UiBagData>.me.GetAllEquipsDataFromBag().ToArray();
            for (int i = 0; i < _AllEquips.Length; i++)
            {
                mequip = _AllEquips[i] as Equip;
                equipType = mequip.EquipDatas;
                if (equipPos == 0)
                {
                    _posEquipList.Add(mequip);
                }
                else
                {
                    if (equipType.Type == equipPos)
                    {
                        _posEquipList.Add(mequip);
                    }
                }
            }

            if (isEquipMain)//英雄界面
            {
                _posEquipList.Sort(Utils.CompareTheEquipChange);
            }

            return _posEquipList;
        }

        /// <summary>
        /// For each slot 0–3 with a candidate, merges the bag equips of that type with the worn
        /// one, sorts them with Utils.CompareByEquip, and looks only at the first entry. If the
        /// slot is empty or the first entry is not the worn equip, its id goes into onEquipId and
        /// the 1-based slot into addrId. For example, new ids 501 and 733 for slots 1 and 3 give
        /// "501-733" and "1-3".
        /// </summary>
        public void ScreeningEquip()
        {
            addrId = string.Empty;
            onEquipId = string.Empty;
            m_equiplist.Clear();
            for (int i = 0; i < 4; i++) 
            {
                bool isSameEquip = true;
                if (CheckIsCanEquip(i, card) == 1)
                {
                    m_equiplist = PosEquipList(i + 1, card);
                    
                    // The worn equip is added to the list that PosEquipList returned, which is the
                    // shared _posEquipList.
                    if (Singleton<UiCardData>.me.mainPanel.equips[i] != null)
                    {
                        m_equiplist.Add(Singleton<UiCardData>.me.mainPanel.equips[i]);
                    }
                    m_equiplist.Sort(Utils.CompareByEquip);

                    for (int j = 0; j < m_equiplist.Count; j++)
                    {
                        if (Singleton<UiCardData>.me.mainPanel.equips[i] == null)
                        {
                            onEquipId = onEquipId + "-" + m_equiplist[j].equip.Id;
                            break;
                        }
                        else if (m_equiplist[j].equip.Id == Singleton<UiCardData>.me.mainPanel.equips[i].equip.Id)
                        {
                            isSameEquip = false;
                            break;
                        }
                        else
                        {
                            onEquipId = onEquipId + "-" + m_equiplist[j].equip.Id;
                            break;
                        }
                    }
                    if (isSameEquip)
                    {//装备替换id
                        addrId = addrId + "-"+ (i + 1);
                    }
                }
            }
            // Both strings gain a leading hyphen in the same iterations, so removing one character
            // from each leaves matching lists.
            if (onEquipId != string.Empty && onEquipId!=null)
            {
                onEquipId = onEquipId.Substring(1);
                addrId = addrId.Substring(1);
            }
        }

        /// <summary>
        /// Looks at the slots filled by the last UpdateCard, so it describes the selected card
        /// only.
        /// </summary>
        public bool isHaveAllEquip()
        {
            bool isHave = true;
            for (int i = 0; i < 4; i++)
            {
                if (Singleton<UiCardData>.me.mainPanel.equips[i] == null)
                {
                    isHave = false;
                    break;
                }
            }
            return isHave;
        }

        /// <summary>
        /// Maps a quality value to a display suffix: 9 gives "+2", 15 gives "+4", and any unlisted
        /// value such as 4 gives an empty string.
        /// </summary>
        public string JinjieNum()
        {
            if (card.card.Quality == 3 || card.card.Quality == 5 || card.card.Quality == 8 || card.card.Quality == 12)
            {
                return "+1";
            }
            else if (card.card.Quality == 6 || card.card.Quality == 9 || card.card.Quality == 13)
            {
                return "+2";
            }
            else if (card.card.Quality == 10 || card.card.Quality == 14)
            {
                return "+3";
            }
            else if (card.card.Quality == 15)
            {
                return "+4";
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns false at the card level cap for the team level. Otherwise it adds each exp
        /// item's Value once per list entry, ignoring the stack count, and returns true once the
        /// total exceeds the level's Exp. For example, 100 + 300 + 250 = 650 is more than 500.
        /// </summary>
        public bool CheckHeroShengJi(Card pCheckCard)
        {
            if (pCheckCard.card.Level == Singleton<Table<LevelData>>.me.GetById(Singleton<UserData>.me.player.TeamLevel).CardLvl_Max)
            {
                return false;
            }
            List<Item> temList1 = Singleton<UiBagData>.me.GetAllExpDataFromBag();
            int nExp = pCheckCard.card.Exp;
            for (int i = 0; i < temList1.Count; i++)
            {
                nExp += temList1[i].item.Value;
                if (nExp > Singleton<Table<LevelCardData>>.me.GetById(pCheckCard.card.Level).Exp)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the equip system is unlocked, the slot is empty, and the bag holds an
        /// equip of that slot's type.
        /// </summary>
        public bool CheckIsCanEquipRed(int equipType, Card pCheckCard)
        {
            if (!Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.EquipOpen, false))
            {
                return false;
            }
            if (pCheckCard.card.Equips.Length > 0 && CheckIsCanEquip(equipType, pCheckCard) == 1 && pCheckCard.card.Equips[equipType] == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs at least 5 skill points. Slots 1 and 2 use data and must be below the card level.
        /// Slots 3 and 4 use passData with an offset of 20 * (i - 2). Example: slot 4 at level 30
        /// on a level-75 card gives 30 + 40 = 70 &lt; 75, is under the cap of 40, and passes if
        /// quality is at least 7.
        /// </summary>
        public bool CheckSkillPointMax(Card pCheckCard)
        {
            if (Singleton<UserData>.me.player.SkillPoint.Value < 5)
            {
                return false;
            }
            for (int i = 1; i < 5; i++)
            {
                if (i < 3)
                {
                    if (pCheckCard.skills[i].data != null && pCheckCard.skills[i].data.Level < pCheckCard.card.Level &&
                        pCheckCard.skills[i].data.Level < Singleton<UiCardData>.me.SkillMaxLevel[i-1] &&
                        pCheckCard.card.Quality >= mSkillQualityArray[i - 1])
                    {
                        return true;
                    }

                }
                else
                {
                    if (pCheckCard.skills[i].passData != null && pCheckCard.skills[i].passData.Level + 20 * (i - 2) < pCheckCard.card.Level
                        && pCheckCard.skills[i].passData.Level < Singleton<UiCardData>.me.SkillMaxLevel[i-1] &&
                        pCheckCard.card.Quality >= mSkillQualityArray[i - 1] )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a null card, a level below 2, or a quality of 14 or more. For each
        /// step i from 1 to 5 where getBitValue(i, Step) is false, it reads the row cardId*1000 +
        /// quality*10 + i, so card 12 at quality 3, step 2 reads row 12032. It returns true when
        /// the level meets NeedLevel and every material count is covered.
        /// </summary>
        public bool CheckHeroJinJie(Card pCheckCard)
        {
            if(pCheckCard == null)
            {
                return false;
            }
            if (pCheckCard.card.Level < 2 || pCheckCard.card.Quality >= 14)
            {
                return false;
            }
            for (int i = 1; i <= 5; i++)
            {
                if (!Utils.getBitValue(i, pCheckCard.card.Step))
                {
                    int CurQuailtyLevelId = pCheckCard.card.Id * 1000 + pCheckCard.card.Quality * 10 + i;
                    CardQualityLevelData data = Singleton<Table<CardQualityLevelData>>.me.GetById(CurQuailtyLevelId);
                    int tempMaterial = 0;
                    if (pCheckCard.card.Level < data.NeedLevel)
                    {
                        continue;
                    }
                    for (int j = 0; j < data.Item.Length; j++)
                    {
                        var needNum = data.ItemNum[j];
                        int nHave = Singleton<UiBagData>.me.GetDrugCountById(data.Item[j]);
                        if (nHave >= needNum)
                        {
                            tempMaterial++;
                        }
                    }
                    if (tempMaterial == data.Item.Length)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the card is at least level 2, below 6 stars, and the bag holds as many
        /// fragments as Star[current star] requires.
        /// </summary>
        public bool CheckHeroShengXing(Card pCheckCard)
        {
            if (pCheckCard.card.Level < 2 || pCheckCard.card.Star >= 6)
            {
                return false;
            }
            CardStarData tempData = pCheckCard.cardStarData;
            if (Singleton<UiBagData>.me.GetDrugCountById(tempData.NeedItemId) >= tempData.Star[pCheckCard.card.Star])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks every card without stopping early so that pRedCardId lists them all.
        /// CheckRedPointForMain stops at the first card that qualifies.
        /// </summary>
        public bool CheckRedPoint()
        {
			pRedCardId.Clear();
            bool isRed = false;
            Card[] card = Singleton<CardList>.me.cards.ToArray();
            for (int i = 0; i < card.Length; i++)
            {
                if(CheckHeroRed(card[i]))
                {
                    isRed = true;
					pRedCardId.Add(card[i].card.Id);
                }
            }
            return isRed;
        }

        public bool CheckRedPointForMain()//给主界面提供显示卡牌红点显示
        {
            for (int i = 0; i < Singleton<CardList>.me.cards.Count; i++)
            {
                if (CheckHeroRed(Singleton<CardList>.me.cards[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the star-up, quality-step, skill-point and empty-slot tests in that order and
        /// returns at the first that passes.
        /// </summary>
        public bool CheckHeroRed(Card pCheckCard)
        {
            if (CheckHeroShengXing(pCheckCard))
            {
                return true;
            }
            if (CheckHeroJinJie(pCheckCard))
            {
                return true;
            }
            if (CheckSkillPointMax(pCheckCard))
            {
                return true;
            }
            for (int i = 0; i < 4; i++)
            {
                if (CheckIsCanEquipRed(i, pCheckCard))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any card has an empty slot that a bag equip of that type could fill.
        /// </summary>
        public bool CheckIsCanEquipOn()
        {
            Card[] card = Singleton<CardList>.me.cards.ToArray();
            for (int j = 0; j < card.Length; j++)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (CheckIsCanEquipRed(i, card[j]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 该英雄的属性显示数据
        /// </summary>
        public class ProfileArea
        {
            public Net.Data.Card card;
            public CardTableData data;
        }
        /// <summary>
        /// 该英雄的属性数据
        /// </summary>
        public class PropertyArea
        {
            public Net.Data.Card card;
            public CardTableData data;
        }

        /// <summary>
        /// 英雄技能显示数据
        /// </summary>
        public class SkillArea
        {
            public Skill[] items = new Skill[5];         
        }
        /// <summary>
        /// 英雄进阶显示数据
        /// </summary>
        public class QualityArea
        {
            /// <summary>
            /// One entry for each of the three materials a quality step can need.
            /// </summary>
            public QualityUpgradeItem[] needItems = new QualityUpgradeItem[3];
            public int curFightPower = 0;                                        // 当前战力
            public int lastFightPower = 0;                                       // 之前战力
            public class QualityUpgradeItem
            {
                public Item item = new Item();
                public int count = 0;
                public int needCount = 0;
            }
        }
        /// <summary>
        /// 英雄卡牌训练数据
        /// </summary>
        public class MainPanel
        {
            public bool haveFourSuit = false;                              //是否集齐4件套装
            public Equip showEquip;                                                               //让装备详细信息界面显示哪件装备
            public bool isOnEquip;                                                     //是否已装备
            public int equipIndex;                                                               //点击装备哪个孔位
            public bool isNowEquip = true;                                            //当前选中的装备
            public Equip[] equips = new Equip[4];


            public Card card;
            public int expDrugCount0;                                                  //初级经验药水
            public int expDrugCount1;                                                  //中级经验药水
            public int expDrugCount2;                                                  //高级经验药水
            public int levelExp;                                                       //英雄当前经验
            public int levelMaxExp;                                                    //英雄当前可升级所需总经验
            public int starExp;                                                        //英雄升星 碎片总数
            public int starMaxExp;                                                     //英雄升星 当前星级所需 碎片总数
            public int mStarNeedId;                                                    //英雄升星 碎片ID

            public int mCurrentUseId = 2001;                                             //当前使用药水ID

            /// <summary>
            /// Picks the highest drug id with a positive count, checking 2003, then 2002, then
            /// 2001. Returns 0 when none is held.
            /// </summary>
            public int GetDrugId()
            {
                if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(2003) && Singleton<UserData>.me.player.Bag.Item[2003] > 0)
                {
                    return 2003;
                }
                else if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(2002) && Singleton<UserData>.me.player.Bag.Item[2002] > 0)
                {
                    return 2002;
                }
                else if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(2001) && Singleton<UserData>.me.player.Bag.Item[2001] > 0)
                {
                    return 2001;
                }
                return 0;
            }
        }

        /// <summary>
        /// 套装数据
        /// </summary>
        public class SuitItem
        {
            public Dictionary<int, MSuite> mSuit = new Dictionary<int, MSuite>();
        }
        /// <summary>
        /// Worn pieces of one suit: count counts them, and type stores each piece's equip id at
        /// index Type - 1.
        /// </summary>
        public class MSuite
        {
            public int count = 0;
            public int[] type = new int[4];
        }

        /// <summary>
        /// SetNext and SetPrev return EquipChangeArea to EquipArea when the card changes.
        /// </summary>
        public enum Tab
        {
            GrowUpArea = 0,
            SkillArea = 1,
            EquipArea = 2,
            QualityArea = 3,
            EquipChangeArea = 4,
            TeZhiArea = 5,
            PropertyShowArea=6
        }

        /// <summary>
        /// The card's two looks on the card screen (the tabs of UI.UiCardModel): the animated model
        /// or the painting.
        /// </summary>
        public enum CardModelType
        {
            SpineModel = 0,
            CardPainting = 1
        }
    }
}
