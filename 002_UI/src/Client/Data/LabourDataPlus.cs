using System;
using System.Collections;
using System.Collections.Generic;
using Net;
using Net.Data;
using SLG;
using UI;
using UnityEngine;

namespace Client.Data
{
public partial class LabourData
{
    public const int SYSTEM_REF_ID = 17;
    //未加入行会
    public bool isNotGuanLi = true;
    //是否为申请操作
    private int mAction;

    /// <summary>
    /// Hour of day (0–23) that CalcTime treats as the shop's daily refresh boundary; with 21, a
    /// shop last refreshed at 20:59 is stale from 21:00 on the same day.
    /// </summary>
    private int nTimeRefresh = 21;
    /// <summary>
    /// Creates no collections; Init must be called before any handler or helper that touches
    /// digVectors, LabourMemList, DropItems and the other lists.
    /// </summary>
    public LabourData()
    {
    }

    public int lv;
    public string nick;
    public string zhiwu;
    public string icon;
    public long time;
    /// <summary>
    /// Compared against 1 for online and 0 for offline, as the trailing note says; no other value
    /// is handled in this part.
    /// </summary>
    public byte ifOnLine;//是否在线，1：在线；0：不在线
    /// <summary>
    /// Used by OnLabourChangeHandler as the key into the guild's Members dictionary, so it must
    /// hold the pid of the member being changed before that reply arrives.
    /// </summary>
    public long pid;
    /// <summary>
    /// Local copy of the treasure dig log; rebuilt from the player's TreasureDigLog on every merge
    /// and written back as an array by UpdateDigLog.
    /// </summary>
    public List<int> digVectors;
    /// <summary>
    /// Last guild list deserialized from a list reply; m_labourList is taken from its Labours when
    /// that is non-null.
    /// </summary>
    public LabourList mLabourList;
    /// <summary> 成员列表(会长排第一,第二位为副会长) </summary>
    public List<LabourMember> LabourMemList;
    /// <summary> 行会列表 </summary>
    public List<LabourListItem> m_labourList;
    /// <summary> 当点击每一个item时显示当前玩家的具体信息 </summary>
    public int _index;

    public long mWorshipPid;

    /// <summary> 行会列表的总页数 </summary>
    public int mPage;

    /// <summary> 公会列表的总页数 </summary>
    public int mCountPage;

    /// <summary> 行会当前在第几页 </summary>
    public int mCurPage;

    /// <summary> 搜索行会列表 </summary>
    public LabourList mSearchLabour;

    /// <summary> 积分兑换商品 </summary>
    public int ShopRefJifen;

    /// <summary> 服务器发送命令时的行会ID </summary>
    int m_curApplylabourId;

    /// <summary>
    /// Chooses which list OnLabourApplyHandler marks as applied: mSearchLabour when true,
    /// m_labourList when false.
    /// </summary>
    public bool isSearch;//是不是搜索

    /// <summary>
    /// Filled once by GetIds with the ids of chapters whose Type is 3, then sorted by
    /// Utils.fubenid.
    /// </summary>
    public List<int> insId;//进行副本 id

    /// <summary>
    /// Keyed by monster-group id; GetToalHp adds one entry for each group in a chapter's Start..End
    /// range.
    /// </summary>
    public Dictionary<int, float> bossToalHp;//boss对应总血量

    /// <summary>
    /// When true, the next guild-open reply refreshes the guild main panel even if no member change
    /// is pending; OnlabourOpenHandle clears it after that refresh.
    /// </summary>
    public bool isJiangji;//打boss时刷新界面增加扣血特效

    public LabourInstanceChapter mInsChapterData;//通过rpc数据提取出来挑战次数

    /// <summary>
    /// IsReach subtracts 300 from this value to form its key into InstanceData.Damage.
    /// </summary>
    public int mOpenId;

    public int mBossId;

    /// <summary>
    /// Allocates every collection the rest of the class writes to; calling it again discards
    /// earlier contents, including the insId list that GetIds only fills while it is empty.
    /// </summary>
    public void Init()
    {
        digVectors = new List<int>();
        LabourMemList = new List<LabourMember>();
        bossToalHp = new Dictionary<int, float>();
        DropItems = new Dictionary<int, Item>();
        mDamageData = new List<UI.DamageData>();
        m_labourList = new List<LabourListItem>();
        insId = new List<int>();
        bootyData = new BootyDetailData();
        logData = new List<LabourInstanceOrder>();
        bossIds = new List<int>();
    }

    /// <summary>
    /// Pushes the local dig log back into the shared player data as a new array, so later edits to
    /// digVectors do not show there until this runs again.
    /// </summary>
    public void UpdateDigLog()
    {
        Singleton<UserData>.me.player.Labour.TreasureDigLog = digVectors.ToArray();
    }

    /// <summary>
    /// Runs the table scan only once: a non-empty insId makes later calls return at once, so the
    /// boss HP totals are also added only once.
    /// </summary>
    public void GetIds()
    {
        if(insId.Count>0)
        {
            return;
        }
        // Each Type 3 chapter contributes its id and, through GetToalHp, the total HP of each of
        // its monster groups.
        ArrayList data = Singleton<Table<InstanceChapterData>>.me.GetAllData();
        for (int i = 0; i < data.Count; i++)
        {
            InstanceChapterData data2 = data[i] as InstanceChapterData;
            if (data2.Type == 3)
            {
                insId.Add(data2.Id);
                GetToalHp(data2);
            }
        }
        insId.Sort(Utils.fubenid);
    }

