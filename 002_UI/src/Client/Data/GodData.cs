/*
 * Holds the client-side state for the god screen. This includes the shown god card, its selected
 * tab, the split lists of talent slots, and a cached list of god-type table rows. It also works
 * out red-point flags from the player's cards, bag and tables. UI panels read these fields, call
 * SetMCardData or UpdateSkillData to refresh them, and start level, star and talent upgrades
 * through HttpMgr requests. The reply handlers refresh the god panel, then run the stored callback
 * and the UpdateGodRedPoint hook. Init must run before the list-using methods, and setGodList must
 * run before ResData.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Common;
using System.Collections.Generic;
using DataMgr;
using Net.Data;
using Net;
using System;
using UI;

namespace Client.Data
{
    // 天神相关数据
    public class GodData
    {
        /// <summary>
        /// The god card the panel shows. SetMCardData and the level-up reply replace it, and it is
        /// null when the player does not own the god with showGodId.
        /// </summary>
        public Card mCardData;
        public int mIndex = 0;
        /// <summary>
        /// Card id of the god to show; SetMCardData, IsHaveGod and ResData keep mCardData in step
        /// with it.
        /// </summary>
        public int showGodId = 100001;
        public TalentUpData mNextTalentupData;
        public Net.Data.TalentUp _talentup;
        /// <summary>
        /// God rows (Type 2) from the card table, filled once by setGodList; ResData takes its
        /// first entry as the default god.
        /// </summary>
        public List<CardTableData> m_cardGods;
        /// <summary>
        /// GetUpNeedTime reads this as a count of minutes.
        /// </summary>
        public int timeTatal = 0;
        /// <summary>
        /// Callback for the pending level-up request; a second SendUplevel before the reply
        /// replaces it.
        /// </summary>
        private Action m_uplevelCallback;

        /// <summary>
        /// Talent slots whose TalentUpData.Target is 0; UpdateSkillData rebuilds this list together
        /// with the right list.
        /// </summary>
        public List<GodSkillItemData> m_GodSkillDatasLeft;
        /// <summary>
        /// Talent slots with any other Target value.
        /// </summary>
        public List<GodSkillItemData> m_GodSkillDatasRight;

        public GodTag showTag;

        /// <summary>
        /// Ids of owned god cards that the last CheckRedPoint call found upgradable.
        /// </summary>
        public List<int> pRedGodId = new List<int>();
        /// <summary>
        /// Hook run at the end of each upgrade reply so listeners can recheck red points.
        /// </summary>
        public Action UpdateGodRedPoint;
        private Action m_upstarCallback;

        public void Init()
        {
            m_cardGods = new List<CardTableData>();
            m_GodSkillDatasLeft = new List<GodSkillItemData>();
            m_GodSkillDatasRight = new List<GodSkillItemData>();
        }

        /// <summary>
        /// Returns true when the tag was already selected and nothing changed, and false after
        /// switching showTag to the new tag.
        /// </summary>
        public bool SetTag(GodTag tag)
        {
            if (showTag == tag)
            {
                return true;
            }
            showTag = tag;
            return false;
        }

        public string GetUpNeedTime()
        {
           
            // Splits the minute count. For example, 1500 gives 1 day (1500 / 1440), leaving 60
            // minutes, which is 1 hour and 0 minutes.
            int _day = timeTatal / 1440;
            int _hour = (timeTatal % 1440) / 60;
            int _mini = (timeTatal % 1440) % 60;
            return string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name978), _day, _hour, _mini);
        }



        /// <summary>
        /// Reloads the shown card first, then builds one GodSkillItemData per talent-tree slot. A
        /// slot's current talent id is the card's Talent entry, or the tree's base id TIdArr[i]
        /// when that entry is 0. Slots whose TLimitStar exceeds the card's Star get level 0. An
        /// open slot with no upgrades is level 1; otherwise the level is the offset from the base
        /// id plus one, so base 120101 and current 120105 give level 5. index counts across both
        /// lists, so it stays the slot position that GetCardTalentUp sends.
        /// </summary>
        public void UpdateSkillData()
        {
            SetMCardData(mCardData.data.Id);
            TalentTreeData _data = Singleton<Table<TalentTreeData>>.me.GetById(mCardData.data.Id);
            m_GodSkillDatasLeft.Clear();
            m_GodSkillDatasRight.Clear();

            int index = 0;
            for (int i = 0; i < _data.TIdArr.Length; i++)
            {
                int id;
                int level = 0;
                id = mCardData.card.Talent[i] == 0 ? _data.TIdArr[i] : mCardData.card.Talent[i];
                TalentUpData tdata = Singleton<Table<TalentUpData>>.me.GetById(id);
                if (_data.TLimitStar[i] <= mCardData.card.Star)
                {
                    if (mCardData.card.Talent[i] == 0)
                    {
                        level = 1;
                    }
                    else
                    {
                        level = mCardData.card.Talent[i] - _data.TIdArr[i] + 1;
                    }
                }
                if (tdata.Target == 0)
                {
                    m_GodSkillDatasLeft.Add(new GodSkillItemData(tdata, level, _data.TLimitStar[i], index, 0));
                }
                else
                {
                    m_GodSkillDatasRight.Add(new GodSkillItemData(tdata, level, _data.TLimitStar[i], index, 1));
                }
                index++;
            }
        }

        /// <summary>
        /// 设置天神列表数据。
        /// </summary>
        public void setGodList()
        {
            // The list is built once; later calls keep the cached rows.
            if (m_cardGods.Count != 0)
                return;

            m_cardGods.Clear();

            for (int i = 0; i < Singleton<Table<CardTableData>>.me.datas.Length; ++i)
            {
                // Only Type 2 rows are kept as god cards.
                if ((int) Singleton<Table<CardTableData>>.me.datas[i].Type == 2)
                {
                    m_cardGods.Add(Singleton<Table<CardTableData>>.me.datas[i]);
                }
            }
        }

        /// <summary>
        /// Sends the level-up request for the shown card; OnUplevelHandler handles the reply and
        /// then runs callBack.
        /// </summary>
        public void SendUplevel(Action callBack)
        {
            m_uplevelCallback = callBack;
            SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("card/uplevel", OnUplevelHandler, false,
                UrlParam.GenParams("id", mCardData.card.Id));
        }

        /// <summary>
        /// Sends the star-up request for the shown card. OnUpStarHandler opens GodUpStarPanel,
        /// refreshes the god panel, then runs callBack and UpdateGodRedPoint in that order.
        /// </summary>
        public void SendUpStar(Action callBack)
        {
            m_upstarCallback = callBack;
            SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("card/upanimalstar", OnUpStarHandler, false,
                UrlParam.GenParams("id", mCardData.card.Id));
        }

        void OnUpStarHandler(List<MsgData> allData)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GodUpStarPanel);
            PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).updateGodProperty();
            if (m_upstarCallback != null)
            {
                m_upstarCallback();
            }

            if (UpdateGodRedPoint != null)
            {
                UpdateGodRedPoint();
            }
        }

        /// <summary>
        /// mCardData becomes null when CardList has no card for cardid, which IsHaveGod relies on.
        /// </summary>
        public void SetMCardData(int cardid)
        {
            showGodId = cardid;
            mCardData = Singleton<CardList>.me.GetSingleGodCard(showGodId);
        }

        /// <summary>
        /// m_cardGods must already be filled by setGodList, or indexing it throws. Resets the
        /// screen to the first god row and the level-up tab.
        /// </summary>
        public void ResData()
        {
            SetMCardData(m_cardGods[0].Id);
            showTag = GodTag.UpLevel;
        }

        /// <summary>
        /// Also reloads mCardData from showGodId, so callers get a fresh card as well as the
        /// answer.
        /// </summary>
        public bool IsHaveGod()
        {
            SetMCardData(showGodId);
            if (mCardData == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks ownership without touching mCardData or showGodId.
        /// </summary>
        public bool IsHaveGod(int cardid)
        {
            if (Singleton<CardList>.me.GetSingleGodCard(cardid) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Plays the level-up effect for each ACK_LEVEL_AND_EXP message with a positive
        /// LevelChange. It then reloads the card from CardList by its id, so updateGodProperty
        /// reads the card as CardList holds it after the reply. The stored callback runs before the
        /// red-point hook.
        /// </summary>
        private void OnUplevelHandler(List<MsgData> allData)
        {
            for (int i = 0; i < allData.Count; ++i)
            {
                MsgId _id = (MsgId) Convert.ToInt32(allData[i].MsgId);

                if (_id == MsgId.ACK_LEVEL_AND_EXP)
                {
                    CardLevelAndExp data = MsgJson.JsonDeserializeObject<CardLevelAndExp>(allData[i].Data);
                    if (data.LevelChange > 0)
                    {
                        PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).mUpStarLevelPanel.PlayEffect();
                    }
                }
            }
            
            DataManager.getGodData().mCardData = Singleton<CardList>.me.GetSingleGodCard(DataManager.getGodData().mCardData.card.Id);
            PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).updateGodProperty();

            if (m_uplevelCallback != null)
            {
                m_uplevelCallback();
            }

            if (UpdateGodRedPoint != null)
            {
                UpdateGodRedPoint();
            }
        }

        private UiGodSkillItem upSkillItem;

        /// <summary>
        /// Stores item so OnCardTalentUpHandler can hand the reply to it. Only one item is
        /// remembered, so a second request before the reply redirects the update. _index is the
        /// slot position taken from GodSkillItemData.
        /// </summary>
        public void GetCardTalentUp(UiGodSkillItem item, int _index)
        {
            upSkillItem = item;
            SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("card/talentup", OnCardTalentUpHandler, false,
                UrlParam.GenParams("id", mCardData.data.Id), UrlParam.GenParams("index", _index));
        }

        void OnCardTalentUpHandler(List<MsgData> allData)
        {
            UiNewGodPanel ngpanel =
                PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel);

            for (int i = 0; i < allData.Count; ++i)
            {

                // For each message with this id, the payload's Value goes to the requesting item's
                // BackDo, and the soul count label is refreshed.
                if (allData[i].MsgId == 92)
                {
                    BaseNetData2 data = MsgJson.JsonDeserializeObject<BaseNetData2>(allData[i].Data);
                    upSkillItem.BackDo(data.Value);
                    ngpanel.mGodSkillPanel.UpdateGodSoul();
                }
            }

            if (UpdateGodRedPoint != null)
            {
                UpdateGodRedPoint();
            }
            ngpanel.updateGodProperty();
        }

        public TalentUpData getGodTalentData(int id)
        {
            var data = Singleton<Table<TalentUpData>>.me.GetById(id);
            return data;
        }

        /// <summary>
        /// Adds up the values of the attribute pairs that match type. With Arr1 and Arr2 both equal
        /// to type the result is Value1 + Value2; with neither it is 0.
        /// </summary>
        public int GetTanlentValue(TalentUpData _data, int type)
        {
            int _v = 0;
            if (_data.Arr1 == type)
            {
                _v += _data.Value1;
            }
            if (_data.Arr2 == type)
            {
                _v += _data.Value2;
            }
            return _v;
        }

        /// <summary>
        /// Returns true as soon as any owned god card has a nonzero Talent entry in any slot.
        /// </summary>
        public bool IsHaveLevelup()
        {
            for (int i = 0; i < Singleton<CardList>.me.mGodCards.Count; i++)
            {
                for (int j = 0; j < Singleton<CardList>.me.mGodCards[i].card.Talent.Length; j++)
                {
                    if (Singleton<CardList>.me.mGodCards[i].card.Talent[j] > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public TalentTreeData getGodTalentTree(int id)
        {
            var data = Singleton<Table<TalentTreeData>>.me.GetById(id);
            return data;
        }

        /// <summary>
        /// 获取等级天神数据
        /// </summary>
        /// <param name="godData"></param>
        /// <param name="index">数组下标</param>
        /// <param name="limitLevel">需求等级</param>
        /// <returns></returns>
        public int GetServerGodData(Card godData, int index, int limitLevel)
        {
            // Returns -1 while the card's Level is below limitLevel and 0 when CardList has no
            // card with this id. Otherwise it returns the Talent entry at index from the CardList
            // copy, which can itself be 0 for an untouched slot.
            if (godData.card.Level >= limitLevel)
            {
                Card card = Singleton<CardList>.me.GetSingleGodCard(godData.card.Id);
                if (card != null)
                {
                    return card.card.Talent[index];
                }
                return 0;
                    
            }
                
            return -1;
        }

        public bool CheckRedPoint()
        {
            // pRedGodId is rebuilt from scratch, so it lists only the cards found on this pass.
            pRedGodId.Clear();
            var isHave = false;
            for (int i = 0; i < Singleton<CardList>.me.mGodCards.Count; i++)
            {
                if (CheckGodRed(Singleton<CardList>.me.mGodCards[i]))
                {
                    isHave = true;
                    pRedGodId.Add(Singleton<CardList>.me.mGodCards[i].card.Id);
                }
            }
            return isHave;
        }

        /// <summary>
        /// CheckCanUpSkillPoint writes this count and CheckSkillRedPoint reads it afterwards, so
        /// the two must run in that order for the same god.
        /// </summary>
        private int bagNum;
        private bool CheckCanUpSkillPoint(int godId)
        {
            // The god's soul item id is 5000 plus the last five digits of the god id, so 100002
            // gives 5002. A missing item leaves bagNum at 0.
            int item = 5000 + godId % 100000;
            Singleton<UserData>.me.player.Bag.Item.TryGetValue(item, out bagNum);
            return bagNum > 0;
        }

        public bool CheckSkillRedPoint(int godId)
        {
            if (CheckCanUpSkillPoint(godId))
            {
                Card _data = Singleton<CardList>.me.GetSingleGodCard(godId);
                if (_data == null)
                {
                    return false;
                }

                TalentTreeData tableData = Singleton<Table<TalentTreeData>>.me.GetById(godId);
                int limitIndex = 0;
                // Takes the first slot whose star requirement equals the current Star; if none
                // matches, limitIndex stays 0 and only slot 0 is checked.
                for (int i = 0; i < tableData.TLimitStar.Length; i++)
                {
                    if (tableData.TLimitStar[i] == _data.card.Star)
                    {
                        limitIndex = i;
                        break;
                    }
                }
                for (int i = 0; i <= limitIndex; i++)
                {
                    // A slot is a candidate while its level (offset from the base id plus one) is
                    // below the card's Level.
                    if (_data.card.Talent[i] - tableData.TIdArr[i] + 1 < _data.card.Level)
                    {
                        TalentUpData uData = Singleton<Table<TalentUpData>>.me.GetById(_data.card.Talent[i]);
                        if (uData != null)
                        {
                            // Enough souls for the cost, as the upgrade button accepts.
                            if (bagNum >= uData.Num)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool CheckUpStarRedPoint(int godId)
        {
            Card _data = Singleton<CardList>.me.GetSingleGodCard(godId);
            if (_data == null)
            {
                return false;
            }
            // Cards at Star 6 or above never show this red point.
            if (_data.card.Star >= 6)
            {
                return false;
            }

            // The row id joins card id and star, so card 100001 at Star 3 reads row 1000013.
            AnimationUpStarData exp = Singleton<Table<AnimationUpStarData>>.me.GetById(_data.card.Id*10 + _data.card.Star);

            if (_data.card.ExpStar >= exp.NeedExp)
            {
                return true;
            }
            else
            {
                // Adds 10 experience per whole 60 units of server time since UpStarTime. For
                // example, ExpStar 100 with 300 units elapsed gives 100 + 5 * 10 = 150, which is
                // compared against NeedExp.
                long disTime = Singleton<ServerTime>.me.serverTime - _data.card.UpStarTime;
                int gTime = (int) (disTime/60);

                int needExp = _data.card.ExpStar + gTime*10;
                if (needExp >= exp.NeedExp)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsHaveExpItem()
        {
            // True when the bag has a key for any of these three item ids, whatever count is
            // stored.
            if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(2101) ||
                Singleton<UserData>.me.player.Bag.Item.ContainsKey(2102) ||
                Singleton<UserData>.me.player.Bag.Item.ContainsKey(2103))
            {
                return true;

            }
            return false;
        }

        public bool CheckUpLevelRedPoint(int godId)
        {
            if (IsHaveExpItem())
            {
                Card _data = Singleton<CardList>.me.GetSingleGodCard(godId);
                if (_data == null)
                {
                    return false;
                }
                // Needs one of those items and a card Level below the player's TeamLevel.
                if (_data.card.Level >= Singleton<UserData>.me.player.TeamLevel)
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        public bool MainSceneCheckGodRedPoint()
        {
            // Nothing shows until the god system is unlocked. After that, the three fixed god ids
            // are checked in this order and the first hit returns.
            if (!Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodSystemOpen, false))
            {
                return false;
            }
            else
            {
                if (CheckRed(100001))
                {
                    return true;
                }

                if (CheckRed(100003))
                {
                    return true;
                }

                if (CheckRed(100002))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckRed(int godId)
        {
            // Checks level, then talent, then star; the first true ends the check, so the later
            // checks don't run.
            if (CheckUpLevelRedPoint(godId))
            {
                return true;
            }
            if (CheckSkillRedPoint(godId))
            {
                return true;
            }
            if (CheckUpStarRedPoint(godId))
            {
                return true;
            }
            return false;
        }

        private bool CheckGodRed(Card godData)
        {
            var isHave = false;
            TalentTreeData talentTreeData = DataManager.getGodData().getGodTalentTree(godData.card.Id);
            // Takes the sixth digit of the card id: 100002 gives 2, so talentId is 100101 + 20000
            // = 120101. That row's Item sets the owned count Num used for every slot.
            int godId = int.Parse(godData.card.Id.ToString().Substring(5, 1));

            int talentId = 100101 + 10000*godId;
            TalentUpData talentData = DataManager.getGodData().getGodTalentData(talentId);
            int Num = Singleton<UiBagData>.me.GetDrugCountById(talentData.Item);

            for (int i = 0; i < godData.card.Talent.Length; i++)
            {
                int data = GetServerGodData(godData, i, talentTreeData.TLimitStar[i]);
                // A slot is also skipped when the card's Level is at most the raw Talent entry.
                if (godData.card.Level <= godData.card.Talent[i])
                {
                    data = -1;
                }

                if (data == -1)
                {
                    continue;
                }
                else if (data == 0)
                {
                    // An untouched slot is priced by its first row; slot 2 of god 2 is 120101 +
                    // 200 = 120301.
                    var Id = 100101 + 10000*godId + 100*i;
                    if (Num >= Singleton<Table<TalentUpData>>.me.GetById(Id).Num)
                    {
                        isHave = true;
                    }
                }
                else
                {
                    // The last two digits of the talent id come out as the fraction: 120150 gives
                    // "1201.50", so 50, and such a slot is skipped. Otherwise the next row, data +
                    // 1, gives the cost.
                    var ss = (data/100f).ToString("0.00");
                    var aaa = int.Parse(ss.Split('.')[1]);
                    if (aaa == 50)
                    {
                        continue;
                    }
                    if (Num >= Singleton<Table<TalentUpData>>.me.GetById(data + 1).Num)
                    {
                        isHave = true;
                    }
                }
            }
            
            return isHave;
        }
    }
}
