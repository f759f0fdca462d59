/*
 * Runs the guild screen for a player with no guild, in three tabs: join (a paged list of guilds
 * held by LabourData), create (a name, an emblem and a diamond cost) and search by guild id. Each
 * tab click swaps the visible area and the tab sprites and sets LabourData.isSearch, which only
 * the search tab sets true. onShow opens the join tab and asks for page 0. The public
 * UpdateUiFromLabour and SearchLabourHandler rebuild rows from LabourData, and every row is a
 * LabourCreatItem whose apply button sends a join request for that row's guild id.
 */
using System;
using System.Collections.Generic;
using Common;
using Net;
using Net.Data;
using UnityEngine;
using Client.Data;
namespace UI
{
    public class UiLabourCreat : PanelBase
    {
        public override String GetResPath()
        {
            return "UiLabourCreateMain" + ".prefab";
        }

        private const PanelID id = UI.PanelID.LabourCreatPanel;
        public override PanelID GetPanelID()
        {
            return UI.PanelID.LabourCreatPanel;
        }

        //工会加入界面
        private GameObject JoinArea;
        //工会创建界面
        private GameObject CreateArea;
        //军团查找界面
        private GameObject SearchArea;
        //加入选中
        private UISprite JoinNormal;
        private UISprite JoinPressed;
        //创建选中
        private UISprite CreateNormal;
        private UISprite CreatePressed;
        //创建选中
        private UISprite SearchNormal;
        private UISprite SearchPressed;
        //公会页数label
        private UILabel YeShu;
        //创建公会名称
        private UIInput GonghuiName;
        //公会Icon
        private UISprite GonghuiIcon;
        //创建公会
        private UIButton CreateBtn;
        //浏览公会
        private UIButton LiulanBtn;
        //查找按钮
        private UIButton SearchBtn;
        //输入ID
        private UIInput idInput;
        //公会加入icon父对象
        private GameObject iconParent;
        /// <summary>
        /// Parent of the rows built from a search result, inside the search area.
        /// </summary>
        private GameObject SearchLabourParent;

        public UIDragScrollView ScrollGo;

        public UIScrollView ScrollView;

        /// <summary>
        /// One row prefab, taken from prefabs[1], serves both the join list and the search result.
        /// </summary>
        public GameObject ItemPrefab;

        public List<GameObject> LabourItemArr;
        /// <summary>
        /// Component of the row made most recently; AddItem and SearchLabourHandler both reuse it
        /// while building.
        /// </summary>
        private LabourCreatItem _createItem;

        private List<GameObject> btns;

        /// <summary>
        /// OnPrevOrNext matches the page buttons' object names against this array, so the position
        /// decides the action: 0 goes back, 1 goes forward.
        /// </summary>
        private string[] names = { "prev", "next" };

        /// <summary>
        /// Zero-based page last asked for; ShowYeShu adds one to it and to countPage for display.
        /// </summary>
        public int mPage = 0;
        public int countPage = 0;

