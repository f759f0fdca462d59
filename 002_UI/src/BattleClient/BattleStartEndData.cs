/*
 * Starts and ends client-side battles for each game mode. StartBattle turns the seven formation
 * slots into query parameters, stores the formation where the mode keeps it, records the battle
 * type and sends a mode-specific start request; the start callbacks build a BattleStartData from
 * the reply and hand it to BattleManageController, with OnBattleClientOver as the end callback for
 * every mode except KOF. OnBattleClientOver returns to the menus after a break, or otherwise runs
 * the mode's finish step, usually a finish request whose reply handler decides between the result
 * flow and the fail panel. mFirstIndex, mSecondIndex, currentBattleType and IsStrengthBattleOver
 * are set around the start and read again at the end, so StartBattle must run before the matching
 * finish.
 */
using Client.Data;
using DataMgr;
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Net;
using Net.Data;
using System.Linq;
using UI;

namespace BattleClient
{
    /// <summary>
    /// Singleton that carries state from a battle's start to its finish; a second StartBattle
    /// before the first battle ends overwrites the indices and battle type that the pending finish
    /// request will read.
    /// </summary>
    public class BattleStartEndData:Singleton<BattleStartEndData>
    {
        /// <summary>
        /// First index, sent as cid for trial, training, god-animal and labour battles; StartBattle
        /// fills it for those grid types, and their finish requests and SendPVEBattleCheat reuse
        /// it.
        /// </summary>
        public int mFirstIndex = 0;
        /// <summary>
        /// Second index, sent as index in the same requests; for labour battles it holds the boss
        /// id.
        /// </summary>
        public int mSecondIndex = 0;
        PlayerPreName m_PlayerPreName;
        /// <summary>
        /// Seven prebuilt query parameters i1 to i7 holding the formation slots; StartBattle
        /// rebuilds them each time and most start requests append them, while KOF sends its own
        /// card ids instead.
        /// </summary>
        private UrlParam[] args = new UrlParam[7];
        /// <summary>
        /// Battle type recorded by StartBattle and copied into BattleStartData by the start
        /// callbacks; the default case of StartBattle leaves it at its previous value.
        /// </summary>
        BattleInterface.BattleType currentBattleType = BattleInterface.BattleType.BattleType_None;
        /// <summary>
        /// When true, the expedition and tower finish requests use a placeholder result from
        /// FillFakeBattleResult with the given outcome instead of the controller's PVP result;
        /// StartBattle clears it, so anything that sets it must do so after the battle has started.
        /// </summary>
        public bool IsStrengthBattleOver = false;
        public BattleStartEndData()
        {

        }
        public void Init()
        {
        }

        /// <summary>
        /// Clears per-battle flags; StartBattle calls it first so a flag left over from an earlier
        /// battle cannot change how the next one is finished.
        /// </summary>
        private void ResetStartEndData()
        {
            IsStrengthBattleOver = false;
        }

