/*
 * Reads the server's reply to a finished battle, adds each reward to the player's totals and to
 * this store's fields, then opens the win screen for the battle's kind. OnFinishInstance clears
 * the store first, so nothing from the previous battle stays, and records the team level before
 * any change. Each message is matched by id. The cur fields sum the Changed amounts in the reply,
 * while the player's totals take the server's Value. Messages with other ids are skipped.
 */
using System.Collections.Generic;
using Net;
using Net.Data;
using UI;

namespace Client.Data
{
    /// <summary>
    /// What a won battle brought, for the win screens: the server's finish reply is read here
    /// (coin, diamond, team exp and level, hero exp, items, a new card, stage stars, expedition
    /// score, seaway coin), the player's totals are updated from it, and the win screen of the
    /// battle's kind is opened.
    /// </summary>
    public class UiWinData
    {
        public int star;
        /// <summary>
        /// The team level before the battle.
        /// </summary>
        public int curlevel;
        public int curCoin;
        public int curDiamond;
        public int curExp;
        public int curExpdScore;
        public int curSeawayCoin;
        public bool isShowLevelUp;
        public bool isInstancesChanged;
        public List<DropData> DropItems = new List<DropData>();
        public DropData DropCard;
        public List<LevelAndExp> LevelAndExpList = new List<LevelAndExp>();

        public void Init()
        {
            Clear();
        }

        void Clear()
        {
            star = 0;
            curlevel = 0;
            curCoin = 0;
            curDiamond = 0;
            curExp = 0;
            curExpdScore = 0;
            curSeawayCoin = 0;
            isShowLevelUp = false;
            isInstancesChanged = false;
            DropItems.Clear();
            DropCard = null;
            LevelAndExpList.Clear();
        }

        public void OnFinishInstance(List<MsgData> listData, EnumType.SceneTypeEnum sceneType)
        {
            Clear();
            Player player = Singleton<UserData>.me.player;
            // Taken before the loop, since an ACK_TEAM_LEVEL message may raise TeamLevel while the
            // loop runs.
            curlevel = player.TeamLevel;
            for (int i = 0; i < listData.Count; i++)
            {
                // The int id is cast to MsgId so the switch can compare it against the enum
                // members directly.
                MsgId id = (MsgId)listData[i].MsgId;
                string json = listData[i].Data;
                switch (id)
                {
                    case MsgId.ACK_COIN:
                        Coin coin = MsgJson.JsonDeserializeObject<Coin>(json);
                        // Several coin messages add up here; player.Coin ends with the last Value
                        // sent.
                        curCoin += coin.Changed;
                        player.Coin = coin.Value;
                        break;
                    case MsgId.ACK_DIAMOND:
                        BaseNetData diamond = MsgJson.JsonDeserializeObject<BaseNetData>(json);
                        curDiamond += diamond.Changed;
                        player.Diamond = diamond.Value;
                        break;
                    case MsgId.ACK_TEAM_LEVEL:
                        CardLevelAndExp team = MsgJson.JsonDeserializeObject<CardLevelAndExp>(json);
                        curExp += team.AddExp;
                        player.TeamExp = team.Exp;
                        // Only a rise in level sets TeamPreLevel and the level-up flag; an equal
                        // or lower level leaves them unchanged, while TeamExp is always taken.
                        if (team.Level > player.TeamLevel)
                        {
                            player.TeamPreLevel = player.TeamLevel;
                            player.TeamLevel = team.Level;
                            isShowLevelUp = true;
                        }
                        break;
                    case MsgId.ACK_LEVEL_AND_EXP:
                        LevelAndExp card = new LevelAndExp();
                        card.levelAndExp = MsgJson.JsonDeserializeObject<CardLevelAndExp>(json);
                        card.data = Singleton<Table<CardTableData>>.me.GetById(card.levelAndExp.CardId);
                        LevelAndExpList.Add(card);
                        break;
                    case MsgId.ACK_ITEM:
                        Net.Data.Item item = MsgJson.JsonDeserializeObject<Net.Data.Item>(json);
                        // Only gains are shown as drops; an item that was used up (Changed of 0 or
                        // less) is left out.
                        if (item.Changed > 0)
                        {
                            DropItems.Add(Drop(item.Id, item.Changed));
                        }
                        break;
                    case MsgId.ACK_NEW_CARD:
                        NewCard newCard = MsgJson.JsonDeserializeObject<NewCard>(json);
                        // There is one card slot: if the reply holds several new cards, the last
                        // one is kept.
                        DropCard = Drop(newCard.Card.Id, 1);
                        break;
                    case MsgId.ACK_INSTANCE:
                        InstanceFinish finish = MsgJson.JsonDeserializeObject<InstanceFinish>(json);
                        star = finish.Star;
                        int best;
                        // True when the player had no star record for this stage before, that is,
                        // on its first win. In that case best is 0, so any star count above 0 is
                        // stored. Example: with best 2 and Star 3, the code stores 3 and leaves
                        // the flag false; with best 3 and Star 2, it keeps 3.
                        isInstancesChanged = !player.Instance.Instances.TryGetValue(finish.InstanceId, out best);
                        if (finish.Star > best)
                        {
                            player.Instance.Instances[finish.InstanceId] = finish.Star;
                        }
                        break;
                    case MsgId.ACK_EXPD_SCORE:
                        BaseNetData score = MsgJson.JsonDeserializeObject<BaseNetData>(json);
                        curExpdScore += score.Changed;
                        player.ExpdScore = score.Value;
                        break;
                    case MsgId.ACK_SEAWAY_COIN:
                        Coin seawayCoin = MsgJson.JsonDeserializeObject<Coin>(json);
                        curSeawayCoin += seawayCoin.Changed;
                        player.Seaway.Coin = seawayCoin.Value;
                        break;
                }
            }

            // Stored on GameData before the panel switch, so it already holds this battle's kind
            // when the panel opens.
            GameData.Ins.SceneTypeEnum = sceneType;
            // Any scene type not matched below opens BattleWinPanel; both seaway kinds share
            // GreatBattleWin.
            PanelID panel = PanelID.BattleWinPanel;
            if (sceneType == EnumType.SceneTypeEnum.Battle_Result_To_Crusade)
            {
                panel = PanelID.CrusadeWinPanel;
            }
            else if (sceneType == EnumType.SceneTypeEnum.Battle_Result_To_Arena)
            {
                panel = PanelID.ArenaWinPanel;
            }
            else if (sceneType == EnumType.SceneTypeEnum.Battle_Result_To_Trian)
            {
                panel = PanelID.TrainWinPanel;
            }
            else if (sceneType == EnumType.SceneTypeEnum.Battle_Result_To_SeawayLand || sceneType == EnumType.SceneTypeEnum.Battle_Result_To_SeawayShip)
            {
                panel = PanelID.GreatBattleWin;
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, panel, null, true);
        }

        /// <summary>
        /// Builds one reward line, an item or card id with its count, for the win screens.
        /// </summary>
        static DropData Drop(int id, int num)
        {
            DropData drop = new DropData();
            drop.Id = id;
            drop.Num = num;
            return drop;
        }
    }
}