        protected override void Initimp(List<GameObject> prefabs)
        {
            ItemPrefab = prefabs[1];

            LabourItemArr = new List<GameObject>();

            btns = new List<GameObject>();
            YeShu = PanelTools.Find<UILabel>(Root, "JiaRuGongNengQu/YeShu");
            iconParent = PanelTools.Find(Root, "JiaRuGongNengQu/ScrollViewBody/ScrollView/Grid");
            SearchLabourParent = PanelTools.Find(Root, "ChaZhaoGongNengQu/Bg");
            JoinArea = PanelTools.FindChild(Root, "JiaRuGongNengQu");
            CreateArea = PanelTools.FindChild(Root, "ChuangJianGongNengQu");
            SearchArea = PanelTools.FindChild(Root, "ChaZhaoGongNengQu");
            JoinNormal = PanelTools.Find(Root, "JiaRu/Hui").GetComponent<UISprite>();
            JoinPressed = PanelTools.Find(Root, "JiaRu/XuanZhong").GetComponent<UISprite>();
            CreateNormal = PanelTools.Find(Root, "ChuangJian/Hui").GetComponent<UISprite>();
            CreatePressed = PanelTools.Find(Root, "ChuangJian/XuanZhong").GetComponent<UISprite>();
            SearchNormal = PanelTools.Find(Root, "ChaZhao/Hui").GetComponent<UISprite>();
            SearchPressed = PanelTools.Find(Root, "ChaZhao/XuanZhong").GetComponent<UISprite>();
            GonghuiName = PanelTools.Find(Root, "ChuangJianGongNengQu/MingCheng/ShuRuKuang/Input").GetComponent<UIInput>();
            GonghuiIcon = PanelTools.Find(Root, "ChuangJianGongNengQu/HuiZhang/TuBiao/Icon").GetComponent<UISprite>();
            CreateBtn = PanelTools.Find(Root, "ChuangJianGongNengQu/CreateGonghuiBtn").GetComponent<UIButton>();
            SearchBtn = PanelTools.Find(Root, "ChaZhaoGongNengQu/ChaZhao").GetComponent<UIButton>();
            LiulanBtn = PanelTools.Find(Root, "ChuangJianGongNengQu/HuiZhang/LiuLanBtn").GetComponent<UIButton>();
            idInput = PanelTools.Find(Root, "ChaZhaoGongNengQu/ShuRuKuang/Input").GetComponent<UIInput>();

            ScrollView = PanelTools.Find(Root, "JiaRuGongNengQu/ScrollViewBody/ScrollView").GetComponent<UIScrollView>();

            // btns holds the prev and next buttons in the order of names; both get OnPrevOrNext,
            // which tells them apart by object name.
            for (var i = 0; i < names.Length; i++)
            {
                btns.Add(PanelTools.Find(Root, "JiaRuGongNengQu/" + names[i]));
            }
            UIEventListener.Get(PanelTools.Find(Root, "JiaRu").gameObject).onClick = OnJoinClick;
            UIEventListener.Get(PanelTools.Find(Root, "ChuangJian").gameObject).onClick = OnCreateClick;
            UIEventListener.Get(PanelTools.Find(Root, "ChaZhao").gameObject).onClick = OnSearchClick;

            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            // Every typed character passes through GonghuiValidata before it reaches the name
            // field.
            GonghuiName.onValidate = GonghuiValidata;
            for (var j = 0; j < btns.Count; j++)
            {
                UIEventListener.Get(btns[j]).onClick = OnPrevOrNext;
            }

            SetVisible(false);
        }



