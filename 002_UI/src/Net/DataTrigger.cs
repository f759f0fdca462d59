/*
 * Routes each reply body to one handler chosen by message id, using a static table that Load fills
 * and Trigger reads for every message HttpMgr parses, before the caller's own handler runs. Each
 * handler deserializes the JSON text with MsgJson into a Net.Data type and writes the result into
 * the UserData singleton's player, into BagList or EquipList, into another data manager, or into a
 * panel. Load has to run before replies arrive: with an empty table Trigger finds nothing and
 * every body reaches only the caller.
 */
using System.Collections.Generic;
using Net.Data;

namespace Net
{
    /// <summary>
    /// The handlers that every server reply passes through before the caller's own handler: one
    /// MsgDataTrigger per message id, given the message body. Load (called once by Game.Start)
    /// puts in the client-wide ones: the login record starts the player data (UserData), an error
    /// goes to ErrorManager, coin and diamond changes update the player's totals, and the other
    /// changes of the player's data (cards, bag, equipment, counters) update the part they carry.
    /// </summary>
    public static class DataTrigger
    {
        /// <summary>
        /// Keyed by the integer form of MsgId, the same form MsgData.MsgId holds after parsing, so
        /// each id can have at most one handler.
        /// </summary>
        static readonly Dictionary<int, MsgDataTrigger> s_triggers = new Dictionary<int, MsgDataTrigger>();

        public static void Load()
        {
            // Clearing first means a repeated Load starts again from the built-in set, dropping
            // any handler added through Add in between.
            s_triggers.Clear();
            Add(MsgId.ACK_LOGIN, OnLogin);
            Add(MsgId.ACK_ERROR, OnError);
            Add(MsgId.ACK_COIN, OnCoin);
            Add(MsgId.ACK_DIAMOND, OnDiamond);
            Add(MsgId.ACK_NEW_CARD, OnNewCard);
            Add(MsgId.ACK_CARD, OnCard);
            Add(MsgId.ACK_CARD_STAR, OnCardStar);
            Add(MsgId.ACK_RELATION, OnRelation);
            Add(MsgId.ACK_ITEM, OnItem);
            Add(MsgId.ACK_ON_EQUIP, OnEquipOn);
            // Putting equipment on and taking it off share one handler; both bodies are read as
            // EquipOn and passed to EquipList.UpdateEquip.
            Add(MsgId.ACK_UNLOAD_EQUIP, OnEquipOn);
            Add(MsgId.ACK_NEW_EQUIP, OnNewEquip);
            Add(MsgId.ACK_EQUIP_UPSTAR, OnEquipUpStar);
            Add(MsgId.ACK_DEL_EQUIP, OnDelEquip);
            Add(MsgId.ACK_LOOP_NOTIFY, OnLoopNotify);
            Add(MsgId.ACK_FP_EVENT_TOP_LIST, OnFpTopList);
            Add(MsgId.ACK_TEAM_LEVEL_UP, OnTeamLevelUp);
            Add(MsgId.ACK_SKILLPOINT, OnSkillPoint);
            // Both skill-point replies carry a SkillPointChange body, so they share one handler.
            Add(MsgId.ACK_DIAMOND_SKILLPOINT, OnSkillPoint);
            Add(MsgId.ACK_VIGOUR, OnVigour);
            Add(MsgId.ACK_GUIDE, OnGuide);
            Add(MsgId.ACK_DAILY_RESET, OnDailyReset);
            Add(MsgId.ACK_ARENA_UPDATE, OnArenaUpdate);
            Add(MsgId.ACK_LABOUR_CD_TIMES, OnLabourCD);
            Add(MsgId.ACK_LABOUR_EXP, OnLabourExp);
            Add(MsgId.ACK_LABOUR_ADD, OnLabourAdd);
            Add(MsgId.ACK_SEAWAY_CD_TIMES, OnSeawayCDTimes);
            Add(MsgId.ACK_ONLINE_REWARD, OnOnlineReward);
            Add(MsgId.ACK_ONE_TIME, OnOneTime);
            Add(MsgId.ACK_QUEST_STATE, OnQuestState);
            Add(MsgId.ACK_QUEST_NEW, OnQuestNew);
            Add(MsgId.ACK_FRAME_NEW, OnFrameNew);
            Add(MsgId.ACK_PRIVILEGE, OnPrivilege);
            Add(MsgId.ACK_MONTH_CARD, OnMonthCard);
            Add(MsgId.ACK_DAILYCHARGE, OnDailyCharge);
            Add(MsgId.ACK_PRODUCTS, OnProducts);
            Add(MsgId.ACK_EVENT_SEVEN, OnEventSeven);
        }

