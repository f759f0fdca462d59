/*
 * Builds the quest list shown by the task panel, works out each quest's state and progress text,
 * and handles claiming rewards. SetFilter rebuilds listArea.quests from the player's quest
 * dictionary. It keeps only quests of the chosen table type (1 for common, 2 for daily) whose
 * NeedLevel the team level meets, and SetTaskStateByTaskType sets each one's state and progress
 * string. CheckTaskState copies the state-1 quests into stateCompleteQueseList, which GetAllReward
 * sends to the server as a dash-joined id string. OnTaskFinish turns the reply messages into
 * reward entries, shows the reward panel and refreshes the task panel. The red-point checks and
 * isDaliyNull call SetFilter, so they rebuild the shared list and change the current filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Net;
using Net.Data;
using UI;
using UnityEngine;

namespace Client.Data
{
    #region ui变量

    public class UiQuestData
    {

        #region UI数据区域

        /// <summary>
        /// 任务列表区域
        /// </summary>
        public class ListArea
        {
            /// <summary>
            /// 任务列表过滤条件
            /// </summary>
            public enum Filter
            {
                /// <summary>
                /// 任务
                /// </summary>
                [Description("任务")]
                CommonQuest = 1,
                /// <summary>
                /// 每日任务
                /// </summary>
                [Description("每日任务")]
                DailyQuest,
            }

            /// <summary>
            /// 当前过滤方式
            /// </summary>
            public Filter filter;

            /// <summary>
            /// 任务列表
            /// </summary>
            public List<Quest> quests;
        }

        #endregion

        /// <summary>
        /// Holds the string built by the most recent IdIntToString call; each call overwrites it.
        /// </summary>
        public string questIds;
        /// <summary>
        /// listArea.quests stays null until Init runs, so Init must come before SetFilter,
        /// CheckTaskState or any red-point check.
        /// </summary>
        public ListArea listArea = new ListArea();
        /// <summary>
        /// Quests whose state is 1, filled by CheckTaskState and emptied by OnTaskFinish;
        /// GetAllReward only sends a request while this list has entries.
        /// </summary>
        public List<Quest> stateCompleteQueseList = new List<Quest>();


        #region 网络请求

        /// <summary>
        /// 请求领取任务奖励
        /// </summary>
        /// <param name="taskId"></param>
        public void QuestFinish(int taskId)
        {
            // The reply goes to OnTaskFinish, the same handler the one-key request uses, so single
            // and bulk claims show rewards the same way.
            HttpMgr.me.SendMsg("quest/finish", OnTaskFinish, false, UrlParam.GenParams("id", taskId));
        }

        public void OnTaskFinish(List<MsgData> allData)
        {
            // Stays true unless the reply holds a team-level-up message; the second pass reads it
            // to decide whether vigour changes become reward entries.
            var team_up_sign = true;
            // This first pass must finish before the second one, because a level-up message may
            // come after the vigour message in the reply.
            for (var i = 0; i < allData.Count; i++)
            {
                var cmd = allData[i].MsgId;
                if (cmd == Convert.ToInt32(MsgId.ACK_TEAM_LEVEL_UP))
                {
                    AudioManager.me.Play("Audios/ui/U_0005");
                    team_up_sign = false;
                }
            }

            // Both lists are cleared before they are filled, so entries from an earlier claim do
            // not mix with this reply's rewards.
            DataMgr.DataManager.getMailData().mItemList.Clear();
            DataMgr.DataManager.getCallRewardData().mCardList.Clear();
            for (var i = 0; i < allData.Count; i++)
            {
                var cmd = allData[i].MsgId;

                // Carnival data replaces the player's carnival state outright and adds no reward
                // entry.
                if (cmd == Convert.ToInt32(MsgId.ACK_CARNIVAL))
                {
                    var tmp = MsgJson.JsonDeserializeObject<CarnivalMsg>(allData[i].Data);
                    Singleton<UserData>.me.player.Event.Carnivals = tmp.Carnivals;
                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    // The entry points at the item table row for the message's Id, and its count
                    // is the Changed amount, not the new total.
                    var tmp = MsgJson.JsonDeserializeObject<Net.Data.Item>(allData[i].Data);
                    ItemData d = Singleton<Table<ItemData>>.me.GetById(tmp.Id);
                    Item i1 = new Item();
                    i1.count = tmp.Changed;
                    i1.ShowName = true;
                    i1.item = d;
                    Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    var tmp = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    // Coin changes become a client-side item with a fixed id, name string and
                    // icon; unlike diamonds, they are added even when Changed is zero or negative.
                    Item i1 = Utils.CreateClientItem(tmp.Changed, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000);
                    Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    var tmp = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    // A diamond entry is added only for a positive change; a spend or a zero
                    // change adds nothing.
                    if (tmp.Changed > 0)
                    {
                        Item i1 = Utils.CreateClientItem(tmp.Changed, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001);
                        Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                    }

                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_VIGOUR))
                {
                    // When the team levelled up in this reply, the vigour change is left out of
                    // the reward entries.
                    if (team_up_sign)
                    {
                        var tmp = MsgJson.JsonDeserializeObject<VigourChange>(allData[i].Data);
                        Item i1 = Utils.CreateClientItem(tmp.Changed, 100010, Singleton<StringManager>.me.GetById(StringIndex.Name582), "TiLi01", 10000);
                        Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                    }

                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_LEVEL_AND_EXP))
                {
                    // Level/exp and team-level messages produce the same kind of entry, with the
                    // same id, name and icon, counted by Changed.
                    var tmp = MsgJson.JsonDeserializeObject<CardLevelAndExp>(allData[i].Data);
                    Item i1 = Utils.CreateClientItem(tmp.Changed, 100005, Singleton<StringManager>.me.GetById(StringIndex.Name581), "100001", 10000);
                    Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_TEAM_LEVEL))
                {
                    var tmp = MsgJson.JsonDeserializeObject<CardLevelAndExp>(allData[i].Data);
                    Item i1 = Utils.CreateClientItem(tmp.Changed, 100005, Singleton<StringManager>.me.GetById(StringIndex.Name581), "100001", 10000);
                    Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                }

                else if (cmd == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    var tmp = MsgJson.JsonDeserializeObject<NewCard>(allData[i].Data);
                    // A new card goes to the crusade data and the call-reward card list, not to
                    // the item list.
                    DataMgr.DataManager.getCrusadeData().AddCarditem(tmp, true);
                    DataMgr.DataManager.getCallRewardData().mCardList.Add(tmp);
                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_STAR_PRIZE))
                {
                    var tmp = MsgJson.JsonDeserializeObject<InstanceStarMsg>(allData[i].Data);
                    // Stores the star prize value under its instance id, replacing any earlier
                    // value for that id.
                    Singleton<UserData>.me.player.Instance.StarPrize[tmp.Id] = tmp.Value;
                }
                else if (cmd == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    var tmp = MsgJson.JsonDeserializeObject<NewEquip>(allData[i].Data);
                    // Equipment always shows as a single entry with count 1, looked up in the item
                    // table by its EquipId.
                    Equip i1 = new Equip();
                    i1.equip = tmp.Equip;
                    i1.item = Singleton<Table<ItemData>>.me.GetById(tmp.Equip.EquipId);
                    i1.count = 1;
                    i1.ShowName = true;
                    Utils.AddToArrayList(i1, DataMgr.DataManager.getMailData().mItemList, false);
                }
            }

            // The reward panel is cleared and rebuilt only after both lists are complete, then
            // shown as the only panel.
            AudioManager.me.Play("Audios/ui/U_0011");
            var m_uiReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            m_uiReward.ClearUI();
            m_uiReward.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
            // After this, a second one-key request finds the list empty until CheckTaskState runs
            // again.
            stateCompleteQueseList.Clear();
            // The task panel is refreshed so that claimed quests update their display.
            var ui_task = UI.PanelManage.me.GetPanel<UI.UiTask>(PanelID.TaskPanel);
            ui_task.updateTaskList();
        }
        #endregion

        #region 领取任务

        /// <summary>
        /// 一键领取任务
        /// </summary>
        public void GetAllReward()
        {
            // With no completed quests, a tip is shown and no request is sent.
            if (stateCompleteQueseList.Count > 0)
            {
                // Quest types 1 and 0 send the same request; any other value sends nothing.
                switch (UI.PanelManage.me.GetPanel<UI.UiTask>(UI.PanelID.TaskPanel).m_questType)
                {
                    case 1:
                        // The "type" parameter carries the dash-joined id string from
                        // IdIntToString.
                        HttpMgr.me.SendMsg("quest/onekeyget", OnTaskFinish, false, UrlParam.GenParams("type", IdIntToString(stateCompleteQueseList)));
                        break;
                    case 0:
                        HttpMgr.me.SendMsg("quest/onekeyget", OnTaskFinish, false, UrlParam.GenParams("type", IdIntToString(stateCompleteQueseList)));
                        break;
                }
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name355));
            }
        }

        /// <summary>
        /// 把id转成字符串
        /// </summary>
        /// <param name="questList"></param>
        /// <returns></returns>
        public string IdIntToString(List<Quest> questList)
        {
            // The field is reset first, so ids from an earlier call do not carry over. Each id is
            // followed by a dash, the last one too: ids 101 and 102 give "101-102-". An empty list
            // gives an empty string.
            questIds = string.Empty;
            foreach (var quest in questList)
            {
                questIds = this.questIds + quest.data.Id + "-";
            }

            Debuger.Log("当前的字符串为：" + questIds);
            return questIds;
        }
        #endregion


        public void Init()
        {
            // Starts on the common filter with an empty list; calling Init again replaces the list
            // object with a new one.
            this.listArea.filter = ListArea.Filter.CommonQuest;
            this.listArea.quests = new List<Quest>();
        }



        /// <summary>
        /// 检查任务是否完成
        /// </summary>
        public void CheckTaskState()
        {
            // Reads only listArea.quests, so the result reflects whichever filter SetFilter last
            // built.
            this.stateCompleteQueseList.Clear();
            foreach (var quest in this.listArea.quests)
            {
                if (quest.state == 1)
                {
                    stateCompleteQueseList.Add(quest);
                }
            }
        }
        /// <summary>
        /// 设置过滤方式
        /// </summary>
        /// <param name="filter"></param>
        public void SetFilter(ListArea.Filter filter)
        {
            // Rebuilds the existing list object in place rather than replacing it, then sorts it.
            // A filter value other than the two handled leaves the list empty.
            listArea.filter = filter;
            ClearList();
            if (filter == ListArea.Filter.CommonQuest)
            {
                AddCommonQuestToList();
            }
            else if (filter == ListArea.Filter.DailyQuest)
            {
                AddDaliyQuestToList();
            }
            // The display order comes from Utils.CompareByFinish and is applied after every
            // rebuild.
            listArea.quests.Sort(Utils.CompareByFinish);
        }

        public void update()
        {
            Debuger.Log("djdjdjjdjdjdjdj的list area 为：" + this.listArea);
        }

        private void ClearList()
        {
            listArea.quests.Clear();
        }
        /// <summary>
        /// 添加普通主线任务
        /// </summary>
        private void AddCommonQuestToList()
        {
            // Each entry maps a task table id to the player's finish count. Every quest starts
            // with state 2 and progress "count/FinishValue", for example 3 of 5 gives "3/5",
            // before SetTaskStateByTaskType may change either.
            foreach (KeyValuePair<int, int> t in Singleton<UserData>.me.player.Quest.Quests)
            {
                var q = new Quest();
                q.data = Singleton<Table<TaskData>>.me.GetById(t.Key);
                q.finishCount = t.Value;
                q.state = 2;
                q.FinishProgress = q.finishCount + "/" + q.data.FinishValue;
                // Common quests of table type 1 at or above NeedLevel are added whatever state
                // they end with, including 3.
                if (q.data.Type == 1)
                {
                    if (Singleton<UserData>.me.player.TeamLevel >= q.data.NeedLevel)
                    {
                        SetTaskStateByTaskType(q);
                        listArea.quests.Add(q);
                    }
                }
                
            }
        }
        
        /// <summary>
        /// 判断日常任务list是否为空
        /// </summary>
        /// <returns></returns>
        public bool isDaliyNull()
        {
            // Side effect: switches the current filter to daily and rebuilds the shared list,
            // replacing whatever the panel was showing.
            SetFilter(ListArea.Filter.DailyQuest);
            if (listArea.quests.Count < 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加日常任务
        /// </summary>
        private void AddDaliyQuestToList()
        {
            foreach (KeyValuePair<int, int> t in Singleton<UserData>.me.player.Quest.Quests)
            {
                var q = new Quest();
                q.data = Singleton<Table<TaskData>>.me.GetById(t.Key);
                q.finishCount = t.Value;
                q.state = 2;
                q.FinishProgress = q.finishCount + "/" + q.data.FinishValue;
                // Only table type 2 counts as daily; the level check is the same as for common
                // quests.
                if (q.data.Type == 2)
                {
                    if (Singleton<UserData>.me.player.TeamLevel >= q.data.NeedLevel)
                    {
                        SetTaskStateByTaskType(q);
                        // Daily quests that end with state 3 are left out; in this file only
                        // QuestType 1 sets state 3.
                        if (q.state != 3)
                        {
                            listArea.quests.Add(q);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 按任务类型设置任务状态和进度
        /// </summary>
        /// <param name="quest"></param>
        private void SetTaskStateByTaskType(Quest quest)
        {
            // Looked up once for every quest but used only by cases 17 to 19, which stop early
            // when it is null.
            var cardData = Singleton<CardList>.me.GetSingleCard(quest.data.FinishId);
            switch (quest.data.QuestType)
            {
                //天空荒道任务
                case 1:
                    // Starts hidden (state 3) with no progress text. Only at team level 10 or
                    // above, and inside the pre-window, does it become 1 or 2.
                    quest.state = 3;
                    quest.FinishProgress = string.Empty;

                    if (Singleton<UserData>.me.player.TeamLevel >= 10)
                    {
                        //获取后台数据
                        ActivityData aData = Singleton<Table<ActivityData>>.me.GetById(quest.data.Id);
                        System.DateTime time = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
                        // Formatting to "yyyy-MM-dd HH:mm" and parsing back drops the seconds, so
                        // the comparison works in whole minutes.
                        DateTime curTime = DateTime.Parse(time.ToString("yyyy-MM-dd HH:mm"));
                        // Minutes since midnight, so the window repeats every day. Example:
                        // PreStartTime {11,30}, PreEndTime {14,0}, StartTime {12,0} give bounds
                        // 690 and 840. At 12:15 (735) the state becomes 1, at 11:45 (705) it
                        // becomes 2, and at 15:00 (900) it stays 3; both bounds are inclusive.
                        int curMinutes = curTime.Hour * 60 + curTime.Minute;
                        //比较当前时间在不在活动时间内
                        if (curMinutes >= aData.PreStartTime[0] * 60 + aData.PreStartTime[1] && curMinutes <= aData.PreEndTime[0] * 60 + aData.PreEndTime[1])
                        {
                            if (curMinutes >= aData.StartTime[0] * 60 + aData.StartTime[1])
                            {
                                quest.state = 1;
                            }
                            else
                            {
                                quest.state = 2;
                            }
                        }
                    } 
                    break;
                //副本大扫荡任务
                case 2:
                    // Sweep quests are always reported as state 1 with empty progress text.
                    quest.FinishProgress = string.Empty;
                    quest.state = 1;
                    break;
                //玩一次副本任务
                case 3:
                    // Cases 3 to 8 change only once the count reaches FinishValue; otherwise the
                    // quest keeps state 2 and the progress text set when it was added.
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                        quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    }
                    break;
                //获得一定像素的金币
                case 4:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                        quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    }
                    break;
                //武将升级
                case 5:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;  
                        quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    }
                    break;
                //武将升星
                case 6:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                        quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    }
                    break;
                //进阶武将
                case 7:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                        quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    }
                    break;
                //战斗力达到多少
                case 8:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                        quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    }
                    break;
                //活动试炼
                case 9:
                    // Cases 9 to 14, 20 and 23 to 28 compare finishCount with FinishValue the same
                    // way, but always rewrite the progress text.
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //征伐功勋
                case 10:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //使用x1武将打胜y1次石壁，限该武将x1
                case 11:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //擂台胜利
                case 12:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //使用x1武将打胜y1次擂台，限该武将x1
                case 13:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //启用阵心
                case 14:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //拥有x武将
                case 15:
                    // Counts the cards owned rather than using finishCount; for example, 4 cards
                    // against a FinishValue of 5 gives "4/5" and state 2.
                    int q1 = Singleton<CardList>.me.cards.Count;
                    if (q1 >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = q1 + "/" + quest.data.FinishValue;
                    break;
                //玩家升到x级
                case 16:
                    // Uses the current team level as the progress value rather than finishCount.
                    quest.FinishProgress = Singleton<UserData>.me.player.TeamLevel + "/" + quest.data.FinishValue;
                    if (Singleton<UserData>.me.player.TeamLevel >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    break;
                //武将升到x级
                case 17:
                    // When no card is found for FinishId, the method returns early, leaving state
                    // 2 and the finishCount-based progress text.
                    if(cardData == null)
                        return;
                    // Cases 17, 18 and 19 read the card's Level, Star and Quality respectively and
                    // compare it with FinishValue.
                    int q2 = Singleton<CardList>.me.GetSingleCard(quest.data.FinishId).card.Level;
                    quest.FinishProgress = q2 + "/" + quest.data.FinishValue;
                    if (q2 >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    break;
                //武将升星到X星
                case 18:
                    if (cardData == null)
                        return;
                    int q3 = Singleton<CardList>.me.GetSingleCard(quest.data.FinishId).card.Star;
                    quest.FinishProgress = q3 + "/" + quest.data.FinishValue;
                    if (q3 >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    break;
                //武将进阶到x阶
                case 19:
                    if (cardData == null)
                        return;
                    int q4 = Singleton<CardList>.me.GetSingleCard(quest.data.FinishId).card.Quality;
                    quest.FinishProgress = q4 + "/" + quest.data.FinishValue;
                    if (q4 >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    break;
                //精英副本通过量达到x次
                case 20:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //精英副本达到通关 
                case 21:
                    // Compares the Cardinality() of the player's battle data with FinishValue,
                    // ignoring finishCount.
                    if (Singleton<UserData>.me.player.Battle.BattleBytes.Cardinality() >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = Singleton<UserData>.me.player.Battle.BattleBytes.Cardinality() + "/" + quest.data.FinishValue;
                    break;
                //竞技场胜利场次达到X场
                case 23:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //在任意关卡使用X武将打胜X场
                case 24:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //副本次数 打满10次副本
                case 25:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //挑战神灵 次数达到10次
                case 26:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //从x开始，开启x系统
                case 27:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                //经常购物达到X次
                case 28:
                    if (quest.finishCount >= quest.data.FinishValue)
                    {
                        quest.state = 1;
                    }
                    quest.FinishProgress = quest.finishCount + "/" + quest.data.FinishValue;
                    break;
                // QuestType 22 and any other unlisted value keep the defaults: state 2 and
                // "finishCount/FinishValue".
                default:
                    break;
            }
        }

        /// <summary>
        /// param : gotoId(1普通副本，2精英副本，3试炼关，4競技場，5强化，6进阶，7聚魂，8神灵)
        /// arg 参数
        /// </summary>
        /// <param name="goId"></param>
        /// <param name="goArgs"></param>
        public void GoTaskTarget(int goId, int goArgs)
        {
            // goArgs is an instance id for goId 1 and 2 and a card id for goId 10 to 12; the other
            // cases ignore it.
            switch (goId)
            {
                case 1:
                    {
                        // A non-zero goArgs is opened only if the player's instance dictionary
                        // holds the instance before it; otherwise a tip is shown and nothing
                        // switches. goArgs 0 opens view 1.
                        if (goArgs != 0 && !Singleton<UserData>.me.player.Instance.Instances.ContainsKey(DataMgr.DataManager.getInstaceDescData().GetPreInsId(goArgs)))
                        {
                            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name817),UI.ErrorID.Def);
                            return;
                        }
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, UI.PanelID.InstancePanel, GameData.DefSceneName);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                        UIInstance instance = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
                        if (goArgs == 0)
                        {
                            instance.UpdataInsView(1);
                        }
                        else
                        {
                            instance.UpdataInsView(goArgs);
                        }
                        break;
                    }
                case 2:
                    {
                        if(!Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.HighInstanceOpen,true))
                        {
                            return;
                        }
                        // Elite instances first need the system-unlock check. Instance 20101 skips
                        // the prerequisite check, and goArgs 0 opens view 2.
                        if (goArgs != 0 && !Singleton<UserData>.me.player.Instance.Instances.ContainsKey(DataMgr.DataManager.getInstaceDescData().GetPreInsId(goArgs)) && goArgs != 20101)
                        {
                            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name818), UI.ErrorID.Def);
                            return;
                        }
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.InstancePanel);
                        UIInstance instance2 = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
                        if (goArgs == 0)
                        {
                            instance2.UpdataInsView(2);
                        }
                        else
                        {
                            instance2.UpdataInsView(goArgs);
                        }
                        break;
                    }
                case 3:
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ActivityTrialPanel);
                    break;
                case 4:
                    // The flag is set before the arena panel opens so that it is already set when
                    // the panel becomes visible.
                    GameData.Ins.m_isRefreshArenaTimes = true;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ArenaPanel);
                    break;
                case 5:
                    // Cases 5 and 6 both focus the card panel on the first owned card; with no
                    // cards nothing happens and the task panel stays open.
                    if(Singleton<CardList>.me.cards.Count == 0)
                        return;
                    Singleton<UiCardData>.me.RefreshToFirstCard(Singleton<CardList>.me.cards[0].card.Id);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.CardPanel);
                    break;
                case 6:
                    if (Singleton<CardList>.me.cards.Count == 0)
                        return;
                    Singleton<UiCardData>.me.RefreshToFirstCard(Singleton<CardList>.me.cards[0].card.Id);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.CardPanel);
                    break;
                case 7:
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ChangeToCoin);
                    break;
                case 8:
                    if(Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodSrtengthOpen,true))
                    {
                        DataMgr.DataManager.getGodData().setGodList();
                        DataMgr.DataManager.getGodData().ResData();
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.GodPanel);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel); 
                    }
                    break;
                case 9:
                    // The callback is registered before the scene switch so that onLoadComplete
                    // runs once the call scene has loaded.
                    Game.Ins.m_SceneLoadCompleteAct = new Action(onLoadComplete);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.CallHeroPanel, GameData.CallSceneName);
                    break;
                case 10:
                case 11:
                case 12:
                    // The card panel opens only when JudgeToCard finds the card; otherwise
                    // JudgeToCard has already shown a tip.
                    if (JudgeToCard(goArgs))
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.CardPanel);
                    }
                    break;
                case 13:
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                    Singleton<ExpedBeforeBattle>.me.StartExpedMain(true);
                    break;

                case 14:
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GreatRoute, GameData.SeaWaySceneName);
                    break;

                case 15:
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.KOFMainPanel);
                    break;
                case 16:
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TaskPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ActivityTrainPanel);
                    break;
                case 17:
                    GameData.Ins.ShowVigourPanel();
                    break;
                case 18:
                    if(Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.ShopOpen,true))
                    {
                        UIShopManager.mType = ShopType.PuTong;
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ShopPanel);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs after the call scene loads: it hides the task panel, clears the callback so it
        /// fires only once, and sets up the panel's 3D objects.
        /// </summary>
        private void onLoadComplete()
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TaskPanel);
            Game.Ins.m_SceneLoadCompleteAct = null;
            UiCallHero m_uiInfo = PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel);
            m_uiInfo.Set3DSceneObj();
        }

        private bool JudgeToCard(int cardId)
        {
            var result = false;
            var findResult = false;
            // The same ContainsKey check runs on each pass, so with at least one card this matches
            // a single ContainsKey. With no cards the loop does not run and the tip is shown.
            for (var i = 0; i < Singleton<UserData>.me.player.Cards.Count; i++)
            {
                if(Singleton<UserData>.me.player.Cards.ContainsKey(cardId))
                {
                    findResult = true;
                    break;
                }
            }
            if(findResult)
            {
                result = true; 
                // Focuses the card panel on cardId before the caller opens it.
                Singleton<UiCardData>.me.RefreshToFirstCard(cardId);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name367));
            }
            return result;
        }

        /// <summary>
        /// 检测小红点
        /// </summary>
        /// <returns></returns>
        public bool CheckRedPoint()
        {
            // Checks main-line quests first and stops on the first hit. The filter is left as
            // common on a hit there, and as daily otherwise.
            if(CheckZhuXianRedP())
            {
                return true;
            }
            if(CheckRiChangRedP())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 日常任务小红点
        /// </summary>
        /// <returns></returns>
        public bool CheckRiChangRedP()
        {
            // Rebuilds the shared list with the daily filter, so the task panel's list changes as
            // a side effect of this check.
            SetFilter(ListArea.Filter.DailyQuest);
            for(int i = 0;i<listArea.quests.Count;i++)
            {
                if(listArea.quests[i].state == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 主线任务小红点
        /// </summary>
        /// <returns></returns>
        public bool CheckZhuXianRedP()
        {
            // Rebuilds the shared list with the common filter before scanning it for any quest
            // with state 1.
            SetFilter(ListArea.Filter.CommonQuest);
            for (int i = 0; i < listArea.quests.Count; i++)
            {
                if (listArea.quests[i].state == 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion
}