        /// <summary>
        /// Entry point for every mode: builds the formation parameters, stores the formation for
        /// the mode, records currentBattleType and sends the start request; an unhandled grid type
        /// only resets the flags and rebuilds args.
        /// </summary>
        public void StartBattle(GridType gridType)
        {
            ResetStartEndData();
            // Reads slots 0 to 6 of GameData.Ins.m_gridTempArr, so that array needs at least seven
            // entries; slot 0 becomes parameter i1 and slot 6 becomes i7.
            for (int i = 0; i < 7; i++)
            {
                args[i] = UrlParam.GenParams("i" + (i + 1), GameData.Ins.m_gridTempArr[i]);
            }
            // Each case sets currentBattleType before sending, because the start callback copies
            // that field into the battle data when the reply arrives.
            switch (gridType)
            {
                case GridType.InstanceGrid://普通关卡
                    // Main instances use BattleType_None, which OnBattleClientOver treats as the
                    // main-instance case.
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridInstancePutongLast, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_None;
                    StartInstanceBattle();
                    break;
                case GridType.ArenaChallengeGrid://竞技场
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridArenaLast, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_Arena;
                    SendChallengeMsg();
                    break;
                case GridType.CrusadeGrid://远征
                    // Expedition stores no formation in player prefs here; SendExpedBattleMsg
                    // copies it into the player's expedition data instead.
                    currentBattleType = BattleInterface.BattleType.BattleType_Exped;
                    SendExpedBattleMsg();
                    break;
                case GridType.TrialGrid://试炼
                    // The indices come from the activity data and must be in place before
                    // TrialStart sends them; FinishTrialBattleClient reads them again.
                    mFirstIndex = DataManager.getActivityData().mFirstIndex;
                    mSecondIndex = DataManager.getActivityData().mSecondIndex;
                    // Chooses the saved-formation key by mFirstIndex: 1 uses GridTrailLast1, 2
                    // uses GridTrailLast2, and any other value, such as 0 or 5, uses
                    // GridTrailLast3.
                    if (mFirstIndex == 1)
                    {
                        Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridTrailLast1, GameData.Ins.m_gridTempArr);
                    }
                    else if (mFirstIndex == 2)
                    {
                        Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridTrailLast2, GameData.Ins.m_gridTempArr);
                    }
                    else
                    {
                        Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridTrailLast3, GameData.Ins.m_gridTempArr);
                    }
                    currentBattleType = BattleInterface.BattleType.BattleType_Trial;
                    TrialStart();
                    break;
                case GridType.TrainGrid:
                    //训练场
                    mFirstIndex = DataManager.getActivityData().mFirstIndex;
                    mSecondIndex = DataManager.getActivityData().mSecondIndex;
                    // Same choice with two keys: mFirstIndex 1 uses GridTrainLast1 and every other
                    // value uses GridTrainLast2.
                    if (mFirstIndex == 1)
                    {
                        Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridTrainLast1, GameData.Ins.m_gridTempArr);
                    }
                    else
                    {
                        Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridTrainLast2, GameData.Ins.m_gridTempArr);
                    }
                    currentBattleType = BattleInterface.BattleType.BattleType_Trian;
                    TrianStart();
                    break;
                case GridType.GodAnimalGrid:
                    //神兽
                    mFirstIndex = DataManager.getActivityData().mFirstIndex;
                    // God-animal battles reuse the activity indices but keep a single saved
                    // formation whatever their values.
                    mSecondIndex = DataManager.getActivityData().mSecondIndex;
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridGodAnimalLast, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_GodAnimal;
                    SendGodAnimalStart();
                    break;
                case GridType.EscortLandGrid://夺取资源岛
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridEscortLand, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_EscortLand;
                    SendEscortSnatchLand();
                    break;
                case GridType.EscortShipGrid://夺取运送商船
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridEscortShip, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_EscortShip;
                    SendEscortSnatchShip();
                    break;
                case GridType.KOFGrid:
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridFightKing, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_KOF;
                    SendKOFBattleStart();
                    break;
                case GridType.LabourIns:
                    // For example, an mOpenId of 305 is sent as cid 5, while the boss id is sent
                    // unchanged as index.
                    mFirstIndex = DataManager.getLabourData().mOpenId - 300;//转为为服务器的表格编号
                    mSecondIndex = DataManager.getLabourData().mBossId;
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridLabourInstance, GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_LabourIns;
                    SendLabourInsBattleStart();
                    break;
                case GridType.HeroTrain:
                    //武将磨练
                    currentBattleType = BattleInterface.BattleType.BattleType_HeroTrain;
                    // Hero-train stores no formation, but its start request still carries the
                    // seven formation parameters.
                    StartHeroTrainBattle();
                    break;
                case GridType.WorldBossGrid:
                    // World-boss formations are saved under an extra key made from the current
                    // boss id, so each boss keeps its own last formation.
                    Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridWorldBossAttack, DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.BossID.ToString(), GameData.Ins.m_gridTempArr);
                    currentBattleType = BattleInterface.BattleType.BattleType_WorldBoss;
                    StartWorldBossBattle();
                    break;
                case GridType.ThousandLayersTower:
                    //千层塔
                    DataManager.getQCTdata().m_gridTempArr = GameData.Ins.m_gridTempArr.Clone() as int[];
                    currentBattleType = BattleInterface.BattleType.BattleType_ThousandLayersTower;
                    StartThousandLayersTowerBattle();
                    break;
                // Unhandled grid types send nothing and leave currentBattleType and the indices as
                // they were.
                default:
                    break;
            }
        }

        public void StartWorldBossBattle()
        {
            // Sends the formation plus an assist flag: 1 when the grid data's IsUpDamage is set,
            // otherwise 0; the reply is handled as a PVE start.
            HttpMgr.me.SendMsg("worldboss/start", OnPVEBattleStartBackClient, false, args[0], args[1], args[2], args[3], args[4], args[5], args[6], UrlParam.GenParams("assist", DataManager.getGridData().IsUpDamage ? 1 : 0));
        }

        public void StartHeroTrainBattle()
        {
            // Fixed type 4, cid 4 and index 1 with the card from the challenge data;
            // FinishHeroTrainBattleClient sends the same fixed values, so the two must change
            // together.
            int type = 4;
            int cid = 4;
            int index = 1;
            int card = DataManager.getChallengeData().cardData.card.Id;
            HttpMgr.me.SendMsg("break/start", OnPVEBattleStartBackClient, false, UrlParam.GenParams("type", type), UrlParam.GenParams("cid", cid),
                 UrlParam.GenParams("index", index), UrlParam.GenParams("card", card), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void StartThousandLayersTowerBattle()
        {
            Tower tower = Singleton<UserData>.me.player.Tower;
            // OneceProgress is sent as the tower id here and again by
            // FinishThousandLayersTowerBattleClient, so it has to stay the same between start and
            // finish.
            int id = tower.OneceProgress;
            // EnemyIndex 3 is sent as mode 2, and any other value is sent unchanged; for example,
            // EnemyIndex 1 gives mode 1 and EnemyIndex 2 gives mode 2.
            uint mode = (uint)(DataManager.getQCTdata().EnemyIndex == 3 ? 2 : DataManager.getQCTdata().EnemyIndex);
            // The tower reply goes through the PVP start callback, which recognises
            // ACK_TOWER_START.
            HttpMgr.me.SendMsg("tower/startfight", OnPVPBattleClientStartBack, false, UrlParam.GenParams("id", id), UrlParam.GenParams("mode", mode),
                args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void SendLabourInsBattleStart()
        {
            // Fixed type 3 with the indices StartBattle set from the labour data; the labour
            // finish request sends the same triple.
            HttpMgr.me.SendMsg("labour/ifight", OnPVEBattleStartBackClient, false, UrlParam.GenParams("type", (int)3), UrlParam.GenParams("cid", mFirstIndex), UrlParam.GenParams("index", mSecondIndex), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void SendKOFBattleStart()
        {
            // Sends only the three ready card ids, not the formation parameters, and uses its own
            // callback; ReadyCards needs at least three entries.
            HttpMgr.me.SendMsg("kof/fight", OnKofBattleStartBack, false, UrlParam.GenParams("id1", DataManager.getKofData().GetKofData.ReadyCards[0]), 
                UrlParam.GenParams("id2", DataManager.getKofData().GetKofData.ReadyCards[1]),
                UrlParam.GenParams("id3", DataManager.getKofData().GetKofData.ReadyCards[2]));
        }
        /// <summary>
        /// Starts the KOF battle with the KOF data's OnBattleBreak as the end callback, so KOF
        /// results never reach OnBattleClientOver; the battle starts even when no ACK_KOF_FIGHT
        /// message is found, just without server PVP data.
        /// </summary>
        private void OnKofBattleStartBack(List<MsgData> listData)
        {
            PanelManage.me.HideAll();
            BattleStartData bsData = new BattleStartData();
            bsData.battleType = currentBattleType;
            // Looks up the ACK_KOF_FIGHT payload among all messages in the reply; temp is null
            // when that message is absent.
            var temp = Singleton<Tools>.me.GetSingleData(Net.Convert.MsgId2Int(MsgId.ACK_KOF_FIGHT), listData);
            if (temp != null)
            {
                var serverMsg = MsgJson.JsonDeserializeObject<KofFight>(temp.Data);
                bsData.pvpData = serverMsg.PvpStruct;
                bsData.pvpResultData = serverMsg.Result;
                // The whole reply list is kept as reward data for the result flow.
                BattleManageController.Instance.SetRewardNetData(listData);
            }
            BattleManageController.Instance.StartBattle(bsData, DataManager.getKofData().OnBattleBreak);
        }



        public void StartInstanceBattle()
        {
            // Sets m_UnlockAnimalIndex to -2 when the player's instance records already contain
            // the current instance id, and to 0 otherwise.
            GameData.Ins.m_UnlockAnimalIndex = Singleton<UserData>.me.player.Instance.Instances.ContainsKey(GameData.Ins.currentInsanceId) ? -2 : 0;
            // Type, chapter and step are each sent one higher than the stored value; for example,
            // type 0, chapter 0 and step 2 go out as type 1, cid 1 and index 3, and
            // FinishInstanceBattleClient repeats the same conversion.
            HttpMgr.me.SendMsg("instance/start", OnPVEBattleStartBackClient, false, UrlParam.GenParams("type", (int)GameData.Ins.mCurrentInstanceType + 1), 
                UrlParam.GenParams("cid", (int)GameData.Ins.currentInsanceChapter + 1), 
                UrlParam.GenParams("index", (int)GameData.Ins.currentInstanceStep + 1), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);

        }

        public void TrianStart()
        {
            // Training start with fixed type 7 and the indices set by StartBattle;
            // FinishTrianBattleClient sends the same values.
            HttpMgr.me.SendMsg("activity/start", OnPVEBattleStartBackClient, false, UrlParam.GenParams("type", 7), UrlParam.GenParams("cid", mFirstIndex), UrlParam.GenParams("index", mSecondIndex),
                args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void TrialStart()
        {
            // Trial start with fixed type 6; FinishTrialBattleClient sends the same type and
            // indices.
            HttpMgr.me.SendMsg("trial/start", OnPVEBattleStartBackClient, false, UrlParam.GenParams("type", 6), UrlParam.GenParams("cid", mFirstIndex), 
                UrlParam.GenParams("index", mSecondIndex), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void SendGodAnimalStart()
        {
            // God-animal start with fixed type 8; FinishGodAnimalBattleClient sends the same type
            // and indices.
            HttpMgr.me.SendMsg("animal/start", OnPVEBattleStartBackClient, false, UrlParam.GenParams("type", 8), UrlParam.GenParams("cid", mFirstIndex), 
                UrlParam.GenParams("index", mSecondIndex), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void SendExpedBattleMsg()
        {
            // A copy of the formation becomes the expedition embattle before the request goes out,
            // so the stored value does not follow later edits to the shared grid array.
            Singleton<UserData>.me.player.Expd.Embattle = GameData.Ins.m_gridTempArr.Clone() as int[];
            // The crusade mId is also the key FinishExpedBattleClient uses to store enemy hp and
            // mp, so it must not change until the battle ends.
            HttpMgr.me.SendMsg("expd/start", OnPVPBattleClientStartBack, false, UrlParam.GenParams("id", DataManager.getCrusadeData().mId),
                UrlParam.GenParams("flag", DataManager.getCrusadeData().mFlag), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        public void SendChallengeMsg()
        {
            // Arena start with the target's id and rank position; OnPVPBattleClientStartBack keeps
            // the whole reply as reward data.
            HttpMgr.me.SendMsg("arena/start", OnPVPBattleClientStartBack, false, UrlParam.GenParams("pid", DataManager.getArenaData().mId),
                UrlParam.GenParams("pos", DataManager.getArenaData().mRankPos), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        private void SendEscortSnatchLand()
        {
            // Island attack with force 0 and the island id taken from the current defend message.
            HttpMgr.me.SendMsg("seaway/attackislandstart", OnPVPBattleClientStartBack, false, UrlParam.GenParams("id", DataManager.getSeawayData().seawayIslandDefendmsg.Island.ID),
                UrlParam.GenParams("force", 0), args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        private void SendEscortSnatchShip()
        {
            // Boat attack with the PID of the boat in the current defend message.
            HttpMgr.me.SendMsg("seaway/robboatstart", OnPVPBattleClientStartBack, false, UrlParam.GenParams("pid", DataManager.getSeawayData().seawayShipDefendmsg.Boat.PID),
                args[0], args[1], args[2], args[3], args[4], args[5], args[6]);
        }

        /// <summary>
        /// Handles the start reply for every PVE-style mode; it reads only the ACK_START_INSTANCE
        /// message, so when that message is missing the panels are hidden and no battle starts.
        /// </summary>
        private void OnPVEBattleStartBackClient(List<MsgData> listData)
        {
            PanelManage.me.HideAll();

            var idPVEStart = Convert.ToInt32(MsgId.ACK_START_INSTANCE);
            var temp = Singleton<Tools>.me.GetSingleData(idPVEStart, listData);
            if (temp != null)
            {
                var serverMsg = MsgJson.JsonDeserializeObject<PVEBattleClientStartMsg>(temp.Data);
                {
                    // Reports a startLevel analytics event with Seq_Num 1 and the server's
                    // instance id before the battle begins.
                    Dictionary<string, string> paraDic = new Dictionary<string, string>();
                    paraDic.Add("Seq_Num", "1");
                    paraDic.Add("Level_Id", serverMsg.InstanceId.ToString());
                    Torlero.LxPluginAnalytics.getInstance().callFunction("startLevel", paraDic);
                }

                BattleStartData bsData = new BattleStartData();
                // The battle type comes from currentBattleType at reply time, and
                // OnBattleClientOver later dispatches on this copied value.
                bsData.battleType = currentBattleType;
                bsData.DropPacks = serverMsg.DropPacks;
                bsData.instanceId = serverMsg.InstanceId;
                bsData.pveData = serverMsg.PveStruct;
                BattleManageController.Instance.StartBattle(bsData, OnBattleClientOver);
            }

        }

        /// <summary>
        /// Handles start replies for arena, island, boat, tower and expedition: it fills the PVP
        /// setup and result from the first matching message, keeps reward data where the mode needs
        /// it, and starts the battle even if no message matched.
        /// </summary>
        private void OnPVPBattleClientStartBack(List<MsgData> listData)
        {
            Debug.Log("OnPVPBattleClientStartBack:" + listData.Count);
            PanelManage.me.HideAll();
            BattleStartData bsData = new BattleStartData();
            bsData.battleType = currentBattleType;
            for (int i = 0; i < listData.Count; i++)
            {
                var msgId = listData[i].MsgId;
                // These four replies carry both the PVP setup and a server-computed result; the
                // loop stops after the first of them.
                if (msgId == Convert.ToInt32(MsgId.ACK_ARENA_START) || 
                    msgId == Convert.ToInt32(MsgId.ACK_SEAWAY_ATTACK_ISLAND_START) ||
                    msgId == Convert.ToInt32(MsgId.ACK_SEAWAY_ROB_BOAT_START) ||
                    msgId == Convert.ToInt32(MsgId.ACK_TOWER_START))
                {
                    var temp = Singleton<Tools>.me.GetSingleData(msgId,listData);
                    if (temp != null)
                    {
                        var serverMsg = MsgJson.JsonDeserializeObject<PVPBattleClientStartMsg>(temp.Data);
                        bsData.pvpData = serverMsg.PvpStruct;
                        bsData.pvpResultData = serverMsg.Result;
                        Debuger.Log(temp.Data);

                        // Seaway rewards are kept only when the server result is a win, which is
                        // also the only case in which FinishEscortLand/ShipBattleClient read them.
                        if (msgId == Convert.ToInt32(MsgId.ACK_SEAWAY_ATTACK_ISLAND_START) ||
                            msgId == Convert.ToInt32(MsgId.ACK_SEAWAY_ROB_BOAT_START))
                        {
                            if (bsData.pvpResultData.WinBattle)
                            {
                                BattleManageController.Instance.SetRewardNetData(listData);
                            }
                        }

                        // Arena keeps the whole reply as reward data whatever the result.
                        if (msgId == Convert.ToInt32(MsgId.ACK_ARENA_START))
                        {
                            BattleManageController.Instance.SetRewardNetData(listData);
                        }

                        // Clears the tower scene-init flag, then reads HardMode by deserialising
                        // the same JSON a second time as PVPBattleClientTower and stores it on the
                        // player's tower.
                        if (msgId == Convert.ToInt32(MsgId.ACK_TOWER_START))
                        {
                            DataManager.getQCTdata().isInitSceneCs = false;
                            var serverTowerMsg = MsgJson.JsonDeserializeObject<PVPBattleClientTower>(temp.Data);
                            Singleton<UserData>.me.player.Tower.HardMode = serverTowerMsg.HardMode;
                        }
                    }

                    break;
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_EXPD_START))
                {
                    var temp = Singleton<Tools>.me.GetSingleData(msgId, listData);
                    if (temp != null)
                    {
                        var serverMsg = MsgJson.JsonDeserializeObject<PVPBattleClientStartMsg>(temp.Data);
                        bsData.pvpData = serverMsg.PvpStruct;
                        Debuger.Log(temp.Data);
                    }
                }
            }

            if (bsData.battleType != BattleInterface.BattleType.BattleType_Exped && 
                bsData.battleType != BattleInterface.BattleType.BattleType_ThousandLayersTower)
                Debug.LogWarning(bsData.pvpResultData.ToString());
            BattleManageController.Instance.StartBattle(bsData, OnBattleClientOver);
        }

        /// <summary>
        /// Routes the end of a battle by result kind and by the battle type stored in the battle
        /// data: a break returns to the menus for that mode, a skip runs the finish step only for
        /// arena, island and boat battles, and any other result runs the mode's finish step with
        /// the win flag.
        /// </summary>
        public void OnBattleClientOver(BattleResultData battleResult)
        {
            Debuger.LogWarning("OnBattleClientOver:" + battleResult.battleResultType);
            if (battleResult.battleResultType == BattleResultType.BattleBreak)
            {
                switch (battleResult.battleData.battleType)
                {
                    case BattleInterface.BattleType.BattleType_None:
                        // Main instances go back one panel and then hide panels; no finish request
                        // is sent after a break.
                        PanelManage.me.BackPrevPanelDel(1);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_Arena:
                        // Arena switches to the arena panel first and then calls BackPrevPanelDel
                        // with 2 rather than 1.
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaPanel, null, true);
                        PanelManage.me.BackPrevPanelDel(2);
                        break;
                    case BattleInterface.BattleType.BattleType_EscortLand:
                        // Both seaway modes reload the seaway scene with the GreatRoute panel.
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.GreatRoute, GameData.SeaWaySceneName, true);
                        PanelManage.me.BackPrevPanelDel(1);
                        break;
                    case BattleInterface.BattleType.BattleType_EscortShip:
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.GreatRoute, GameData.SeaWaySceneName, true);
                        PanelManage.me.BackPrevPanelDel(1);
                        break;
                    case BattleInterface.BattleType.BattleType_Trial:
                        PanelManage.me.BackPrevPanelDel(1);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_Trian:
                        PanelManage.me.BackPrevPanelDel(1);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_GodAnimal:
                        PanelManage.me.BackPrevPanelDel(1);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_Exped:
                        // The remaining modes only hide panels after a break.
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_LabourIns:
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_HeroTrain:
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_WorldBoss:
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    case BattleInterface.BattleType.BattleType_ThousandLayersTower:
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
                        break;
                    default:
                        break;
                }
            }
            else if (battleResult.battleResultType == BattleResultType.BattleSkip)
            {
                if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_Arena)//是竞技场副本
                {
                    // The arena finish sends the server-side result data, so the false passed here
                    // does not decide the outcome.
                    FinishArenaBattleClient(false);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_EscortLand)
                {
                    FinishEscortLandBattleClient(false);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_EscortShip)
                {
                    FinishEscortShipBattleClient(false);
                }
            }
            else//正常战斗流程
            {
                // Only BattleSucceed counts as a win; any other result kind that reaches this
                // branch is passed on as a loss.
                bool isWinBattle = battleResult.battleResultType == BattleResultType.BattleSucceed;
                
                // With the cheat switch on, the cheat request is sent before the finish request of
                // the same battle.
                if(ParameterDef.s_bIsBattleCheat) 
                    SendPVEBattleCheat(battleResult.battleData.battleType);

                if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_None)//是主关卡副本
                {
                    FinishInstanceBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_Arena)//是竞技场副本
                {
                    FinishArenaBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_EscortLand)
                {
                    FinishEscortLandBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_EscortShip)
                {
                    FinishEscortShipBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_Trial)//试炼副本
                {
                    FinishTrialBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_Trian)//训练场
                {
                    FinishTrianBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_GodAnimal)//神兽副本
                {
                    FinishGodAnimalBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_Exped)//远征
                {
                    // The expedition finish sends the hp and mp of both sides and also stores them
                    // in the player's expedition data.
                    FinishExpedBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_LabourIns)//佣兵副本
                {
                    FinishLabpurInsBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_HeroTrain)//武将磨练
                {
                    FinishHeroTrainBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_WorldBoss)//世界BOSS副本
                {
                    FinishWorldBossBattleClient(isWinBattle);
                }
                else if (battleResult.battleData.battleType == BattleInterface.BattleType.BattleType_ThousandLayersTower)//千层塔
                {
                    FinishThousandLayersTowerBattleClient(isWinBattle);
                }
            }
        }
        /// <summary>
        /// 普通关卡结束请求
        /// </summary>
        /// <param name="iswin"></param>
        public void FinishInstanceBattleClient(bool iswin = false)
        {
            // On a win the star count comes from the controller's PVE result and the reply goes to
            // OnInstanceBattleSuc; queue is 0 in both branches.
            if(iswin)
            {
                HttpMgr.me.SendMsg("instance/finish", OnInstanceBattleSuc, false, UrlParam.GenParams("star", BattleManageController.Instance.GetPVEResultData().star),
                    UrlParam.GenParams("type", (int)GameData.Ins.mCurrentInstanceType + 1),
                    UrlParam.GenParams("cid", (int)GameData.Ins.currentInsanceChapter + 1),
                    UrlParam.GenParams("index", (int)GameData.Ins.currentInstanceStep + 1),
                    UrlParam.GenParams("queue", 0));
            }
            else
            {
                // A loss still reports the attempt with star 0 but registers no callback, and the
                // fail panel opens at once instead of after the reply.
                HttpMgr.me.SendMsg("instance/finish", null, false, UrlParam.GenParams("star", 0), UrlParam.GenParams("type", (int)GameData.Ins.mCurrentInstanceType + 1),
                    UrlParam.GenParams("cid", (int)GameData.Ins.currentInsanceChapter + 1),
                    UrlParam.GenParams("index", (int)GameData.Ins.currentInstanceStep + 1), UrlParam.GenParams("queue", 0));
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }
        private void OnInstanceBattleSuc(List<MsgData> jsonList)
        {
            // Hands the whole reply to the win data with the Battle_Result_To_Default scene type;
            // hero-train wins reuse this handler.
            DataManager.getWinData().OnFinishInstance(jsonList, EnumType.SceneTypeEnum.Battle_Result_To_Default);
        }

        public void FinishExpedBattleClient(bool iswin = false)
        {
            // Picks a result, serialises it as hp, copies per-card hp and mp into the player's
            // expedition state, then sends expd/finish.
            PVPBattleResultData battleResult = new PVPBattleResultData();
            battleResult.Reset();
            // When IsStrengthBattleOver is set, the result is a placeholder from BattleClient that
            // takes only WinBattle from iswin; otherwise the controller's PVP result is used.
            if(IsStrengthBattleOver)
            {
                Singleton<BattleClient>.me.FillFakeBattleResult(ref battleResult);
                battleResult.WinBattle = iswin;
            }
            else
            {
                battleResult = BattleManageController.Instance.GetPVPBattleResultData();
            }

            // The result is serialised before the loops below, so the later zeroing of enemy mp
            // changes only the locally stored enemy info, not the hp string that is sent.
            string hp = MsgJson.JsonSerializeObject(battleResult);
            Debuger.LogWarning(hp);
            string queue = "0";
            // Own cards are stored only when CardList has no god card for the id; a missing entry
            // is created first, and then hp and mp are copied.
            for (int i = 0; i < battleResult.Self.Count; i++)
            {
                if(Singleton<CardList>.me.GetSingleGodCard(battleResult.Self[i].Id) == null)
                {
                    if (!Singleton<UserData>.me.player.Expd.CardsInfo.ContainsKey(battleResult.Self[i].Id))
                    {
                        Singleton<UserData>.me.player.Expd.CardsInfo[battleResult.Self[i].Id] = new ExpdCardsInfo();
                    }
                    Singleton<UserData>.me.player.Expd.CardsInfo[battleResult.Self[i].Id].Hp = battleResult.Self[i].Hp;
                    Singleton<UserData>.me.player.Expd.CardsInfo[battleResult.Self[i].Id].Mp = battleResult.Self[i].Mp;
                }
            }
            // Enemy state is keyed by the crusade id and then by the card id; an enemy with hp 0
            // is stored with mp 0, so hp 0 with mp 40 is saved as hp 0 and mp 0.
            for (int i = 0; i < battleResult.Target.Count; i++)
            {
                Singleton<UserData>.me.player.Expd.EnemyCardsInfo[DataManager.getCrusadeData().mId][battleResult.Target[i].Id].Hp = battleResult.Target[i].Hp;
                if (battleResult.Target[i].Hp == 0)
                {
                    battleResult.Target[i].Mp = 0;
                }
                Singleton<UserData>.me.player.Expd.EnemyCardsInfo[DataManager.getCrusadeData().mId][battleResult.Target[i].Id].Mp = battleResult.Target[i].Mp;
            }
            HttpMgr.me.SendMsg("expd/finish", OnFinishBattleHandle, false, UrlParam.GenParams("queue", queue), UrlParam.GenParams("hp", hp));
        }
        /// <summary>
        /// Acts on the first ACK_EXPD_STOP message only: it stores the new expedition progress,
        /// then runs the treasure handling on a win or opens the fail panel otherwise; without that
        /// message nothing is hidden or shown.
        /// </summary>
        private void OnFinishBattleHandle(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                var msgId = listData[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_EXPD_STOP))
                {
                    PanelManage.me.HideAll();
                    var battleMsg = MsgJson.JsonDeserializeObject<ExpdBattleFinishMsg>(listData[i].Data);
                    Singleton<UserData>.me.player.Expd.Progress = battleMsg.Progress;
                    if (battleMsg.Winbattle)
                    {
                        DataManager.getCrusadeData().OnTreasureHandle(listData);
                    }
                    else
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
                    }
                    break;
                }
            }
        }

        public void FinishArenaBattleClient(bool iswin = false)
        {
            // Sends the server-side PVP result as hp, the big-skill string as queue and an empty
            // checking value.
            PVPBattleResultData battleResultData = BattleManageController.Instance.GetPVPServerResultData();
            string hp = MsgJson.JsonSerializeObject(battleResultData);
            string queue = GetBigSkillProcessString();
            // An empty queue string is replaced by "0" so that the parameter is never sent empty.
            if (queue.Length == 0) queue = "0";
            string check = string.Empty;
            // mIsTop is cleared before the request, so afterwards it is true only if the reply
            // contains ACK_ARENA_HISTORY_TOP.
            DataManager.getArenaData().mIsTop = false;
            HttpMgr.me.SendMsg("arena/finish", OnChallengeFinishHandle, false, 
                UrlParam.GenParams("pid", DataManager.getArenaData().mId),
                UrlParam.GenParams("queue", queue), UrlParam.GenParams("checking", check), UrlParam.GenParams("hp", hp));
        }
        private void OnChallengeFinishHandle(List<MsgData> listData)
        {
            Debuger.Log("OnChallengeFinishHandle:");
            // Scans every message without stopping, so a finish result and a history-top record in
            // the same reply are both processed.
            for (int i = 0; i < listData.Count; i++)
            {
                var msgId = listData[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_ARENA_FINISH))
                {
                    PanelManage.me.HideAll();
                    var serverMsg = MsgJson.JsonDeserializeObject<ArenaBattleFinish>(listData[i].Data);
                    // The scene type is set before the branch, so it is Battle_Result_To_Arena
                    // after a win and after a loss.
                    GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Arena;
                    if (serverMsg.BattleWin)
                    {
                        // On a win the player's arena position becomes the target's position
                        // before the result flow starts.
                        Singleton<UserData>.me.player.Arena.TopData.Position = serverMsg.TargetPos;
                        DataManager.getWinData().OnFinishInstance(listData, EnumType.SceneTypeEnum.Battle_Result_To_Arena);
                    }
                    else
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
                    }
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_ARENA_HISTORY_TOP))
                {
                    var uiData = DataManager.getArenaData();
                    uiData.mIsTop = true;
                    // Stores the history-top record for the arena screens; its fields are logged
                    // right after.
                    uiData.mHisTopData = MsgJson.JsonDeserializeObject<ArenaHistoryTop>(listData[i].Data);
                    Debug.LogWarning(string.Format("ArenaHistoryTop:mIsTop({0}),CurPos({1}),Diff({2}),Diamond({3})", uiData.mIsTop, uiData.mHisTopData.CurPos, uiData.mHisTopData.Diff,
                        uiData.mHisTopData.Diamond));
                }
            }
        }
        public void FinishEscortLandBattleClient(bool iswin = false)
        {
            // Sends no request: it reads the server result captured at start and, on a win, passes
            // the reward data kept by OnPVPBattleClientStartBack to the result flow; otherwise it
            // opens the fail panel.
            PVPBattleResultData battleResultData = BattleManageController.Instance.GetPVPServerResultData();
            Debuger.Log("FinishEscortShipBattleClient:WinBattle(" + battleResultData.WinBattle + ")");
            PanelManage.me.HideAll();
            if (battleResultData.WinBattle)
            {
                DataManager.getWinData().OnFinishInstance(BattleManageController.Instance.GetRewardNetData(), EnumType.SceneTypeEnum.Battle_Result_To_SeawayLand);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }
        public void FinishEscortShipBattleClient(bool iswin = false)
        {
            // Same flow as the island finish, using the ship scene type.
            PVPBattleResultData battleResultData = BattleManageController.Instance.GetPVPServerResultData();
            Debuger.Log("FinishEscortShipBattleClient:WinBattle(" + battleResultData.WinBattle + ")");
            PanelManage.me.HideAll();
            if (battleResultData.WinBattle)
            {
                DataManager.getWinData().OnFinishInstance(BattleManageController.Instance.GetRewardNetData(), EnumType.SceneTypeEnum.Battle_Result_To_SeawayShip);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }
        public void FinishTrialBattleClient(bool iswin = false)
        {
            string queue = "0";
            // Sends the same type and indices as the start, plus the PVE star count;
            // onTrialFinishHandle then decides from the reply which screen to show.
            HttpMgr.me.SendMsg("trial/finish", onTrialFinishHandle, false,
                UrlParam.GenParams("type", 6), 
                UrlParam.GenParams("cid", mFirstIndex), UrlParam.GenParams("index", mSecondIndex),
                UrlParam.GenParams("star", BattleManageController.Instance.GetPVEResultData().star), UrlParam.GenParams("queue", queue));
        }
        private void onTrialFinishHandle(List<MsgData> listData)
        {
            PanelManage.me.HideAll();
            bool bTemp = false;
            for (int i = 0; i < listData.Count; i++)
            {
                // Any ACK_REFTIME_CHANGE message anywhere in the reply counts as success; without
                // one the fail panel opens.
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_REFTIME_CHANGE))
                {
                    bTemp = true;
                }
            }
            if (bTemp)
            {
                DataManager.getWinData().OnFinishInstance(listData, EnumType.SceneTypeEnum.Battle_Result_To_Trial);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }

        public void FinishTrianBattleClient(bool iswin = false)
        {
            string queue = "0";
            // Same request shape as the trial finish but with type 7; onTrianFinishHandle decides
            // from the reply which screen to show.
            HttpMgr.me.SendMsg("activity/finish", onTrianFinishHandle, false,
                UrlParam.GenParams("star", BattleManageController.Instance.GetPVEResultData().star), UrlParam.GenParams("type", 7), 
                UrlParam.GenParams("cid", mFirstIndex), UrlParam.GenParams("index", mSecondIndex),
                UrlParam.GenParams("queue", queue));
        }
        private void onTrianFinishHandle(List<MsgData> listData)
        {
            PanelManage.me.HideAll();
            bool bTemp = false;
            for (int i = 0; i < listData.Count; i++)
            {
                // Same rule as the trial handler: an ACK_REFTIME_CHANGE message means the training
                // result flow, and its absence means the fail panel.
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_REFTIME_CHANGE))
                {
                    bTemp = true;
                }
            }
            if (bTemp)
            {
                DataManager.getWinData().OnFinishInstance(listData, EnumType.SceneTypeEnum.Battle_Result_To_Trian);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }

        public void FinishGodAnimalBattleClient(bool iswin = false)
        {
            string queue = "0";
            // God-animal finish with type 8 and the same indices as its start; the reply handler
            // picks the screen.
            HttpMgr.me.SendMsg("animal/finish", onGodAnimalFinishHandle, false,
                UrlParam.GenParams("star", BattleManageController.Instance.GetPVEResultData().star), UrlParam.GenParams("type", 8), 
                UrlParam.GenParams("cid", mFirstIndex), UrlParam.GenParams("index", mSecondIndex),
                UrlParam.GenParams("queue", queue));
        }
        private void onGodAnimalFinishHandle(List<MsgData> listData)
        {
            PanelManage.me.HideAll();
            bool bTemp = false;
            for (int i = 0; i < listData.Count; i++)
            {
                // Same ACK_REFTIME_CHANGE rule as the trial and training handlers, using the
                // god-animal scene type.
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_REFTIME_CHANGE))
                {
                    bTemp = true;
                }
            }
            if (bTemp)
            {
                DataManager.getWinData().OnFinishInstance(listData, EnumType.SceneTypeEnum.Battle_Result_To_GodAnimal);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }

        public void FinishLabpurInsBattleClient(bool iswin = false)
        {
            // Sends the manual input queue as JSON plus the call-animal step instead of a star
            // count, and closes the logger once the request has been issued.
            Queue<BattleInterface.ManualInputData> queue = BattleManageController.Instance.GetPVEManualQueue();
            string pveQueue = MsgJson.JsonSerializeObject<Queue<BattleInterface.ManualInputData>>(queue);
            int callAnimalStep = BattleManageController.Instance.GetCallAnimalStep();

            HttpMgr.me.SendMsg("labour/ifinish", onLabourInsFinishHandle, false, UrlParam.GenParams("type", 3), 
                UrlParam.GenParams("cid", mFirstIndex), UrlParam.GenParams("index", mSecondIndex),
                UrlParam.GenParams("queue", pveQueue), 
                UrlParam.GenParams("callAnimalStep", callAnimalStep));
            Singleton<Logger>.me.Close();
        }

        private void onLabourInsFinishHandle(List<MsgData> listData)
        {
            // For each ACK_LABOUR_INSTANCE_FINISH message, compares the locally computed PVE
            // result with the server's, then passes the whole reply to the labour finish data
            // whether or not such a message was found.
            PanelManage.me.HideAll();
            for (int i = 0; i < listData.Count; i++)
            {
                var msgId = listData[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_LABOUR_INSTANCE_FINISH))
                {
                    var battleMsg = MsgJson.JsonDeserializeObject<PVEBattleClientFinishMsg>(listData[i].Data);
                    PVEBattleResultData clientPveResultData = new PVEBattleResultData();
                    Singleton<BattleClient>.me.FillPVEBattleResult(ref clientPveResultData);
                    if (!PVEBattleResultData.IsEqual(clientPveResultData, battleMsg.Result))
                    {
                        Debug.LogError("Error: clientPveResultData != serverPveResultData !");
                        string eveResult = MsgJson.JsonSerializeObject<PVEBattleResultData>(clientPveResultData);
                        // On a mismatch the client result goes to battle/verify with target
                        // mOpenId * 100 + mBossId; for example, open id 305 and boss 2 give 30502.
                        HttpMgr.me.SendMsg("battle/verify", null, false, UrlParam.GenParams("type", (int)BattleManageController.Instance.currentBattleData.battleType), UrlParam.GenParams("target", DataManager.getLabourData().mOpenId * 100 + DataManager.getLabourData().mBossId),
                                        UrlParam.GenParams("result", eveResult));
                    }
                }
            }

            DataManager.getLabourInsFinishData().OnFinishLabourIns(listData);
        }

        public void FinishHeroTrainBattleClient(bool iswin = false)
        {
            int star = 0;
            int type = 4;
            int cid = 4;//对应武将磨练的id
            int index = 1;
            int card = DataManager.getChallengeData().cardData.card.Id;
            // Repeats the fixed type, cid and index from StartHeroTrainBattle; a win sends the PVE
            // star count and uses OnInstanceBattleSuc.
            if (iswin)
            {
                star = BattleManageController.Instance.GetPVEResultData().star;
                HttpMgr.me.SendMsg("break/finish", OnInstanceBattleSuc, false, UrlParam.GenParams("star", star), UrlParam.GenParams("type", type),
                    UrlParam.GenParams("cid", cid), UrlParam.GenParams("index", index),
                    UrlParam.GenParams("card", card));
            }
            else
            {
                // A loss sends star 0 without a callback and opens the fail panel at once.
                HttpMgr.me.SendMsg("break/finish", null, false, UrlParam.GenParams("star", star), UrlParam.GenParams("type", type),
                 UrlParam.GenParams("cid", cid), UrlParam.GenParams("index", index),
                 UrlParam.GenParams("card", card));
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
            }
        }

        public void FinishWorldBossBattleClient(bool iswin = false)
        {
            // Sends only the manual queue and the call-animal step; the boss and formation are not
            // repeated here.
            Queue<BattleInterface.ManualInputData> queue = BattleManageController.Instance.GetPVEManualQueue();
            string pveQueue = MsgJson.JsonSerializeObject<Queue<BattleInterface.ManualInputData>>(queue);
            int callAnimalStep = BattleManageController.Instance.GetCallAnimalStep();

            HttpMgr.me.SendMsg("worldboss/finish", onWorldBossFinishHandle, false, UrlParam.GenParams("queue", pveQueue), 
                UrlParam.GenParams("callAnimalStep", callAnimalStep));
        }

        private void onWorldBossFinishHandle(List<MsgData> listData)
        {
            // Recomputes the player's damage from the local result, checks the local result
            // against the server's, and then passes the reply to the world-boss data in every
            // case.
            PanelManage.me.HideAll();
            for (int i = 0; i < listData.Count; i++)
            {
                var msgId = listData[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_WORLD_BOSS_INSTANCE_FINISH))
                {
                    var battleMsg = MsgJson.JsonDeserializeObject<PVEBattleClientFinishMsg>(listData[i].Data);
                    PVEBattleResultData clientPveResultData = new PVEBattleResultData();
                    Singleton<BattleClient>.me.FillPVEBattleResult(ref clientPveResultData);
                    // curdamage is reset before summing so it holds only this battle's damage; for
                    // example, entries with RoleIndex 0 at 100, 4 at 50 and 12 at 80 give 150.
                    DataManager.getWordBossData().curdamage = 0;
                    for (int j = 0; j < clientPveResultData.Statistics.StatsHpList.Count; j++)
                    {
                        if (clientPveResultData.Statistics.StatsHpList[j].RoleIndex < 9)//为玩家的卡组中的卡牌
                        {
                            DataManager.getWordBossData().curdamage += clientPveResultData.Statistics.StatsHpList[j].DamageHp;
                        }
                    }
                    //于服务器返回的战斗结果是否一致
                    if(!PVEBattleResultData.IsEqual(clientPveResultData, battleMsg.Result))
                    {
                        Debug.LogError("Error: clientPveResultData != serverPveResultData !");
                        string pveResult = MsgJson.JsonSerializeObject<PVEBattleResultData>(clientPveResultData);
                        // The verify target here is the instance id from the server message.
                        HttpMgr.me.SendMsg("battle/verify", null, false, UrlParam.GenParams("type", (int)BattleManageController.Instance.currentBattleData.battleType), UrlParam.GenParams("target", battleMsg.InstanceId),
                                        UrlParam.GenParams("result", pveResult));
                    }
                }
            }

           DataManager.getWordBossData().OnFinishWorldBoss(listData);
        }

        public void FinishThousandLayersTowerBattleClient(bool iswin = false)
        {
            // Mirrors the expedition finish: a placeholder result when IsStrengthBattleOver is
            // set, otherwise the controller's PVP result.
            PVPBattleResultData battleResult = new PVPBattleResultData();
            battleResult.Reset();
            if (IsStrengthBattleOver)
            {
                Singleton<BattleClient>.me.FillFakeBattleResult(ref battleResult);
                battleResult.WinBattle = iswin;
                // The placeholder also fixes the star count: 3 on a win and 0 on a loss.
                if (iswin)
                { battleResult.Star = 3; }
                else
                { battleResult.Star = 0; }
            }
            else
            {
                battleResult = BattleManageController.Instance.GetPVPBattleResultData();
            }

            string hp = MsgJson.JsonSerializeObject(battleResult);
            Debuger.LogWarning(hp);

            Tower tower = Singleton<UserData>.me.player.Tower;
            // Sends the same OneceProgress id that StartThousandLayersTowerBattle used.
            int id = tower.OneceProgress;
            HttpMgr.me.SendMsg("tower/finishfight", OnFinishThousandLayersTowerBattleHandle, false,
                            UrlParam.GenParams("id", id), UrlParam.GenParams("hp", hp));
        }

        private void OnFinishThousandLayersTowerBattleHandle(List<MsgData> listData)
        {
            // Acts on the first ACK_TOWER_STOP only: it chooses the result flow or the fail panel
            // by its Win flag, then updates the tower panel state in both cases.
            for (int i = 0; i < listData.Count; i++)
            {
                var msgId = listData[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_TOWER_STOP))
                {
                    PanelManage.me.HideAll();
                    var battleMsg = MsgJson.JsonDeserializeObject<TowerStop>(listData[i].Data);
                    if (battleMsg.Win)
                    {
                        DataManager.getWinData().OnFinishInstance(listData, EnumType.SceneTypeEnum.Battle_Result_To_ThousandLayersTower);
                    }
                    else
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
                    }
                    DataManager.getQCTdata().UpdatePanelState(false);
                    break;
                }
            }
        }

        
            /// <summary>
            /// 得到大招连锁加成信息
            /// </summary>
            /// <returns></returns>
        public string GetBigSkillProcessString()
        {
            Queue<BigSkillProcess> queue = new Queue<BigSkillProcess>();
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var item in queue)
            {
                stringBuilder.Append(item.GetStringValue());
            }

            if (stringBuilder.ToString().Length > 0) 
                stringBuilder.Remove(0, 1);

            return stringBuilder.ToString();
        }

        public void SendPVEBattleCheat(BattleInterface.BattleType eBattleType)
        {
            // Any instance type of 1 or more counts as high; the flag matters only for main
            // instances in GetNetPVETypeFromBattleType.
            bool bIsHighType = (GameData.Ins.mCurrentInstanceType >= 1 ? true : false);
            BattlePveType eBattlePveType = GetNetPVETypeFromBattleType(eBattleType, bIsHighType);
            int nCid = 0, nIndex = 0;

            // Picks cid and index per mode; types not listed, such as arena, keep cid 0 and index
            // 0.
            switch (eBattleType)
            {
            case BattleInterface.BattleType.BattleType_None:
                nCid = (int)GameData.Ins.currentInsanceChapter + 1;
                nIndex = (int)GameData.Ins.currentInstanceStep + 1;
                break;
            case BattleInterface.BattleType.BattleType_Trial:
            case BattleInterface.BattleType.BattleType_Trian:
            case BattleInterface.BattleType.BattleType_GodAnimal:
                nCid = mFirstIndex;
                nIndex = mSecondIndex;
                break;
            // Expedition sends the crusade id as cid and leaves index at 0.
            case BattleInterface.BattleType.BattleType_Exped:
                nCid = DataManager.getCrusadeData().mId;
                break;
            default:
                break;
            }

            HttpMgr.me.SendMsg("battle/cheat", null, false, UrlParam.GenParams("type", (int)eBattlePveType), UrlParam.GenParams("cid", nCid), UrlParam.GenParams("index", nIndex));
        }

        /// <summary>
        /// Maps a battle type to the server's PVE type: main instances become InstanceType or
        /// InstanceHighType depending on the flag, and unlisted types such as arena fall back to
        /// InstanceType.
        /// </summary>
        private BattlePveType GetNetPVETypeFromBattleType(BattleInterface.BattleType eBattleType, bool bIsHighType)
        {
            BattlePveType eBattlePveType = BattlePveType.InstanceType;

            switch (eBattleType)
            {
            case BattleInterface.BattleType.BattleType_None:
                eBattlePveType = BattlePveType.InstanceType;
                if (bIsHighType)
                { eBattlePveType = BattlePveType.InstanceHighType; }
                break;
            case BattleInterface.BattleType.BattleType_Trial:
                eBattlePveType = BattlePveType.TrialType;
                break;
            case BattleInterface.BattleType.BattleType_Trian:
                eBattlePveType = BattlePveType.CoinAndExpType;
                break;
            case BattleInterface.BattleType.BattleType_GodAnimal:
                eBattlePveType = BattlePveType.GodAnimalType;
                break;
            case BattleInterface.BattleType.BattleType_Exped:
                eBattlePveType = BattlePveType.CrusadeType;
                break;
            default:
                break;
            }

            return eBattlePveType;
        }
    }
}
