/*
 * Runs the VIP screen, which has two views: a list of purchasable products and a per-level detail
 * page with a gift bundle. Initimp finds the widgets, wires the handlers and builds the product
 * rows once. Every onShow calls ShowDetails(null), and that call flips between the views according
 * to isInDetails, so callers set that flag and the tip and sweep flags before switching to the
 * panel. The detail path runs UpdateDeatailsUi, then UpdateVipReward, then SetBtnState,
 * UpdateRewardData (which fills rewardItemsData and isHaveDiam) and UpdateRewardShow. A buy click
 * sends an HTTP request, and MsgBack turns the reply into the mail reward list and opens the
 * reward panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Client.Data;
using Net.Data;
using Net;
using DataMgr;

namespace UI
{
    public class UiVip : PanelBase
    {
        const PanelID id = PanelID.VipPanel;

        private GameObject pScrollBody;
        private GameObject pDetails;
        private GameObject pGridParent;
        private GameObject pScrollView;
        private GameObject pScrollViewDetail;
        private GameObject pProductItem;
        private UILabel pVipTexNow;
        private UILabel pDiamondNeed;
        private UILabel pJinDutext;
        private UILabel BackPowertext;
        private UIProgressBar pProgress;

        private GameObject preBtn;
        private GameObject nexBtn;
        private UILabel pCurrentLevel;
        private UILabel pLastLevel;
        private UILabel pNextLevel;
        private UILabel pDesc;
        private UILabel mVipLiBao;
        private UILabel mVipLiBaoYuanJia;
        private GameObject jieShao;
        private GameObject yuanJia;
        private GameObject buyVipRewardBtn;
        private GameObject needDiaLab;
        /// <summary>
        /// Five fixed reward slots; UpdateRewardShow and the loop in Initimp both assume exactly
        /// five.
        /// </summary>
        private BagItem[] rewardItem = new BagItem[5];
        
		private List<ProductItem> pProList = new List<ProductItem>();
        /// <summary>
        /// True while the detail view is visible; ShowDetails reads it to choose a view and then
        /// inverts it.
        /// </summary>
        private bool isInDetails;

        private GameObject objMyCard;
        private GameObject vipRewardScroll;
        /// <summary>
        /// Set together with isVIpTishi but consumed separately by SetBuyButoonState, which clears
        /// it after one use.
        /// </summary>
        private bool isTishi;
        /// <summary>
        /// When set along with isVIpTishi, ShowDetails opens level 2 instead of the next VIP level,
        /// then clears it.
        /// </summary>
        private bool isSaoDang;
        /// <summary>
        /// Consumed by the next detail-view opening in ShowDetails, which then resets it to false.
        /// </summary>
        public bool isVIpTishi = false;

        /// <summary>
        /// Rebuilt on each UpdateVipReward: the list is cleared and RewardItem appends one entry
        /// per valid reward, in Reward1..Reward5 order, matching slot order.
        /// </summary>
        private List<Client.Data.Item> rewardItemsData = new List<Client.Data.Item>();

        /// <summary>
        /// VIP level shown in the detail view. ChangeDetails moves it by one, and update() uses it
        /// every frame to restyle the buy button.
        /// </summary>
        public int detailsCurrentLevel = 0;
        /// <summary>
        /// Recomputed by UpdateRewardData and checked by OnBuyVipRewardClick before any request is
        /// sent.
        /// </summary>
        private bool isHaveDiam;

        //Tip
        UiItemTips tips;
        /// <summary>
        /// Both tip panels are fetched on the first item press; before that they stay null, which
        /// is why OnCloseBtnClick null-checks them.
        /// </summary>
        UiHeadTips tipscard;
        //---tip

        public UiVip()
        {
        }
        public override string GetResPath()
        {
            return "UiVipMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.VipPanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            vipRewardScroll = PanelTools.Find(Root, "Detail/LiBao/DaoJu/ScrollView");
            // The second loaded prefab is the template cloned for each product row in
            // UpdateScrollView.
            pProductItem = prefabs[1];
            m_clostBtn = PanelTools.FindChild(Root, "Close");
            pScrollBody = PanelTools.FindChild(Root, "ScrollViewBody");
            pDetails = PanelTools.FindChild(Root, "Detail");
            pGridParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            pScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
            pVipTexNow = PanelTools.Find<UILabel>(Root, "DangQianVip/VipDengJi");
            pDiamondNeed = PanelTools.Find<UILabel>(Root, "Jinyan/ZuanShiShuLiang");
            pJinDutext = PanelTools.Find<UILabel>(Root, "Jinyan/JinYanTiao/Shu");
            BackPowertext = PanelTools.Find<UILabel>(Root, "Button/Label");
            mVipLiBao = PanelTools.Find<UILabel>(Root, "Detail/LiBao/JieShao/VipDengJi");
            mVipLiBaoYuanJia = PanelTools.Find<UILabel>(Root, "Detail/LiBao/YuanJiaZuanShi/Label");
            jieShao = PanelTools.Find(Root, "Detail/LiBao/JieShao");
            yuanJia = PanelTools.Find(Root, "Detail/LiBao/YuanJiaZuanShi");
            pProgress = PanelTools.Find<UIProgressBar>(Root, "Jinyan/JinYanTiao");
            preBtn = PanelTools.FindChild(pDetails, "ShangYiGe");
            nexBtn = PanelTools.FindChild(pDetails, "XiaYiGe");
            pCurrentLevel = PanelTools.FindChild<UILabel>(pDetails, "DanQian");
            pLastLevel = PanelTools.Find<UILabel>(pDetails, "ShangYiGe/LastLevel");
            pNextLevel = PanelTools.Find<UILabel>(pDetails, "XiaYiGe/NextLevel");
            pDesc = PanelTools.Find<UILabel>(pDetails, "Container/MiaoShu");
            pScrollViewDetail = PanelTools.Find(pDetails, "Container");
            // 显示奖励
            for (int i = 0; i < rewardItem.Length; i++)
            {
                // Slots are looked up by the names UiBagItem1 to UiBagItem5 under the scroll
                // view's Grid.
                rewardItem[i] = PanelTools.Find<BagItem>(vipRewardScroll, "/Grid/UiBagItem" + (i + 1));
                // onPress fires on both press and release; OnItemPress shows the tips on press and
                // hides them on release.
                UIEventListener.Get(rewardItem[i].gameObject).onPress = this.OnItemPress;
            }
            buyVipRewardBtn = PanelTools.Find(Root, "Detail/LiBao/BuyButton");
            needDiaLab = PanelTools.Find(Root, "Detail/LiBao/ZuanShi");
            UIEventListener.Get(buyVipRewardBtn).onClick = OnBuyVipRewardClick;

            // Both arrows share one handler, which tells them apart by the GameObject name.
            UIEventListener.Get(preBtn).onClick = ChangeDetails;
            UIEventListener.Get(nexBtn).onClick = ChangeDetails;

            objMyCard = PanelTools.Find(Root, "ScrollViewBody/QiTaFangShi");
            UIEventListener.Get(objMyCard).onClick = MyCardOrderClick;

            // This button switches between the product list and the detail view; ShowDetails
            // rewrites its label on each switch.
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = ShowDetails;
            // Builds the product rows during initialization, so they persist across later shows.
            UpdateScrollView();
            SetVisible(false);
        }

        void MyCardOrderClick(GameObject go) {
            DataMgr.DataManager.getVipData().SendMyCardOrderToServer();
        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Common.GameUIManager.me.SetUIPanelDepth(pScrollView);
            Common.GameUIManager.me.SetUIPanelDepth(pScrollViewDetail);
            // The alternate order entry appears only at team level 5 or higher.
            objMyCard.SetActive(Client.Data.UserData.me.player.TeamLevel >= 5);
            // Hides the main scene while this panel is open; OnCloseBtnClick shows it again.
            Game.Ins.SetMainSceneShow(false);
            // Because ShowDetails toggles, isInDetails false at this point opens the detail view,
            // and true falls back to the list.
            ShowDetails(null);
        }

        private void ChangeDetails(GameObject go)
        {
            if (go.name.Equals("ShangYiGe"))
            {
                // The compound assignment updates the field before passing it. The arrows are
                // hidden at levels 0 and 15, which keeps the value within that range.
                UpdateDeatailsUi(detailsCurrentLevel -= 1);
            }
            else
            {
                UpdateDeatailsUi(detailsCurrentLevel += 1);
            }
        }

        public void SetVipTishi(bool b)
        {
            this.isVIpTishi = b;
            this.isTishi = b;
        }

        public void SetSaoDang(bool b)
        {
            isSaoDang = b;
        }

        public void SetisInDetails(bool b)
        {
            isInDetails = b;
        }
        public void ShowDetails(GameObject go)
        {
            // List branch: shows the product scroll, scrolls it back to the top and hides the
            // details.
            if (isInDetails)
            {
                BackPowertext.text = StringManager.me.GetById(StringIndex.Name270);
                pScrollBody.SetActive(true);
                pScrollView.GetComponent<UIScrollView>().ResetPosition();
                pDetails.SetActive(false);
                isInDetails = false;
            }
            else
            {
                BackPowertext.text = StringManager.me.GetById(StringIndex.Name271);
                pScrollBody.SetActive(false);
                pDetails.SetActive(true);
                isInDetails = true;

                // Level choice when coming from the tip popup: player Vip 3 gives level 4, the
                // sweep flag forces level 2, and any result of 15 or more is capped at 15. Without
                // the tip, the player's own level is shown.
                if (isVIpTishi)
                {
                    this.detailsCurrentLevel = UserData.me.player.Vip + 1;
                    if (isSaoDang)
                    {
                        detailsCurrentLevel = 2;
                        isSaoDang = false;
                    }

                    if (detailsCurrentLevel >= 15)
                    {
                        detailsCurrentLevel = 15;
                    }

                    isVIpTishi = false;
                }
                else
                {
                    this.detailsCurrentLevel = UserData.me.player.Vip;
                }

                // A pending vipReward other than -1 overrides the level chosen above. It is reset
                // to -1 right after use, so it applies to one opening.
                detailsCurrentLevel = DataManager.getVipData().vipReward == -1 ? detailsCurrentLevel : DataManager.getVipData().vipReward;
                UpdateDeatailsUi(detailsCurrentLevel);
                DataManager.getVipData().vipReward = -1;
            }
            // The header is refreshed in both branches.
            UpdateVipUi();
        }

        public void UpdateVipUi()
        {
            int vipLevel = UserData.me.player.Vip;

            pVipTexNow.text = "VIP" + vipLevel.ToString();

            // At level 15 there is no next level, so the whole requirement and progress group is
            // hidden.
            if (vipLevel == 15)
            {
                pDiamondNeed.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                pDiamondNeed.transform.parent.gameObject.SetActive(true);
                // Requirements come from the next level's row, because the bar measures progress
                // toward it.
                VipLevelData vipData = Table<VipLevelData>.me.GetById(vipLevel + 1);
                // The remaining amount is the next level's VipExp minus both the earned and the
                // GM-granted experience. For example, 1000 - 600 - 100 shows 300.
                pDiamondNeed.text = string.Format(StringManager.me.GetById(StringIndex.Name272), vipData.VipExp - UserData.me.player.VipExp - UserData.me.player.VipGMExp, UserData.me.player.Vip + 1);
                pJinDutext.text = (UserData.me.player.VipExp + UserData.me.player.VipGMExp).ToString() + "/" + vipData.VipExp;
                // Casting to float avoids integer division: 700/1000 gives 0.7 instead of 0.
                pProgress.value = (float)(UserData.me.player.VipExp + UserData.me.player.VipGMExp) / (float)vipData.VipExp;
            }
        }

        public void UpdateDeatailsUi(int VipLevel)
        {
            pCurrentLevel.text = string.Format(StringManager.me.GetById(StringIndex.Name886), VipLevel);
            pDesc.text = DataManager.getVipData().GetByLevel(VipLevel).Desc;

            // Level 0 hides the previous arrow and 15 hides the next arrow; the label of a hidden
            // arrow is left unchanged.
            if (VipLevel == 0)
            {
                pNextLevel.text = "VIP" + (VipLevel + 1).ToString();
                preBtn.SetActive(false);
                nexBtn.SetActive(true);
            }
            else if (VipLevel == 15)
            {
                pLastLevel.text = "VIP" + (VipLevel - 1).ToString();
                preBtn.SetActive(true);
                nexBtn.SetActive(false);
            }
            else
            {
                pLastLevel.text = "VIP" + (VipLevel - 1).ToString();
                pNextLevel.text = "VIP" + (VipLevel + 1).ToString();
                preBtn.SetActive(true);
                nexBtn.SetActive(true);
            }

            UpdateVipReward(VipLevel);
        }

        /// <summary>
        /// 更新当前vip大礼 信息
        /// </summary>
        private void UpdateVipReward(int vipLevel)
        {
            // The reward scroll gets its depth set again on each refresh so the slots render above
            // the detail panel.
            Common.GameUIManager.me.SetUIPanelDepth(vipRewardScroll);
            VipLevelData vipdata = Table<VipLevelData>.me.GetById(vipLevel);
            rewardItemsData.Clear();
            // When the table has no row for the level, every slot and all gift widgets are hidden.
            if (vipdata != null)
            {
                // Runs before UpdateRewardData, so SetBuyButoonState inside it can replace this
                // sprite. update() then reapplies SetBtnState on the next frame.
                SetBtnState(vipLevel);
                UpdateRewardData(vipdata);//必须放前点用isHaveDiam
                UpdateRewardShow(rewardItemsData.Count);
            }
            else
            {
                UpdateRewardShow(0);
                buyVipRewardBtn.SetActive(false);
                needDiaLab.SetActive(false);
                jieShao.SetActive(false);
                yuanJia.SetActive(false);
            }
        }

        public override void update()
        {
            base.update();
            // Recomputed every frame so the button follows changes to the player's VipGift value,
            // for example after MsgBack.
            SetBtnState(detailsCurrentLevel);
        }

        private void SetBtnState(int vipLevel)
        {
            // When Utils.getGuideCommonValue returns true for this level against the player's
            // VipGift value, the label uses Name861 and the grey sprite; otherwise it uses Name42
            // and Button13.
            var GuildVip = (int)Singleton<Client.Data.UserData>.me.player.Event.VipGift;
            PanelTools.FindChild<UILabel>(buyVipRewardBtn, "Label").text = Utils.getGuideCommonValue(vipLevel, GuildVip) ? Singleton<StringManager>.me.GetById(StringIndex.Name861) : Singleton<StringManager>.me.GetById(StringIndex.Name42);
            buyVipRewardBtn.GetComponent<UIButton>().normalSprite = Utils.getGuideCommonValue(vipLevel, GuildVip) ? "ButtonHui" : "Button13";
        }

        /// <summary>
        ///   更新显示
        /// </summary>
        private void UpdateRewardData(VipLevelData vipdata)
        {
            // Reset first, so a level with no rewards or too few diamonds never keeps an earlier
            // true.
            isHaveDiam = false;
            // Each reward array holds a type at index 0, an item id at index 1 and an amount at
            // index 2. RewardItem appends valid ones to rewardItemsData.
            RewardItem(vipdata.Reward1);
            RewardItem(vipdata.Reward2);
            RewardItem(vipdata.Reward3);
            RewardItem(vipdata.Reward4);
            RewardItem(vipdata.Reward5);

            // With no valid reward, the bundle header, price, cost and buy button are all hidden.
            if (rewardItemsData.Count == 0)
            {
                mVipLiBao.transform.parent.gameObject.SetActive(false);
                mVipLiBaoYuanJia.transform.parent.gameObject.SetActive(false);
                needDiaLab.transform.parent.gameObject.SetActive(false);
                buyVipRewardBtn.SetActive(false);
                needDiaLab.SetActive(false);
            }
            else
            {
                mVipLiBao.transform.parent.gameObject.SetActive(true);
                mVipLiBaoYuanJia.transform.parent.gameObject.SetActive(true);
                needDiaLab.transform.parent.gameObject.SetActive(true);
                mVipLiBao.text = "V" + vipdata.Id;
                mVipLiBaoYuanJia.text = vipdata.Cost.ToString();
                buyVipRewardBtn.SetActive(true);

                SetBuyButoonState();
                needDiaLab.SetActive(true);
                PanelTools.Find<UILabel>(needDiaLab, "Label").text = vipdata.NeedDiamond.ToString();
                // Diamonds are checked against this level's cost: NeedDiamond 300 with 500 owned
                // sets isHaveDiam to true.
                if (vipdata.NeedDiamond <= Singleton<Client.Data.UserData>.me.player.Diamond)
                {
                    isHaveDiam = true;
                }
            }
        }

        private void UpdateRewardShow(int datacount)
        {
            // The first datacount slots show data and the rest are hidden; a count of 0 hides all
            // five.
            for (int i = 0; i < 5; i++)
            {
                if (i < datacount)
                {
                    rewardItem[i].gameObject.SetActive(true);
                    rewardItem[i].InitShow(this.rewardItemsData[i], true);
                }
                else
                {
                    rewardItem[i].gameObject.SetActive(false);
                }
            }
        }
        private Client.Data.Item RewardItem(int[] _reward)
        {
            // Entries with amount 0 or type -1 are skipped and nothing is appended.
            if (_reward[2] == 0 || _reward[0] == -1)
            {
                return null;
            }
            Client.Data.Item _clientItem = null;
            switch (_reward[0])
            {
                case (int)AwardType.Coin:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.Coin, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    break;
                case (int)AwardType.Diamond:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.Diamond, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                    break;
                case (int)AwardType.Arena:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.Arena, StringManager.me.GetById(StringIndex.Name586), "JingJiChangJiFen01", 10000, true);
                    break;
                case (int)AwardType.GuildScore:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.Guild, StringManager.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000, true);
                    break;
                // Card and equipment entries take their item from index 1 and ignore the amount.
                // Cards get count 1, which OnItemPress uses to open card tips.
                case (int)AwardType.Card:
                    _clientItem = new Client.Data.Item();
                    _clientItem.item = Table<ItemData>.me.GetById(_reward[1]);
                    _clientItem.count = 1;
                    _clientItem.IsCard = true;
                    _clientItem.ShowName = true;
                    break;
                case (int)AwardType.Equip:
                    _clientItem = new Client.Data.Item();
                    _clientItem.item = Table<ItemData>.me.GetById(_reward[1]);
                    // Equipment gets count -1 rather than an amount.
                    _clientItem.count = -1;
                    _clientItem.ShowName = true;
                    break;
                case (int)AwardType.Material:
                    // Material entries use the amount as count; for example {Material, id, 3}
                    // yields a count of 3.
                    _clientItem = new Client.Data.Item();
                    _clientItem.item = Table<ItemData>.me.GetById(_reward[1]);
                    _clientItem.count = _reward[2];
                    _clientItem.ShowName = true;
                    break;
                case (int)AwardType.AwardScore:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.AwardScore, StringManager.me.GetById(StringIndex.Name588), "ZhanZhengJiFen01", 10000, false);
                    break;
                case (int)AwardType.NavyBattleScore:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.NavyBattle, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, false);
                    break;
                case (int)AwardType.Alchemy:
                    _clientItem = Utils.CreateClientItem(_reward[2], (int)IconType.AwardScore, StringManager.me.GetById(StringIndex.Name581), "100001", 10000, true);
                    break;
                default:
                    _clientItem = null;
                    break;
            }
            if (_clientItem != null)
            {
                rewardItemsData.Add(_clientItem);
            }
            return _clientItem;
        }


        private void OnItemPress(GameObject go, bool boolen)
        {
            Client.Data.Item tempItem = go.GetComponent<BagItem>().ItemData;

            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            // boolen is true on press and false on release; release hides both tip panels.
            if (boolen)
            {
                // A card with count 1 (as RewardItem builds cards) opens the card tip; everything
                // else opens the item tip with the owned count.
                if (tempItem.IsCard && tempItem.count ==1)
                {
                    CardTableData data = Table<CardTableData>.me.GetById(tempItem.item.Id);
                    tipscard.Display(data, data.Level,go, 120);
                }
                else
                {
                    // The owned count comes from the bag and is 0 when the id is absent.
                    int _haveCount = Singleton<UserData>.me.player.Bag.Item.ContainsKey(tempItem.item.Id) ? Singleton<UserData>.me.player.Bag.Item[tempItem.item.Id] : 0;
                    tips.Display(_haveCount, tempItem.item, go, 0, 40);
                }
            }
            else
            {
                tips.Hide();
                tipscard.Hide();
            }

        }
        public void SetBuyButoonState()
        {
            // With the tip flag set, the comparison uses level + 1 once. For example, at Vip 3
            // viewing level 3, 4 > 3 turns it grey; without the flag, 3 > 3 is false and it shows
            // Button13.
            if(isTishi)
            {
                buyVipRewardBtn.GetComponent<UIButton>().normalSprite = detailsCurrentLevel + 1 > UserData.me.player.Vip ? "ButtonHui" : "Button13";
                isTishi = false;
            }else
            {
                buyVipRewardBtn.GetComponent<UIButton>().normalSprite = detailsCurrentLevel > UserData.me.player.Vip ? "ButtonHui" : "Button13";
            }
        }

        private void SetBtnState()
        {
        }

        private void OnBuyVipRewardClick(GameObject go)
        {
            // The checks run in order: a level above the player's, then too few diamonds, then the
            // getGuideCommonValue check, which returns silently. Only when all pass is the request
            // sent with vippkgid set to the viewed level.
            if (detailsCurrentLevel > UserData.me.player.Vip)
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name862));
                return;
            }
            if (!isHaveDiam)
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name863));
                return;
            }

            if (Utils.getGuideCommonValue(detailsCurrentLevel, (int)Singleton<Client.Data.UserData>.me.player.Event.VipGift))
            {
                return;
            }


            HttpMgr.me.SendMsg("event/vippackage", MsgBack, false, UrlParam.GenParams("vippkgid", detailsCurrentLevel));
        }

        void MsgBack(List<MsgData> listData)
        {
            // The shared reward lists are cleared before this reply fills them.
            DataManager.getMailData().mItemList.Clear();
            DataManager.getMailData().mItemList.Clear();
            DataManager.getCallRewardData().mCardList.Clear();
            // Each message id maps to one reward type. Items, equipment, coins and diamonds go to
            // the mail list, and new cards go to the crusade data and the card list.
            for (int i = 0; i < listData.Count; i++)
            {
                int msgid = listData[i].MsgId;
                if (msgid == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item ddata = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    Client.Data.Item item = new Client.Data.Item();
                    item.count = ddata.Changed;
                    item.ShowName = true;
                    item.item = Table<ItemData>.me.GetById(ddata.Id);
                    Utils.AddToArrayList(item, DataManager.getMailData().mItemList, false);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    Net.Data.NewEquip equip = MsgJson.JsonDeserializeObject<Net.Data.NewEquip>(listData[i].Data);
                    Client.Data.Equip item = new Client.Data.Equip();
                    item.equip = equip.Equip;
                    item.item = Table<ItemData>.me.GetById(equip.Equip.EquipId);
                    item.ShowName = true;
                    item.count = 1;
                    Utils.AddToArrayList(item, DataManager.getMailData().mItemList, false);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    NewCard card = MsgJson.JsonDeserializeObject<NewCard>(listData[i].Data);
                    DataManager.getCrusadeData().AddCarditem(card, true);
                    DataManager.getCallRewardData().mCardList.Add(card);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    BaseNetData coin = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Client.Data.Item item = Utils.CreateClientItem(coin.Changed, (int)IconType.Coin, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    Utils.AddToArrayList(item, DataManager.getMailData().mItemList, false);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    BaseNetData diamond = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    // Only positive diamond changes are listed.
                    if (diamond.Changed > 0)
                    {
                        Client.Data.Item item = Utils.CreateClientItem(diamond.Changed, (int)IconType.Diamond, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                        Utils.AddToArrayList(item, DataManager.getMailData().mItemList, false);
                    }
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    // A card transform marks the first mail entry with the same id as a card and
                    // copies its count into a new card entry. It therefore relies on the matching
                    // item message appearing earlier in listData.
                    BaseNetData card = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    for (int k = 0; k < DataManager.getMailData().mItemList.Count; k++)
                    {
                        if (DataManager.getMailData().mItemList[k].item.Id == card.Id)
                        {
                            DataManager.getMailData().mItemList[k].IsCard = true;
                            NewCard newCard = new NewCard();
                            newCard.Card = new Net.Data.Card();
                            newCard.Card.Id = card.Id;
                            newCard.Card.Changed = DataManager.getMailData().mItemList[k].count;
                            DataManager.getCallRewardData().mCardList.Add(newCard);
                            break;
                        }
                    }
                }
            }
            // After parsing, a sound plays, the reward panel is rebuilt from the lists and shown,
            // and the buy button is restyled.
            AudioManager.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound);
            UIMailReward mUIMailReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            mUIMailReward.ClearUI();
            mUIMailReward.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
            SetBtnState(detailsCurrentLevel);
        }

        void onBackFun(ActionObject aobj)
        {
            PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = null;

        }
        #region 充值相关
        /// <summary>
        /// Refresh Scroll View
        /// </summary>
        private void UpdateScrollView()
        {
            // Building the rows marks the VIP data as shown.
            DataManager.getVipData().isHadShow = true;

			// One row per ProductData, each cloned from the template and routed to OnClickHandle
			// on click.
			for(int i = 0; i < Table<ProductData>.me.GetAllData().Count; i++)
			{
                ProductData pData = Table<ProductData>.me.GetAllData()[i] as ProductData;
                GameObject obj = PanelTools.AddChild(pGridParent, pProductItem);
                ProductItem pItem = obj.GetComponent<ProductItem>();
				pItem.UpdateUi(pData);
				pProList.Add(pItem);
				UIEventListener.Get(obj).onClick = OnClickHandle;               
			}
            RefreshProductUi();
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            // In the qiancengta scene the panel only hides itself and restores the main scene,
            // without the base close or tip hiding.
            if (SceneManager.GetActiveScene().name == "qiancengta")
            {
                Game.Ins.SetMainSceneShow(true);
                SetVisible(false);
            }
            else
            {
                base.OnCloseBtnClick(go);
                if (tips != null)
                {
                    tips.Hide();
                }
                if (tipscard != null)
                {
                    tipscard.Hide();
                }
                Game.Ins.SetMainSceneShow(true);
            }
        }
        private void OnClickHandle(GameObject go)
        {
            ProductData data = go.GetComponent<ProductItem>().m_data;
            // Product types 1 and 3 open the month-card activity panel instead of starting a
            // payment.
            if (data.ProductType == 1 || data.ProductType == 3)
            {
                Game.Ins.BackJumpInitNull();
                SetVisible(false);
                DataManager.getNewActivityData().OpenSingleActivityPanel(Client.Data.ActivityType.MonthCard);
                PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).SetTag(Client.Data.ActivityType.MonthCard);
            }
            else
            {
                Debuger.Log("{\"Address\":\"" + GameData.m_Ext + "\"}");
                DataManager.getVipData().PayForProduct(data);
            }
        }

        /// <summary>
        /// Refreshes every product row and then the VIP header; it is public so purchase results
        /// can trigger it.
        /// </summary>
        public void RefreshProductUi()
        {
			for(int i = 0; i < pProList.Count; i++)
			{
				pProList[i].RefreshUi();
			}
            UpdateVipUi();
        }
        #endregion
    }
}
