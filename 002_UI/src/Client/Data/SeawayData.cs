/*
 * Holds the client-side state of the seaway contest (islands, boats, defense lineups, notices,
 * shop refresh) and talks to the server through HttpMgr requests under the "seaway/" path. Most
 * requests route their reply to SeawayMsgBack. It clears the mail reward list, walks the batch of
 * MsgData by MsgId, updates Islands, Boats, myBoat, the lineup arrays and any open panels, and
 * finally runs and clears the one-shot MsgBackDo callback. Boats is a list of reusable slots:
 * server boat arrays are matched to it by position inside coroutines started on Game.Ins, and new
 * boats are only announced through OnBoatAdd for a listener to add. Init must run before any
 * island reply arrives, and both the doubled output window and the shop refresh turn on the hour
 * held in nTimeRefresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Net;
using Net.Data;
using UI;
using UnityEngine;
using DataMgr;

namespace Client.Data
{
    /// <summary>
    /// 海路争霸数据
    /// </summary>
    public class SeawayData
    {
        /// <summary>
        /// 至高拳皇赛系统参考之ID（需求要求，写死的）
        /// </summary>
        public const int SYSTEM_REF_ID = 13;

        /// <summary>
        /// 抢夺物资比例，和服务器配置强相关
        /// </summary>
        public const double ROB_BOAT_PER = 0.15;

        /// <summary>
        /// 海路争霸 岛屿产出时间
        /// </summary>
        public const int ISLAND_HAVE_TIME = 10800;

        /// <summary>
        /// 攻打岛屿CD时间
        /// </summary>
        public const int ROB_ISLAND_CD = 600;

        /// <summary>
        /// 抢夺物资CD时间
        /// </summary>
        public const int ROB_BOAT_CD = 600;

        /// <summary>
        /// 正常抵达目的港的时间
        /// </summary>
        public const int BOAT_ARR_TIME = 1800; //半小时

        /// <summary>
        /// 攻打岛屿时间
        /// </summary>
        public const int ISLAND_TIME = 600; // 10分钟

        /// <summary>
        /// 扫荡岛屿时间
        /// </summary>
        public const int ISLAND_PRODUCT_TIME = 600;

        /// <summary>
        /// 岛屿产出钻石
        /// </summary>
        public const int ISLAND_PRODUCT_DIOMAND = 15;

        public const int ISLAND_NUM = 9;

        public int ShopRefJifen;

        /// <summary>
        /// Number of non-null defending cards on the player's own island, counted in the MsgId 149
        /// branch of SeawayMsgBack; the card in slot 6 is never counted.
        /// </summary>
        public int deislandNum;

        /// <summary>
        /// When true and showPanelID is GreatRoute, the next SeawayMsgBack drops any pending
        /// MsgBackDo, requests the island reward (getislandreward) and resets this flag to false.
        /// </summary>
        public bool isIslandStateChanged;

        /// <summary>
        /// Chooses how the next MsgId 147 boat list is applied: true runs CheckBoatList (which may
        /// grow or shrink the list) and is then reset; false runs UpdateBoats (positional update
        /// only).
        /// </summary>
        public bool isRollBoats;

        /// <summary>
        /// Set to true by the MsgId 149 and 175 branches when the island's PID is the player's. The
        /// MsgId 150 branch resets it to false and sets it again only if some island in the map
        /// belongs to the player.
        /// </summary>
        public bool ishaveMyIsland;//是否持有岛屿；

        public bool isCanGetReward;

        /// <summary>
        /// 预览岛屿信息，岛屿的普攻和大招
        /// </summary>
        public SeawayIslandDefendmsg seawayIslandDefendmsg;

        /// <summary>
        /// 预览船只信息，船只的普攻和大招
        /// </summary>
        public SeawayShipDefendmsg seawayShipDefendmsg;

        /// <summary>
        /// Last MsgId 156 reply whose PVP part was non-null.
        /// </summary>
        public SeawayIslandDefendmsg SelectWays;

        /// <summary>
        /// Island ids for which IslandCoinOrDio returns true.
        /// </summary>
        public int[] islandType = { 2, 4, 7 };

        /// <summary>
        /// 岛屿数据
        /// </summary>
        public ClientIslandInfo[] Islands = new ClientIslandInfo[12];

        /// <summary>
        /// 我的岛屿
        /// </summary>
        public ClientIslandInfo misland = new ClientIslandInfo();

        /// <summary>
        /// 我的岛屿下标
        /// </summary>
        public int mIslandIndex = -1;

        /// <summary>
        /// 要显示的面板
        /// </summary>
        public PanelID showPanelID = PanelID.GreatRoute;

        /// <summary>
        /// 我的船只数据
        /// </summary>
        public ClientBoat myBoat = new ClientBoat();

        public ClientIslandInfo mIsland = new ClientIslandInfo();

        /// <summary>
        /// Cleared to an empty string by CheckNotice.
        /// </summary>
        public string req;

        /// <summary>
        /// 所有船只信息
        /// </summary>
        public List<ClientBoat> Boats = new List<ClientBoat>();

        /// <summary>
        /// 船只模型
        /// </summary>
        public GameObject shipmodel;

        /// <summary>
        /// 要更新的pid;
        /// </summary>
        public long updatePid;

        /// <summary>
        /// Seven-slot lineup for the boat guard. It is replaced by the MsgId 52 value when the boat
        /// has no guard, and entries that also appear on the own island's defense are zeroed unless
        /// the boat is in QUICK_MATCH. GetboatDefendGrid hands out this array itself.
        /// </summary>
        public int[] boatdefend = new int[7];

        private bool boolen;

        /// <summary>
        /// Pending battle notices, used as a queue: ShowNoticePanel always shows index 0 and then
        /// removes it.
        /// </summary>
        public List<NoticeMessage> notice = new List<NoticeMessage>();

        /// <summary>
        /// Set from each MsgId 151 reply just before the GreatLog panel is switched in.
        /// </summary>
        public SeawayLogMsg logdatas;

        /// <summary>
        /// 奖励的礼金和钻石
        /// </summary>
        public List<Item> rewardItem = new List<Item>();

        /// <summary>
        /// Hour of the day that starts both the doubled output window (IsOpenDouble, hours 21 to
        /// 23) and the daily shop refresh (CalcTime).
        /// </summary>
        private int nTimeRefresh = 21;

        /// <summary>
        /// Per-seaway counters cycled by RandomSeaway through 1, 2, 3; they start at 0.
        /// </summary>
        private int north;
        private int south;
        private int zhong;

        /// <summary>
        /// 海域刷新选项物品Mapping表
        /// </summary>
        public int[] DeIslandCards = new int[7];

        public delegate void MsgBackHandle();
        /// <summary>
        /// One-shot guard so that SendMyIslandMsg is sent only the first time SeawayMsgBack sees
        /// ishaveMyIsland true.
        /// </summary>
        private bool isdo;

        /// <summary>
        /// One-shot callback run at the end of SeawayMsgBack or in SeawayBack and then set to null.
        /// Several reply paths null it earlier, and then a subscriber such as UpdateCDTimeEvent is
        /// dropped without running.
        /// </summary>
        public event MsgBackHandle MsgBackDo;

        public delegate void OnBoatsAddHandel(Boat newboat);

        /// <summary>
        /// Raised by AddBoat for a boat that found no free slot. With no subscriber, that boat is
        /// not added anywhere.
        /// </summary>
        public event OnBoatsAddHandel OnBoatAdd;

        /// <summary>
        /// Leaves every Islands entry null; Init must be called before island replies are handled.
        /// </summary>
        public SeawayData()
        {
        }

        //生产钻石的数量
        public int ProductDiomand(int type, int level = 0)
        {
            // Type 0 gives the fixed amount, and any other type scales with level; the doubling
            // comes from IsOpenDouble. Example: type 0 in the evening window gives 15 * 2 = 30,
            // and type 1 at level 5 outside it gives 5 * 200 + 10000 = 11000.
            int tDio = 0;
            int multiple = 1;
            if (IsOpenDouble())
                multiple = 2;
            if (type == 0)
            {
                //争霸先锋
                tDio = ISLAND_PRODUCT_DIOMAND * multiple;
            }
            else
            {
                tDio = (level * 200 + 10000) * multiple;
            }
            return tDio;
        }

        public bool IsOpenDouble()
        {
            // Server time is formatted down to the minute and parsed back, so seconds drop out.
            // Only the hour is tested: 21:30 returns true and 20:59 returns false.
            DateTime srvtime = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());

            DateTime opendate = DateTime.Parse(srvtime.ToString("yyyy-MM-dd HH:mm"));

            if (opendate.Hour >= nTimeRefresh && opendate.Hour <= 23)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查是否有战报
        /// </summary>
        public void CheckNotice()
        {
            // Shows at most one notice per call; the rest wait for a later CheckNotice, such as
            // the one run after a getislandreward reply.
            if (notice.Count > 0)
            {
                ShowNoticePanel();
            }
            req = string.Empty;

        }

        /// <summary>
        /// 岛屿是礼金还是魂晶
        /// </summary>
        /// <returns></returns>
        public bool IslandCoinOrDio(int id)
        {
            // Linear search: returns true for 2, 4 or 7 and false for any other id.
            for (int i = 0; i < islandType.Length; i++)
            {
                if (islandType[i] == id)
                {
                    return true;
                }
            }
            return false;
        }

        private void ShowNoticePanel()
        {
            // The notice type is set before the panel is switched in, and UpdateUI receives
            // notice[0] before RemoveAt removes it. The island map request is sent each time a
            // notice is shown.
            var panel = PanelManage.me.GetPanel<UIGreatNoticePanel>(PanelID.GreatNotice);
            panel.noticeType = notice[0].type;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatNotice);
            panel.UpdateUI(notice[0]);
            SendOpenIslandMapMsg();
            notice.RemoveAt(0);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Creates all twelve island slots. Any island reply handled before this call
            // dereferences a null entry.
            for (int i = 0; i < 12; i++)
            {
                Islands[i] = new ClientIslandInfo();
            }
        }

        /// <summary>
        /// 通过pid获取船只
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public ClientBoat GetBoatByPid(long pid)
        {
            // Returns the first slot whose boat has this PID, skipping free (null) slots; returns
            // null if none matches.
            for (int i = 0; i < Boats.Count; i++)
            {
                if (Boats[i].boat == null) continue;
                if (Boats[i].boat.PID == pid) return Boats[i];
            }
            return null;
        }

        /// <summary>
        /// 获取岛屿防守接口Mapping
        /// </summary>
        /// <returns></returns>
        public int[] GetlandDefendGrid()
        {
            return DeIslandCards;
        }

        /// <summary>
        /// 获取船只防守接口Mapping
        /// </summary>
        /// <returns></returns>
        public int[] GetboatDefendGrid()
        {
            return boatdefend;
        }

        /// <summary>
        /// 检测船只列表是否相同
        /// </summary>
        /// <returns>每帧返回</returns>
        private IEnumerator CheckBoatList(Net.Data.Boat[] boats)
        {
            // Reconciles Boats with the server array by position. The common prefix is updated in
            // place, surplus local slots are cleared but kept as free slots, and extra server
            // boats go through AddBoat. Example: 5 server boats and 3 slots update slots 0 to 2,
            // then announce boats 3 and 4.
            int length = boats.Length;
            int count = Boats.Count;
            int small = 0;
            if (length == 0 && count == 0) Game.Ins.StopCoroutine(CheckBoatList(boats));
            small = length <= count ? length : count;
            for (int i = 0; i < small; i++)
            {
                Boats[i].CheckBoat(boats[i]);
                // Waits 0.01 s after each index that is a nonzero multiple of 3 (3, 6, 9, ...),
                // spreading the work over several frames.
                if (i > 0 && i % 3 == 0) yield return new WaitForSeconds(0.01f);
            }
            if (length < count)
            {
                for (int i = length; i < count; i++)
                {
                    Boats[i].ClearBoat();
                    if (i > 0 && i % 3 == 0) yield return new WaitForSeconds(0.01f);
                }
            }
            if (length > count)
            {
                for (int i = count; i < length; i++)
                {
                    AddBoat(boats[i]);
                    if (i > 0 && i % 3 == 0) yield return new WaitForSeconds(0.01f);
                }
            }
            // Once the list is reconciled, requests the player's own boat; its reply comes back
            // through SeawayMsgBack.
            SendOpenBoatMsg(Singleton<UserData>.me.player.User.Pid);
        }

        /// <summary>
        /// Reuses the first free slot for the boat and returns true; otherwise announces the boat
        /// through AddBoat and returns false.
        /// </summary>
        private bool EmptyBoat(Net.Data.Boat boat)
        {
            for (int i = 0; i < Boats.Count; i++)
            {
                if (Boats[i].boat == null)
                {
                    Boats[i].CheckBoat(boat);
                    return true;
                }
            }
            AddBoat(boat);
            return false;
        }

        /// <summary>
        /// 临时 返回船只字符串
        /// </summary>
        /// <returns></returns>
        public string StrBoatList()
        {
            // Joins slot PIDs with "-", writing 0 for a free slot. Example: PIDs 101, free, 205
            // give "101-0-205", and an empty list gives an empty string.
            string str = string.Empty;
            for (int i = 0; i < Boats.Count; i++)
            {
                if (i == 0)
                {
                    if (Boats[i].boat == null) str = "0";
                    else str = Boats[i].boat.PID.ToString();
                }
                else
                {
                    if (Boats[i].boat == null) str += "-0";
                    else str += "-" + Boats[i].boat.PID;
                }

            }
            return str;
        }

        /// <summary>
        /// 通知新船
        /// </summary>
        /// <param name="newboat"></param>
        private void AddBoat(Net.Data.Boat newboat)
        {
            if (OnBoatAdd != null) OnBoatAdd(newboat);
        }

        /// <summary>
        /// 更新船只
        /// </summary>
        /// <param name="boats"></param>
        /// <returns></returns>
        private IEnumerator UpdateBoats(Net.Data.Boat[] boats)
        {
            // Positional update: server entry i goes into Boats[i], and a null entry clears that
            // slot. Boats must already hold at least as many slots as the array, or the indexer
            // throws.
            if (boats.Length == 0) Game.Ins.StopCoroutine(UpdateBoats(boats));
            for (int i = 0; i < boats.Length; i++)
            {
                if (boats[i] == null)
                {
                    Boats[i].ClearBoat();
                }
                else
                {
                    Boats[i].CheckBoat(boats[i]);
                }
                if (i > 0 && i % 3 == 0) yield return new WaitForSeconds(0.01f);
            }
            SendOpenBoatMsg(Singleton<UserData>.me.player.User.Pid);
        }

        /// <summary>
        /// 更新单只船
        /// </summary>
        /// <param name="newboat"></param>
        public void GetSingleBoat(Net.Data.Boat newboat)
        {
            // Targeted branch: the slot with updatePid is updated, or cleared when newboat is
            // null, and updatePid is reset to -1 whether or not a slot matched.
            if (updatePid != -1)
            {
                for (int i = 0; i < Boats.Count; i++)
                {
                    if (Boats[i].boat == null) continue;
                    if (Boats[i].boat.PID == updatePid)
                    {
                        if (newboat != null)
                            Boats[i].CheckBoat(newboat);
                        else Boats[i].ClearBoat();
                        break;
                    }
                }
                updatePid = -1;
            }
            else
            {
                // Untargeted branch: matches on newboat.PID, so newboat must be non-null here. A
                // boat not found in any slot is ignored.
                for (int i = 0; i < Boats.Count; i++)
                {
                    if (Boats[i].boat == null) continue;
                    if (Boats[i].boat.PID == newboat.PID)
                    {
                        Boats[i].CheckBoat(newboat);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 随机
        /// </summary>
        /// <param name="seaway">海域</param>
        public int RandomSeaway(int seaway)
        {

            // Cycles rather than draws at random. For each seaway 1 (north), 2 and 3 (south),
            // successive calls return 1, 2, 3, 1, ... Any other seaway returns 0 and leaves the
            // counters untouched.
            int item = 0;
            switch (seaway)
            {
                case 1:
                    north++;
                    if (north == 4)
                        north = 1;
                    item = north;
                    break;
                case 2:
                    zhong++;
                    if (zhong == 4)
                        zhong = 1;
                    item = zhong;
                    break;
                case 3:
                    south++;
                    if (south == 4)
                        south = 1;
                    item = south;
                    break;
            }
            return item;

        }

        /// <summary>
        /// Updates the slot holding the player's own PID with newboat and returns true; returns
        /// false if the player has no slot.
        /// </summary>
        private bool IsHaveMyBoatInList(Net.Data.Boat newboat)
        {
            for (int i = 0; i < Boats.Count; i++)
            {
                if (Boats[i].boat == null) continue;
                if (Boats[i].boat.PID == Singleton<UserData>.me.player.User.Pid)
                {
                    Boats[i].CheckBoat(newboat);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts newBoat into the first free slot and returns true; returns false when every slot is
        /// taken.
        /// </summary>
        private bool IsHaveNullBoat(Net.Data.Boat newBoat)
        {
            for (int i = 0; i < Boats.Count; i++)
            {
                if (Boats[i].boat == null)
                {
                    Boats[i].CheckBoat(newBoat);
                    return true;
                }
            }
            return false;
        }

        public void OpenGreatShop()
        {
            // A LastRefTime of 0 means the shop was never loaded; that or a passed refresh hour
            // requests it from the server. Otherwise the shop panel is redrawn from the cached
            // data.
            bool isReShop = CalcTime();
            if (Singleton<UserData>.me.player.Seaway.Shop.LastRefTime == 0 || isReShop)
                HttpMgr.me.SendMsg("seaway/openshop", onShopOpenHandler);
            else
            {
                UIShopManager mshop = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
                mshop.mShowShop.UpdateUiFromShop();
            }
        }

        private void onShopOpenHandler(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                // Only the shop acknowledgement is used. The shop is stored on the player before
                // the panel's items are cleared and redrawn.
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_SEAWAY_SHOP))
                {
                    ShopMsg dataShop = MsgJson.JsonDeserializeObject<ShopMsg>(listData[i].Data);

                    Singleton<UserData>.me.player.Seaway.Shop = dataShop.Shop;

                    UIShopManager mshop = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);

                    if (dataShop != null)
                    {
                        mshop.mShowShop.ClearItems();
                        mshop.mShowShop.UpdateUiFromShop();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the last refresh was on another day, or earlier today before the
        /// refresh hour while the current hour is past it. Examples: last refresh 20:10 today and
        /// now 21:05 give true; 21:30 and 22:00 give false; any time yesterday gives true.
        /// </summary>
        private bool CalcTime()
        {
            DateTime srvtime = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());

            string str = string.Format("{0:HH:mm:ss}", srvtime);

            string dayStr = srvtime.ToString("yyyy-MM-dd");

            var datas = str.Split(new char[] { ':' });

            //now refresh hour
            int now_refHour = int.Parse(datas[0]);

            DateTime lastTime = Utils.GetTime(Singleton<UserData>.me.player.Seaway.Shop.LastRefTime.ToString());

            string last_str = string.Format("{0:HH:mm:ss}", lastTime);

            string last_dayStr = lastTime.ToString("yyyy-MM-dd");

            var last_datas = last_str.Split(new char[] { ':' });

            //last refresh hour
            int last_refHour = int.Parse(last_datas[0]);

            if ((dayStr.Equals(last_dayStr) && now_refHour >= nTimeRefresh && last_refHour < nTimeRefresh) || (!dayStr.Equals(last_dayStr)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 请求船只增益属性
        /// </summary>
        public void SendBoatBuffMsg()
        {
            HttpMgr.me.SendMsg("seaway/boatpray", SeawayMsgBack);
        }

        /// <summary>
        /// 打开船只信息
        /// </summary>
        /// <param name="pid"></param>
        public void SendOpenBoatMsg(long pid)
        {
            HttpMgr.me.SendMsg("seaway/openboat", SeawayMsgBack, false, UrlParam.GenParams("pid", pid));
        }

        /// <summary>
        /// 更换海域 开始随机
        /// </summary>
        public void SendRollQualityMsg()
        {
            HttpMgr.me.SendMsg("seaway/rollquality", SeawayMsgBack);
        }

        /// <summary>
        /// 请求海域所有岛屿信息
        /// </summary>
        public void SendOpenIslandMapMsg()
        {
            HttpMgr.me.SendMsg("seaway/openislandmap", SeawayMsgBack);
        }

        /// <summary>
        /// 选择航道 返回实际位置
        /// </summary>
        /// <param name="id">航道</param>
        public void SendSelectSeawayMsg(int id)
        {
            HttpMgr.me.SendMsg("seaway/selectseaway", SeawayMsgBack, false, UrlParam.GenParams("id", id));
        }

        /// <summary>
        /// 选择自己的防守船只
        /// </summary>
        /// <param name="id"></param>
        public void SendSelfGuardMsg(int[] id)
        {
            // Reads id[0] to id[6], so the array needs at least seven entries. The reply goes to
            // SeawayBack, which only runs the pending callback.
            HttpMgr.me.SendMsg("seaway/selfguard", SeawayBack, false, UrlParam.GenParams("i1", id[0]), UrlParam.GenParams("i2", id[1]), UrlParam.GenParams("i3", id[2]), UrlParam.GenParams("i4", id[3]),
            UrlParam.GenParams("i5", id[4]), UrlParam.GenParams("i6", id[5]), UrlParam.GenParams("i7", id[6]));
        }

        /// <summary>
        /// Ignores the reply data and only fires and clears MsgBackDo.
        /// </summary>
        public void SeawayBack(List<MsgData> data)
        {
            if (MsgBackDo != null) MsgBackDo();
            MsgBackDo = null;
        }

        /// <summary>
        /// 改变岛屿事件
        /// </summary>
        public void SendGetIslandChanged()
        {
            // The reply goes to SeawayNoticeBack, which shows the next queued notice.
            HttpMgr.me.SendMsg("seaway/getislandreward", SeawayNoticeBack);
        }

        /// <summary>
        /// 更新线路图船只信息
        /// </summary>
        /// <param name="idlist">船长Pid</param>
        public void SendUpdateBoatsMsg(string idlist)
        {
            HttpMgr.me.SendMsg("seaway/updateboats", SeawayMsgBack, false, UrlParam.GenParams("pids", idlist));
        }

        /// <summary>
        /// 刷新线路图 船只信息列表
        /// </summary>
        public void SendRollBoatsMsg()
        {
            HttpMgr.me.SendMsg("seaway/rollboats", SeawayMsgBack);
        }

        /// <summary>
        /// 在线路图打开船只
        /// </summary>
        /// <param name="pid">船只的id</param>
        public void SendGetBoatPvpMsg(long pid)
        {
            HttpMgr.me.SendMsg("seaway/getboatpvp", SeawayMsgBack, false, UrlParam.GenParams("pid", pid));
        }


        /// <summary>
        /// 开始抢夺物资
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="id"></param>
        public void SendRobBoatStartMsg(int pid, int[] id)
        {
            // Sends the target pid plus seven lineup slots i1 to i7; id must hold at least seven
            // entries.
            HttpMgr.me.SendMsg("seaway/robboatstart", SeawayMsgBack, false, UrlParam.GenParams("pid", pid), UrlParam.GenParams("i1", id[0]), UrlParam.GenParams("i2", id[1]), UrlParam.GenParams("i3", id[2]), UrlParam.GenParams("i4", id[3])
                                , UrlParam.GenParams("i5", id[4]), UrlParam.GenParams("i6", id[5]), UrlParam.GenParams("i7", id[6]));
        }

        /// <summary>
        /// 开始抢夺物资结束
        /// </summary>
        public void SendRobBoatFinishMsg()
        {

        }

        /// <summary>
        /// 抢夺后获得船长礼金
        /// </summary>
        public void SendGetBoatRewardMsg()
        {
            HttpMgr.me.SendMsg("seaway/getboatreward", SeawayMsgBack);
        }

        /// <summary>
        /// 打开岛屿
        /// </summary>
        /// <param name="id"></param>
        public void SendGetIslandInfoMsg(int id)
        {
            HttpMgr.me.SendMsg("seaway/getislandinfo", SeawayMsgBack, false, UrlParam.GenParams("id", id));
        }

        /// <summary>
        /// 岛屿守卫
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="id"></param>
        public void SendSetIslandEmbattleMsg(long pid, int[] id)
        {
            // Same seven-slot lineup layout as the other embattle requests, keyed by pid.
            HttpMgr.me.SendMsg("seaway/setislandembattle", SeawayMsgBack, false, UrlParam.GenParams("pid", pid), UrlParam.GenParams("i1", id[0]), UrlParam.GenParams("i2", id[1]), UrlParam.GenParams("i3", id[2]), UrlParam.GenParams("i4", id[3])
                               , UrlParam.GenParams("i5", id[4]), UrlParam.GenParams("i6", id[5]), UrlParam.GenParams("i7", id[6]));
        }

        /// <summary>
        /// 请求我的岛屿
        /// </summary>
        public void SendMyIslandMsg()
        {
            HttpMgr.me.SendMsg("seaway/myisland", SeawayMsgBack);
        }

        /// <summary>
        /// 请求设置船只守卫
        /// </summary>
        /// <param name="zhenrong"></param>
        public void SendMyBoatPvp(int[] zhenrong)
        {
            HttpMgr.me.SendMsg("seaway/getboatembattle", SeawayMsgBack);
        }

        /// <summary>
        /// 设置船只品質
        /// </summary>
        /// <param name="quality"></param>
        public void SendSetIslandFilterMsg(int quality)
        {
            HttpMgr.me.SendMsg("seaway/setislandfilter", SeawayMsgBack, false, UrlParam.GenParams("quality", quality));
        }

        /// <summary>
        /// force 1 sends only the island and flag; force 0 also sends seven lineup slots, so id
        /// must be non-null then. Any other force value sends nothing.
        /// </summary>
        public void SendAttackIslandStartMsg(int islandid, int force, int[] id = null)
        {
            if (force == 1)
                HttpMgr.me.SendMsg("seaway/attackislandstart", SeawayMsgBack, false, UrlParam.GenParams("id", islandid), UrlParam.GenParams("force", force));
            if (force == 0)
                HttpMgr.me.SendMsg("seaway/attackislandstart", SeawayMsgBack, false, UrlParam.GenParams("id", islandid), UrlParam.GenParams("force", force), UrlParam.GenParams("i1", id[0])
                    , UrlParam.GenParams("i2", id[1]), UrlParam.GenParams("i3", id[2]), UrlParam.GenParams("i4", id[3]), UrlParam.GenParams("i5", id[4]), UrlParam.GenParams("i6", id[5]), UrlParam.GenParams("i7", id[6]));
        }

        public void SendAttackIslandFinishMsg()
        {
        }

        public void SendIslandRobLogMsg()
        {
            HttpMgr.me.SendMsg("seaway/islandroblog", SeawayMsgBack);
        }

        public void SendIslandDefendLogMsg()
        {
            HttpMgr.me.SendMsg("seaway/islanddefendlog", SeawayMsgBack);
        }

        public void SendGetIslandRobMsg()
        {
            HttpMgr.me.SendMsg("seaway/getislandrob", SeawayMsgBack);
        }

        public void SendGetIslandProductMsg()
        {
            HttpMgr.me.SendMsg("seaway/getislandproduce", SeawayMsgBack);
        }

        public void SendBattleLogMsg()
        {
            HttpMgr.me.SendMsg("seaway/battlelog", SeawayMsgBack);
        }

        public void SendLabourGuardsMsg()
        {
            HttpMgr.me.SendMsg("seaway/labourguards", SeawayMsgBack);
        }

        public void SendInviteGuardMsg(long pid)
        {
            HttpMgr.me.SendMsg("seaway/inviteguard", SeawayBack, false, UrlParam.GenParams("pid", pid));
        }

        public void SendResetRobCDMsg()
        {
            // Subscribes before sending so that the CD display updates when the reply finishes in
            // SeawayMsgBack, unless an earlier step in that handler nulls MsgBackDo.
            MsgBackDo += PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).UpdateCDTimeEvent;
            HttpMgr.me.SendMsg("seaway/resetrobcd", SeawayMsgBack);
        }

        public void ClearEvent()
        {
            // Drops every pending MsgBackDo subscriber without running it.
            MsgBackDo = null;
        }

        public void SendResetattackIslandCDMsg()
        {
            MsgBackDo += PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).UpdateCDTimeEvent;
            HttpMgr.me.SendMsg("seaway/resetattackislandcd", SeawayMsgBack);
        }

        private void SeawayNoticeBack(List<MsgData> allData)
        {
            CheckNotice();
        }

        /// <summary>
        /// 海路争霸通讯解析
        /// </summary>
        /// <param name="allData"></param>
        private void SeawayMsgBack(List<MsgData> allData)
        {
            // Runs before any message is parsed, for every reply routed here.
            PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).ChangOpenShow(IsOpenDouble());
            // The mail item list is emptied on every reply, so after parsing it holds only the
            // rewards from this batch (MsgIds 7, 173, 9, 28, 18).
            DataManager.getMailData().mItemList.Clear();

            if (isIslandStateChanged && showPanelID == PanelID.GreatRoute)
            {
                // The pending callback is discarded first, then the island reward is requested and
                // the flag is reset, so this happens once per change.
                MsgBackDo = null;
                SendGetIslandChanged();
                isIslandStateChanged = false;
            }
            // Records whether this batch carried a lineup reply (MsgId 52), which suppresses the
            // lineup request after the loop.
            bool lineupReplied = false;
            for (int i = 0; i < allData.Count; i++)
            {
                //打开或者刷新船，和主动获取船
                if (allData[i].MsgId == 146 || allData[i].MsgId == 148)
                {
                    BoatMsg msg = MsgJson.JsonDeserializeObject<BoatMsg>(allData[i].Data);
                    // The player's own boat goes into myBoat. When it is in QUICK_MATCH it is also
                    // placed in Boats: first its existing slot, then a free slot, and only then
                    // announced as new. Other players' boats take the GetSingleBoat path.
                    if (msg.Boat != null && msg.Boat.PID == Singleton<UserData>.me.player.User.Pid)
                    {
                        if (msg.Boat.State == (int)BoatState.QUICK_MATCH)
                        {
                            if (!IsHaveMyBoatInList(msg.Boat))
                            {
                                if (!IsHaveNullBoat(msg.Boat))
                                    AddBoat(msg.Boat);
                            }
                        }
                        myBoat.boat = msg.Boat;
                        PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).OnMyBoatStateChanged((int)msg.Boat.State);
                    }
                    else
                    {
                        GetSingleBoat(msg.Boat);
                    }
                }
                //刷新船的话
                if (allData[i].MsgId == 147)
                {
                    BoatsMsg msg = MsgJson.JsonDeserializeObject<BoatsMsg>(allData[i].Data);
                    if (isRollBoats)
                    {
                        // A roll replaces the list and may change its length; otherwise the list
                        // is updated in place by position. Both coroutines run on Game.Ins and
                        // finish with an own-boat request.
                        Game.Ins.StartCoroutine(CheckBoatList(msg.Boats));
                        isRollBoats = false;
                    }
                    else Game.Ins.StartCoroutine(UpdateBoats(msg.Boats));
                }
                if (allData[i].MsgId == 151)
                {
                    logdatas = MsgJson.JsonDeserializeObject<SeawayLogMsg>(allData[i].Data);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLog);
                }

                //请求岛屿的话
                if (allData[i].MsgId == 149)
                {
                    IslandMsg msg = MsgJson.JsonDeserializeObject<IslandMsg>(allData[i].Data);
                    if (msg.Island != null)
                    {
                        if (msg.Island.PID == Singleton<UserData>.me.player.User.Pid)
                        {
                            // For the player's own island, the defense cards are copied into
                            // DeIslandCards and counted. Example: cards in slots 0, 2 and 6 give
                            // deislandNum 2, because slot 6 is not counted.
                            deislandNum = 0;
                            ishaveMyIsland = true;
                            mIslandIndex = msg.Island.ID - 1;
                            var cards = msg.Island.PVP.Cards;
                            for (int i1 = 0; i1 < cards.Length; i1++)
                            {
                                if (cards[i1] != null)
                                {
                                    DeIslandCards[i1] = cards[i1].Id;
                                    if (i1 != 6)
                                        deislandNum++;
                                    // Unless the boat is in QUICK_MATCH, each card now on the
                                    // island defense is zeroed wherever it appears in boatdefend.
                                    if (myBoat.boat.State != (int)BoatState.QUICK_MATCH)
                                    {
                                        for (int j = 0; j < 7; j++)
                                        {
                                            if (boatdefend[j] == cards[i1].Id)
                                                boatdefend[j] = 0;
                                        }
                                    }

                                }
                                else
                                {
                                    DeIslandCards[i1] = 0;
                                }
                            }

                        }
                        // The island ID minus one selects the slot, so IDs must lie between 1 and
                        // 12.
                        Islands[msg.Island.ID - 1].CheckIslandData(msg.Island);
                    }
                    if (showPanelID == PanelID.GreatMyIsland && PanelManage.me.IsVisiblePanelById(PanelID.GreatMyIsland))
                    {
                        PanelManage.me.GetPanel<UIMyIslandPanel>(PanelID.GreatMyIsland).CheckIsland();
                    }
                }

                //发送岛屿大奖
                if (allData[i].MsgId == 175)
                {
                    // Same ownership and slot handling as MsgId 149, but without copying defense
                    // cards.
                    SeawayRobIslandReward msg = MsgJson.JsonDeserializeObject<SeawayRobIslandReward>(allData[i].Data);
                    if (msg.Island != null)
                    {
                        if (msg.Island.PID == Singleton<UserData>.me.player.User.Pid)
                        {
                            ishaveMyIsland = true;
                            mIslandIndex = msg.Island.ID - 1;
                        }
                        Islands[msg.Island.ID - 1].CheckIslandData(msg.Island);
                    }
                    if (showPanelID == PanelID.GreatMyIsland && PanelManage.me.IsVisiblePanelById(PanelID.GreatMyIsland))
                    {
                        PanelManage.me.GetPanel<UIMyIslandPanel>(PanelID.GreatMyIsland).CheckIsland();
                    }
                }

                //返回岛屿信息
                if (allData[i].MsgId == 156)
                {
                    SeawayIslandDefendmsg msg = MsgJson.JsonDeserializeObject<SeawayIslandDefendmsg>(allData[i].Data);
                    // A reply with PVP data hands its cards to the rob-island panel and is kept in
                    // SelectWays. Without PVP data the pending callback is cancelled.
                    Islands[msg.Island.ID - 1].ChenckInfoData(msg.Island);
                    if (msg.PVP != null)
                    {
                        PanelManage.me.GetPanel<UIGreatRobIslandPanel>(PanelID.GreatRobIsland).Cards = msg.PVP.Cards;
                        SelectWays = msg;
                    }
                    else
                    {
                        MsgBackDo = null;
                    }
                }

                //返回船只预览信息
                if (allData[i].MsgId == 52)
                {
                    Net.Data.Embattle msg = MsgJson.JsonDeserializeObject<Net.Data.Embattle>(allData[i].Data);
                    lineupReplied = true;
                    // The server lineup replaces boatdefend only while the boat has no guard.
                    if (myBoat.boat.GuardPID == 0)
                        boatdefend = msg.Value;
                }

                //请求船只护卫
                if (allData[i].MsgId == 152)
                {
                    SeawayLabourGuardsMsg msg = MsgJson.JsonDeserializeObject<SeawayLabourGuardsMsg>(allData[i].Data);
                    PanelManage.me.GetPanel<UISeawayLabourConvoy>(PanelID.GreatLabourConvoy).UpdateItem(msg.Guards);
                }

                //请求岛屿集合
                if (allData[i].MsgId == 150)
                {
                    // Ownership is recomputed from the full map. Islands absent from the map keep
                    // their old data, and keys are byte IDs 1 to 12 matched to slot j.
                    ishaveMyIsland = false;
                    IslandMapMsg msg = MsgJson.JsonDeserializeObject<IslandMapMsg>(allData[i].Data);
                    for (int j = 0; j < Islands.Length; j++)
                    {
                        if (msg.Island.ContainsKey((byte)(j + 1)))
                        {
                            IslandInfo islandinfo = msg.Island[(byte)(j + 1)];
                            Islands[j].ChenckInfoData(islandinfo);
                            if (islandinfo.PID == Singleton<UserData>.me.player.User.Pid)
                            {
                                ishaveMyIsland = true;
                            }
                        }
                    }
                }

                if (allData[i].MsgId == 156)
                {
                    // A second handler for MsgId 156 keeps the whole reply as the island preview
                    // after the slot update above.
                    seawayIslandDefendmsg = MsgJson.JsonDeserializeObject<SeawayIslandDefendmsg>(allData[i].Data);

                }

                if (allData[i].MsgId == 148)
                {
                    // MsgId 148 is also handled in the first branch; here the same data is kept
                    // again as the boat preview.
                    seawayShipDefendmsg = MsgJson.JsonDeserializeObject<SeawayShipDefendmsg>(allData[i].Data);

                }

                //读取次数的状态
                if (allData[i].MsgId == 174)
                {
                    PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).UpdateDalityTimes();
                }

                //飞艇礼金的话
                //修改时间  领取船只礼金
                if (allData[i].MsgId == 7)
                {
                    Coin msg = MsgJson.JsonDeserializeObject<Coin>(allData[i].Data);
                    // Each currency reply becomes a client Item that is appended to the freshly
                    // cleared mail item list; msg.Changed becomes the item's count.
                    Item info = Utils.CreateClientItem(msg.Changed, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    Utils.AddToArrayList(info, DataManager.getMailData().mItemList, false);
                }
                //中转完成领取打捞币
                if (allData[i].MsgId == 173)
                {
                    Coin msg = MsgJson.JsonDeserializeObject<Coin>(allData[i].Data);
                    Item info = Utils.CreateClientItem(msg.Changed, 100007, Singleton<StringManager>.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
                    Utils.AddToArrayList(info, DataManager.getMailData().mItemList, false);
                }
                //领取钻石
                if (allData[i].MsgId == 9)
                {
                    Diamond msg = MsgJson.JsonDeserializeObject<Diamond>(allData[i].Data);
                    Item info = Utils.CreateClientItem(msg.Changed, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                    Utils.AddToArrayList(info, DataManager.getMailData().mItemList, false);
                }
                //siliver
                //百战 争霸 拳皇赛返还的碎银
                if (allData[i].MsgId == 28)
                {
                    TeamAndLevel msg = MsgJson.JsonDeserializeObject<TeamAndLevel>(allData[i].Data);
                    Item info = Utils.CreateClientItem(msg.Changed, 100005, Singleton<StringManager>.me.GetById(StringIndex.Name580), "100001", 10000, true);
                    Utils.AddToArrayList(info, DataManager.getMailData().mItemList, false);
                }
                //碎片
                if (allData[i].MsgId == 18)
                {
                    Net.Data.Item msg = MsgJson.JsonDeserializeObject<Net.Data.Item>(allData[i].Data);
                    // Item rewards look up their table data by msg.Id instead of using a fixed
                    // item.
                    Utils.AddToArrayList(new Item() { ShowName = true, count = msg.Changed, item = Singleton<Table<ItemData>>.me.GetById(msg.Id) }, DataManager.getMailData().mItemList, false);
                }

                //拿取岛屿信息
                if (allData[i].MsgId == 176)
                {
                    // Chains a getislandreward request, whose reply shows the next queued notice.
                    SendGetIslandChanged();
                }
            }

            // Requests the player's island once per SeawayData instance, the first time ownership
            // is seen.
            if (ishaveMyIsland && !isdo)
            {
                isdo = true;
                SendMyIslandMsg();
            }
            // Requests the boat lineup when this batch had no lineup reply, the boat is in
            // QUICK_MATCH, boatdefend has no nonzero slot, and no guard is set.
            if (!lineupReplied && myBoat.boat.State == (int)BoatState.QUICK_MATCH && !isInit(boatdefend) && myBoat.boat.GuardPID == 0)
            {
                SendMyBoatPvp(boatdefend);
            }

            // The callback runs last, after every message in the batch has been applied, and is
            // then cleared.
            if (MsgBackDo != null) MsgBackDo();
            MsgBackDo = null;

        }

        /// <summary>
        /// Returns true as soon as any of the first seven slots is nonzero. Example:
        /// {0,0,3,0,0,0,0} gives true and all zeros give false; the array needs at least seven
        /// entries.
        /// </summary>
        private bool isInit(int[] defend)
        {
            for (int i = 0; i < 7; i++)
            {
                if (defend[i] != 0) return true;
            }
            return false;
        }
    }
}