        public static void Add(MsgId id, MsgDataTrigger trigger)
        {
            // The indexer is used rather than Dictionary.Add, so adding an id that is already
            // present replaces its handler instead of throwing.
            s_triggers[Net.Convert.MsgId2Int(id)] = trigger;
        }

        /// <summary>
        /// Runs the handler of the message's id, if there is one.
        /// </summary>
        public static void Trigger(MsgData message)
        {
            MsgDataTrigger trigger;
            // A message whose id has no handler is skipped without error; the caller's handler in
            // HttpMgr still receives it in the list.
            if (s_triggers.TryGetValue(message.MsgId, out trigger))
            {
                // Only the body text is passed, so each handler must know its own type. An
                // exception thrown here is not caught in HttpMgr.Send, so it ends that request's
                // coroutine before the caller's handler runs.
                trigger(message.Data);
            }
        }

        static void OnLogin(string json)
        {
            // UserData.initialize is an iterator, so it runs as a coroutine hosted by the HttpMgr
            // instance; any part after its first yield finishes after Trigger has returned.
            HttpMgr.me.StartCoroutine(Singleton<Client.Data.UserData>.me.initialize(json));
        }

        static void OnError(string json)
        {
            Singleton<ErrorManager>.me.ErrorDistributionHandler(MsgJson.JsonDeserializeObject<Error>(json));
        }

        static void OnCoin(string json)
        {
            // The received value replaces the stored coin count outright; nothing is added to the
            // old amount.
            Singleton<Client.Data.UserData>.me.player.Coin = MsgJson.JsonDeserializeObject<Coin>(json).Value;
        }

        static void OnDiamond(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Diamond = MsgJson.JsonDeserializeObject<Diamond>(json).Value;
        }

        static void OnNewCard(string json)
        {
            Card card = MsgJson.JsonDeserializeObject<NewCard>(json).Card;
            // The card is written into Cards by its id, replacing any entry with that id, before
            // AddSingleCard is called, so Cards already holds it when that call runs.
            Singleton<Client.Data.UserData>.me.player.Cards[card.Id] = card;
            Singleton<Client.Data.UserData>.me.AddSingleCard(card);
        }

        static void OnCard(string json)
        {
            Card card = MsgJson.JsonDeserializeObject<Card>(json);
            // Same order as OnNewCard, but the body is a bare Card and UpdateSingleCard is called
            // instead.
            Singleton<Client.Data.UserData>.me.player.Cards[card.Id] = card;
            Singleton<Client.Data.UserData>.me.UpdateSingleCard(card);
        }

        static void OnCardStar(string json)
        {
            UpStar star = MsgJson.JsonDeserializeObject<UpStar>(json);
            // Only the card id and star value go to UserData; Cards is not written here.
            Singleton<Client.Data.UserData>.me.UpdateSingleCardStar(star.Id, star.Value);
        }

        static void OnRelation(string json)
        {
            RelationData relation = MsgJson.JsonDeserializeObject<RelationData>(json);
            // Sets one value three levels deep: card, then group index, then target. The card must
            // already be in Cards, because this only writes into its existing Relations.
            Singleton<Client.Data.UserData>.me.player.Cards[relation.CardId].Relations[relation.GroupIndex][relation.TargetId] = relation.Relation;
        }

        static void OnItem(string json)
        {
            Item item = MsgJson.JsonDeserializeObject<Item>(json);
            Singleton<Client.Data.BagList>.me.UpdateCountOrAddOrDel(item.Id, item.Value);
        }

        static void OnEquipOn(string json)
        {
            Singleton<Client.Data.EquipList>.me.UpdateEquip(MsgJson.JsonDeserializeObject<EquipOn>(json));
        }

        static void OnNewEquip(string json)
        {
            Singleton<Client.Data.EquipList>.me.UpdateEquip(MsgJson.JsonDeserializeObject<NewEquip>(json).Equip);
        }

        static void OnEquipUpStar(string json)
        {
            Singleton<Client.Data.EquipList>.me.UpdateEquip(MsgJson.JsonDeserializeObject<UpStarEquip>(json).Equip);
        }