    /// <summary>
    /// Walks the inclusive range Start..End; with Start 301 and End 305, cha is 4 and five groups
    /// (301 to 305) are added. Dictionary.Add throws on a key that is already present, so two
    /// chapters sharing a group id would stop the scan.
    /// </summary>
    private void GetToalHp(InstanceChapterData data)
    {
        int cha = data.End - data.Start;
        for (int i = 0; i <= cha; i++)
        {
            float hpA = BattleClient.Formula.GetAllHpByMonstergroups(data.Start + i);
            Debuger.Log(data.Start + i + "/" + hpA);
            bossToalHp.Add(data.Start + i,hpA);
        }
    }

    /// <summary>
    /// Requesting page 0 also resets the create panel's page counter, so a fresh open starts the
    /// guild list from its first page.
    /// </summary>
    public void GetLabourOpenMsg(int page)
    {
        if(page == 0)
        {
            PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).mPage = 0;
        }
        HttpMgr.me.SendMsg("labour/open", OnlabourOpenHandle,false, UrlParam.GenParams("page", page));
    }

    //合并数据
    public void LabourOpenDataOpenMerge(LabourOpen labourOpen)
    {
        Labour data = Singleton<UserData>.me.player.Labour;
        labourOpen.Labour.Coin = data.Coin;
        labourOpen.Labour.Shop = data.Shop;
        labourOpen.Labour.LabourSkill = data.LabourSkill;
        labourOpen.Labour.DailyWorship = data.DailyWorship;
        labourOpen.Labour.DailySkillChangeTimes = data.DailySkillChangeTimes;
        labourOpen.Labour.DailySkillDevTimes = data.DailySkillDevTimes;
        labourOpen.Labour.IsGetTreasure = data.IsGetTreasure;
        labourOpen.Labour.DailyDigBuyTimes = data.DailyDigBuyTimes;
        labourOpen.Labour.DailyDigTimes = data.DailyDigTimes;
        labourOpen.Labour.InstanceData = data.InstanceData;
        labourOpen.Labour.Instance = data.Instance;
        labourOpen.Labour.TreasureDigLog = data.TreasureDigLog;
        labourOpen.Labour.WorshipIncome = data.WorshipIncome;
        // Rebuilds digVectors from the dig log that was just carried over, so the local list
        // matches the replaced Labour object.
        digVectors = new List<int>(data.TreasureDigLog);
        Singleton<UserData>.me.player.Labour = labourOpen.Labour;
    }

