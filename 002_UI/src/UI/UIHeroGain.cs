/*
 * Shows where a hero fragment or an item can be obtained and sends the player to the chosen
 * source. UpdateGainUi picks the hero or item layout from m_GainTypeNum, fills the header and sets
 * itemId; onShow then asks the shared gain data which instances and shops apply to that id and
 * adds one entry per source to the active grid. Each entry's GameObject name encodes its
 * destination: an instance id for instance entries, or a word whose first letter identifies a shop
 * or summon. OnClickHandle hides this and related panels, then routes on that first character.
 * onHide destroys the entries and onBack clears the selection state.
 */
using System;
using System.Collections.Generic;
using BattleClient;
using UnityEngine;
using Client.Data;
using Net;
using DataMgr;
using Client;
using UI;

namespace UI
{

    public class UIHeroGain : PanelBase
    {
        /// <summary>
        /// Constant id for this panel; GetPanelID returns the same enum value directly.
        /// </summary>
        const PanelID id = PanelID.GainPanel;
        public int m_GainTypeNum;  //类型编号 0 英雄 1 道具
        public int m_GainHeroid;   //id 
        public int m_GainItemId;   //道具ID
        public Card m_CurrenCallHeroCard;//当前英雄英雄   
        /// <summary>
        /// Template instantiated for every source entry; taken from prefabs[1] in Initimp.
        /// </summary>
        GameObject m_Item;
        GameObject m_HeroIndex;
        GameObject m_ItemIndex;
        public GameObject suiPian;

        GameObject mHeroClose;
        GameObject mHeroXXClose;
        GameObject mHeroGrid;
        GameObject mItemClose;
        GameObject mItemXXClose;
        GameObject mItemGrid;
        UIScrollView mScroll;
        UIScrollView mHeroScroll;
        UIScrollView mItemScroll;
        /// <summary>
        /// Points at mHeroGrid or mItemGrid, whichever UpdateGainUi chose; stays null until
        /// UpdateGainUi has run case 0 or 1.
        /// </summary>
        GameObject pGrid;

        UILabel mHeroName;
        UILabel mHeroFragCount;
        UISprite mHeroPic;

        UILabel mItemName;
        UILabel mItemFragCount;
        UISprite mItemTupian;
        UISprite pKuang;
        UISprite Di;
        private GameObject wuLuJing;
        /// <summary>
        /// Id used for every source lookup in onShow; 0 unless UpdateGainUi set it.
        /// </summary>
        private int itemId;
        bool isequip;
        public override string GetResPath()
        {
            return "UiCardGain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GainPanel;
        }


        /// <summary>
        /// Caches both layouts, the hero one under "UiCardGain" and the item one under
        /// "UiItemGain", and wires all four close buttons to onBack. The panel starts hidden;
        /// content is built only in onShow.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            m_Item = prefabs[1];
            m_HeroIndex = PanelTools.Find(Root, "UiCardGain");
            mHeroScroll = PanelTools.Find<UIScrollView>(Root, "UiCardGain/ScrollViewBody/ScrollView");
            mHeroClose = PanelTools.Find(Root, "UiCardGain/FanHuiButton");
            mHeroXXClose = PanelTools.Find(Root, "UiCardGain/CloseButton");
            mHeroGrid = PanelTools.Find(Root, "UiCardGain/ScrollViewBody/ScrollView/Grid");
            mHeroName = PanelTools.Find<UILabel>(Root, "UiCardGain/Bg/MingZi");
            mHeroFragCount = PanelTools.Find<UILabel>(Root, "UiCardGain/Bg/HuoQuJinDu");
            mHeroPic = PanelTools.Find<UISprite>(Root, "UiCardGain/Item/TuPian");

            m_ItemIndex = PanelTools.Find(Root, "UiItemGain");
            mItemScroll = PanelTools.Find<UIScrollView>(Root, "UiItemGain/ScrollViewBody/ScrollView");
            mItemClose = PanelTools.Find(Root, "UiItemGain/FanHuiButton");
            mItemXXClose = PanelTools.Find(Root, "UiItemGain/CloseButton");
            mItemGrid = PanelTools.Find(Root, "UiItemGain/ScrollViewBody/ScrollView/Grid");
            mItemName = PanelTools.Find<UILabel>(Root, "UiItemGain/Item/MingZi");
            mItemFragCount = PanelTools.Find<UILabel>(Root, "UiItemGain/Item/Label");
            mItemTupian = PanelTools.Find<UISprite>(Root, "UiItemGain/Item/TuPian");
            pKuang = PanelTools.Find<UISprite>(Root, "UiItemGain/Item/Kuang");

