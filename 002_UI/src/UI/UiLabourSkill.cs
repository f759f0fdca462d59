/*
 * Lists labour skills with their level, progress and change and upgrade buttons. On show it raises
 * panel depths, destroys old rows, fills the header labels and requests labour/getskills. The
 * reply stores the player's skill ids and exps, then builds one UiLabourSkillItem per skill type,
 * sets each row's status and lays the rows out with the current skill on top. Change stores the
 * current and target skills in UiLabourSkillData and opens the change panel, whose confirm posts
 * labour/changeskill. Upgrade stores the skill and opens the upgrade panel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Client;
using Client.Data;
using Common;
using DataMgr;
using Net.Data;
using UnityEngine;
using Net;

namespace UI
{
    public class UiLabourSkill : PanelBase
    {
        const PanelID id = PanelID.LabourSkillPanel;

        //Server
        private Net.Data.Labour labour;
        private Net.Data.LabourMember PlayerLabourData;
        //NGUI
        private GameObject Grid;
        private GameObject UiLabourSkillPanel;
        private GameObject UiSkillItem;
        private GameObject skillButton;

        /// <summary>
        /// The whole SkillLabourData table, read only when skillList is rebuilt.
        /// </summary>
        private SkillLabourData[] skillDataList;
        private List<UiLabourSkillItem> mSkillItemList;
        /// <summary>
        /// One entry per skill type, starting from its level-0 row and replaced by the player's
        /// owned row. It persists across shows until ClearSkillList sets it to null.
        /// </summary>
        private List<SkillLabourData> skillList;
        private UIScrollView mScrollView;

        //change skill
        private SkillLabourData targetSkillData;
        /// <summary>
        /// At this skill level a row shows the max marker instead of a progress bar, and upgrade is
        /// refused.
        /// </summary>
        const int MaxLabourLevel = 10;

        ///label

        private UILabel GongXianDu;
        private UILabel GongXianDuShu;
        private UILabel GongHuiDengJi;
        private UILabel GongHuiDengJiShu;
        private UILabel ChangeCiShu;
        private UILabel YanFaCiShu;
        private UILabel GongHuiBi;
        private UILabel GongHuiBiShu;

        //shengji

        private int SkillUpType;
        /// <summary>
        /// Table id of the current skill's row when a change starts; the change reply resets that
        /// row.
        /// </summary>
        private int oldSkill;

        /// <summary>
        /// Row slots appended by SkillItemInit, read by SortItemByStatus.
        /// </summary>
        private List<Vector3> posList;

        public UiLabourSkill()
            : base(UiType.DestroyWithOC)
        { }

        public override string GetResPath()
        {
            return "UiLabourSkill.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourSkillPanel;
        }


        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs[0] is the panel whose depth is raised on show; prefabs[1] is the row
            // template.
            UiLabourSkillPanel = prefabs[0];
            UiSkillItem = prefabs[1];
            mSkillItemList = new List<UiLabourSkillItem>();
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            Grid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            mScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            ChangeCiShu = PanelTools.FindChild<UILabel>(Root, "CiShu");
            YanFaCiShu = PanelTools.FindChild<UILabel>(Root, "YanFaShu");
            GongHuiBi = PanelTools.FindChild<UILabel>(Root, "GongHuiBi");
            GongXianDu = PanelTools.FindChild<UILabel>(Root, "GongXianDu");
            GongHuiDengJi = PanelTools.FindChild<UILabel>(Root, "GongHuiDengJi");
            GongHuiDengJiShu = PanelTools.FindChild<UILabel>(Root, "GongHuiDengJiShu");
            GongHuiBiShu = PanelTools.FindChild<UILabel>(Root, "GongHuiBiShu");
            GongXianDuShu = PanelTools.FindChild<UILabel>(Root, "GongXianDuShu");

            posList = new List<Vector3>();
            SetVisible(false);
        }

        /// <summary>
        /// Returns the skill data of the first built row with this type, or null. It searches
        /// mSkillItemList, so it only sees rows already built.
        /// </summary>
        SkillLabourData IsExit(int type)
        {
            for (int i = 0; i < mSkillItemList.Count; i++)
            {
                if (mSkillItemList[i].mSkillData.Type == type)
                    return mSkillItemList[i].mSkillData;
            }

            return null;
        }

        /// <summary>
        /// Forces the next SkillItemInit to rebuild skillList from the table.
        /// </summary>
        public void ClearSkillList()
        {
            skillList = null;
        }

        void SkillItemInit()
        {
            // Rows are rebuilt each time; onShow destroys the old row objects.
            mSkillItemList.Clear();

            if (skillList == null)
            {
                skillDataList = Table<SkillLabourData>.me.datas;
                skillList = new List<SkillLabourData>();
                for (int i = 0; i < skillDataList.Length; i++)
                {
                    // Keeps only level-0 rows, one per type, as each skill's base entry.
                    if (skillDataList[i] != null && skillDataList[i].Level == 0 && IsExit(skillDataList[i].Type) == null)
                        skillList.Add(skillDataList[i]);
                }
            }

            // This snapshot keeps the base rows, so the unlock check below uses the base row's
            // LabourLevel even after skillList[i] is replaced.
            SkillLabourData[] dataList = skillList.ToArray();
            Vector3 posTemp = new Vector3(0, 0, 0);

            for (int i = 0; i < dataList.Length; i++)
            {
                //change level info
                if (UserData.me.player.Labour.Skills.ContainsKey(dataList[i].Type))
                    skillList[i] = Table<SkillLabourData>.me.GetById(UserData.me.player.Labour.Skills[dataList[i].Type]);

                // Rows step down 115 units from y 100, so row 0 sits at 100, row 1 at -15 and row
                // 2 at -130.
                posTemp.Set(20, 100 - i * 115, 0);
                posList.Add(new Vector3(posTemp.x, posTemp.y, posTemp.z));
                LabourSkillItemStatus status;
                //initall
                //类型匹配
                if (UserData.me.player.Labour.LabourSkill == skillList[i].Type)
                    status = LabourSkillItemStatus.currentSkill;
                else if (UserData.me.player.Labour.Level >= dataList[i].LabourLevel)
                    status = LabourSkillItemStatus.Activated;
                else
                    status = LabourSkillItemStatus.NotActivated;

                // Profession is taken from the player's own member entry, keyed by Pid.
                mSkillItemList.Add(new UiLabourSkillItem(Grid, UiSkillItem, skillList[i], posTemp, UserData.me.player.Labour.Members[UserData.me.player.User.Pid].Profession,
                     OnSkillChangeHandle, OnSkillUpgradekHandle, status, MaxLabourLevel
                 ));

            }
        }

        void OnSkillChangeHandle(SkillLabourData skillItemData)
        {
            // Stores the current skill's row id so the reply can mark that row Activated again.
            oldSkill = UserData.me.player.Labour.Skills[UserData.me.player.Labour.LabourSkill];
            targetSkillData = skillItemData;

            // Mode 0 marks a change rather than an upgrade. The current skill's data is taken from
            // the built rows by type.
            UiLabourSkillData.me.UpdateChangeSkillData(IsExit(UserData.me.player.Labour.LabourSkill),
                                    skillItemData, OnSureChange, 0);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourSkillChangePanel);
        }

        void OnSureChange()
        {
            // Sends the target skill's type with buy 0.
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("labour/changeskill", OnChangeSkillHandle, false, UrlParam.GenParams("skill", targetSkillData.Type), UrlParam.GenParams("buy", 0));
        }

        void OnChangeSkillHandle(List<MsgData> jsonList)
        {
            // If no ACK_LABOUR_SKILL arrives, newTempid stays oldSkill. The old row is then set
            // Activated and straight back to currentSkill, so the display is unchanged.
            int newTempid = oldSkill;
            for (int i = 0; i < jsonList.Count; i++)
            {
                int _id = jsonList[i].MsgId;
                //设置换后的数据
                if (_id == Convert.ToInt32(MsgId.ACK_LABOUR_SKILL))
                {
                    LabourSkillChange data = MsgJson.JsonDeserializeObject<LabourSkillChange>(jsonList[i].Data);
                    UserData.me.player.Labour.LabourSkill = data.Id;
                    UserData.me.player.Labour.DailySkillChangeTimes = data.Value2;
                    // Value is the new skill's row id, matched against row ids below; Value2 is
                    // today's change count.
                    newTempid = data.Value;
                }
            }

            //刷新列表显示

            for (int j = 0; j < mSkillItemList.Count; j++)
            {
                //设置原来的技能为可选中


                if (mSkillItemList[j].mSkillData.Id == oldSkill)
                    mSkillItemList[j].itemStatus = LabourSkillItemStatus.Activated;

                //设置刚刚改变的技能为当前技能
                if (mSkillItemList[j].mSkillData.Id == newTempid)
                    mSkillItemList[j].itemStatus = LabourSkillItemStatus.currentSkill;

                mSkillItemList[j].UpdateSkillItemShow();
            }

            UpdateLabelShow();
            SortItemByStatus();
        }

        void OnSkillUpgradekHandle(SkillLabourData skillData)
        {
            UiLabourSkillData.me.UpdateUpSkillData(skillData);
            // Hides the list before switching to the upgrade panel.
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourSkillUpPanel);
        }

        protected override void onHide()
        {
            base.onHide();

            // Refreshes the labour main panel each time this one hides, so changed coin or skill
            // values show there.
            PanelManage.me.GetPanel<UiLabourMain>(PanelID.LabourPanel).UpdateUiFromLabour();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Rechecks the red-dot markers on the new labour main panel after closing.
            PanelManage.me.GetPanel<UiLabourMainNewPanel>(PanelID.LabourMainNew).CheckRedPoint();
        }

        protected override void onShow()
        {
            base.onShow();

            //layer sort
            mDepthCount++;
            GameUIManager.me.SetUIPanelDepth(UiLabourSkillPanel.gameObject);
            mDepthCount++;
            GameUIManager.me.SetUIPanelDepth(mScrollView.gameObject);

            //destroy origin item
            int itemChildCount = Grid.transform.childCount;
            // Clears rows from the previous show; new rows only appear once the getskills reply
            // arrives.
            for (int i = itemChildCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(Grid.transform.GetChild(i).gameObject);
            }
            //update label
            UpdateLabelShow();
            SendServerGetData();
        }
        void SendServerGetData()
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("labour/getskills", OnOpenPanelSkillHandle, false);
        }

        void OnOpenPanelSkillHandle(List<MsgData> jsonList)
        {
            for (int i = 0; i < jsonList.Count; i++)
            {
                //设置原来的数据
                if (jsonList[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_SKILLS))
                {
                    LabourSkillOpen data = MsgJson.JsonDeserializeObject<LabourSkillOpen>(jsonList[i].Data);
                    // Skills maps skill type to owned row id, and SkillsExp maps type to exp for
                    // the progress bars.
                    UserData.me.player.Labour.Skills = data.IDs;
                    UserData.me.player.Labour.SkillsExp = data.Exps;
                    // Build the rows, promote owned locked rows, lay them out, then reset the
                    // scroll position.
                    SkillItemInit();
                    UpdateItemByStatus();
                    SortItemByStatus();
                    mScrollView.ResetPosition();
                }
            }
        }

        void UpdateLabelShow()
        {
            // Daily changes are also capped at 3, so 1 used shows 2.
            ChangeCiShu.text = (3 - UserData.me.player.Labour.DailySkillChangeTimes).ToString();
            YanFaCiShu.text = UiLabourSkillData.me.GetDailyUpSkillTime().ToString();
            GongHuiBi.text = StringManager.me.GetById(StringIndex.Name49);
            GongHuiBiShu.text = UserData.me.player.Labour.Coin.ToString();
            GongXianDu.text = StringManager.me.GetById(StringIndex.Name25);
            GongXianDuShu.text = UserData.me.player.Labour.Exp.ToString();
            GongHuiDengJi.text = StringManager.me.GetById(StringIndex.Name50);
            GongHuiDengJiShu.text = UserData.me.player.Labour.Level.ToString();
        }

        private void SortItemByStatus()
        {
            // index is 1 when a current-skill row exists, which reserves slot 0 for it. Rows
            // before that row take slot i+1, and rows after it take slot i once index drops to 0.
            // With three rows and the current one at i=1: row 0 goes to slot 1, row 1 to slot 0
            // and row 2 to slot 2.
            int index = mSkillItemList.Any(x => x.itemStatus == LabourSkillItemStatus.currentSkill) ? 1 : 0;
            for (int i = 0; i < mSkillItemList.Count; i++)
            {
                //正在使用 ，始终置于顶端
                if (mSkillItemList[i].itemStatus == LabourSkillItemStatus.currentSkill)
                {
                    mSkillItemList[i].item.transform.localPosition = posList[0];
                    index = 0;
                }
                else
                {
                    mSkillItemList[i].item.transform.localPosition = posList[i + index];
                }
            }
        }

        /// <summary>
        /// A row locked by labour level still becomes Activated if the server lists its type among
        /// the player's skills.
        /// </summary>
        void UpdateItemByStatus()
        {
            for (int i = 0; i < mSkillItemList.Count; i++)
            {
                //当前为未激活，且服务器信息有该技能，则修改为可激活
                if (mSkillItemList[i].itemStatus == LabourSkillItemStatus.NotActivated
                    && UserData.me.player.Labour.Skills.Keys.Contains(mSkillItemList[i].mSkillData.Type))
                {
                    mSkillItemList[i].itemStatus = LabourSkillItemStatus.Activated;
                    mSkillItemList[i].UpdateSkillItemShow();
                }
            }
        }
    }


    /// <summary>
    /// One skill row: spawns the row prefab under the grid, keeps the row's skill data and status,
    /// and passes upgrade and change clicks back to the list panel after its own checks.
    /// </summary>
    class UiLabourSkillItem
    {
        public GameObject item;
        public SkillLabourData mSkillData;
        private System.Action<SkillLabourData> OnShengJiHandle;
        private System.Action<SkillLabourData> OnChangeHandle;
        private LabourSkillItem sItem;
        public LabourSkillItemStatus itemStatus;
        private int maxLabourLevel;
        private int profession;

        public UiLabourSkillItem(GameObject Grid, GameObject ItemPrefab, SkillLabourData skillData, Vector3 localPosition, int profession,
            System.Action<SkillLabourData> OnChangeClickCallBack, System.Action<SkillLabourData> OnShengJiClickCallBack, LabourSkillItemStatus status, int MaxLabourlLevel)
        {
            this.maxLabourLevel = MaxLabourlLevel;
            this.itemStatus = status;
            this.OnShengJiHandle = OnShengJiClickCallBack;
            this.OnChangeHandle = OnChangeClickCallBack;
            this.item = NGUITools.AddChild(Grid, ItemPrefab);
            this.item.transform.localPosition = localPosition;
            this.sItem = item.GetComponent<LabourSkillItem>();
            this.mSkillData = skillData;
            this.profession = profession;
            UIEventListener.Get(sItem.changeButton).onClick = OnChangeClick;

            // Draws once at creation; the list calls this again after changing itemStatus.
            UpdateSkillItemShow();
        }

        public void UpdateSkillItemShow()
        {

            sItem.skillName.text = this.mSkillData.Name;
            sItem.icon.spriteName = this.mSkillData.Icon.ToString();
            sItem.dengJi.text = StringManager.me.GetById(StringIndex.Name0) + this.mSkillData.Level.ToString();
            // NGUI colour tags wrap the description.
            sItem.miaoShu.text = "[873700FF]" + this.mSkillData.Desc + "[-]";

            //Setof action and sprite
            switch (itemStatus)
            {
                case LabourSkillItemStatus.currentSkill:
                    sItem.status.gameObject.SetActive(true);
                    sItem.status.text = StringManager.me.GetById(StringIndex.Name51);
                    sItem.shengJiButton.SetActive(true);
                    sItem.changeButton.SetActive(true);
                    break;
                case LabourSkillItemStatus.Activated:
                    sItem.status.gameObject.SetActive(true);
                    sItem.status.text = string.Empty;
                    sItem.shengJiButton.SetActive(true);
                    sItem.changeButton.SetActive(true);
                    break;
                case LabourSkillItemStatus.NotActivated:
                    sItem.status.gameObject.SetActive(true);
                    // Locked rows put the required labour level in front of the description and
                    // blank the level text.
                    sItem.miaoShu.text = "[8C2300]" + StringManager.me.GetById(StringIndex.Name989) + this.mSkillData.LabourLevel + StringManager.me.GetById(StringIndex.Name990) + "[-]\n[5C3317]" + this.mSkillData.Desc + "[-]";
                    sItem.status.text = string.Empty;
                    sItem.dengJi.text = string.Empty;
                    sItem.shengJiButton.SetActive(false);
                    sItem.changeButton.SetActive(false);
                    break;
            }

            //Set values
            UIEventListener.Get(sItem.shengJiButton).onClick = OnShengJiButtonClick;

            if (itemStatus == LabourSkillItemStatus.NotActivated)
            {
                sItem.objMax.SetActive(false);
                sItem.sliderValue.gameObject.SetActive(false);
            }
            else if (this.mSkillData.Level >= maxLabourLevel)
            {
                sItem.objMax.SetActive(true);
                sItem.sliderValue.gameObject.SetActive(false);
            }
            else
            {
                sItem.objMax.SetActive(false);
                sItem.sliderValue.gameObject.SetActive(true);
                // Progress is the exp stored for this type over this row's Exp, so 30 of 120 fills
                // a quarter and reads 30/120.
                int playerExp = UserData.me.player.Labour.SkillsExp[this.mSkillData.Type];
                int needExp = Table<SkillLabourData>.me.GetById(mSkillData.Id).Exp;
                sItem.sliderValue.value = (float)playerExp / needExp;
                sItem.labelValue.text = playerExp + "/" + needExp;
            }

        }

        /// <summary>
        /// Checks run in order: already current, locked, three changes used today. Only after all
        /// three pass does it ask the list panel to start the change.
        /// </summary>
        void OnChangeClick(GameObject go)
        {
            //达到日常最大转换数
            if (itemStatus == LabourSkillItemStatus.currentSkill)
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name55));
            else if (itemStatus == LabourSkillItemStatus.NotActivated)
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name56));
            else if (UserData.me.player.Labour.DailySkillChangeTimes >= 3)
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name57));
            else
                OnChangeHandle(mSkillData);
        }

        /// <summary>
        /// Refused when locked, when labour level is below the skill's requirement, when the skill
        /// level has reached the labour level, or at max level. At labour level 4, only skills at
        /// level 3 or lower can upgrade.
        /// </summary>
        void OnShengJiButtonClick(GameObject go)
        {
            if (itemStatus == LabourSkillItemStatus.NotActivated)
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name56));
            }
            else if (mSkillData.LabourLevel > (UserData.me.player.Labour.Level))
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name58));
            }
            //高于玩家等级则 不升级
            else if (mSkillData.Level >= UserData.me.player.Labour.Level)
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name59));
            }
            else if (mSkillData.Level >= maxLabourLevel)
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name955));
            }
            else
            {
                OnShengJiHandle(mSkillData);
            }
        }
    }
}
