/*
 * Main labour panel. Initimp caches the header labels, the member scroll list, the red points and
 * the buttons; each show sets depths and then rebuilds everything through UpdateUiFromLabour. The
 * rebuild switches between the manage and quit buttons based on the local player's Profession,
 * destroys the old rows, sorts LabourMemList with CompareMembersByTime and creates one LabourItem
 * row per member through AddItem, which also decides worship button visibility. Clicking a row
 * copies that row's stored fields into the shared labour data and opens the member pop panel,
 * while the worship, manage and log buttons each switch to their own panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Client;
using DataMgr;
using Net;
using Net.Data;
using System.Linq;
using Client.Data;
using UI;
using SLG;

namespace UI
{
    public class UiLabourMain : PanelBase
    {
        /// <summary>
        /// 界面id
        /// </summary>
        const PanelID id = PanelID.LabourPanel;
        private Player player;

        private UIButton BackBtn;
        private GameObject MgrBtn;
        private GameObject GonghuiQuit;
        private UIButton WorshipBtn;

        private UISprite Icon;
        private UILabel Name;
        private UILabel GonghuiId;
        private UILabel GongHuiIdShu;
        private UILabel GonghuiMum;
        private UILabel GongHuiMeberShu;
        private UILabel XuanYanNerRong;
        private UILabel JianSheDu;
        private UILabel GongHuiJianSheShu;
        private UILabel GongHuiDengJi;
        private GameObject pLabourTip;//帮助提示板
        public GameObject ScrollGo;
        public UIScrollView ScrollView;
        private GameObject iconParent;
        public GameObject ItemPrefab;
       
        /// <summary>
        /// LabourItemArr holds every row GameObject created by AddItem so that ClearItems can
        /// destroy them; labourItems holds only the row components that UpdateMoBaiBtn later
        /// toggles.
        /// </summary>
        public List<GameObject> LabourItemArr;

        /// <summary>
        /// index counts the rows added in the current rebuild and also supplies the member count in
        /// the "index/MaxLimit" header.
        /// </summary>
        private int index;
        /// <summary>
        /// go keeps the last row created by AddItem.
        /// </summary>
        private GameObject go;
        private List<LabourItem> labourItems = new List<LabourItem>();

        GameObject redPointMgr;
        GameObject redPointMoBai;
        /// <summary>
        /// 返回界面游戏资源名称
        /// </summary>
        /// <returns></returns>
        public override string GetResPath()
        {
            return "UiLabourMain.prefab";
        }
        public override PanelID GetPanelID()
        {
            return id;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            redPointMgr = PanelTools.Find(Root, "BtnGongHuiGuanLi/RedPoint");
            redPointMoBai = PanelTools.Find(Root, "MoBaiButton/RedPoint");

            // prefabs[1] is the member row prefab that AddItem instantiates, so the prefab list
            // needs at least two entries.
            ItemPrefab = prefabs[1];
            LabourItemArr = new List<GameObject>();

            // Most header labels live under this MingZi node, so it is looked up once and reused
            // for them.
            GameObject first = PanelTools.Find(Root, "GongHuiMingZi/MingZi");
            Name = PanelTools.FindChild<UILabel>(first, "GongHuiName");
            Icon = PanelTools.Find<UISprite>(Root, "GongHuiMingZi/TuBiao/Icon");
            GonghuiId = PanelTools.FindChild<UILabel>(first, "GongHuiId");
            GongHuiIdShu = PanelTools.FindChild<UILabel>(first, "GongHuiIdShu");
            GonghuiMum = PanelTools.FindChild<UILabel>(first, "GongHuiMeberNum");
            GongHuiMeberShu = PanelTools.FindChild<UILabel>(first, "GongHuiMeberShu");
            XuanYanNerRong = PanelTools.Find<UILabel>(Root, "GongHuiXuanYan/XuanYanNeiRong/NeiRong");
            ScrollGo = PanelTools.Find(Root, "GongHuiChengYuan/ScrollViewBody");
            ScrollView = PanelTools.FindChild<UIScrollView>(ScrollGo, "ScrollView");
            iconParent = PanelTools.Find(ScrollView.gameObject, "Grid");
            MgrBtn = PanelTools.FindChild(Root, "BtnGongHuiGuanLi");
            GonghuiQuit = PanelTools.FindChild(Root, "BtnTuiChuGongHui");
            WorshipBtn = PanelTools.FindChild<UIButton>(Root, "MoBaiButton");
            JianSheDu = PanelTools.FindChild<UILabel>(first, "GongHuiJianSheDu");
            GongHuiJianSheShu = PanelTools.FindChild<UILabel>(first, "GongHuiJianSheShu");
            GongHuiDengJi = PanelTools.FindChild<UILabel>(first, "DengJi");
            pLabourTip=PanelTools.FindChild(Root,"UiLabourTips");

            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            UIEventListener.Get(MgrBtn).onClick = OnMgrClick;
            UIEventListener.Get(GonghuiQuit).onClick = OnQuitLabour;
            UIEventListener.Get(WorshipBtn.gameObject).onClick = OnWorshipClick;
            UIEventListener.Get(PanelTools.FindChild(Root, "BtnGongHuiLog").gameObject).onClick = OnLogClick;
            UIEventListener.Get(PanelTools.FindChild(Root, "GuiZeButton").gameObject).onClick = OnHelpClick;
            UIEventListener.Get(PanelTools.Find(Root, "UiLabourTips/Sprite").gameObject).onClick = OnHelpClick;
            SetVisible(false);
        }

        /// <summary>
        /// 点击帮助按钮
        /// </summary>
        /// <param name="go"></param>
        void OnHelpClick(GameObject go)
        {
            // Toggles the tips board. Both the help button and the board's own sprite use this
            // handler, so clicking the open board closes it again.
            if (pLabourTip.activeSelf)
                pLabourTip.SetActive(false);
            else
                pLabourTip.SetActive(true);
        }

        protected override void onShow()
        {
            base.onShow();

            // Depths are set for the member scroll view and the tips board before the rows are
            // rebuilt.
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(ScrollView.gameObject);
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "UiLabourTips"));
            UpdateUiFromLabour();
        }

        void OnQuitLabour(GameObject go)
        {
            // The tip text puts 5 minus today's LabourJoinTimes between two strings; for example,
            // 2 joins gives 3. OnTipsBack is passed as the callback.
            PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name727)
              + (5 - UserData.me.player.DailyTimes.LabourJoinTimes) + Singleton<StringManager>.me.GetById(StringIndex.Name725),
              ErrorID.Def,OnTipsBack, null, true);

        }

        private void OnTipsBack()
        {
            // Removes the PormoptCloseMsg listener and hides this panel, and only then calls
            // GetLabourQuit on the labour data.
            ObserverEvent.RemoveEvent(eEventType.PormoptCloseMsg);
            SetVisible(false);
            DataManager.getLabourData().GetLabourQuit();
        }

        public void CheckRedPoint()
        {
            // The red points are re-evaluated from the labour data's checks on every rebuild.
            redPointMgr.SetActive(DataManager.getLabourData().CheckMgrRedPoint());
            redPointMoBai.SetActive(DataManager.getLabourData().CheckMoBaiRedPoint());
        }

        public void UpdateUiFromLabour()
        {
            CheckRedPoint();
            //判断是否会长
            foreach (var item in UserData.me.player.Labour.Members.Values)
            {
                // Only the local player's own entry matters here. Profession 0 shows the quit
                // button and hides the manage button, and any other value does the opposite. If
                // the player is not found in Members, both buttons keep their previous state.
                if (item.Pid == UserData.me.player.User.Pid)
                {
                    if (item.Profession == 0)
                    {
                        MgrBtn.SetActive(false);
                        GonghuiQuit.SetActive(true);
                    }
                    else
                    {
                        MgrBtn.SetActive(true);
                        GonghuiQuit.SetActive(false);
                    }
                }
            }

            // Old rows are destroyed before the rebuild, and labourItems is cleared as well, so
            // later worship toggles touch only the new rows.
            ClearItems();
            index = 0;           
            // UpdateLabourMemList refreshes the shared list, which is then sorted in place, so the
            // shared list's own order changes too.
            DataManager.getLabourData().UpdateLabourMemList();
            List<LabourMember> list = DataManager.getLabourData().LabourMemList;

            list.Sort(CompareMembersByTime);
            labourItems.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                AddItem(index,
                        list[i].HeadPort,
                        list[i].Nick,
                        list[i].TeamLevel,
                        list[i].Profession,
                        list[i].OnlineState,
                        list[i].LastOnlineTime,
                        list[i].Pid,
                        list[i].Sex, 
                        UserData.me.player.User.Pid,
                        list[i].DailyExp,
                        list[i].Frame
                        );
                index++;
            }           
            // With 3 or fewer rows the scroll view is reset to its start and disabled; 4 or more
            // rows enable scrolling.
            if (LabourItemArr.Count <= 3)
            {
                ScrollView.ResetPosition();
                ScrollView.enabled = false;
            }
            else
            {
                ScrollView.enabled = true;
            }

            Name.text = UserData.me.player.Labour.Name;
            // The sprite number is Icon + 1, appended after "icon000": Icon 0 gives
            // "icon/icon0001", and Icon 9 gives "icon/icon00010".
            Icon.spriteName = "icon/icon000" + (UserData.me.player.Labour.Icon + 1);
            GonghuiId.text = Singleton<StringManager>.me.GetById(StringIndex.Name23);
            GongHuiIdShu.text = UserData.me.player.Labour.Id.ToString();
            GonghuiMum.text = Singleton<StringManager>.me.GetById(StringIndex.Name24);
            // The member count uses index, the number of rows just built, over MaxLimit; for
            // example, "12/30".
            GongHuiMeberShu.text = index + "/" + UserData.me.player.Labour.MaxLimit;
            JianSheDu.text = Singleton<StringManager>.me.GetById(StringIndex.Name25);
            GongHuiJianSheShu.text = UserData.me.player.Labour.Exp.ToString();
            GongHuiDengJi.text = Singleton<StringManager>.me.GetById(StringIndex.Name26) + UserData.me.player.Labour.Level;
            XuanYanNerRong.text = UserData.me.player.Labour.Claim;
        }


        /// <summary>
        /// 比较离线时间
        /// </summary>
        public static int CompareMembersByTime(LabourMember x, LabourMember y)
        {
            // Sorts members in descending order: higher OnlineState first, then higher team level,
            // then the most recent LastOnlineTime. For example, an online level-10 member sorts
            // before an offline level-40 one.
            int result = y.OnlineState.CompareTo(x.OnlineState);
            if (result != 0) return result;
            result = y.TeamLevel.CompareTo(x.TeamLevel);
            if (result != 0) return result;
            return y.LastOnlineTime.CompareTo(x.LastOnlineTime);
        }

        public void UpdateMoBaiBtn()
        {
            // Only rows kept in labourItems are updated. Each one is hidden once DailyWorship
            // equals GetMaxDaily and shown otherwise.
            if (labourItems.Count > 0)
            {
                for (int i = 0; i < labourItems.Count; i++)
                {
                    labourItems[i].UpdateWroShipBtn(!(UserData.me.player.Labour.DailyWorship == GetMaxDaily()));
                }
            }
        }
        void OnWorshipClick(GameObject go)
        {
            // The worship panel is switched to first, then looked up and filled with today's
            // worship count and income.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourWorshipPanel);
            UiLabourWorship labourWorship = PanelManage.me.GetPanel<UiLabourWorship>(PanelID.LabourWorshipPanel);
            labourWorship.UpdateUi(UserData.me.player.Labour.DailyWorship, UserData.me.player.Labour.WorshipIncome);
        }

        private void AddItem(int index,
            int headport,
            string nick,
            int teamLv,
            byte zhiwu,
            byte IfOnline,
            long lastTime,
            long pid,
            int sex,
            long playerPid,
            int dailyExp,
            int frameId)
        {

            go = PanelTools.AddChild(iconParent, ItemPrefab);
            // Rows are stacked 90 units apart, going down from y = 90: index 0 sits at 90, index 1
            // at 0 and index 2 at -90.
            go.transform.localPosition = new Vector3(3, 90 - index * 90, 0);
            UIEventListener.Get(go).onClick = OnLabourPopHandler;
           
            LabourItemArr.Add(go);

            LabourItem temp = go.GetComponent<LabourItem>();

            temp.ItemName.text = nick;

            temp.Lv.text = teamLv.ToString();
            temp.time = lastTime;
            temp.mPid = pid;
            temp.isOnline = IfOnline;
            temp.m_frameHead.spriteName = UserData.me.GetFrameHead(frameId);
            temp.TeamLevel = teamLv;
            temp.labourDailyExp.text = Singleton<StringManager>.me.GetById(StringIndex.Name27);
            temp.JinRiGongXian.text = dailyExp.ToString();
            // A headport of 1000 picks a fixed sprite by sex: sex 0 gives "C0000_nv" and any other
            // value gives "C0000". Every other headport is resolved through GetHeadPort.
            if (headport == 1000)
            {
                if (sex == 0)
                {
                    temp.IconSp.spriteName = "C0000_nv";
                }
                else
                {
                    temp.IconSp.spriteName = "C0000";
                }
            }
            else
            {
                temp.IconSp.spriteName = UserData.me.GetHeadPort(headport);
            }



            // Rows at or above the player's team level are kept in labourItems. The daily-limit
            // call below then sets the button from DailyWorship and GetMaxDaily, and finally the
            // player's own row is hidden and removed from labourItems.
            if (teamLv >= UserData.me.player.TeamLevel)
            {
                temp.mWorshipBtn.gameObject.SetActive(true);
                labourItems.Add(temp);
            }
            else
            {
                temp.mWorshipBtn.gameObject.SetActive(false);
            }
            temp.UpdateWroShipBtn(!(UserData.me.player.Labour.DailyWorship == GetMaxDaily()));
            if (pid == playerPid)
            {
                temp.mWorshipBtn.gameObject.SetActive(false);
                labourItems.Remove(temp);
            }

            // Profession values 0, 1 and 2 each get their own string. Any other value leaves
            // ZhiWei with the prefab's text.
            switch (zhiwu)
            {
                case 0:
                    temp.ZhiWei.text = Singleton<StringManager>.me.GetById(StringIndex.Name28);
                    break;
                case 1:
                    temp.ZhiWei.text = Singleton<StringManager>.me.GetById(StringIndex.Name29);
                    break;
                case 2:
                    temp.ZhiWei.text =Singleton<StringManager>.me.GetById(StringIndex.Name30);
                    break;
            }

            // Offline (0) shows the time elapsed since lastTime and also writes lastTime into the
            // shared labour data's time. Online (1) shows a fixed string. Any other value leaves
            // the label untouched.
            switch (IfOnline)
            {
                case 0:
                    temp.IfOnline.text = getLastOnlineTime(lastTime);
                    DataManager.getLabourData().time = lastTime;
                    break;
                case 1:
                    temp.IfOnline.text = Singleton<StringManager>.me.GetById(StringIndex.Name32);
                    break;
                default:
                    break;
            }

            // The worship checks run in OnItemWorshipClick, which finds this row through
            // GetComponentInParent on the button.
            UIEventListener.Get(temp.mWorshipBtn.gameObject).onClick = OnItemWorshipClick;
        }

        string getLastOnlineTime(long lastOnlineTime)
        {

            // Both timestamps are converted through Utils.GetTime and subtracted, and the first
            // unit that fits wins. For example, 65 days uses the first format with 65 / 30 = 2, 3
            // days 5 hours gives 3, and 50 minutes gives 50. A lastOnlineTime later than server
            // time gives a negative span, which falls through to the seconds format.
            DateTime dt = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
            DateTime tempTime = Utils.GetTime(lastOnlineTime.ToString());
            TimeSpan ts = new TimeSpan(dt.Ticks);
            TimeSpan ts1 = new TimeSpan(tempTime.Ticks);
            TimeSpan ts2 = ts.Subtract(ts1);

            if (ts2.Days >= 30)
            {
                return string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name950), ts2.Days / 30);
            }
            else if (ts2.Days >= 1)
            {
                return string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name951), ts2.Days);
            }
            else if (ts2.Hours >= 1)
            {
                return string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name952), ts2.Hours);
            }
            else if (ts2.Minutes >= 1)
            {
                return string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name953), ts2.Minutes);
            }
            else
                return string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name954), ts2.Seconds);
        }

        void OnLabourPopHandler(GameObject go)
        {
            // Copies the clicked row's displayed values into the shared labour data before
            // switching to the member pop panel. lv is parsed back from the label text, so that
            // label must stay a plain integer.
            LabourItem temp = go.GetComponent<LabourItem>();
            DataManager.getLabourData().nick = temp.ItemName.text;
            DataManager.getLabourData().lv = int.Parse(temp.Lv.text);
            DataManager.getLabourData().zhiwu = temp.ZhiWei.text;
            DataManager.getLabourData().icon = temp.IconSp.spriteName;
            DataManager.getLabourData().pid = temp.mPid;
            DataManager.getLabourData().time = temp.time;
            DataManager.getLabourData().ifOnLine = temp.isOnline;

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourMgrPopPanel);

        }

        /// <summary>
        /// 获取最大摸拜次数
        /// </summary>
        /// <returns>The max daily.</returns>
        private int GetMaxDaily()
        {
            // Scans the VIP table for the row whose Level equals the player's Vip and returns its
            // Labour value, or 0 if no row matches. With 0, a DailyWorship of 0 already counts as
            // reaching the limit.
            for (int i = 0; i < Singleton<Table<VipData>>.me.GetAllData().Count; i++)
            {
                VipData vipdata = Singleton<Table<VipData>>.me.GetAllData()[i] as VipData;
                if (vipdata.Level == UserData.me.player.Vip)
                {
                    return vipdata.Labour;
                }

            }
            return 0;
        }

        private void OnItemWorshipClick(GameObject go)
        {
            // The click is blocked first when today's worship count equals the limit, then when
            // the player's team level exceeds the row's. Only after both checks pass is the target
            // pid stored and the worship get panel opened.
            if (UserData.me.player.Labour.DailyWorship == GetMaxDaily())
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name33), ErrorID.Def);
                return;
            }

            if (UserData.me.player.TeamLevel > go.GetComponentInParent<LabourItem>().TeamLevel)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name34), ErrorID.Def);
                return;
            }


            DataManager.getLabourData().mWorshipPid = go.GetComponentInParent<LabourItem>().mPid;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourWorshipGetPanel);
        }

        void OnMgrClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourMgrPanel);
        }

        void OnLogClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourLogPanel);
        }

        public void ClearItems()
        {
            // Destroys every row created by AddItem and empties the list. Unity destroys objects
            // at the end of the frame, so the rows stay under the grid until then. labourItems is
            // cleared separately in UpdateUiFromLabour.
            for (int i = 0; i < LabourItemArr.Count; i++)
            {
                GameObject item = LabourItemArr[i];
                UnityEngine.Object.Destroy(item);
            }
            LabourItemArr.Clear();
        }
    }
}
