using System;
using System.Collections.Generic;
using Net;
using Net.Data;
using UI;

namespace Client.Data
{
    /// <summary>
    /// The world boss: this period's boss (m_WorldBossInfo, from the "worldboss/..." replies), the
    /// open and close times (Player.Ext), and what the last fight brought (damage, coin, items and
    /// the player's new place in the ranking).
    /// </summary>
    public class UiWorldBossData
    {
        public WorldBossInfoMsg m_WorldBossInfo = new WorldBossInfoMsg();
        public WorldBossRankChange rankdata = new WorldBossRankChange();
        public long curdamage;
        public int curCoin;
        public List<DropData> DropItems = new List<DropData>();

        public void Init()
        {
            m_WorldBossInfo.WorldBoss = new TWorldBossInfo();
            m_WorldBossInfo.WorldBoss.Top = new WorldBossRank[0];
        }

        static long Now()
        {
            return Singleton<ServerTime>.me.serverTime;
        }

        /// <summary>
        /// True while the boss can be fought.
        /// </summary>
        public bool CheckRedPointForMain()
        {
            Ext ext = Singleton<UserData>.me.player.Ext;
            return ext != null && Now() >= ext.WorldBossOpenTime && Now() < ext.WorldBossCloseTime;
        }

        /// <summary>
        /// The time left until the boss opens, as h:mm:ss.
        /// </summary>
        public string GetOpenTimeD()
        {
            Ext ext = Singleton<UserData>.me.player.Ext;
            return Left(ext == null ? 0 : ext.WorldBossOpenTime);
        }

        /// <summary>
        /// The time left until the boss closes, as h:mm:ss.
        /// </summary>
        public string GetCloseTimeD()
        {
            Ext ext = Singleton<UserData>.me.player.Ext;
            return Left(ext == null ? 0 : ext.WorldBossCloseTime);
        }

        static string Left(long at)
        {
            TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, at - Now()));
            return string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }

        static HttpMgr Http()
        {
            return SingletonMonoBehaviourNoCreate<HttpMgr>.me;
        }

        public void SendWorldBossOpen()
        {
            Http().SendMsg("worldboss/open", OnInfoBack);
        }

        public void SendWorldBossBuyTime()
        {
            Http().SendMsg("worldboss/buytimes", OnInfoBack);
        }

        /// <summary>
        /// Books an automatic fight with the lineup (7 slots of card ids); autoBuy buys more
        /// attempts when they run out.
        /// </summary>
        public void SendWorldApointment(bool autoBuy, int[] lineup)
        {
            List<UrlParam> urlParams = new List<UrlParam>();
            urlParams.Add(UrlParam.GenParams("auto", autoBuy ? 1 : 0));
            for (int i = 0; i < lineup.Length; i++)
            {
                urlParams.Add(UrlParam.GenParams("id" + (i + 1), lineup[i]));
            }
            Http().SendMsg("worldboss/appointment", OnInfoBack, false, urlParams.ToArray());
        }

        public void SendCancelWorldApointment()
        {
            Http().SendMsg("worldboss/cancelappointment", OnInfoBack);
        }

        void OnInfoBack(List<MsgData> listData)
        {
            MsgData info = Singleton<Tools>.me.GetSingleData(Net.Convert.MsgId2Int(MsgId.ACK_WORLD_BOSS_INFO), listData);
            if (info == null)
            {
                return;
            }
            m_WorldBossInfo = MsgJson.JsonDeserializeObject<WorldBossInfoMsg>(info.Data);
            if (m_WorldBossInfo.WorldBoss.Top == null)
            {
                m_WorldBossInfo.WorldBoss.Top = new WorldBossRank[0];
            }
            if (PanelManage.me.IsVisiblePanelById(PanelID.WorldBossMain))
            {
                PanelManage.me.GetPanel<UiWorldBossMain>(PanelID.WorldBossMain).UpdateUI();
            }
        }

        /// <summary>
        /// Reads the fight's finish reply (curdamage is set by the battle) and opens the result
        /// screen.
        /// </summary>
        public void OnFinishWorldBoss(List<MsgData> listData)
        {
            curCoin = 0;
            DropItems.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                MsgId id = (MsgId)listData[i].MsgId;
                if (id == MsgId.ACK_COIN)
                {
                    curCoin += MsgJson.JsonDeserializeObject<Coin>(listData[i].Data).Changed;
                }
                else if (id == MsgId.ACK_ITEM)
                {
                    Net.Data.Item item = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    DropData drop = new DropData();
                    drop.Id = item.Id;
                    drop.Num = item.Changed;
                    DropItems.Add(drop);
                }
                else if (id == MsgId.ACK_WORLD_BOSS_RANK_CHANGE)
                {
                    rankdata = MsgJson.JsonDeserializeObject<WorldBossRankChange>(listData[i].Data);
                }
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.WorldBossFinishPanel, null, true);
        }
    }
}