        protected override void OnCloseBtnClick(GameObject go)
        {
            // Leaving the screen clears any search flag the search tab set, then returns to the
            // main panel.
            DataMgr.DataManager.getLabourData().isSearch = false;
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MainPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Debuger.Log("当前的mDepthCount为：" + mDepthCount);
            //设置UI深度
            Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "JiaRuGongNengQu/ScrollViewBody/ScrollView"));
            // The name field and emblem are reset on every show to a string-table text and the
            // first emblem sprite, so an unsent name does not survive reopening.
            GonghuiName.label.text = Singleton<StringManager>.me.GetById(StringIndex.Name9);
            GonghuiIcon.spriteName = "icon/icon0001";
            //加载工会界面UI
            OnJoinClick(null);
            // The join tab above is drawn from whatever m_labourList already holds, and only then
            // is page 0 asked for.
            DataMgr.DataManager.getLabourData().GetLabourOpenMsg(0); //开启默认为0
        }
        /// <summary>
        /// NGUI calls this for each typed character; returning the character keeps it and returning
        /// '\0' drops it, so only characters that pass one of the two Utils checks enter the name.
        /// </summary>
        char GonghuiValidata(string text, int charIndex, char addedChar)
        {
            if (Utils.isIntergerOrLetter(addedChar.ToString()) || Utils.HasChinese(addedChar.ToString()))
            {
                return addedChar;
            }
            return '\0';
        }

        /// <summary>
        /// Rebuilds the join list: every old row is destroyed, then one row per entry of
        /// m_labourList is added in list order.
        /// </summary>
        public  void UpdateUiFromLabour()
        {
            ClearItems();
            for (int i = 0; i < DataMgr.DataManager.getLabourData().m_labourList.Count; i++)
            {
                LabourListItem data = DataMgr.DataManager.getLabourData().m_labourList[i];

                AddItem(i, data);

            }

            // With three rows or fewer the scroll view is switched off, so the list cannot be
            // dragged; a fourth row turns it back on.
            if (LabourItemArr.Count <= 3)
            {
                ScrollView.enabled = false;
            }
            else
            {
                ScrollView.enabled = true;
            }

            // Springs the scroll view to a fixed position with strength 18, moving it from
            // wherever the last drag left it.
            SpringPanel.Begin(ScrollView.gameObject, new Vector3(257, -92, 0), 18);

        }

        private void OnPrevOrNext(GameObject go)
        {
            // An object whose name matches neither entry keeps index 0 and is handled as the back
            // button.
            int index = 0;
            for (int i = 0; i < names.Length; i++)
            {
                if (go.name == names[i])
                {
                    index = i;
                }
            }
            switch (index)
            {
                case 0://上一页
                    // Going back from page 0 gives -1, which shows a tip and is clamped to 0
                    // without a request; otherwise the new page is requested.
                    mPage--;
                    if (mPage < 0)
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name10), 2);//"你已经在第一页了" 
                        mPage = 0;
                    }
                    else
                    {
                        DataMgr.DataManager.getLabourData().GetLabourOpenMsg(mPage);
                    }
                    break;
                case 1://下一页
                    // mCountPage is treated as the last valid index: with mCountPage 2 and mPage
                    // 2, next makes 3, shows the last-page tip and returns to 2 without a request.
                    mPage++;
                    if (mPage > DataMgr.DataManager.getLabourData().mCountPage)
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name12), 2);//"已经是最后一页了"
                        mPage = DataMgr.DataManager.getLabourData().mCountPage;
                    }
                    else
                    {
                        DataMgr.DataManager.getLabourData().GetLabourOpenMsg(mPage);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the zero-based counters one-based: mPage 0 and countPage 2 read "1/3". countPage
        /// is never changed in this class.
        /// </summary>
        public void ShowYeShu()
        {
            YeShu.text = (mPage + 1) + "/" + (countPage + 1);
        }


        /// <summary>
        /// Scratch field reused by every AddItem call; after a rebuild it refers to the last row.
        /// </summary>
        GameObject go;
        private void AddItem(int index, LabourListItem data)
        {

            go = PanelTools.AddChild(iconParent, ItemPrefab);
            // Rows stack downward 110 units apart from y = -10: index 0 sits at -10, index 2 at
            // -230.
            go.transform.localPosition = new Vector3(10, (-10 - index * 110), 0);
            LabourItemArr.Add(go);
            // The row logic is added to each new instance, and Init must run before id, UpdateUI
            // or ApplyBtn are used, since it looks up the child widgets.
            _createItem = go.AddComponent<LabourCreatItem>();
            _createItem.Init();
            _createItem.id = data.ID;
            _createItem.UpdateUI(data);
            UIEventListener.Get(_createItem.ApplyBtn.gameObject).onClick = OnApplyJoinClick;
        }
        void OnApplyJoinClick(GameObject go)
        {
            // Shared by list rows and search rows: the pressed button's parent LabourCreatItem
            // supplies the guild id that is sent.
            DataMgr.DataManager.getLabourData().JoinGonghuiStyle(go.GetComponentInParent<LabourCreatItem>().id);
        }


        /// <summary>
        /// Only rows of the join list are tracked here; the search row is removed through labourGo.
        /// </summary>
        public void ClearItems()
        {
            for (int i = 0; i < LabourItemArr.Count; i++)
            {
                GameObject go = LabourItemArr[i];
                GameObject.Destroy(go);
            }
            LabourItemArr.Clear();
        }

        /// <summary>
        /// Join tab: clears the search flag, shows only the join area with its tab marked selected,
        /// and rebuilds the rows from the data held now.
        /// </summary>
        private void OnJoinClick(GameObject go)
        {
            DataMgr.DataManager.getLabourData().isSearch = false;
            JoinArea.gameObject.SetActive(true);
            CreateArea.gameObject.SetActive(false);
            SearchArea.gameObject.SetActive(false);
            JoinPressed.gameObject.SetActive(true);
            CreatePressed.gameObject.SetActive(false);
            SearchPressed.gameObject.SetActive(false);
            JoinNormal.gameObject.SetActive(false);
            CreateNormal.gameObject.SetActive(true);
            SearchNormal.gameObject.SetActive(true);
            UpdateUiFromLabour();
        }

        private void OnCreateClick(GameObject go)
        {
            DataMgr.DataManager.getLabourData().isSearch = false;
            JoinArea.gameObject.SetActive(false);
            CreateArea.gameObject.SetActive(true);
            SearchArea.gameObject.SetActive(false);
            JoinPressed.gameObject.SetActive(false);
            CreatePressed.gameObject.SetActive(true);
            SearchPressed.gameObject.SetActive(false);
            JoinNormal.gameObject.SetActive(true);
            CreateNormal.gameObject.SetActive(false);
            SearchNormal.gameObject.SetActive(true);
            // Handlers are assigned, not added, so opening this tab again leaves a single handler
            // on each button.
            UIEventListener.Get(LiulanBtn.gameObject).onClick = OnLabourIconClick;
            UIEventListener.Get(CreateBtn.gameObject).onClick = OnCreateGonghuiClick;
        }

        /// <summary>
        /// Checks in order and stops at the first hit: a name still equal to the Name13 string, the
        /// name "ELVIREN", a name LabourData.IsUnlawCharacter flags, then fewer than 500 diamonds;
        /// only a name passing all checks with 500 or more diamonds is sent, together with the
        /// player's current emblem index.
        /// </summary>
        void OnCreateGonghuiClick(GameObject go)
        {
            bool result = DataMgr.DataManager.getLabourData().IsUnlawCharacter(GonghuiName.label.text);

            if (GonghuiName.label.text == Singleton<StringManager>.me.GetById(StringIndex.Name13))
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name13), 2);
            }
            else if (GonghuiName.label.text == "ELVIREN")
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name14), 2);
            }
            else if (result)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name15), 2);
            }
            else if (Singleton<UserData>.me.player.Diamond >= 500) //创建公会所需的钻石数
            {
                DataMgr.DataManager.getLabourData().GetLabourCreate(GonghuiName.label.text, Singleton<UserData>.me.player.Labour.Icon);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
            }
        }

        private void OnSearchClick(GameObject go)
        {
            DataMgr.DataManager.getLabourData().isSearch = true;
            JoinArea.gameObject.SetActive(false);
            CreateArea.gameObject.SetActive(false);
            SearchArea.gameObject.SetActive(true);
            JoinPressed.gameObject.SetActive(false);
            CreatePressed.gameObject.SetActive(false);
            SearchPressed.gameObject.SetActive(true);
            JoinNormal.gameObject.SetActive(true);
            CreateNormal.gameObject.SetActive(true);
            SearchNormal.gameObject.SetActive(false);
            // As with the create tab, the handler is assigned each time the tab opens and never
            // stacked.
            UIEventListener.Get(SearchBtn.gameObject).onClick = OnSearchLabourClick;
        }

        private void OnSearchLabourClick(GameObject go)
        {
            int LabourId = 0;
            // Text that is empty, not a whole number, or outside the int range fails TryParse and
            // only shows a tip; nothing is sent.
            if (Int32.TryParse(idInput.label.text, out LabourId))
            {
                DataMgr.DataManager.getLabourData().GetLabourSearch(LabourId);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name18), 2);
            }
        }

        /// <summary>
        /// 搜索军团Handler
        /// </summary>
        GameObject labourGo;
        /// <summary>
        /// Removes the row labourGo refers to, then builds one row per search result at the same
        /// spot under SearchLabourParent; labourGo ends up holding the last row built, which the
        /// next call removes.
        /// </summary>
        public void SearchLabourHandler()
        {
            if (labourGo != null)
            {
                PanelTools.DestroyGameObjectItem(labourGo);
            }
            for (int i = 0; i < DataMgr.DataManager.getLabourData().mSearchLabour.Labours.Count; i++)
            {
                labourGo = PanelTools.AddChild(SearchLabourParent, ItemPrefab);
                _createItem = labourGo.AddComponent<LabourCreatItem>();
                _createItem.Init();
                labourGo.transform.localPosition = new Vector3(0, -140, 0);
                _createItem.id = DataMgr.DataManager.getLabourData().mSearchLabour.Labours[i].ID;
                _createItem.UpdateUI(DataMgr.DataManager.getLabourData().mSearchLabour.Labours[i]);
                UIEventListener.Get(_createItem.ApplyBtn.gameObject).onClick = OnApplyJoinClick;
            }

        }


        /// <summary>
        /// Switches to the emblem panel; UpdateLabourIcon redraws the emblem here from
        /// player.Labour.Icon.
        /// </summary>
        private void OnLabourIconClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourMgrIconPanel, null, true);
        }
        /// <summary>
        /// 更新军团图标UI
        /// </summary>
        public void UpdateLabourIcon()
        {
            // Sprite names are one-based: Icon 0 gives "icon/icon0001" and Icon 2 gives
            // "icon/icon0003"; the same index goes to GetLabourCreate.
            GonghuiIcon.spriteName = "icon/icon000" + (Singleton<UserData>.me.player.Labour.Icon + 1);
        }

    }
    /// <summary>
    /// One guild row: emblem, name, level requirement, member count, guild level, and either an
    /// apply button or the YiShenQing mark.
    /// </summary>
    public class LabourCreatItem : UiCommon
    {
        private UISprite IconSp;
        private UILabel Name;
        private UILabel LvLimit;
        public UIButton ApplyBtn;
        private GameObject pHadShen;
        public int id;
        private UILabel GongHuiRenShu;
        private UILabel nLvel;

        /// <summary>
        /// Looks up the row's widgets under its own object; UpdateUI and ApplyBtn rely on this
        /// having run first.
        /// </summary>
        public override void Init()
        {
            base.Init();

            IconSp = PanelTools.Find<UISprite>(gameObject, "ShenQingXinXi/TouXiang/TuPian");
            Name = PanelTools.Find<UILabel>(gameObject, "ShenQingXinXi/TouXiang/MingZi");
            LvLimit = PanelTools.Find<UILabel>(gameObject, "ShenQingXinXi/DengJiYaoQiu");
            ApplyBtn = PanelTools.Find<UIButton>(gameObject, "ShenQingXinXi/JiaRu");
            pHadShen = PanelTools.Find(gameObject, "ShenQingXinXi/YiShenQing");
            GongHuiRenShu = PanelTools.Find<UILabel>(gameObject, "ShenQingXinXi/GongHuiRenShu");
            nLvel = PanelTools.Find<UILabel>(gameObject, "ShenQingXinXi/LabourLv");
        }
        /// <summary>
        /// 更新UI
        /// </summary>
        /// <param name="data">数据对象</param>
        public void UpdateUI(LabourListItem data)
        {
            IconSp.spriteName = "icon/icon000" + (data.Icon + 1);
            Name.text = data.Name;
            // The required level sits between two string-table texts, Name19 before it and Name20
            // after it.
            LvLimit.text = Singleton<StringManager>.me.GetById(StringIndex.Name19) + data.Lvllimit +  Singleton<StringManager>.me.GetById(StringIndex.Name20);
            // Shown as members over capacity, for example "12/30".
            GongHuiRenShu.text = data.Members + "/" + data.MaxLimit;
            nLvel.text = "Lv." + data.Level;
            // Sign 1 hides the apply button and shows the YiShenQing mark; any other value does
            // the reverse, so a reused row is always set one way or the other.
            if (data.Sign == 1)
            {
                ApplyBtn.gameObject.SetActive(false);
                pHadShen.gameObject.SetActive(true);
            }
            else
            {
                ApplyBtn.gameObject.SetActive(true);
                pHadShen.SetActive(false);
            }
        }
    }
}