        static void OnDelEquip(string json)
        {
            // A delete reply can list several equipment ids, and each one is removed by a separate
            // DelEquip call.
            foreach (long id in MsgJson.JsonDeserializeObject<EquipDel>(json).Ids)
            {
                Singleton<Client.Data.EquipList>.me.DelEquip(id);
            }
        }

        static void OnLoopNotify(string json)
        {
            DataMgr.DataManager.getTvData().Reload(MsgJson.JsonDeserializeObject<LoopNotify[]>(json));
        }

        static void OnFpTopList(string json)
        {
            DataMgr.DataManager.getNewActivityData().UpdateZhanLiData(MsgJson.JsonDeserializeObject<EventFpListData>(json));
        }

        static void OnTeamLevelUp(string json)
        {
            TeamUpdate team = MsgJson.JsonDeserializeObject<TeamUpdate>(json);
            // The panel receives the old and new team level plus the current and added vigour.
            // player.Vigour itself is not set here; that is left to the ACK_VIGOUR handler.
            UI.PanelManage.me.GetPanel<UI.UiTeamUpdate>(UI.PanelID.TeamUpdatePanel).SetTeamData(team.OldTeamLevel, team.NewTeamLevel, team.CurVigour, team.AddVigour);
        }

        /// <summary>
        /// The skill tab reads the points from the player; it is redrawn only while the card
        /// screen shows.
        /// </summary>
        static void OnSkillPoint(string json)
        {
            Singleton<Client.Data.UserData>.me.player.SkillPoint = MsgJson.JsonDeserializeObject<SkillPointChange>(json).SkillPoint;
            if (UI.PanelManage.me.IsVisiblePanelById(UI.PanelID.CardPanel))
            {
                UI.PanelManage.me.GetPanel<UI.UiCard>(UI.PanelID.CardPanel).UpdateSkillPointFromServer();
            }
        }

        static void OnVigour(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Vigour = MsgJson.JsonDeserializeObject<VigourChange>(json).Vigour;
        }

        static void OnGuide(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Guide = MsgJson.JsonDeserializeObject<GuideMsg>(json).Guide;
        }

        static void OnDailyReset(string json)
        {
            ResetCDTimes reset = MsgJson.JsonDeserializeObject<ResetCDTimes>(json);
            // Both the cooldowns and the counters are replaced as whole objects from the reset
            // body, not merged entry by entry.
            Singleton<Client.Data.UserData>.me.player.DailyCDS = reset.CD;
            Singleton<Client.Data.UserData>.me.player.DailyTimes = reset.Times;
        }

        static void OnArenaUpdate(string json)
        {
            ArenaUpdate update = MsgJson.JsonDeserializeObject<ArenaUpdate>(json);
            // Fields are copied one by one into the existing Arena and its TopData rather than
            // replacing the object, so anything the update does not carry is kept. TopData must
            // already exist.
            Arena arena = Singleton<Client.Data.UserData>.me.player.Arena;
            arena.FailCD = update.FailCD;
            arena.DailyTimes = update.DailyTimes;
            arena.Value = update.Value;
            arena.DefenseEmbattle = update.DefenseEmbattle;
            arena.BuyTimes = update.BuyTimes;
            arena.TopData.LastPosTime = update.LastPosTime;
            arena.TopData.WinTimes = update.WinTimes;
            arena.TopData.HistoryTop = update.HistoryTop;
            arena.TopData.LastTop = update.LastTop;
            arena.TopData.Position = update.Position;
            arena.TopData.LastGainValue = update.LastGainValue;
        }

        static void OnLabourCD(string json)
        {
            LabourCD cd = MsgJson.JsonDeserializeObject<LabourCD>(json);
            // The same in-place copy is done into the existing Labour; Shop and InstanceData must
            // already exist, and the instance's daily counter is taken from InstanceDailyTimes.
            Labour labour = Singleton<Client.Data.UserData>.me.player.Labour;
            labour.DailyWorship = cd.DailyWorship;
            labour.DailySkillChangeTimes = cd.DailySkillChangeTimes;
            labour.DailySkillDevTimes = cd.DailySkillDevTimes;
            labour.DailyDigTimes = cd.DailyDigTimes;
            labour.DailyDigBuyTimes = cd.DailyDigBuyTimes;
            labour.IsGetTreasure = cd.IsGetTreasure;
            labour.Shop.RefNum = cd.ShopRefNum;
            labour.TreasureDigLog = cd.TreasureDigLog;
            labour.InstanceData.DailyTimes = cd.InstanceDailyTimes;
        }