    /// <summary>
    /// A single reply may hold both a guild record and a guild list; each is handled independently
    /// in the order they appear.
    /// </summary>
    void OnlabourOpenHandle(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR))
            {
                LabourOpen labourOpen = MsgJson.JsonDeserializeObject<LabourOpen>(listData[i].Data);
                LabourOpenDataOpenMerge(labourOpen);
                // The main panel's red point is refreshed only when that panel is visible and
                // treasure data exists, since the red-point check reads Treasure.
                if(PanelManage.me.IsVisiblePanelById(PanelID.MainPanel)&&Singleton<UserData>.me.player.Labour.Treasure!=null)
                {
                    PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).RefLabourRedPoint();
                }
                // The member list is rebuilt from the newly merged Members dictionary so panels
                // reading LabourMemList see the reply's members.
                UpdateLabourMemList();
                PanelManage.me.GetPanel<UiLabourMainNewPanel>(PanelID.LabourMainNew).CheckRedPoint();
            }
            else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_LIST))
            {
                mLabourList = MsgJson.JsonDeserializeObject<LabourList>(listData[i].Data);
                // A reply with no Labours still replaces m_labourList with an empty list, so the
                // create panel shows no stale guilds.
                if (mLabourList.Labours != null)
                {
                    m_labourList = mLabourList.Labours;
                }
                else
                {
                    m_labourList = new List<LabourListItem>();
                }
                mCountPage = mLabourList.PageCount;
                PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).countPage = mLabourList.PageCount;
                mCurPage = mLabourList.CurPage;
                PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).ShowYeShu();
                PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).UpdateUiFromLabour();
            }
        }

        // A positive mAction (set by GetLabourChange) or a pending isJiangji triggers a guild main
        // panel refresh after all messages are processed; only isJiangji is cleared here.
        if (mAction > 0||isJiangji)
        {
            PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).UpdateUiFromLabour();
            isJiangji = false;
        }
    }

    /// <summary> 更新行会成员列表 </summary>
    public void UpdateLabourMemList()
    {
        LabourMemList.Clear();
        foreach (KeyValuePair<long, LabourMember> mem in Singleton<UserData>.me.player.Labour.Members)
            LabourMemList.Add(mem.Value);
        // 根据成员的职位重新排布玩家成员列表一次，这种行会排序的方式需要业务设计出来的。
        LabourMemList = UpdateLabourMemListTrue(LabourMemList);
    }

    /// <summary>
    /// Bubble sort on a copy, highest Profession first. Swapping only when the left value is
    /// strictly smaller keeps equal ranks in their dictionary order; for professions [0, 2, 1, 0]
    /// the result is [2, 1, 0, 0] with the two 0s unchanged relative to each other. An empty or
    /// one-element list passes through untouched.
    /// </summary>
    List<LabourMember> UpdateLabourMemListTrue(List<LabourMember> src)
    {
        LabourMember[] t = src.ToArray();
        LabourMember swap;
        for (int i = 0; i < t.Length - 1; i++)
        {
            for (int j = 0; j < t.Length - 1 - i; j++)
            {
                if (t[j].Profession < t[j + 1].Profession)
                {
                    swap = t[j];
                    t[j] = t[j + 1];
                    t[j + 1] = swap;
                }
            }
        }

        List<LabourMember> temp = new List<LabourMember>();
        foreach (LabourMember Member in t)
        {
            temp.Add(Member);
        }
        return temp;
    }

    #region 协议处理

    /// <summary>
    /// The id is sent as the applicant's pid; the reply says whether that applicant was accepted or
    /// refused.
    /// </summary>
    public void GetLabourAddMsg(int id)
    {
        // 发送申请成员入队协议
        HttpMgr.me.SendMsg("labour/add", OnLabourAddHandle, false, UrlParam.GenParams("pid", id));
    }

    void OnLabourAddHandle(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_ADDMEM)) //同意申请
            {
                LabourApply labourApply = MsgJson.JsonDeserializeObject<LabourApply>(listData[i].Data);
                // Dictionary.Add throws if this pid is already a member, so an accept for an
                // existing member stops processing of the remaining messages.
                Singleton<UserData>.me.player.Labour.Members.Add(labourApply.Mem.Pid, labourApply.Mem);
                // The pid is narrowed to int for the Applyers key; accepting also removes the
                // pending application.
                Singleton<UserData>.me.player.Labour.Applyers.Remove((int)labourApply.Mem.Pid);

                UpdateLabourMemList();
                PanelManage.me.GetPanel<UiLabourMgrApply>(PanelID.LabourMgrApplyPanel).UpdateUiFromLabour();
                PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).UpdateUiFromLabour();
            }

            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_REFUSE)) // 拒绝申请
            {
                LabourRefuse labourRefuse = MsgJson.JsonDeserializeObject<LabourRefuse>(listData[i].Data);
                Singleton<UserData>.me.player.Labour.Applyers.Remove(labourRefuse.Id);

                PanelManage.me.GetPanel<UiLabourMgrApply>(PanelID.LabourMgrApplyPanel).UpdateUiFromLabour();
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name11), ErrorID.Def);
            }

        }
        // Red points are rechecked after every reply, whatever it held, so an emptied applicant
        // list clears the approval dot.
        PanelManage.me.GetPanel<UiLabourMgr>(PanelID.LabourMgrPanel).CheckRedPoint(); //去掉审批小红点
        PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).CheckRedPoint();

    }

    /// <summary>
    /// The action type is remembered in mAction because the reply handler and the next guild-open
    /// reply both branch on it.
    /// </summary>
    public void GetLabourChange(long id, int type)
    {
        // 记录操作类型
        mAction = type;
        HttpMgr.me.SendMsg("labour/changemem", OnLabourChangeHandler, false, UrlParam.GenParams("pid", id), UrlParam.GenParams("action", type));
    }

    void OnLabourChangeHandler(List<MsgData> listData)
    {
        // Holds the target's old rank while it is swapped with the current holder of rank 2.
        byte pro = 0;
        Dictionary<long, LabourMember> memList = Singleton<UserData>.me.player.Labour.Members;
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_MANAGE))
            {
                LabourChangemem labourChange = MsgJson.JsonDeserializeObject<LabourChangemem>(listData[i].Data);
                //若是踢成员操作，关闭成员处理面板和行会管理面板
                if (mAction == 2)
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMgrMemberPanel, null,  true);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMgrPanel, null,  true);
                }

                // The target member is looked up by the pid field, not by an id from the reply; a
                // pid that is absent from Members makes the indexer throw.
                if (labourChange.State == 1)
                    memList[pid].Profession = (byte)labourChange.State;
                else if (labourChange.State == 2)
                {
                    //获取本地数据，前副会长成为长老
                    pro = memList[pid].Profession;
                    foreach (LabourMember m in memList.Values)
                    {
                        if (m.Profession == 2)
                        {
                            m.Profession = pro;
                            break;
                        }
                    }
                    memList[pid].Profession = (byte)labourChange.State;
                }
                else if (labourChange.State == 3)
                {
                    //若是踢长老操作，不需要关闭成员处理面板和行会管理面板
                    if (mAction != 2)
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMgrMemberPanel, null , true);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMgrPanel, null , true);
                    }

                    // 行会被删掉
                    Singleton<UserData>.me.player.Labour.Id = 0;
                    Singleton<UserData>.me.player.Labour.Name = string.Empty;
                }
            }
        }

        // Always re-fetches the guild after a change, so the merged open reply rebuilds the member
        // list and, with mAction positive, refreshes the main panel.
        GetLabourOpenMsg(0);
        PanelManage.me.GetPanel<UiLabourMember>(PanelID.LabourMgrMemberPanel).UpdateUiFromLabour();
        // Observers of SystemLabourMessage are told that guild membership or ranks may have
        // changed.
        ObserverEvent.SendEvent(eEventType.SystemLabourMessage, new ObserverEventArgs());
    }

    public void GetLabourSet(int iconValue, int requireValue, int lvLimit)
    {
        HttpMgr.me.SendMsg("labour/baseset", OnLabourBasesetHandler, false, UrlParam.GenParams("icon", iconValue),
                           UrlParam.GenParams("require", requireValue),
                           UrlParam.GenParams("lvllimit", lvLimit));
    }

    /// <summary>
    /// Copies the server's confirmed settings back: Id into Icon, Changed narrowed to byte into
    /// Require, and Value into LvlLimit, then reloads the guild.
    /// </summary>
    void OnLabourBasesetHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_SET))
            {
                LabourSet labourSet = MsgJson.JsonDeserializeObject<LabourSet>(listData[i].Data);
                Singleton<UserData>.me.player.Labour.Icon = labourSet.Id;
                Singleton<UserData>.me.player.Labour.Require = (byte) labourSet.Changed;
                Singleton<UserData>.me.player.Labour.LvlLimit = labourSet.Value;
            }
        }
        GetLabourOpenMsg(0);
    }

    //加入行会的方式
    public void JoinGonghuiStyle(int id)
    {
        Debuger.Log("当前的公会ID为:" + Singleton<UserData>.me.player.Labour.Id);
        Debuger.Log("当前的公会ID为:" + Singleton<UserData>.me.player.Labour.LvlLimit);
        switch (Singleton<UserData>.me.player.Labour.Require)
        {
            case 0:
                if (Singleton<UserData>.me.player.TeamLevel >= Singleton<UserData>.me.player.Labour.LvlLimit)
                {
                    GetLabourApply(id);
                }

                break;
            case 1:
                if (Singleton<UserData>.me.player.TeamLevel >= Singleton<UserData>.me.player.Labour.LvlLimit)
                {
                    GetLabourApply(id);
                }

                break;
            case 2:
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name16), 2);
                break;
        }
        
    }

    /// <summary>
    /// The guild id is kept in m_curApplylabourId because the reply does not carry it and the
    /// handler needs it to mark the right list row.
    /// </summary>
    void GetLabourApply(int id)
    {
        m_curApplylabourId = id;
        HttpMgr.me.SendMsg("labour/apply", OnLabourApplyHandler, false, UrlParam.GenParams("id", m_curApplylabourId));
    }

    void OnLabourApplyHandler(List<MsgData> listData)
    {
        Debuger.Log("当前申请信息的条数为：" + listData.Count);
        foreach (MsgData item in listData )
        {
            Debuger.Log("当前的信息为：" + item.MsgId);
        }
        for (int i = 0; i < listData.Count; i++)
        {
            // An ACK_LABOUR reply means the player is already in a guild, so the normal merge runs
            // and the guild main view replaces the current panels.
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR)) // 已经是某个行会的成员，返回该玩家的行会信息
            {
                LabourOpen labourOpen = MsgJson.JsonDeserializeObject<LabourOpen>(listData[i].Data);
                LabourOpenDataOpenMerge(labourOpen);
                UpdateLabourMemList();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourMainNew, null, true);
            }
            else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_APPLY)) // 返回行会申请状态
            {
                // Sign set to 1 marks the row as applied; every row with a matching ID is marked,
                // and the panel is redrawn from the list the player was viewing.
                if (isSearch)
                {
                    // mSearchLabour must already hold a search result when isSearch is true, since
                    // its Labours list is read here.
                    for (int j = 0; j < mSearchLabour.Labours.Count; j++)
                    {
                        if (mSearchLabour.Labours[j].ID == m_curApplylabourId)
                        {
                            mSearchLabour.Labours[j].Sign = 1;
                        }
                    }
                    PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).SearchLabourHandler();
                }
                else
                {
                    for (int j = 0; j < m_labourList.Count; j++)
                    {
                        if (m_labourList[j].ID == m_curApplylabourId)
                        {
                            m_labourList[j].Sign = 1;
                        }
                    }
                    PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).UpdateUiFromLabour();
                }
            }
            else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_LIST))
            {
                // Only mLabourList is replaced here, not m_labourList, so the create panel redraw
                // still reads the earlier page rows.
                mLabourList = MsgJson.JsonDeserializeObject<LabourList>(listData[i].Data);
                PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).UpdateUiFromLabour();
            }
            else
            {
                // Any message id other than the three handled above hides the create panel, once
                // per such message.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourCreatPanel, null, true);
            }
        }
    }

    public void GetLabourCreate(string GonghuiName, int GonghuiIcon)
    {
        HttpMgr.me.SendMsg("labour/create", OnLabourCreateHandler, false, UrlParam.GenParams("name", GonghuiName), UrlParam.GenParams("icon", GonghuiIcon));
    }

    /// <summary>
    /// A successful create returns a full guild record, which is merged like an open reply before
    /// the create panel is swapped for the guild main view.
    /// </summary>
    void OnLabourCreateHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR))
            {
                LabourOpen labourOpen = MsgJson.JsonDeserializeObject<LabourOpen>(listData[i].Data);
                LabourOpenDataOpenMerge(labourOpen);
                // Server skills are kept only when the reply carries them; otherwise the merged
                // object's Skills stays as the server sent it.
                if(labourOpen.Labour.Skills != null)
                {
                    Singleton<UserData>.me.player.Labour.Skills = labourOpen.Labour.Skills;
                    Singleton<UserData>.me.player.Labour.LabourSkill = labourOpen.Labour.LabourSkill;
                }
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourCreatPanel, null, true);
                UpdateLabourMemList();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourMainNew, null, true);
            }
        }
    }

    public void GetLabourSearch(int _id)
    {
        HttpMgr.me.SendMsg("labour/search", OnLabourSearchHandler, false, UrlParam.GenParams("id", _id));
    }

    void OnLabourSearchHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_LIST))
            {
                mSearchLabour = MsgJson.JsonDeserializeObject<LabourList>(listData[i].Data);
                PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).SearchLabourHandler();
            }
        }
    }

    public void GetLabourDel()
    {
        HttpMgr.me.SendMsg("labour/del", OnLabourDelHandler);
    }

    /// <summary>
    /// A State of 0 clears the guild identity, and a skill message resets the active skill and
    /// daily change count.
    /// </summary>
    void OnLabourDelHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_DEL))
            {
                LabourDel labourDel = MsgJson.JsonDeserializeObject<LabourDel>(listData[i].Data);
                if (labourDel.State == 0)
                {
                    Singleton<UserData>.me.player.Labour.Id = 0;
                    Singleton<UserData>.me.player.Labour.Name = string.Empty;
                    Singleton<UserData>.me.player.Labour.LabourSkill = 0;
                }
            }
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_SKILL))
            {
                LabourSkillChange labourSkillChange = MsgJson.JsonDeserializeObject<LabourSkillChange>(listData[i].Data);
                Singleton<UserData>.me.player.Labour.LabourSkill = labourSkillChange.Id;
                Singleton<UserData>.me.player.Labour.DailySkillChangeTimes = labourSkillChange.Value2;
            }
            // These two clears run for each message in the reply, whatever its id, so skills are
            // emptied even when the delete reply carries only other messages.
            Singleton<UserData>.me.player.Labour.Skills.Clear();
            PanelManage.me.GetPanel<UiLabourSkill>(PanelID.LabourSkillPanel).ClearSkillList();
        }
        // Both guild panels are hidden and observers notified whether or not the delete succeeded.
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourPanel, null, true);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMainNew, null, false);
        ObserverEvent.SendEvent(eEventType.SystemLabourMessage, new ObserverEventArgs());
    }

    public void GetLabourQuit()
    {
        HttpMgr.me.SendMsg("labour/quit", OnLabourQuitHandler);
    }

    /// <summary>
    /// Unlike the delete handler, skills are cleared only inside the State 0 branch; panels close
    /// and observers are notified for any reply.
    /// </summary>
    void OnLabourQuitHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_QUIT))
            {
                LabourQuit labourQuit = MsgJson.JsonDeserializeObject<LabourQuit>(listData[i].Data);
                if (labourQuit.State == 0)
                {
                    Singleton<UserData>.me.player.Labour.Id = 0;
                    Singleton<UserData>.me.player.Labour.Name = string.Empty;
                    Singleton<UserData>.me.player.Labour.LabourSkill = 0;
                    Singleton<UserData>.me.player.Labour.Skills.Clear();
                    PanelManage.me.GetPanel<UiLabourSkill>(PanelID.LabourSkillPanel).ClearSkillList();
                }
            }
        }
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourPanel, null, true);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMainNew, null, false);
        ObserverEvent.SendEvent(eEventType.SystemLabourMessage, new ObserverEventArgs());
    }

    public void GetLabourClaim(string _claim)
    {
        HttpMgr.me.SendMsg("labour/changeclaim", OnLabourClaimHandler, false, UrlParam.GenParams("claim", _claim));
    }

    /// <summary>
    /// The notice change itself is not stored locally; the follow-up guild-open request brings the
    /// new notice back through the merge.
    /// </summary>
    void OnLabourClaimHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_CLAIM))
            {
                PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).UpdateUiFromLabour();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourMgrNoticePanel, null, true);
            }
        }
        GetLabourOpenMsg(0);
    }

    public void GetLabourRefuse(int _pid)
    {
        HttpMgr.me.SendMsg("labour/refuse", OnRefuseHandler, false, UrlParam.GenParams("pid", _pid));
    }

    /// <summary>
    /// Same refusal handling as in OnLabourAddHandle, minus the tip, followed by the same red-point
    /// recheck.
    /// </summary>
    void OnRefuseHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_REFUSE))
            {
                LabourRefuse labourRefuse = MsgJson.JsonDeserializeObject<LabourRefuse>(listData[i].Data);
                Singleton<UserData>.me.player.Labour.Applyers.Remove(labourRefuse.Id);
                PanelManage.me.GetPanel<UiLabourMgrApply>(PanelID.LabourMgrApplyPanel).UpdateUiFromLabour();
            }
        }
        PanelManage.me.GetPanel<UiLabourMgr>(PanelID.LabourMgrPanel).CheckRedPoint(); //去掉审批小红点
        PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).CheckRedPoint();
    }

    public void GetLabourWorshipOpen()
    {
        HttpMgr.me.SendMsg("labour/openworship", OnWorshipOpenHandler);
    }

    /// <summary>
    /// The worship panel is opened before it is fetched and filled, so it exists when UpdateUi
    /// writes the daily count and income.
    /// </summary>
    void OnWorshipOpenHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_WORSHIP))
            {
                LabourWorship worship = MsgJson.JsonDeserializeObject<LabourWorship>(listData[i].Data);
                Singleton<UserData>.me.player.Labour.DailyWorship = worship.DailyWorship;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourWorshipPanel, null, true);
                UiLabourWorship panel = PanelManage.me.GetPanel<UiLabourWorship>(PanelID.LabourWorshipPanel);
                panel.UpdateUi(worship.DailyWorship, worship.WorshipIncome);
            }
        }
    }

    public void GetLabourWorship(long _pid)
    {
        HttpMgr.me.SendMsg("labour/worship", OnWorshipHandler, false, UrlParam.GenParams("pid", _pid));
    }

    /// <summary>
    /// The reply's messages are not read; the worship button is refreshed whatever came back.
    /// </summary>
    void OnWorshipHandler(List<MsgData> listData)
    {
        PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).UpdateMoBaiBtn();
    }

    /// <summary>
    /// Its handler only rechecks red points and does not read the reply.
    /// </summary>
    public void GetTakeWorshipCoin()
    {
        HttpMgr.me.SendMsg("labour/takeworship", OnTakeWorHander);
    }

    void OnTakeWorHander(List<MsgData> listData)
    {
        PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).CheckRedPoint();
    }

    /// <summary>
    /// Requests a new shop when none is cached, when its LastRefTime is 0, or when CalcTime finds a
    /// refresh boundary has passed; otherwise the cached shop is redrawn without a request.
    /// </summary>
    public void OpenLabourShop()
    {
        if (Singleton<UserData>.me.player.Labour.Shop == null)
        {
            HttpMgr.me.SendMsg("labour/openshop", onShopOpenHandler);
        }
        else if (Singleton<UserData>.me.player.Labour.Shop.LastRefTime == 0)
        {
            HttpMgr.me.SendMsg("labour/openshop", onShopOpenHandler);
        }
        else if (CalcTime())
        {
            HttpMgr.me.SendMsg("labour/openshop", onShopOpenHandler);
        }
        else
        {
            UIShopManager shopmanager = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
            shopmanager.mShowShop.UpdateUiFromShop();
        }
    }

    private void onShopOpenHandler(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_SHOP))
            {
                ShopMsg shopMsg = MsgJson.JsonDeserializeObject<ShopMsg>(listData[i].Data);
                // The cached shop is replaced first, then the shop view is cleared and rebuilt
                // from it.
                Singleton<UserData>.me.player.Labour.Shop = shopMsg.Shop;
                UIShopManager shopmanager = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
                if (shopMsg != null)
                {
                    shopmanager.mShowShop.ClearItems();
                    shopmanager.mShowShop.UpdateUiFromShop();
                }
            }
        }
    }

    /// <summary>
    /// Converts server time and LastRefTime through Utils.GetTime, then compares calendar dates and
    /// hours. It returns true on a different date, or on the same date when now is at or past
    /// nTimeRefresh and the last refresh was before it. With a threshold of 21: now 21:30, last
    /// 20:10 same day gives true; now 22:00, last 21:05 gives false; any earlier date gives true.
    /// </summary>
    private bool CalcTime()
    {
        DateTime localTime = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
        string str2 = string.Format("{0:HH:mm:ss}", localTime);
        string date = localTime.ToString("yyyy-MM-dd");
        // The hour is read back by formatting to HH:mm:ss and splitting at ':', so hours1 is 0–23.
        int hours1 = int.Parse(str2.Split(':')[0]);
        DateTime otherTime =Utils.GetTime(Singleton<UserData>.me.player.Labour.Shop.LastRefTime.ToString());
        string str3 = string.Format("{0:HH:mm:ss}", otherTime);
        string otherTimeday = otherTime.ToString("yyyy-MM-dd");
        int hours2 = int.Parse(str3.Split(':')[0]);
        if ((date.Equals(otherTimeday) && hours1 >= nTimeRefresh && hours2 < nTimeRefresh) || !date.Equals(otherTimeday))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Returns true on the first table word found as a substring of text, checked with
    /// string.IndexOf, which compares using the current culture. With an entry "ab", "xaby" is
    /// flagged. Entries with an empty name are skipped with a warning, and an empty table gives
    /// false.
    /// </summary>
    public bool IsUnlawCharacter(string text)
    {
        bool flag = false;

        foreach (FWordData data in Singleton<Table<FWordData>>.me.datas)
        {
            if (!string.IsNullOrEmpty(data.Name))
            {
                if (text.IndexOf(data.Name) != -1)
                {
                    flag = true;
                    break;
                }
                else
                {
                    // Resetting to false here has no effect on the result, since a true value
                    // breaks out of the loop at once.
                    flag = false;
                }
            }
            else
            {
                Debug.LogWarning("IsUnlawCharacter:error(" + data.Id + ")");
            }
        }
        return flag;
    }

    /// <summary>
    /// Same endpoint as SendLabourOpen, but with this class's own handler.
    /// </summary>
    public void OpenLabourinstance()
    {
        HttpMgr.me.SendMsg("labour/iopen", OnlabourInaOpenHandle);
    }

    /// <summary>
    /// Keeps the guild instance the server sent (ACK_LABOUR_INSTANCE) in the player's guild data.
    /// </summary>
    void OnlabourInaOpenHandle(List<MsgData> listData)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_INSTANCE))
            {
                LabourInstanceMsg msg = MsgJson.JsonDeserializeObject<LabourInstanceMsg>(listData[i].Data);
                // The whole Instance object is replaced; if several instance messages arrive, the
                // last one is kept.
                Singleton<UserData>.me.player.Labour.Instance = msg.LabourInstance;
            }
        }
    }

    /// <summary>
    /// Finds the player's own member record by matching User.Pid; null when the guild Id is 0,
    /// Members is null, or the player is not listed.
    /// </summary>
    public LabourMember GetLabourInfo()
    {
        if (Singleton<UserData>.me.player.Labour.Id != 0 && Singleton<UserData>.me.player.Labour.Members != null)
        {
            foreach (LabourMember mem in Singleton<UserData>.me.player.Labour.Members.Values)
            {
                if (mem.Pid == Singleton<UserData>.me.player.User.Pid)
                {
                    return mem;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Short-circuits left to right, so treasure is checked first and later checks run only if
    /// earlier ones are false.
    /// </summary>
    public bool CheckRedPointForMain()
    {
        return CheckTreamsureRedPoint() || CheckRedPointForDaTing() || CheckKeJiRedPoint();
    }

    public bool CheckRedPointForDaTing()
    {
        return CheckMoBaiRedPoint() || CheckMgrRedPoint();
    }

    /// <summary>
    /// The first branch that applies decides the result. Remaining digs are 3 plus DailyDigBuyTimes
    /// minus DailyDigTimes: with 1 bought and 3 used, 3 + 1 - 3 = 1 &gt; 0 gives true. With none
    /// left and no treasure data, the player's Ext.LabourTreasure flag decides; otherwise a
    /// treasure at Progress 100 that is not yet collected gives true.
    /// </summary>
    public bool CheckTreamsureRedPoint()
    {
        if (Singleton<UserData>.me.player.Labour.Id == 0)
        {
            return false;
        }
        else if (3 + Singleton<UserData>.me.player.Labour.DailyDigBuyTimes - Singleton<UserData>.me.player.Labour.DailyDigTimes > 0)
        {
            return true;
        }
        else if (Singleton<UserData>.me.player.Labour.Treasure == null)
        {
            return Singleton<UserData>.me.player.Ext.LabourTreasure;
        }
        else if(Singleton<UserData>.me.player.Labour.Treasure.Progress == 100 && !Singleton<UserData>.me.player.Labour.IsGetTreasure)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for a member whose Profession is non-zero while applications are waiting;
    /// GetLabourInfo runs its member scan twice here.
    /// </summary>
    public bool CheckMgrRedPoint()
    {
        return (GetLabourInfo() != null)
            && GetLabourInfo().Profession != 0
            && Singleton<UserData>.me.player.Labour.Applyers.Count > 0;
    }

    public bool CheckMoBaiRedPoint()
    {
        return Singleton<UserData>.me.player.Labour.Id != 0 && Singleton<UserData>.me.player.Labour.WorshipIncome > 0;
    }

    public bool CheckKeJiRedPoint()
    {
        // Delegates the skill count to the UiLabourSkillData singleton and gates it on guild
        // membership.
        return Singleton<UserData>.me.player.Labour.Id != 0 && Singleton<UiLabourSkillData>.me.GetDailyUpSkillTime() > 0;
    }

    /// <summary>
    /// Rebuilds DropItems from scratch; each non-zero drop slot is looked up in the drop table and
    /// merged by item id.
    /// </summary>
    public void GetDropItem(BattleClient.InstanceData data)
    {
        DropItems.Clear();
        if (data.Drop1 != 0)
        {
            AddDropToDic(Singleton<Table<DropItemData>>.me.GetById(data.Drop1));
        }
        if (data.Drop2 != 0)
        {
            AddDropToDic(Singleton<Table<DropItemData>>.me.GetById(data.Drop2));
        }
        if (data.Drop3 != 0)
        {
            AddDropToDic(Singleton<Table<DropItemData>>.me.GetById(data.Drop3));
        }
        if (data.Drop4 != 0)
        {
            AddDropToDic(Singleton<Table<DropItemData>>.me.GetById(data.Drop4));
        }
        if (data.Drop5 != 0)
        {
            AddDropToDic(Singleton<Table<DropItemData>>.me.GetById(data.Drop5));
        }
    }

    /// <summary>
    /// Item ids already present and id 0 are skipped, so the first drop table that lists an item
    /// supplies its entry. With Drop1 items [101, 0, 102] and Drop2 items [102, 103], the keys are
    /// 101, 102 and 103.
    /// </summary>
    private void AddDropToDic(DropItemData itemData)
    {
        for (int i = 0; i < itemData.Items.Length; i++)
        {
            if (!DropItems.ContainsKey(itemData.Items[i]) && itemData.Items[i] != 0)
            {
                Item item = new Item();
                item.item = Singleton<Table<ItemData>>.me.GetById(itemData.Items[i]);
                DropItems.Add(itemData.Items[i], item);
            }
        }
    }
#endregion
    //副本

    public List<LabourInstanceOrder> logData; //记录

    /// <summary>
    /// This and the Send* methods below post instance requests with the caller's callback; id is
    /// sent as cid, and any reply handling belongs to the caller.
    /// </summary>
    public void SendLabourOpen(MsgCallBackHandler callback)
    {
        HttpMgr.me.SendMsg("labour/iopen", callback);
    }

    public void SendLabourChapterOpen(MsgCallBackHandler callback, int id)
    {
        HttpMgr.me.SendMsg("labour/ichapteropen", callback, false, UrlParam.GenParams("cid", id));
    }

    public void SendLabourReset(MsgCallBackHandler callback, int id)
    {
        HttpMgr.me.SendMsg("labour/ireset", callback, false, UrlParam.GenParams("cid", id));
    }

    public void SendLabourAssist(MsgCallBackHandler callback, int id, int times)
    {
        HttpMgr.me.SendMsg("labour/iassist", callback, false, UrlParam.GenParams("cid", id), UrlParam.GenParams("times", times));
    }

    /// <summary>
    /// itemid is sent as the index parameter, not as an item id.
    /// </summary>
    public void SendLabourLootSorder(MsgCallBackHandler callback, int id, int itemid)
    {
        HttpMgr.me.SendMsg("labour/ilootsorder", callback, false, UrlParam.GenParams("cid", id), UrlParam.GenParams("index", itemid));
    }

    public void SendLabourDamagerReset(MsgCallBackHandler callback, int id)
    {
        HttpMgr.me.SendMsg("labour/idamagereset", callback, false, UrlParam.GenParams("cid", id));
    }

    /// <summary>
    /// itemid again travels as index, and pid names the member receiving the distributed loot.
    /// </summary>
    public void SendLabourLootsDist(MsgCallBackHandler callback, int id, int itemid, int pid)
    {
        HttpMgr.me.SendMsg("labour/ilootsdist", callback, false, UrlParam.GenParams("cid", id), UrlParam.GenParams("index", itemid), UrlParam.GenParams("pid", pid));
    }

    public void SendlootsLog(MsgCallBackHandler callback)
    {
        HttpMgr.me.SendMsg("labour/ilootslog", callback);
    }

    /// <summary>
    /// Reward types 2, 4 and 7 become client-built currency items whose quality comes from
    /// Utils.UpdateCoinOrDiamondQuality and the amount; any other type wraps the ItemData row for
    /// ItemId with Count as its count.
    /// </summary>
    public Item getItem(LabourDamageRewardData data)
    {
        Item item;
        switch (data.RewardType)
        {
            case 2:
                item = Utils.CreateClientItem(data.Count, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                item.item.Quality = Utils.UpdateCoinOrDiamondQuality(10001, data.Count,100001);
                break;
            case 4:
                item = Utils.CreateClientItem(data.Count, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                item.item.Quality = Utils.UpdateCoinOrDiamondQuality(10000, data.Count, 100002);
                break;
            case 7:
            item = Utils.CreateClientItem(data.Count, 100004, Singleton<StringManager>.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000, true);
            item.item.Quality = Utils.UpdateCoinOrDiamondQuality(0, data.Count, 100005);
            break;
            default:
                item = new Item();
                item.item = Singleton<Table<ItemData>>.me.GetById(data.ItemId);
                item.count = data.Count;
                item.ShowName = true;
                break;
        }
        return item;
    }

    /// <summary>
    /// Same mapping as the overload above, but the row comes from the reward table by id and the
    /// currency items keep the quality set by CreateClientItem.
    /// </summary>
    public Item getItem(int id)
    {
        LabourDamageRewardData data = Singleton<Table<LabourDamageRewardData>>.me.GetById(id);
        Item item;
        switch (data.RewardType)
        {
            case 2:
                item = Utils.CreateClientItem(data.Count, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                break;
            case 4:
                item = Utils.CreateClientItem(data.Count, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                break;
            case 7:
                item = Utils.CreateClientItem(data.Count, 100004, Singleton<StringManager>.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000, true);
                break;
            default:
                item = new Item();
                item.item = Singleton<Table<ItemData>>.me.GetById(data.ItemId);
                item.count = data.Count;
                item.ShowName = true;
                break;
        }
        return item;
    }

    /// <summary>
    /// Looks up the recorded damage under key mOpenId - 300; with mOpenId 305 the key is 5. True
    /// when that key exists and damage is no greater than the recorded value, false when the key is
    /// missing.
    /// </summary>
    public bool IsReach(long damage)
    {
        if (Singleton<UserData>.me.player.Labour.InstanceData.Damage.ContainsKey(mOpenId - 300)
            && damage <= Singleton<UserData>.me.player.Labour.InstanceData.Damage[mOpenId - 300])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Created by Init as an empty record with id and index both 0.
    /// </summary>
    public BootyDetailData bootyData;

    public class BootyDetailData
    {
        public int id;
        public int index;
    }

    public bool isHuiZhang;

    /// <summary>
    /// Created empty by Init; this part allocates it but does not fill it.
    /// </summary>
    public List<UI.DamageData> mDamageData;

    /// <summary> 填入所有掉落物品  物品ID作为关键点 </summary>
    public Dictionary<int, Item> DropItems;


    #region 用于统计boss的个数
    /// <summary> 存储本轮Boss的ID </summary>
    public List<int> bossIds;

    /// <summary> 本轮最高伤害值 </summary>
    public long maxDamage;

    /// <summary>
    /// Clears bossIds, then adds the non-zero monster ids in slot order M1 to M6. With M1 = 7, M2 =
    /// 0 and M3 = 7 the list is [7, 7]; duplicates are kept and a group with all six slots at 0
    /// leaves the list empty.
    /// </summary>
    public void GetEnemyId(BattleClient.MonsterGroupData _monsterData)
    {
        bossIds.Clear();
        for (int i = 1; i <= 6; i++)
        {
            EnemyID(_monsterData, i);
        }
    }

    /// <summary>
    /// Maps a slot number from 1 to 6 onto the matching M field; any other index leaves the id at
    /// 0, so nothing is added.
    /// </summary>
    void EnemyID(BattleClient.MonsterGroupData _monsterData, int index)
    {
        int _bossId = 0;
        switch (index)
        {
            case 1:
                _bossId = _monsterData.M1;
                break;
            case 2:
                _bossId = _monsterData.M2;
                break;
            case 3:
                _bossId = _monsterData.M3;
                break;
            case 4:
                _bossId = _monsterData.M4;
                break;
            case 5:
                _bossId = _monsterData.M5;
                break;
            case 6:
                _bossId = _monsterData.M6;
                break;
        }
        if (_bossId != 0)
        {
            bossIds.Add(_bossId);
        }
    }
    #endregion
}
}
