/*
 * Runs the instance chapter map panel. At initialisation it splits the chapter table into common
 * rows (Id below 200) and elite rows (Id 200 or above). It then tracks a chapter index into one of
 * these lists, chosen by GameData.Ins.mCurrentInstanceType. PageSwitch decides whether the chapter
 * at mChapterIndex can be entered, and the arrow handlers, Check_L_R_Btn_State and
 * SeekFinialCanChapter use it by moving mChapterIndex, probing, then restoring it with
 * recoverNormalData. OnTriggerChapterClick instantiates the chapter prefab, UnlockInstance marks
 * stage states and StarInit refreshes star rewards. Clicking a stage stores its ids in GameData
 * and opens the description panel, with m_isStillStop letting the next onShow return to the same
 * chapter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Data;

namespace UI
{
    /// <summary>
    /// 副本关卡界面
    /// </summary>
    public class UIInstance : PanelBase
    {
        public bool IsShowCurEffect = true;
        
        #region Ui控件
        private const PanelID id = PanelID.InstancePanel;

        /// <summary>
        /// When true, onShow reopens chapter m_stillStopIndex instead of searching for the furthest
        /// open chapter; IntoInstance sets both fields, while BackButtonClick and
        /// SeekFinialCanChapter clear them.
        /// </summary>
        public bool m_isStillStop;
        public int m_stillStopIndex;

        //5个小怪物
        private GameObject[] mInstanceGroup;
        /// <summary>
        /// Stage ids of the current chapter, parallel to mInstanceGroup: entry i is the chapter's
        /// Start plus i.
        /// </summary>
        private int[] mInstanceId;

        private GameObject mGridParent;//格子的父节点
        private GameObject mInstanceParent;

        private UILabel mTitleLbl;


        /// <summary>
        /// Every chapter row from the table; the common and elite lists are filtered from it and
        /// GetChapter searches it.
        /// </summary>
        private ArrayList mAllData;
        //普通副本
        private ArrayList mCommonData;
        //精英副本
        private ArrayList mEliteData;
        #endregion

        /// <summary>
        /// One-based stage number parsed from the clicked object's name in IntoInstance.
        /// </summary>
        int InstanceId;
        private GameObject mCurInstanceObject;
        /// <summary>
        /// Index into mCommonData or mEliteData depending on GameData.Ins.mCurrentInstanceType;
        /// several methods shift it temporarily to probe a neighbour and then put it back.
        /// </summary>
        private int mChapterIndex;
        /// <summary>
        /// Selected tab, 0 for common and 1 for elite; it is only assigned in UpdateInstanceView,
        /// together with the global instance type.
        /// </summary>
        private int mInstanceIndex;
        /// <summary>
        /// Tab button object names; the array index is the tab id used by TriggerInstaceClick,
        /// TabTrigger and SetBunState.
        /// </summary>
        private string[] buttons = new string[2] { "Button_Normal", "Button_jingYing" };

        /// <summary>
        /// Chapter row in use; PageSwitch overwrites it for whatever index it checks, so callers
        /// reload it with recoverNormalData after probing.
        /// </summary>
        private InstanceChapterData mItemData;
        private GameObject m_rightBtn;
        private GameObject m_leftBtn;
        private GameObject JingYingInsTip;
        public GameObject m_passItem;
        public GameObject m_backBtn;
        private UiStarRewards starRewards;

        public UIInstance()
        {

        }

        public override string GetResPath()
        {
            return "UIInstance.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        private GameObject pHandTipObj;
        private GameObject mHandTipIns;//欢迎提示

        /**
 * 初始化
 */
        protected override void Initimp(List<GameObject> prefabs)
        {
            // Background textures cached by image id, so switching back to a chapter does not load
            // its texture again.
            mTextures = new Dictionary<string, Texture2D>();

            // The prefab list is read by position: entry 2 is the welcome/hand tip and entry 3 the
            // elite tab hint, so it must hold at least four entries.
            pHandTipObj = prefabs[2];
            mTipItem = prefabs[3];
            // Two drop-rate banners; the array index matches the rate type computed in
            // UpdateDropRateDisplay as key / 10000 - 1.
            doubleRewards[0] = new UiDoubleReward(Root,"DuoBeiJiangLi1");
            doubleRewards[1] = new UiDoubleReward(Root, "DuoBeiJiangLi2");

            m_backBtn = PanelTools.Find(Root, "AnchorTopLeft/Button_Back");//回主城按钮
            UIEventListener.Get(m_backBtn).onClick = BackButtonClick;

            mInstanceParent = PanelTools.FindChild(Root, "Items");

            mTitleLbl = PanelTools.Find(Root, "PanelTitle/TitleLbl").GetComponent<UILabel>();//标题
            // The same table rows are split below by Id: under 200 goes to the common list, 200
            // and above to the elite list.
            mAllData = Singleton<Table<InstanceChapterData>>.me.GetAllData();

            //普通副本
            mCommonData = new ArrayList();
            for (int i = 0; i < mAllData.Count; i++)
            {
                InstanceChapterData p = mAllData[i] as InstanceChapterData;
                if (p.Id < 200)
                {
                    mCommonData.Add(p);
                }
            }
            // The page count starts from the common list; TabTrigger and PageSwitch reset it
            // whenever the list in use changes.
            mTotalPage = mCommonData.Count;

            //精英副本
            mEliteData = new ArrayList();
            for (int i = 0; i < mAllData.Count; i++)
            {
                InstanceChapterData p = mAllData[i] as InstanceChapterData;
                if (p.Id >= 200)
                {
                    mEliteData.Add(p);
                }
            }

            m_rightBtn = PanelTools.Find(Root, "AnchorRight/ButtonYou");//右方的按钮
            m_leftBtn = PanelTools.Find(Root, "AnchorLeft/ButtonZuo");//左方的

            UIEventListener.Get(m_leftBtn).onClick = ZuoBtnClick;
            UIEventListener.Get(m_rightBtn).onClick = YouBtnClick;
            // The left arrow starts hidden; Check_L_R_Btn_State and the arrow handlers turn it on
            // later.
            m_leftBtn.SetActive(false);
            // Both tab buttons share TriggerInstaceClick, which tells them apart by object name.
            for (int i = 0; i < buttons.Length; i++)
            {
                UIEventListener.Get(PanelTools.Find(Root, "BtnGroup/" + buttons[i])).onClick = TriggerInstaceClick;
            }
            JingYingBtn = PanelTools.Find(Root, "BtnGroup/" + buttons[1]);

            starRewards = new UiStarRewards(Root);
            SetVisible(false);
        }
        

        protected override void onShow()
        {
            base.onShow();
            // The quick menu is told this panel is its parent before it is shown.
            PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu).m_parentID = GetPanelID();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QuickMenu,null, true);

            showGuide();

            // Tab highlight is drawn from mInstanceIndex before a chapter is chosen.
            SetBunState(mInstanceIndex);

            if (m_isStillStop)
            {
                // Resume path: the stored chapter row must be loaded into mItemData before
                // OnTriggerChapterClick, which builds the prefab path from mItemData.Id.
                mChapterIndex = m_stillStopIndex;
                recoverNormalData();
                OnTriggerChapterClick();
            }
            else
            {
                // Otherwise walk forward to the last chapter that PageSwitch reports as open.
                SeekFinialCanChapter();
            }
            // Guides run after the chapter is picked because FirstChapterInto receives the final
            // mChapterIndex.
            delayShowGuide();

            // Star data is rebuilt for the displayed chapter with the reward box not opened by
            // default.
            StarInit(false);

            // One-shot flag: it is cleared before the high shop tip panel is shown, so the tip
            // appears once per setting.
            if (DataMgr.DataManager.getInstaceDescData().isShowHighShopTip)
            {
                DataMgr.DataManager.getInstaceDescData().isShowHighShopTip = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.UIHighShopTip,null,true);
            }

            UpdateDropRateDisplay();
        }

        /// <summary>
        /// 显示副本引导
        /// </summary>
        private void delayShowGuide()
        {
            // Guides are tried in priority order and each StartGuide that returns true ends the
            // chain, including the short-circuited InstanceBack checks; only when none starts is
            // the non-forced guide 16 tried, and FirstChapterInto runs only if that guide does not
            // fit.
            if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceIntoPass, null, null))
            {
            }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceBack2, null, null)
                || Singleton<GuideManager>.me.StartGuide(GuideType.InstanceBack3, null, null)
                || Singleton<GuideManager>.me.StartGuide(GuideType.InstanceBack4, null, null)
                || Singleton<GuideManager>.me.StartGuide(GuideType.InstanceBack5, null, null)
                || Singleton<GuideManager>.me.StartGuide(GuideType.InstanceBack6, null, null)
                )
            {
            }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceElite, null, null))
            {
            }
            else
            {
                GuideBase guideNotForced = Singleton<GuideManager>.me.GetGuideNotForced(GuideNotForced.Guide16);
                if (guideNotForced.IsFitCondition())
                {
                    guideNotForced.ProcessGuide();
                    return;
                }
                Singleton<GuideManager>.me.FirstChapterInto(mChapterIndex);
            }
        }


        /// <summary>
        /// 切换章节
        /// </summary>
        /// <returns></returns>
        private void OnTriggerChapterClick()
        {
            // The previous chapter map is destroyed first so only one chapter prefab is ever under
            // mInstanceParent; mItemData must already hold the target chapter.
            if (mCurInstanceObject != null)
            {
                PanelTools.DestroyGameObjectItem(mCurInstanceObject);
            }
            //进入副本的用到的
            GameData.Ins.currentInsanceChapter = mChapterIndex;

            // The prefab name comes from the chapter id, for example chapter 101 loads
            // "UIPrefab/instance/InstanceItem101".
            mCurInstanceObject =  Resources.Load<GameObject>("UIPrefab/instance/InstanceItem" + mItemData.Id);
            // AddChild returns the instantiated copy, which replaces the reference to the loaded
            // asset.
            mCurInstanceObject =  PanelTools.AddChild(mInstanceParent, mCurInstanceObject);
            mInstanceGroup = mCurInstanceObject.GetComponent<UiInstanceGroup>().InstanceGroup;

            // The image id is set on the prefab's UiInstanceGroup; the texture is loaded only on
            // the first use of that id.
            BgImgId = mCurInstanceObject.GetComponent<UiInstanceGroup>().ImgId;
            if (!mTextures.ContainsKey(BgImgId))
            {
                mTextures[BgImgId] = Resources.Load<Texture2D>("UIBigPic/Mission/" + BgImgId);
            }

            PanelTools.FindChild<UITexture>(mCurInstanceObject,"BackGround").mainTexture = mTextures[BgImgId];

            mTitleLbl.text = mItemData.Desc + " " + mItemData.Name;//获取到章节标题 

            // For example, with Start 10101 and five stage objects the ids become 10101 to 10105.
            mInstanceId = new int[mInstanceGroup.Length];
            for (int i = 0; i < mInstanceId.Length; i++)
            {
                mInstanceId[i] = mItemData.Start + i;
            }

            for (int i = 0; i < mInstanceGroup.Length; i++)
            {
                // Each stage object routes clicks to IntoInstance, which reads the stage number
                // back out of the object name.
                UIEventListener.Get(mInstanceGroup[i]).onClick = this.IntoInstance;//为各个副本地标添加事件
            }

            UnlockInstance();//副本关卡解锁

            // Arrow visibility is decided only after the new chapter is in place, since the check
            // probes the chapter after mChapterIndex.
            Check_L_R_Btn_State();
        }
        /// <summary>
        /// 切换章节
        /// </summary>
        /// <returns></returns>
        private void ZuoBtnClick(GameObject go)
        { 
            // Decrement first, then probe the new index with PageSwitch; 0 means the chapter can
            // be entered, any other value means it cannot.
            mChapterIndex--;
            if (mChapterIndex >= 0)
            {
                // Reaching index 0 hides the left arrow because there is no earlier page.
                if (mChapterIndex == 0)
                {
                    m_leftBtn.SetActive(false);
                }
                int result = PageSwitch();
                if (result == 0)
                {
                    //普通副本
                    OnTriggerChapterClick();
                }
                else
                {
                    // Step back and reload mItemData, which PageSwitch overwrote with the rejected
                    // chapter.
                    mChapterIndex++;
                    recoverNormalData();
                    // The tip is built from the returned value followed by a localized text, for
                    // example a return of 30 gives "30" plus that text.
                    PanelManage.me.ShowCommonTips(result + Singleton<StringManager>.me.GetById(StringIndex.Name64), ErrorID.Def);
                }
            }
            else
            {
                // Moving below 0 clamps back to the first page and only adjusts the arrows.
                m_rightBtn.SetActive(true);
                m_leftBtn.SetActive(false);
                mChapterIndex = 0;
            } 
            // Star rewards are refreshed for whatever chapter mItemData now holds.
            StarInit();
        }

        /// <summary>
        /// 切换章节
        /// </summary>
        /// <returns></returns>
        private void YouBtnClick(GameObject go)
        {
            // Increment and probe; beyond the last page the index is clamped to mTotalPage - 1
            // instead.
            mChapterIndex++;
            if (mChapterIndex < mTotalPage)
            {
                int result = PageSwitch();
                if (result == 0)
                {
                    //当前是否解锁
                    m_leftBtn.SetActive(true);
                    OnTriggerChapterClick();
                }
                else if (result == -1)
                {
                    // A return of -1 means the earlier chapter is cleared but another condition
                    // fails; PageSwitch has already filled ShowText with the message.
                    mChapterIndex--;
                    recoverNormalData();
                    PanelManage.me.ShowCommonTips(ShowText, ErrorID.Def);
                }
                else
                {
                    // Any other non-zero return is the required level and is shown with the same
                    // suffix text as the left arrow.
                    mChapterIndex--;
                    recoverNormalData();
                    PanelManage.me.ShowCommonTips(result + Singleton<StringManager>.me.GetById(StringIndex.Name64), ErrorID.Def);
                }
            }
            else
            {
                m_rightBtn.SetActive(false);
                m_leftBtn.SetActive(true);
                mChapterIndex = mTotalPage - 1;
            }
            StarInit();
        }

        /// <summary>
        /// 检测左右按键是否可用状态
        /// </summary>
        private void Check_L_R_Btn_State()
        {
            // Probes the next chapter by incrementing mChapterIndex and calling PageSwitch, then
            // decrements and reloads mItemData, so the current chapter is unchanged afterwards;
            // the right arrow stays visible when the next chapter is open or PageSwitch returns
            // -1.
            mChapterIndex++;
            if (mChapterIndex < mTotalPage)
            {
                int result = PageSwitch();
                if (result == 0)
                {
                    m_rightBtn.SetActive(true);
                }
                else
                {
                    m_rightBtn.SetActive(false);//当用户解锁
                    if (result == -1)
                    {
                        m_rightBtn.SetActive(true);
                    }
                    // mChapterIndex is still one ahead here, so a value above 1 means the current
                    // chapter index is at least 1 and a left page exists.
                    if (mChapterIndex > 1)
                    {
                        m_leftBtn.SetActive(true);
                    }
                }
                mChapterIndex--;
                recoverNormalData();
            }
            else
            {
                // At the last page the right arrow is hidden and the index is clamped to the final
                // chapter.
                m_rightBtn.SetActive(false);
                m_leftBtn.SetActive(true);
                mChapterIndex = mTotalPage - 1;
            }

        }

        /// <summary>
        /// 普通和精英的切换
        /// </summary>
        /// <returns></returns>
        public void TriggerInstaceClick(GameObject go)
        {
            // Defaults to tab 0 when the clicked object's name matches no entry in buttons.
            int m_id=0;
            for (int i = 0; i < buttons.Length; i++)
            {
                if(go.name==buttons[i])
                {
                    m_id=i;
                }
            }
            TabTrigger(m_id);
            StarInit();
        }
        public GameObject JingYingBtn;

        private GameObject mTipItem;
        /// <summary>
        /// 进入切换精英
        /// </summary>
        /// <param name="id"></param>
        public void TabTrigger(int id)
        {
            // Tab 0 always switches to the common list; the elite list is used only when the
            // HighInstanceOpen unlock check passes.
            if (id == 0)
            {
                mTotalPage = mCommonData.Count;
                UpdateInstanceView(id);

                // UpdateInstanceView has reset the index to 0, so the search starts from the first
                // chapter of the new list.
                SeekFinialCanChapter();
            }
            else
            {
                if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.HighInstanceOpen, true))
                {
                    m_leftBtn.SetActive(false);
                    mTotalPage = mEliteData.Count;
                    UpdateInstanceView(id);

                    SeekFinialCanChapter();

                }
                // This block runs whether or not the elite tab actually opened.
                if (JingYingInsTip && JingYingInsTip.activeSelf)
                {
                    JingYingInsTip.SetActive(false);
                    ///精英副本引导，特殊处理
                    Singleton<Client.Data.UserData>.me.player.Guide.ClickFunc =Utils.setGuideCommonValue(5,Singleton<Client.Data.UserData>.me.player.Guide.ClickFunc);
                    Singleton<GuideManager>.me.SendToSeverSave();
                }
            }
        }

        private UIHighShopTips uiHighShotTip = PanelManage.me.GetPanel<UIHighShopTips>(PanelID.UIHighShopTip);

        private void UpdateInstanceView(int id)
        {
            // Sets the global type that PageSwitch and recoverNormalData read, and resets to the
            // first chapter of that list.
            GameData.Ins.mCurrentInstanceType = id;
            mChapterIndex = 0;
            mInstanceIndex = id;
            SetBunState(mInstanceIndex);
        }



        /// <summary>
        /// 设置当前按钮状态
        /// </summary>
        private void SetBunState(int id)
        {
            // Every tab is first reset to its unselected look, then only the tab matching id is
            // highlighted; an id other than 0 or 1 leaves both unselected.
            for (int i = 0; i < 2; i++)
            {
                PanelTools.Find(Root, "BtnGroup/" + buttons[i] + "/huitai").SetActive(true);
                PanelTools.Find(Root, "BtnGroup/" + buttons[i] + "/xuanzhong").SetActive(false);
            }
            switch (id)
            {


                case 0:
                    //普通副本按钮
                    PanelTools.Find(Root, "BtnGroup/" + buttons[id] + "/xuanzhong").SetActive(true);
                    PanelTools.Find(Root, "BtnGroup/" + buttons[id] + "/huitai").SetActive(false);
                    break;

                case 1:
                    PanelTools.Find(Root, "BtnGroup/" + buttons[id] + "/xuanzhong").SetActive(true);
                    PanelTools.Find(Root, "BtnGroup/" + buttons[id] + "/huitai").SetActive(false);
                    break;
            }
        }


        /// <summary>
        /// 根据章节id获取章节数据
        /// </summary>
        /// <param name="chaperId"></param>
        /// <returns></returns>
        private InstanceChapterData GetChapter(int chaperId)
        {
            // Linear search over all chapter rows; returns null when no row has the id.
            for (int i = 0; i < mAllData.Count; i++)
            {
                InstanceChapterData p = mAllData[i] as InstanceChapterData;
                if (p.Id == chaperId)
                {
                    return p;
                }
            }
            return null;
        }

        ///初始化星星
        public void StarInit(bool BoxOpenDefault = true)
        {
            // Collects the star values of passed stages in the current chapter, skipping unpassed
            // ones, and stores the list under the chapter id, replacing any earlier list. It needs
            // mInstanceGroup and mInstanceId, so OnTriggerChapterClick must have run first.
            List<int> _starListCurrent = new List<int>();
            for (int i = 0; i < mInstanceGroup.Length; i++)
            {
                if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(mInstanceId[i]))
                {
                    _starListCurrent.Add(Singleton<Client.Data.UserData>.me.player.Instance.Instances[mInstanceId[i]]);
                }
            }

            if (DataMgr.DataManager.getStarRewardsData().startCount.Keys.Contains<int>(mItemData.Id))
            {
                DataMgr.DataManager.getStarRewardsData().startCount[mItemData.Id] = _starListCurrent;
            }
            else
            {
                DataMgr.DataManager.getStarRewardsData().startCount.Add(mItemData.Id, _starListCurrent);
            }
            starRewards.Init(mItemData.Id,BoxOpenDefault);
        }
        private string BgImgId;
        //存放背景图
        private Dictionary<string, Texture2D> mTextures;

        private void showGuide()
        {
            // The elite hint check runs 0.1 seconds later through Game.Ins.InvokeFun.
            Game.Ins.InvokeFun(onDelayFun, 0.1f);

        }


        private void onDelayFun()
        {
            // The hint appears only while the elite system is open and flag 5 is unset; its object
            // is created once and placed over the elite tab button.
            if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.HighInstanceOpen, false) && !Utils.getGuideCommonValue(5, Singleton<Client.Data.UserData>.me.player.Guide.ClickFunc))
            {
                if (JingYingInsTip == null)
                    JingYingInsTip = PanelTools.AddChild(JingYingBtn.transform.parent.gameObject, mTipItem);
                JingYingInsTip.transform.localPosition = JingYingBtn.transform.localPosition;
                JingYingInsTip.SetActive(true);
            }
        }

        /// <summary>
        /// 找到当前可进入的章节
        /// </summary>
        private void SeekFinialCanChapter()
        {
            // Clears the resume state, then recurses forward while PageSwitch returns 0. For
            // example, with chapters 0 and 1 open and 2 locked, starting at 0 it moves to 1 and 2,
            // finds 2 locked and steps back to 1. If chapter 0 is locked, the index becomes -1 and
            // is clamped to 0. Recursion depth is bounded by mTotalPage.
            m_stillStopIndex = 0;
            m_isStillStop = false;
            int result = PageSwitch();
            if (result == 0)
            {
                mChapterIndex++;
                if (mChapterIndex < mTotalPage)
                {
                    SeekFinialCanChapter();
                    return;
                }
                else
                {
                    mChapterIndex--;
                }
            }
            else
            {
                mChapterIndex--;
            }
            if (mChapterIndex < 0)
            {
                mChapterIndex = 0;
            }
            // PageSwitch last loaded the probed chapter into mItemData, so it is reloaded for the
            // final index before the map is built.
            recoverNormalData();
            OnTriggerChapterClick();

        }

        /// <summary>
        /// Reloads mItemData from the list chosen by the global instance type; mChapterIndex must
        /// be a valid index into that list.
        /// </summary>
        private void recoverNormalData()
        {
            if (GameData.Ins.mCurrentInstanceType == 0)
            {
                mItemData = mCommonData[mChapterIndex] as InstanceChapterData;
            }
            else
            {
                mItemData = mEliteData[mChapterIndex] as InstanceChapterData;
            }
        }

        /// <summary>
        /// Number of chapters in the list currently shown.
        /// </summary>
        int mTotalPage;

		/// <summary>
		/// Message set by PageSwitch whenever it returns -1.
		/// </summary>
		string ShowText;

        /// <summary>
        /// 判断当前章节是否可进入
        /// </summary>
        /// <returns></returns>
        private int PageSwitch()
        {
            // Returns 0 when the chapter at mChapterIndex can be entered, -1 when the earlier
            // chapter is cleared but a condition remains (with ShowText set), otherwise the
            // chapter's Level or 1000000. It clamps an out-of-range index to the last chapter,
            // resets mTotalPage and always overwrites mItemData.
            switch (GameData.Ins.mCurrentInstanceType)
            {
                case 0:
                    if (mChapterIndex >= mCommonData.Count || mChapterIndex < 0)
                    {
                        // An out-of-range index is clamped to the last common chapter instead of
                        // failing.
                        mChapterIndex = mCommonData.Count - 1;
                        mTotalPage = mCommonData.Count;
                    }
                    mItemData = mCommonData[mChapterIndex] as InstanceChapterData;
                    // A chapter with PreId 0 falls through to the final return 0, so it is always
                    // open.
                    if (mItemData.PreId == 0)
                    {
                    }
                    else
                    {
                        InstanceChapterData preData = Singleton<Table<InstanceChapterData>>.me.GetById(mItemData.PreId);
                        // Open only when the prerequisite chapter's End stage is passed and
                        // TeamLevel is at least Level; for example, Level 30 with TeamLevel 25
                        // returns -1 if End is passed and 30 if it is not.
                        if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(preData.End) && mItemData.Level <= Singleton<Client.Data.UserData>.me.player.TeamLevel)
                        {//判定玩家等级
                            return 0;
                        }
                        if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(preData.End))
                        {
                            ShowText = Singleton<StringManager>.me.GetById(StringIndex.Name67) + mItemData.Level + Singleton<StringManager>.me.GetById(StringIndex.Name325) ;
                            return -1;
                        }
                        return mItemData.Level;
                    }
                    break;
                case 1:
                    if (mChapterIndex >= mEliteData.Count || mChapterIndex < 0)
                    {
                        mChapterIndex = mEliteData.Count - 1;
                        mTotalPage = mEliteData.Count;
                    }
                    mItemData = mEliteData[mChapterIndex] as InstanceChapterData;
                    // Elite rows whose Type is not 2 return 1000000, which callers handle like a
                    // level requirement.
                    if (mItemData.Type == 2)
                    {
                        InstanceChapterData preData = Singleton<Table<InstanceChapterData>>.me.GetById(mItemData.PreId);
                        // Chapter 201 needs only the prerequisite chapter's End stage and the
                        // level, and never returns -1.
                        if (mItemData.Id == 201)
                        {
                            if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(preData.End))
                            {//判定玩家等级-、
                                if (mItemData.Level <= Singleton<Client.Data.UserData>.me.player.TeamLevel)
                                {
                                    return 0;
                                }
                            }
                            return mItemData.Level;
                        }
                        else
                        {
                            // Later elite chapters also need the End stage of the elite chapter
                            // whose Id is one lower.
                            InstanceChapterData preChapData = GetChapter(mItemData.Id - 1);//前一章节
                            if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(preData.End) && Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(preChapData.End) && mItemData.Level <= Singleton<Client.Data.UserData>.me.player.TeamLevel)
                            {//判定玩家等级
                                return 0;
                            }
                            // -1 here means the previous elite chapter is cleared, but the
                            // prerequisite chapter or the level is not.
                            if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(preChapData.End))
                            {
                                ShowText =Singleton<StringManager>.me.GetById( StringIndex.Name326);
                                return -1;
                            }
                            return mItemData.Level;
                        }
                    }
                    else
                    {
                        return 1000000;
                    }

            }
            // Reached for common chapters with PreId 0 and for any other instance type.
            return 0;
        }

        /// <summary>
        /// 解锁副本地图
        /// </summary>
        private void UnlockInstance()
        {
            // Unlocks the stages of the current chapter: f records whether the first unpassed
            // stage has been found. Passed stages show their stars and are unlocked. The first
            // unpassed stage gets 0 stars, the welcome tip, an unlocked state and its greeting
            // bubble, while every later stage stays locked.
            bool f = false;
            if (mInstanceIndex == 0)
            {
                //从叶子开始解锁第一个未通关副本关卡
                for (int i = 0; i < mInstanceGroup.Length; i++)
                {
                    GameObject Item = mInstanceGroup[i];
                    UiInstanceItem uiUnLock = Item.GetComponent<UiInstanceItem>();
                    uiUnLock.InitHead(Singleton<Table<BattleClient.InstanceData>>.me.GetById(mInstanceId[i]).Icon);//设置头像
                    uiUnLock.ShowPassIndex(i);
                    // IntoInstance reads m_isMove to decide whether to resume this chapter, so the
                    // flag is reset on every rebuild.
                    uiUnLock.m_isMove = false;
                    if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(mInstanceId[i]))
                    {//玩家通关副本
                        uiUnLock.UpdateStar(Singleton<Client.Data.UserData>.me.player.Instance.Instances[mInstanceId[i]]);
                        uiUnLock.SetLock(false);
                    }
                    else
                    {
                        if (!f)
                        {
                            f = true;
                            uiUnLock.UpdateStar(0);
                            addAnimalTips(i);
                            uiUnLock.SetLock(false);
                            uiUnLock.SetDialogShow(Singleton<Table<BattleClient.InstanceData>>.me.GetById(mInstanceId[i]).Greet);//第一个未通关关卡，显示气泡
                            // Only the common tab records the current target stage in m_passItem.
                            m_passItem = Item;
                        }
                        else
                        {
                            // Locked common stages beyond the first unpassed one also hide their
                            // stage number.
                            uiUnLock.SetShuZi(false);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < mInstanceGroup.Length; i++)
                {
                    GameObject Item = mInstanceGroup[i];
                    UiInstanceItem uiUnLock = Item.GetComponent<UiInstanceItem>();
                    uiUnLock.InitHead(Singleton<Table<BattleClient.InstanceData>>.me.GetById(mInstanceId[i]).Icon);//设置头像
                    uiUnLock.ShowPassIndex(i);
                    // Elite stages use a different locked sprite, and locked stages after the
                    // first unpassed one are left unchanged.
                    uiUnLock.mUnOpenState.GetComponent<UISprite>().spriteName = "FuBen/jingying1";
                    if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(mInstanceId[i]))
                    {//玩家通关副本
                        uiUnLock.UpdateStar(Singleton<Client.Data.UserData>.me.player.Instance.Instances[mInstanceId[i]]);
                        uiUnLock.SetLock(false);
                    }
                    else
                    {
                        if (!f)
                        {
                            f = true;
                            uiUnLock.UpdateStar(0);
                            addAnimalTips(i);
                            uiUnLock.SetLock(false);
                            uiUnLock.SetDialogShow(Singleton<Table<BattleClient.InstanceData>>.me.GetById(mInstanceId[i]).Greet);//第一个未通关关卡，显示气泡
                        }
                        else
                        {

                        }

                    }
                }
            }

        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        public void BackButtonClick(GameObject go)
        {
            // Clearing the resume state makes the next onShow search for the furthest open
            // chapter; the gain panel is opened in the main scene when its panel type is non-zero.
            m_stillStopIndex = 0;
            m_isStillStop = false;
            base.OnCloseBtnClick(go);
            if (DataMgr.DataManager.getGainData().m_panelType != 0)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName, true);
            }
        }

        /// <summary>
        /// 开启详细战斗界面
        /// </summary>
        public void IntoInstance(GameObject go)
        {
            // Clicks are ignored while the stage's isClick flag is set.
            if (go.GetComponent<UiInstanceItem>().isClick)
            {
                return;
            }
            GameData.Ins.LoveDialogIndex = 0;
            Debuger.Log("UIButton.current = " + go.name);
            string clickName = go.name;
            // Object names must contain "Mission" followed by the stage number: "Mission3" splits
            // to "3", giving InstanceId 3 and mInstanceId[2]; other names make the parse or the
            // index fail.
            string[] cname = Regex.Split(clickName, "Mission");

            InstanceId = int.Parse(cname[1]);//副本
            
            GameData.Ins.currentInsanceId = mInstanceId[InstanceId - 1];
            Debuger.Log("当前的currentInstaceId为：" + GameData.Ins.currentInsanceId + "_______________");

            GameData.Ins.currentInstanceStep = InstanceId - 1;

            Debuger.Log("当前的currentInstanceStep为：" + GameData.Ins.currentInstanceStep + "_______________");


            // Resume is armed only for stages already passed, and only when the stage's m_isMove
            // flag is false.
            if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(GameData.Ins.currentInsanceId))
            {
                m_isStillStop = !go.GetComponent<UiInstanceItem>().m_isMove;
                m_stillStopIndex = mChapterIndex;
            }
            else
            {
                m_isStillStop = false;
                m_stillStopIndex = 0;
            }

            // Ids are pushed into the description data before the panel hides, so the description
            // panel opens with the selected stage.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Default;

            DataMgr.DataManager.getInstaceDescData().curretInstanceId = GameData.Ins.currentInsanceId;
            DataMgr.DataManager.getInstaceDescData().UpdateInstanceData();

            SetVisible(false);
            DataMgr.DataManager.getGridData().m_gridType = Client.Data.GridType.InstanceGrid;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.InstanceDescPanel, null, true);
        }

        bool isHideRightBtn;
        /// <summary>
        /// 当点击右上角按钮时，判断界面，更新副本界面
        /// </summary>
        /// <param name="instanceId"></param>
        public void UpdataInsView(int instanceId)
        {
            // Builds an id in the same hundred with last two digits 10, for example 10203 gives
            // 10210; if that stage is not passed, the right arrow is hidden at the end.
            int _nextIdDifficult = instanceId / 100 * 100 + 10;
            Debuger.Log("====================="+_nextIdDifficult);
            if (!Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(_nextIdDifficult))
            {
                isHideRightBtn = true;
            }

            int closeId, instanceIdEasy = 10101;
            // Values 1 and 2 select a map type rather than a stage: they open the furthest reached
            // common or elite stage, or 10101 / 20101 when GetEndInstanceID reports no progress.
            if (instanceId == 1 || instanceId == 2)
            {
                switch (instanceId)
                {
                    case 1:
                        instanceIdEasy =GetEndInstanceID(1)==10000? 10101: GetEndInstanceID(1);
                        UpdateInstanceView(0);
                        break;
                    case 2:
                        instanceIdEasy = GetEndInstanceID(2) == 20000 ? 20101 : GetEndInstanceID(2);
                        UpdateInstanceView(1);
                        break;
                }
            }
            else
            {
                // Otherwise the stage's MapType decides how the target is clamped to the player's
                // progress.
                switch (Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId).MapType)
                {
                    case 1:
                        // closeId is the furthest reached common stage, or 10100 when there is no
                        // progress.
                        closeId = GetEndInstanceID(1)== 10000 ? 10100 : GetEndInstanceID(1);
                        Debuger.LogWarning(Singleton<Client.Data.UserData>.me.player.Instance.Chapter[0] + "/" + Singleton<Client.Data.UserData>.me.player.Instance.Chapter[1] + "当前最高章节id：---" + closeId + "下一章节id：----" + DataMgr.DataManager.getInstaceDescData().GetNextInsId(closeId));
                        // A stage within reach is used unless TeamLevel is below its NeedLevel, in
                        // which case a tip is shown and the view falls back to closeId, or 10101.
                        if (instanceId <= DataMgr.DataManager.getInstaceDescData().GetNextInsId(closeId))//当前点击的id小于等于玩家所处关卡的下一关卡
                        {
                            if (Singleton<Client.Data.UserData>.me.player.TeamLevel < Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId).NeedLevel)
                            {
                                instanceIdEasy = closeId == 10100 ? 10101 : closeId;
                                PanelManage.me.ShowCommonTips( Singleton<StringManager>.me.GetById(StringIndex.Name327), ErrorID.Def);
                            }
                            else
                            {
                                instanceIdEasy = instanceId;
                            }
                        }
                        else
                        {
                            // A stage beyond reach shows a tip and falls back to the stage after
                            // closeId, or to closeId when the level is too low.
                            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name328), ErrorID.Def);
                            if (Singleton<Client.Data.UserData>.me.player.TeamLevel < Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId).NeedLevel)
                            {
                                instanceIdEasy = closeId == 10100 ? 10101 : closeId;
                            }
                            else
                            {
                                instanceIdEasy = DataMgr.DataManager.getInstaceDescData().GetNextInsId(closeId);
                            }
                        }
                        UpdateInstanceView(0);
                        break;
                    case 2:
                        // Elite progress falls back to 20101 when no stage has been reached, and
                        // no level check is made.
                        closeId = GetEndInstanceID(2)== 20000 ? 20101 : GetEndInstanceID(2);

                        Debuger.LogWarning(Singleton<Client.Data.UserData>.me.player.Instance.HighChapter[0] + "/" + Singleton<Client.Data.UserData>.me.player.Instance.HighChapter[1]+"nEndInsId:"+closeId +"NextInsId"+DataMgr.DataManager.getInstaceDescData().GetNextInsId(closeId));
                        if (instanceId <= DataMgr.DataManager.getInstaceDescData().getNextInsId(closeId))//当前点击的id小于等于玩家所处关卡的下一关卡
                        {
                            instanceIdEasy = instanceId;
                        }
                        else
                        {
                            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name328), ErrorID.Def);
                            instanceIdEasy =closeId;
                        }
                        UpdateInstanceView(1);
                        break;
                }
            }
            // Reads the five-digit id by position: for 10203, digit 2 gives chapter index 1, the
            // first three digits give chapter id 102, and the last two give stage index 2. This
            // assumes single-digit chapter numbers.
            mChapterIndex = int.Parse(instanceIdEasy.ToString().Substring(2, 1)) - 1;
            int nextChapterID = int.Parse(instanceIdEasy.ToString().Substring(0, 3));
            int JianTouPosition = int.Parse(instanceIdEasy.ToString().Substring(3, 2)) - 1;

            // mItemData is set straight from the table before the map is built; the arrow states
            // from OnTriggerChapterClick are then overridden below.
            mItemData = Singleton<Table<InstanceChapterData>>.me.GetById(nextChapterID);
            OnTriggerChapterClick();
            // One-based page number used to hide the arrows on the first and last pages.
            int _pageIndex = 1 + mChapterIndex;
           
            m_rightBtn.SetActive(true);
            m_leftBtn.SetActive(true);
            if (isHideRightBtn)
            {
                isHideRightBtn = false;
                m_rightBtn.SetActive(false);
            }
            if (_pageIndex == mTotalPage)//最后一页
            {
                m_rightBtn.SetActive(false);
            }
            if (_pageIndex == 1)//第1页
            {
                m_leftBtn.SetActive(false);
            }
            // The welcome tip and finger are moved onto the target stage.
            addAnimalTips(JianTouPosition,true);//添加上欢迎提示

        }


        /// <summary>
        /// maptype 1 2
        /// </summary>
        public static int GetEndInstanceID(int mapType)
        {    int id=0;
            // Packs progress as mapType * 10000 + chapter * 100 + stage, for example Chapter {2,
            // 3} gives 10203; with no progress the result is 10000 or 20000, which callers test
            // for.
            if(mapType==1)
            {
                id = mapType* 10000 + Singleton<Client.Data.UserData>.me.player.Instance.Chapter[0] * 100 + Singleton<Client.Data.UserData>.me.player.Instance.Chapter[1];
            }
            else
            {
                id = mapType*10000 + Singleton<Client.Data.UserData>.me.player.Instance.HighChapter[0] * 100 + Singleton<Client.Data.UserData>.me.player.Instance.HighChapter[1];
            }
            return id;

        }
        /// <summary>
        /// 头顶上的欢迎 手指
        /// </summary>
        /// <param ></param>
        private void addAnimalTips(int index, bool isShowHand = false)
        {
            // One tip object is created on first use and reparented onto the stage at index on
            // every call, 68 units below its origin. The finger shows only when isShowHand is true
            // and the guide panel is not visible.
            if (mHandTipIns == null)
            {
                mHandTipIns = PanelTools.AddChild(mInstanceGroup[index], pHandTipObj);
                mHandTipIns.GetComponent<UITexture>().depth = 7;
            }
            GameObject handFinger=PanelTools.FindChild(mHandTipIns, "hand");
            if (isShowHand)
            {
                //新手引导界面显示期间不显示手指
                if(PanelManage.me.IsVisiblePanelById(PanelID.GuidePanel))
                {
                    handFinger.SetActive(false);
                }else{

                handFinger.SetActive(true);
                }
            }
            else
            {
                handFinger.SetActive(false);
            }
           
            mHandTipIns.transform.parent = mInstanceGroup[index].transform;
            mHandTipIns.transform.localPosition = new Vector3(0, -68, 0);
        }


        protected override void onHide()
        {
            base.onHide();
            // Hides the quick menu that onShow displayed.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel,PanelID.QuickMenu,null,true);
        }

        private UiDoubleReward[] doubleRewards = new UiDoubleReward[2];

        public void UpdateDropRateDisplay()
        {
            foreach (var rate in DataMgr.DataManager.getNewActivityData().dropRateConf)
            {
                int key = rate.Key;
                Net.Data.DropRate value = rate.Value;
                // The rate type comes from the key's ten-thousands part: 10001 maps to 0 and 20003
                // to 1, and keys outside these two ranges are ignored.
                int rateTypeIndex = key / 10000-1;

                if(rateTypeIndex==0||rateTypeIndex==1)
                {
                    // A banner is shown only while server time is strictly between StartTime and
                    // EndTime; when several entries map to one banner, the last one processed
                    // wins.
                    if (Singleton<Client.Data.ServerTime>.me.serverTime > value.StartTime && Singleton<Client.Data.ServerTime>.me.serverTime < value.EndTime)
                    {
                        doubleRewards[rateTypeIndex].Update(value.GetItemTypeName(), value.Rate);
                        doubleRewards[rateTypeIndex].Show();
                    }
                    else
                    {
                        doubleRewards[rateTypeIndex].Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one drop-rate banner, found by child name under the panel root, with its item-name
        /// and rate labels.
        /// </summary>
        class UiDoubleReward
        {
            private GameObject main;
            private UILabel dropTypeLbl;
            private UILabel dropRateLbl;

            public UiDoubleReward(GameObject root,string name)
            {
                 main = PanelTools.FindChild(root, name);
                 dropTypeLbl = PanelTools.Find<UILabel>(root, string.Format("{0}/WuPinMingCheng", name));
                 dropRateLbl = PanelTools.Find<UILabel>(root, string.Format("{0}/BeiShu", name));
            }

            public void Update(string dropType,float dropRate)
            {
                dropTypeLbl.text = dropType;
                // The rate is inserted into a localized format string.
                dropRateLbl.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name1009), dropRate.ToString());
            }
            public void Show()
            {
                main.SetActive(true);
            }

            public void Hide()
            {
                main.SetActive(false);
            }
        }
    }
}