            // Di sits under the item layout, yet the hero branch of UpdateGainUi also sets its
            // sprite.
            Di = PanelTools.Find<UISprite>(Root, "UiItemGain/Item/Di");

            UIEventListener.Get(mHeroClose).onClick = onBack;
            UIEventListener.Get(mHeroXXClose).onClick = onBack;
            UIEventListener.Get(mItemClose).onClick = onBack;
            UIEventListener.Get(mItemXXClose).onClick = onBack;
            // Shown instead of the grid when no source entry was added.
            wuLuJing = PanelTools.Find(Root, "WuLuJing");

            suiPian = PanelTools.Find(Root, "UiItemGain/Item/SuiPian");

            SetVisible(false);
        }

        protected override void onShow()
        {
            // Counts added sources; the whole instance list counts as at most one, each shop or
            // summon entry counts as one.
            int index = 0;
            base.onShow();
            // itemId and isequip are reset before UpdateGainUi, which sets them again for the hero
            // and item cases; an unknown type leaves itemId at 0.
            itemId = 0;
            DataMgr.DataManager.getGainData().isequip = false;
            UpdateGainUi();

            // Cleared after UpdateGainUi and before AddDropInsToList, because
            // UIGainItem.UpdateInsUi sets it to true when a labour instance (MapType 3) is added;
            // the check below then sees only this show's result.
            DataMgr.DataManager.getGainData().isHaveLabourIns = false;
            //大世界商店
            //英雄碎片副本
            //公会副本
            List<int> instanceIds = DataMgr.DataManager.getGainData().CheckHeroFragIns(itemId);
            // A null list adds nothing; an empty list adds nothing and leaves index unchanged.
            if (instanceIds != null)
            {
                AddDropInsToList(instanceIds);
                if(instanceIds.Count != 0)
                {
                    index++;
                }
            }

            // The labour-open request is sent only when a labour instance was listed, the player
            // has a labour id, no labour instance is loaded and the current chapter is non-zero;
            // its callback OpenGongHui has an empty body.
            if (DataMgr.DataManager.getGainData().isHaveLabourIns && Singleton<Client.Data.UserData>.me.player.Labour.Id != 0)
            {
                if (Singleton<Client.Data.UserData>.me.player.Labour.Instance == null)
                {
                    if (Singleton<Client.Data.UserData>.me.player.Labour.CurrentChapter != 0)
                    {
                        DataMgr.DataManager.getLabourData().SendLabourOpen(OpenGongHui);
                    }
                }
            }
            if (DataMgr.DataManager.getGainData().CheckGreatIslandShop(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                // The first letter of this name ('g') is what OnClickHandle switches on; the same
                // holds for every entry name below ('p', 'l', 'v', 'e', 'a', 'c', 'd'), so
                // renaming an entry changes where it leads.
                gameobject.name = "greatshangdian";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                // Shop and summon entries come from UpdateOtherUi, which marks them open, so they
                // always get OnClickHandle.
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name734), "Shop");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            if (DataMgr.DataManager.getGainData().CheckHeroFragShop(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "putongshangdian";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name145), "Shop");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            if (DataMgr.DataManager.getGainData().CheckHeroFragLabourShop(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "labourshangdian";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name474), "Shop");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            if (DataMgr.DataManager.getGainData().CheckHeroFragVipShop(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "vipshangdian";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name590), "Shop");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            if (DataMgr.DataManager.getGainData().CheckHeroFragExpdShop(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "expdshangdian";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name146), "Shop");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            if (DataMgr.DataManager.getGainData().CheckHeroFragArenaShop(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "areanshangdian";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name147), "Shop");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }
            //第一次金币招将
            if (DataMgr.DataManager.getGainData().CheckCoinRollItem(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "coinroll";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name148), "ZhaoHuan");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            if (DataMgr.DataManager.getGainData().CheckDiamondRollItem(itemId))
            {
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = "diamondroll";
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                item.UpdateOtherUi(Singleton<StringManager>.me.GetById(StringIndex.Name149), "ZhaoHuan");
                UIEventListener.Get(gameobject).onClick = OnClickHandle;
                index++;
            }