        static void OnLabourExp(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Labour.Exp = MsgJson.JsonDeserializeObject<LabourExp>(json).Value;
        }

        static void OnLabourAdd(string json)
        {
            LabourAdd add = MsgJson.JsonDeserializeObject<LabourAdd>(json);
            // Joining a guild sets only its id and name; the rest of Labour is left as it was.
            Singleton<Client.Data.UserData>.me.player.Labour.Id = add.Id;
            Singleton<Client.Data.UserData>.me.player.Labour.Name = add.Name;
        }

        static void OnSeawayCDTimes(string json)
        {
            SeawayCDTimes cd = MsgJson.JsonDeserializeObject<SeawayCDTimes>(json);
            // Copies the cooldowns and counters into the existing Seaway object, keeping every
            // field the body does not name.
            Seaway seaway = Singleton<Client.Data.UserData>.me.player.Seaway;
            seaway.CaptureIslandTime = cd.CaptureIslandTime;
            seaway.SailTimes = cd.SailTimes;
            seaway.RobTimes = cd.RobTimes;
            seaway.RollBoatTimes = cd.RollBoatTimes;
            seaway.ResetRobCDTimes = cd.ResetRobCDTimes;
            seaway.ResetAttackIslandCDTimes = cd.ResetAttackIslandCDTimes;
            seaway.RobIslandCD = cd.RobIslandCD;
            seaway.RobBoatCD = cd.RobBoatCD;
        }

        static void OnOnlineReward(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Event.OnlineReward = MsgJson.JsonDeserializeObject<OnlineRewardMsg>(json).OnlineReward;
        }

        static void OnOneTime(string json)
        {
            Singleton<Client.Data.UserData>.me.player.OneTime = MsgJson.JsonDeserializeObject<OneTimeMsg>(json).OneTime;
        }

        static void OnQuestState(string json)
        {
            QuestState state = MsgJson.JsonDeserializeObject<QuestState>(json);
            // Writes the state of a single quest, overwriting whatever was stored for that id.
            Singleton<Client.Data.UserData>.me.player.Quest.Quests[state.Id] = state.Value;
        }

        /// <summary>
        /// New quests start with nothing done.
        /// </summary>
        static void OnQuestNew(string json)
        {
            // An id that is already present is also reset to 0.
            foreach (int id in MsgJson.JsonDeserializeObject<TaskNew>(json).Value)
            {
                Singleton<Client.Data.UserData>.me.player.Quest.Quests[id] = 0;
            }
        }

        static void OnFrameNew(string json)
        {
            FrameNewMsg frame = MsgJson.JsonDeserializeObject<FrameNewMsg>(json);
            Singleton<Client.Data.UserData>.me.player.Achievements.Frames[frame.Id] = frame.Value;
        }

        static void OnPrivilege(string json)
        {
            // This replaces the whole Privilege object, while OnMonthCard writes only MonthCard
            // into whichever Privilege is current. A month-card reply that comes after a privilege
            // reply therefore lands on the new object.
            Singleton<Client.Data.UserData>.me.player.Privilege = MsgJson.JsonDeserializeObject<GmPribilege>(json).Privilege;
        }

        static void OnMonthCard(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Privilege.MonthCard = MsgJson.JsonDeserializeObject<NetMonthCard>(json).Month;
        }

        static void OnDailyCharge(string json)
        {
            DailyPayData pay = MsgJson.JsonDeserializeObject<DailyPayData>(json);
            // Count, Num and Bit are copied into the existing DailyReward record rather than
            // swapping the record.
            DailRewardRecord record = Singleton<Client.Data.UserData>.me.player.Event.DailyReward;
            record.Count = pay.Count;
            record.Num = pay.Num;
            record.Bit = pay.Bit;
        }

        static void OnProducts(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Product = MsgJson.JsonDeserializeObject<Product>(json).Products;
        }

        static void OnEventSeven(string json)
        {
            // The deserialized Id is explicitly cast to int before it is stored in SevenLogin.
            Singleton<Client.Data.UserData>.me.player.Event.SevenLogin = (int)MsgJson.JsonDeserializeObject<SevenDayData>(json).Id;
        }
    }
}
