/*
 * Builds the enemy lineup for the current grid mode, keyed by slot 1 to 6. Init clears EnemyGrids
 * and switches on the grid type. Arena, escort, crusade and tower modes wrap server card arrays in
 * Card objects. Instance, labour, hero-train and world-boss modes read a monster group from static
 * tables and build cards through AddToEnemyGrid. GetEnermyCard then hands slots to the UI and
 * returns null for an empty slot. Every builder fills the dictionary with Dictionary.Add, so
 * Init's Clear must run first or a repeated slot throws.
 */
using System.Collections.Generic;
using Client.Data;

namespace Client.Data
{
    public class UiCheckTeamData
    {
        /// <summary>
        /// Init sets this to true; nothing shown here resets it.
        /// </summary>
        public bool isCheckGrid = false;
        /// <summary>
        /// Maps a slot number to the enemy card in that slot. Slots are 1-based, matching M1..M6
        /// and array index + 1, and empty slots have no key.
        /// </summary>
        public Dictionary<int, Card> EnemyGrids = new Dictionary<int, Card>();
        public int m_CurrentInstanceId = 0;
        public int PlayerFp = 0;
        public UiCheckTeamData()
        {
        }
        public void Init()
        {
            isCheckGrid = true;
            EnemyGrids.Clear();
            // GridType.None, KOFGrid and unlisted types leave EnemyGrids empty after the Clear
            // above.
            switch (DataMgr.DataManager.getGridData().m_gridType)
            {
                case GridType.None:
                    break;
                case GridType.InstanceGrid:
                case GridType.ArenaDefendGrid:
                case GridType.TrialGrid:
                case GridType.TrainGrid:
                case GridType.GodAnimalGrid:
                    UpdateEnemyGrid(DataMgr.DataManager.getInstaceDescData().curretInstanceId);
                    break;
                case GridType.ArenaChallengeGrid:
                    UpdateAreanEnemyGrid();
                    break;
                case GridType.CrusadeGrid:
                    UpdateCrusadeEnemyGrid();
                    break;
                case GridType.EscortLandGrid:
                    UpdateEscortAttackLandEnemyGrid();
                    break;
                case GridType.EscortShipGrid:
                    UpdateEscortAttackShipEnemyGrid();
                    break;
                case GridType.KOFGrid:
                    break;
                case GridType.LabourIns:
                    // Labour instance ids are open id times 100 plus boss id, e.g. open 3 and boss
                    // 5 give instance 305. UiGrid1LabourIns uses the same formula.
                    UpdateEnemyGrid(DataMgr.DataManager.getLabourData().mOpenId*100 + DataMgr.DataManager.getLabourData().mBossId);
                    break;
                case GridType.HeroTrain:
                   HeroTiaoZhan(DataMgr.DataManager.getChallengeData().breakData.MonsterGroupId);
                    break;
                case GridType.WorldBossGrid:
                    UpdateWorldBossEnemyGrid(DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.BossID);
                    break;
                case GridType.ThousandLayersTower:
                    UpdateQCTEnemyGrid();
                    break;
                default: break;
            }
        }
        /// <summary>
        /// World boss lineups always come from the instance's Step1 monster group, while
        /// UpdateEnemyGrid picks the group of the final step.
        /// </summary>
        private void UpdateWorldBossEnemyGrid(int id)
        {
            BattleClient.InstanceData _data = Singleton<Table<BattleClient.InstanceData>>.me.GetById(id); ;
            Dictionary<int, int> slot2monster = new Dictionary<int, int>();
            BattleClient.MonsterGroupData _modata = Singleton<Table<BattleClient.MonsterGroupData>>.me.GetById(_data.Step1);
            slot2monster[1] = _modata.M1;
            slot2monster[2] = _modata.M2;
            slot2monster[3] = _modata.M3;
            slot2monster[4] = _modata.M4;
            slot2monster[5] = _modata.M5;
            slot2monster[6] = _modata.M6;
            int boss = 0;
            // boss ends as Boss1 only when Boss1 is 1..6 and is otherwise 0, so no slot is marked;
            // e.g. Boss1 = 4 marks slot 4.
            for (int i = 1; i <= 6; i++)
            {
                if (_modata.Boss1 == i) 
                { boss = i; }
            }
            // The index is 8 plus the boss slot, e.g. 12 for slot 4 and 8 when no slot qualifies.
            Singleton<BattleClient.BattleClient>.me.WorldBossIndex = 8 + boss;
            foreach (var item in slot2monster)
            {
                if (item.Value != 0)
                {

                    CardTableData _card = Singleton<Table<CardTableData>>.me.GetById(item.Value);
                    // IsBoss is set directly on the object GetById returned; UpdateEnemyGrid sets
                    // it on a deep copy instead.
                    if (boss == item.Key) { _card.IsBoss = true; }
                    else
                    {
                        _card.IsBoss = false;
                    }

                    AddToEnemyGrid(item.Key, _card, _modata);
                }
            }
        }
        private void UpdateEscortAttackShipEnemyGrid()
        {
            // The new six-slot array is replaced right away by the server's defend cards, so the
            // loop length follows the received array.
            Net.Data.Card[] DefendData = new Net.Data.Card[6];
            DefendData = DataMgr.DataManager.getSeawayData().seawayShipDefendmsg.PVP.Cards;
            for (int i = 0; i < DefendData.Length; i++)
            {
                if (DefendData[i] != null)
                {
                    Card _card = new Card();
                    CardTableData DefendCarrdata = Singleton<Table<CardTableData>>.me.GetById(DefendData[i].Id);
                    _card.data = DefendCarrdata;
                    _card.card = DefendData[i];
                    // Null entries leave gaps: a card at index 2 goes to slot 3 even if slot 2
                    // stays empty.
                    EnemyGrids.Add(i + 1, _card);
                }
            }
        }
        private void UpdateEscortAttackLandEnemyGrid()
        {
            Net.Data.Card[] DefendData = new Net.Data.Card[6];
            DefendData = DataMgr.DataManager.getSeawayData().seawayIslandDefendmsg.PVP.Cards;
            for (int i = 0; i < DefendData.Length; i++)
            {
                if (DefendData[i] != null)
                {
                    Card _card = new Card();
                    CardTableData DefendCarrdata = Singleton<Table<CardTableData>>.me.GetById(DefendData[i].Id);
                    _card.data = DefendCarrdata;
                    _card.card = DefendData[i];
                    EnemyGrids.Add(i + 1, _card);
                }
            }
        }
        /// <summary>
        /// Same flow as the escort builders, but an entry also needs non-null Equips to be shown.
        /// </summary>
        private void UpdateCrusadeEnemyGrid()
        {
            Net.Data.Card[] expCards = new Net.Data.Card[6];
            expCards = DataMgr.DataManager.getCrusadeData().mExpdEnemyCards.Cards;
            for (int i = 0; i < expCards.Length; i++)
            {
                if (expCards[i] != null && expCards[i].Equips != null)
                {
                    Card _card = new Card();
                    CardTableData DefendCarrdata = Singleton<Table<CardTableData>>.me.GetById(expCards[i].Id);
                    _card.data = DefendCarrdata;
                    _card.card = expCards[i];
                    EnemyGrids.Add(i + 1, _card);
                }
            }
        }
        private void UpdateQCTEnemyGrid()
        {
            Net.Data.Card[] DefendData = new Net.Data.Card[6];
            // An EnemyIndex of 3 reads enemy set 0; any other value is used directly, e.g. 1 reads
            // EnemyCards[1].
            int tempnum = (DataMgr.DataManager.getQCTdata().EnemyIndex == 3) ? 0 : DataMgr.DataManager.getQCTdata().EnemyIndex;
            DefendData = Singleton<UserData>.me.player.Tower.EnemyCards[tempnum].Cards;
            for (int i = 0; i < DefendData.Length; i++)
            {
                if (DefendData[i] != null)
                {
                    Card _card = new Card();
                    CardTableData DefendCarrdata = Singleton<Table<CardTableData>>.me.GetById(DefendData[i].Id);
                    _card.data = DefendCarrdata;
                    _card.card = DefendData[i];
                    EnemyGrids.Add(i + 1, _card);
                }
            }
        }
        /// <summary>
        /// Takes the PvpData entry whose Pid equals the arena's mId, and the last one wins if
        /// several match. If none match, ArenaData stays an array of six nulls and no cards are
        /// added.
        /// </summary>
        private void UpdateAreanEnemyGrid()
        {
            Net.Data.Card[] ArenaData = new Net.Data.Card[6];
            for (int j = 0; j < DataMgr.DataManager.getArenaData().mArenaRand.PvpData.Length; j++)
            {
                if (DataMgr.DataManager.getArenaData().mArenaRand.PvpData[j].Pid == DataMgr.DataManager.getArenaData().mId)
                {
                    ArenaData = DataMgr.DataManager.getArenaData().mArenaRand.PvpData[j].Cards;
                }
            }
            for (int i = 0; i < ArenaData.Length; i++)
            {
                if (ArenaData[i] != null)
                {
                    Card _card = new Card();
                    CardTableData ArenaCarrdata = Singleton<Table<CardTableData>>.me.GetById(ArenaData[i].Id);
                    _card.data = ArenaCarrdata;
                    _card.card = ArenaData[i];
                    EnemyGrids.Add(i + 1, _card);
                }
            }
        }
        /// <summary>
        /// Uses the monster group of the instance's final step, e.g. StepCount 2 reads Step2. A
        /// count outside 1..3 leaves the group id at 0 for the lookup.
        /// </summary>
        private void UpdateEnemyGrid(int instanceId)
        {
            BattleClient.InstanceData _data = Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId); ;
            int monsterGroupId = 0;
            switch (_data.StepCount)
            {
                case 1:
                    monsterGroupId = _data.Step1;
                    break;
                case 2:
                    monsterGroupId = _data.Step2;
                    break;
                case 3:
                    monsterGroupId = _data.Step3;
                    break;
                default:
                    break;
            }
            BattleClient.MonsterGroupData _modata = Singleton<Table<BattleClient.MonsterGroupData>>.me.GetById(monsterGroupId);
            Dictionary<int, int> slot2monster = new Dictionary<int, int>();
            slot2monster[1] = _modata.M1;
            slot2monster[2] = _modata.M2;
            slot2monster[3] = _modata.M3;
            slot2monster[4] = _modata.M4;
            slot2monster[5] = _modata.M5;
            slot2monster[6] = _modata.M6;
            int boss = 0;
            for (int i = 1; i <= 6; i++)
            {
                if (_modata.Boss1 == i)
                {
                    boss = i;
                }
            }
            foreach (var item in slot2monster)
            {
                if (item.Value != 0)
                {

                    CardTableData _card = Singleton<Table<CardTableData>>.me.GetById(item.Value);
                    // Boss marking goes on a deep copy, so the object GetById returned keeps its
                    // IsBoss value.
                    CardTableData _card2 = (CardTableData)Utils.DeepCopy(_card);
                    if (boss == item.Key) { _card2.IsBoss = true; }
                    else
                    {
                        _card2.IsBoss = false;
                    }
                    AddToEnemyGrid(item.Key, _card2, _modata);
                }
            }
        }
        /// <summary>
        /// Public entry for hero-train challenges that takes a monster group id directly. Called
        /// outside Init without clearing EnemyGrids, it throws when a slot is already filled.
        /// </summary>
        public void HeroTiaoZhan(int id)
        {
            BattleClient.MonsterGroupData _modata = Singleton<Table<BattleClient.MonsterGroupData>>.me.GetById(id);
            Dictionary<int, int> slot2monster = new Dictionary<int, int>();
            slot2monster[1] = _modata.M1;
            slot2monster[2] = _modata.M2;
            slot2monster[3] = _modata.M3;
            slot2monster[4] = _modata.M4;
            slot2monster[5] = _modata.M5;
            slot2monster[6] = _modata.M6;
            int boss = 0;
            for (int i = 1; i <= 6; i++)
            {
                if (_modata.Boss1 == i)
                {
                    boss = i;
                }
            }
            // Slots whose monster id is 0 are skipped and stay absent from EnemyGrids.
            foreach (var item in slot2monster)
            {
                if (item.Value != 0)
                {
                    CardTableData _card =  Singleton<Table<CardTableData>>.me.GetById(item.Value);
                    if (boss == item.Key)
                    {
                        _card.IsBoss = true; 
                    }
                    else
                    {
                        _card.IsBoss = false;
                    }
                    AddToEnemyGrid(item.Key, _card, _modata);
                }
            }
        }
        /// <summary>
        /// Monster cards get a fresh network card carrying only the group's Level, Star and
        /// Quality, so every monster in a group shows the same values.
        /// </summary>
        private void AddToEnemyGrid(int index, CardTableData card, BattleClient.MonsterGroupData modata)
        {
            Card _card = new Card();
            _card.data = card;
            Net.Data.Card _netcard = new Net.Data.Card();
            _netcard.Level = modata.Level;
            _netcard.Star = modata.Star;
            _netcard.Quality = modata.Quality;
            _card.card = _netcard;
            EnemyGrids.Add(index, _card);
        }
        /// <summary>
        /// Returns null instead of throwing for empty or unknown slots.
        /// </summary>
        public Card GetEnermyCard(int index)
        {
            if (EnemyGrids.ContainsKey(index))
            {
                return EnemyGrids[index];
            }
            return null;
        }
    }
}