            // With no sources the grid is hidden and the empty-state object shown; otherwise the
            // scroll view is reset and the grid repositioned after all entries are added.
            if (index == 0)
            {
                mHeroGrid.SetActive(false);
                wuLuJing.SetActive(true);

            }
            else
            {
                mHeroGrid.SetActive(true);
                wuLuJing.SetActive(false);
                mScroll.ResetPosition();
                pGrid.GetComponent<UIGrid>().Reposition();
            }
        }
        /// <summary>
        /// Entries are created anew on every show, so destroying them here keeps them from
        /// accumulating across shows. The null check covers a hide before pGrid was ever assigned.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            if (null == pGrid)
                return;
            foreach (Transform child in pGrid.transform)
            {
                PanelTools.DestroyGameObjectItem(child.gameObject);
            }
        }
        /// <summary>
        /// Adds one entry per instance id in list order, named by the id so OnClickHandle can parse
        /// it back. At most two MapType 1 instances and one MapType 12 instance are added; later
        /// ones are skipped without counting. For example, with three MapType 1 ids only the first
        /// two appear. Closed entries get OnCanNotInHandle, which shows a tip instead of
        /// navigating.
        /// </summary>
        private void AddDropInsToList(List<int> pDropInsIds)
        {
            int nomalcount = 0;  //普通副本个数
            int nomalWarVictory = 0;

            Debuger.Log("实际实例化个数" + (pDropInsIds.Count));
            for (int i = 0; i < pDropInsIds.Count; i++)
            {
                // The instance row is looked up by id and must exist, since MapType is read
                // without a null check.
                if (Singleton<Table<BattleClient.InstanceData>>.me.GetById(pDropInsIds[i]).MapType == 1)
                {
                    if (nomalcount == 2)//最多只有2个
                        continue;

                    nomalcount++;
                }
                if(Singleton<Table<BattleClient.InstanceData>>.me.GetById(pDropInsIds[i]).MapType == 12)
                {
                    if (nomalWarVictory == 1) //最多只有1个
                        continue;
                    nomalWarVictory++;
                }
                GameObject gameobject = PanelTools.AddChild(pGrid, m_Item);
                gameobject.name = pDropInsIds[i].ToString();
                UIGainItem item = gameobject.GetComponent<UIGainItem>();
                // UpdateInsUi has to run before isKaiQi is read, because it computes that flag.
                item.UpdateInsUi(pDropInsIds[i]);
                if (item.isKaiQi == true)
                {
                    UIEventListener.Get(gameobject).onClick = OnClickHandle;
                }
                else
                {
                    UIEventListener.Get(gameobject).onClick = OnCanNotInHandle;
                }
            }
        }
        /// <summary>
        /// Configures the header for the current request and selects which grid and scroll view
        /// onShow fills. Case 0 is the hero layout keyed by m_GainHeroid, case 1 the item layout
        /// keyed by m_GainItemId; any other value only zeroes itemId, which leaves pGrid and
        /// mScroll as they were.
        /// </summary>
        private void UpdateGainUi()
        {
            switch (m_GainTypeNum)
            {
                case 0:
                    {
                        // The depth counter is raised before SetUIPanelDepth is applied to the
                        // scroll view's panel; both cases do this.
                        mDepthCount++;
                        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mHeroScroll.gameObject);
                        ItemData itemdata = Singleton<Table<ItemData>>.me.GetById(m_GainHeroid);
                        m_HeroIndex.SetActive(true);
                        m_ItemIndex.SetActive(false);
                        pGrid = mHeroGrid;
                        mScroll = mHeroScroll;
                        mHeroName.text = itemdata.Name;
                        // Quality is 1-based while m_BgQuality is indexed from 0, so Quality 1
                        // uses entry 0.
                        Di.spriteName = GameData.m_BgQuality[itemdata.Quality - 1];
                        // The progress text depends on which panel opened this one: the bag shows
                        // the owned count, the hero panel the card's soulstone progress, the card
                        // panel's TeZhiArea tab a fragment total, and any other source the star
                        // experience of the card main panel.
                        if (DataMgr.DataManager.getGainData().m_panelType == PanelFromType.Bag)
                        {
                            mHeroFragCount.text = Singleton<StringManager>.me.GetById(StringIndex.Name150) + Singleton<Client.Data.UiBagData>.me.GetDrugCountById(m_GainHeroid);
                        }
                        else if (DataMgr.DataManager.getGainData().m_panelType == PanelFromType.Hero)
                        {
                            mHeroFragCount.text = "(" + m_CurrenCallHeroCard.Soulstone.CurrentNum
                                + "/" + m_CurrenCallHeroCard.Soulstone.TotalNum + ")";
                        }
                        else if (DataMgr.DataManager.getGainData().m_panelType == PanelFromType.Card &&
                            DataMgr.DataManager.getGainData().PanelFromCardTab == UiCardData.Tab.TeZhiArea )
                        {
                            int fragCount = 0;
                            int needFragCount = 0;
                            CardStarData data = Singleton<Table<CardStarData>>.me.GetById(m_GainHeroid);
                            CardTableData tabledata = Singleton<Table<CardTableData>>.me.GetById(m_GainHeroid);
                            // Without star data the method returns here, so the icon and itemId
                            // below are not set and itemId stays 0 from onShow.
                            if (data == null)
                                return;
                            if(Singleton<Client.Data.UserData>.me.player.Bag.Item.ContainsKey(m_GainHeroid))
                            {
                                fragCount = Singleton<Client.Data.UserData>.me.player.Bag.Item[m_GainHeroid];
                            }
                            
                            // Required fragments are the sum of the first tabledata.Star entries
                            // of data.Star; for Star 3 with entries 10, 20, 30 the total is 60.
                            for (int i = 0; i < tabledata.Star; i++)
                            {
                                needFragCount += data.Star[i];
                            }
                            mHeroFragCount.text = "(" + fragCount + "/" + needFragCount + ")";
                        }
                        else
                        {
                            // A starMaxExp of -1 means no progress text is shown.
                            mHeroFragCount.text = Singleton<Client.Data.UiCardData>.me.mainPanel.starMaxExp == -1 ? string.Empty : "(" + Singleton<Client.Data.UiCardData>.me.mainPanel.starExp.ToString()
                            + "/" + Singleton<Client.Data.UiCardData>.me.mainPanel.starMaxExp.ToString() + ")";
                        }
                        mHeroPic.spriteName = Singleton<Table<ItemData>>.me.GetById(m_GainHeroid).Icon;
                        itemId = m_GainHeroid;
                    }; break;
                case 1:
                    {
                        mDepthCount++;
                        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mItemScroll.gameObject);
                        ItemData itemdata = Singleton<Table<ItemData>>.me.GetById(m_GainItemId);
                        m_HeroIndex.SetActive(false);
                        m_ItemIndex.SetActive(true);
                        pGrid = mItemGrid;
                        mScroll = mItemScroll;
                        mItemName.text = itemdata.Name;
                        // The fragment marker is shown only for ItemType 9.
                        suiPian.SetActive(itemdata.ItemType == 9 ? true : false);
                        // The frame sprite name is built from the quality number, for example
                        // Quality 3 gives "itemquality/pinzhi_0003".
                        pKuang.spriteName = "itemquality/pinzhi_000" + itemdata.Quality;
                        Di.spriteName = GameData.m_BgQuality[itemdata.Quality - 1];

                        if (itemdata.ItemType == 101)
                        {
                            // isequip was set false in onShow; ItemType 101 switches it on, which
                            // blanks the count label below.
                            DataMgr.DataManager.getGainData().isequip = true;
                        }

                        mItemFragCount.text = DataMgr.DataManager.getGainData().isequip ? string.Empty : (Singleton<StringManager>.me.GetById(StringIndex.Name150) + Singleton<Client.Data.UiBagData>.me.GetDrugCountById(m_GainItemId));
                        
                        mItemTupian.spriteName = itemdata.Icon;
                        itemId = m_GainItemId;
                    }; break;
                default:
                    {
                        itemId = 0;
                    }; break;
            }
        }
        void OnCanNotInHandle(GameObject go)
        {
            GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name151), 2);
        }
        private void OpenGongHui(List<MsgData> jsonList)
        {
        }
        /// <summary>
        /// Clears the panels this one may sit on top of, hides itself, then routes on the first
        /// character of the clicked entry's name. Instance entries carry a numeric id; shop and
        /// summon entries carry a word whose first letter picks the shop type or the summon scene.
        /// </summary>
        void OnClickHandle(GameObject go)
        {
            // When the card panel is visible with a card selected, that card's id is stored before
            // the card panel is hidden below.
            if (Singleton<Client.Data.UiCardData>.me.card != null && Singleton<Client.Data.UiCardData>.me.card.card != null && PanelManage.me.IsVisiblePanelById(PanelID.CardPanel))
            {
                Singleton<Client.Data.UiCardData>.me.m_cardId = Singleton<Client.Data.UiCardData>.me.card.card.Id;
                Debuger.Log("Now Show Card Id===============" + Singleton<Client.Data.UiCardData>.me.m_cardId);
            }

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.HeroListPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CardPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CardQualityPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.EquipQuery);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.EquipUpStar);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GodPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.HeroTuJian);
            SetVisible(false);

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.BagPanel);
            switch (go.name.Substring(0, 1))
            {
                case "1":
                case "2":
                    {
                        UIInstance instancePanel = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
                        instancePanel.UpdataInsView(int.Parse(go.name));
                        instancePanel.StarInit();
                        GameData.Ins.currentInsanceId = int.Parse(go.name);
                        // The last digit of the id gives the step: 10203 gives 3 - 1 = 2, and a
                        // last digit of 0, as in 10210, gives 9.
                        if (GameData.Ins.currentInsanceId % 10 == 0)
                            GameData.Ins.currentInstanceStep = 9;
                        else
                            GameData.Ins.currentInstanceStep = GameData.Ins.currentInsanceId % 10 - 1;
                        GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Default;

                        DataMgr.DataManager.getInstaceDescData().curretInstanceId = GameData.Ins.currentInsanceId;
                        DataMgr.DataManager.getInstaceDescData().UpdateInstanceData();

                        SetVisible(false);
                        DataMgr.DataManager.getGridData().m_gridType = GridType.InstanceGrid;
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceDescPanel);
                    }; break;
                case "3":

                    // Dividing by 100 drops the last two digits, so 30102 gives an open id of 301.
                    DataMgr.DataManager.getLabourData().mOpenId = int.Parse(go.name) / 100;
                    DataMgr.DataManager.getLabourData().GetIds();
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsChapter);
                    break;
                case "4":
                    // Only the entry named "40101" opens the arena; any other id starting with 4
                    // hides the challenge panel and opens the world boss panel.
                    if (go.name == "40101")
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaPanel);
                    }
                    else
                    {
                        PanelManage.me.GetPanel<UiChallengePanel>(PanelID.UIChalengePanel).SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.WorldBossMain);
                    }
                    break;
                case "5":
                    break;
                case "6":
                    // The third and fourth characters are read as single digits and passed
                    // zero-based; for "60213" the trial panel gets 1 and 0. Names shorter than
                    // four characters would throw here.
                    int i = int.Parse(go.name.Substring(2, 1));
                    int ii = int.Parse(go.name.Substring(3, 1));

                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityTrialPanel);
                    PanelManage.me.GetPanel<UIActivityTrial>(PanelID.ActivityTrialPanel).OnClickHandle(i-1, ii-1);
                    break;
                case "7":
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityTrainPanel);
                    break;
                case "8":

                    // The god animal panel opens only if the unlock check passes; otherwise the
                    // click only closes panels.
                    if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodInstanceOpen, true))
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityGodAnimalPanel);
                    }
                    break;
                case "9":
                    break;
                case "p"://普通商店
                    UIShopManager.mType = ShopType.PuTong;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                    break;
                case "l":
                    UIShopManager.mType = ShopType.GongHui;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                    break;          //公会
                case "v":
                    UIShopManager.mType = ShopType.GaoJi;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                    break;            //高级
                case "a":
                    UIShopManager.mType = ShopType.JingJiChang;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                    break;
                case "e":
                    UIShopManager.mType = ShopType.YiJi;

                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                    break;
                case "c":
                    // Both summon entries set a one-shot callback before switching scene;
                    // onLoadComplete clears it and then sets up the summon panel's 3D scene
                    // objects.
                    Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.CallHeroPanel, GameData.CallSceneName);
                    break;
                case "d":
                    Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.CallHeroPanel, GameData.CallSceneName);
                    break;
                case "g":
                    UIShopManager.mType = ShopType.Seaway;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                    break;          //航路出售
                default:
                    {
                    }; break;
            }
        }
        /// <summary>
        /// The callback is cleared first so a later scene load does not call it again.
        /// </summary>
        void onLoadComplete()
        {
            Game.Ins.m_SceneLoadCompleteAct = null;
            (PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel)).Set3DSceneObj();
        }
        /// <summary>
        /// Clears the stored card id, the current hero card and the gain type before hiding; onHide
        /// then removes the entries.
        /// </summary>
        void onBack(GameObject go)
        {
            Singleton<Client.Data.UiCardData>.me.m_cardId = 0;
            m_CurrenCallHeroCard = null;
            DataMgr.DataManager.getGainData().ResetType();
            SetVisible(false);
        }
    }
}
