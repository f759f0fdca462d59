/*
 * Builds a panel of stage groups, one card per group of three instance stages, each with reward
 * icons, a vigour cost, remaining attempts and a buy-attempts button, plus a detail view listing
 * its three difficulties. Initimp counts InstanceData rows to size the card arrays and fills each
 * card through InitItemView; onShow, purchase replies and the post-sweep event call
 * UpdateRefTimes, which recomputes remaining attempts, shades locked cards and calls InitPass to
 * rebind the difficulty buttons. Instance ids follow 80000 + 100 × (group + 1) + difficulty, and
 * the difficulty-0 form is the key for the group's attempt counters. m_Index holds the selected
 * group, m_refreshTimes gates entry and sweeping, and m_buyTimeIndex carries the group through the
 * purchase dialog and server reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using BattleClient;
using DataMgr;
using Net;
using Net.Data;
using SLG;

namespace UI
{
    public class UIActivityShenShou : PanelBase
    {
        private const PanelID id = PanelID.ActivityGodAnimalPanel;
        //难度关系
        private int m_Index;
        /// <summary>
        /// Group whose attempts are being bought, kept from OnBuyClickHandle through the confirm
        /// dialog to the server reply.
        /// </summary>
        private int m_buyTimeIndex;
        /// <summary>
        /// Reward item ids per group; static and filled only by the first InitItemView call, so
        /// every instance of the panel shares it.
        /// </summary>
        private static Dictionary<int, int[]> m_arr;

        private GameObject[] m_MainViews;
        private GameObject[] m_Details;
        private UILabel[] m_refreshTimesLbl;
        /// <summary>
        /// Remaining attempts per group as last computed by UpdateRefTimes; entering and sweeping
        /// are refused when the value is 0.
        /// </summary>
        private int[] m_refreshTimes;
        private GameObject[] m_BuyTimesGo;
        private GameObject m_itemPrefab;
        private GameObject m_scrollView;
        private GameObject m_scrollViewGrid;

        /// <summary>
        /// Group names used in the purchase prompt; like m_itemTitle it has three entries, so it
        /// covers groups 0 to 2 only.
        /// </summary>
        private String[] m_TipsTxt = {Singleton<StringManager>.me.GetById(StringIndex.Name719),
            Singleton<StringManager>.me.GetById(StringIndex.Name720),Singleton<StringManager>.me.GetById(StringIndex.Name721)};

        private string[] m_itemTitle = { "Trial2/JiuWei", "Trial2/DaXu", "Trial2/ShenLong" };

        public override string GetResPath()
        {
            return "UiActivityMain4.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ActivityGodAnimalPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            // prefabs[1] is the card template cloned once per group below.
            m_itemPrefab = prefabs[1];


            m_scrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
            m_scrollViewGrid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");

            // Counts consecutive InstanceData rows three per group: after 80101, 80102 and 80103
            // the id jumps by 97 to 80201. The loop ends at the first missing id, so any gap stops
            // the count.
            int id = 80101;
            int count = 0;
            while (true)
            {
                InstanceData insData = Singleton<Table<InstanceData>>.me.GetById(id);
                if (insData == null)
                    break;
                id++;
                count++;
                if (count%3 == 0)
                {
                    id+= 100 - 3;//跳到下个关卡,改为100为分界
                }
            }
            
            // Incomplete trailing groups are dropped: 8 rows found gives 8 / 3 = 2 groups.
            int length = count / 3;

            m_MainViews = new GameObject[length];
            m_Details = new GameObject[length];
            m_refreshTimesLbl = new UILabel[length];
            m_refreshTimes = new int[length];
            m_BuyTimesGo = new GameObject[length];

            GameObject tmpGo = null;
            for (int i = 0; i < length; i++)
            {
                tmpGo = PanelTools.AddChild(m_scrollViewGrid, m_itemPrefab);
                tmpGo.name = "ShenShou" + i;
                PanelTools.FindChild<UISprite>(tmpGo, "BiaoTi").spriteName = m_itemTitle[i];
                UITexture tmpTexture = PanelTools.Find<UITexture>(tmpGo,"YiJiJieMian/Tu");

                // Picture numbers for groups 1 and 2 are swapped to match the swapped reward ids
                // in m_arr: group 0 loads 100001, group 1 loads 100003, group 2 loads 100002.
                int index = i;
                if (i == 1)
                {
                    index = 2;
                }
                else if(i == 2)
                {
                    index = 1;
                }
                tmpTexture.mainTexture = Resources.Load<Texture2D>("UiBigPic/Activity/" + (100000+index+1).ToString());
                m_MainViews[i] = PanelTools.FindChild(tmpGo, "YiJiJieMian");
                m_Details[i] = PanelTools.FindChild(tmpGo, "ErJiJieMian");
                m_refreshTimesLbl[i] = PanelTools.Find<UILabel>(tmpGo, "XinXi/CiShu");
                m_BuyTimesGo[i] = PanelTools.FindChild(tmpGo, "GouMaiButton");
                // Each card starts on its main view; InitItemView also calls SetState(true) for
                // it.
                m_Details[i].SetActive(false);

                InitItemView(tmpGo, i, Game.Ins.mBagItemPrefab);
            }

            // Second pass, run once all cards exist, binding each main picture to OnClickHandle
            // with its group index.
            for (int i = 0; i < m_MainViews.Length; i++)
            {
                m_Details[i].SetActive(false);
                new TrianBtn(PanelTools.FindChild(m_MainViews[i],"Tu"), i, OnClickHandle);
            }
            SetVisible(false);

        }

        protected override void onShow()
        {
            base.onShow();
            // Panel depths are reassigned for the outer and all nested scroll views on every show,
            // and each group's attempt count and difficulty buttons are refreshed through
            // UpdateRefTimes.
            Singleton<GameUIManager>.me.SetUIPanelDepth(m_scrollView);
            
            for (int i = 0; i < m_MainViews.Length; i++)
            {
                
                Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.FindChild(m_MainViews[i], "ScrollViewBody"));
                UpdateRefTimes(i);
            }
            for (int i = 0; i < m_Details.Length; i++)
            {
                
                Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(m_Details[i],"ScrollViewBody/ScrollView"));
            }
            
            Singleton<GuideManager>.me.ActivityTextTips();

            // mFirstIndex is one-based; before any selection m_Index is 0, so it becomes 1.
            DataManager.getActivityData().mFirstIndex = m_Index + 1;
        }



        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // When the gain data records a source panel type, closing also switches to the gain
            // panel in the main scene.
            if (DataManager.getGainData().m_panelType != PanelFromType.Null)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName, true);
            
            }
        }

        /// <summary>
        /// 初始化每个关卡显示
        /// </summary>
        private void InitItemView(GameObject go, int index,GameObject mItemPrefab)
        {

            // Keys 1 and 2 hold 5103/5003 and 5102/5002 respectively, matching the picture swap
            // made in Initimp.
            if (null == m_arr)
            {
                m_arr = new Dictionary<int, int[]>();
                m_arr[0] = new[] { 5101, 5001 };
                m_arr[2] = new[] { 5102, 5002 };//调换位置，根据需求
                m_arr[1] = new[] { 5103, 5003 };
                
            }

            PanelTools.FindChild(m_MainViews[index], "mask").SetActive(false);


            // The vigour cost shown is that of the group's first stage: group 0 reads instance
            // 80101, group 2 reads 80301.
            PanelTools.Find<UILabel>(go, "XinXi/TiLi").text = Singleton<StringManager>.me.GetById(StringIndex.Name70) +
                Singleton<Table<InstanceData>>.me.GetById(80000 + 100 * (index + 1) + 1).ConsumeVigour.ToString();

            GameObject tmpGo = PanelTools.FindChild(m_MainViews[index], "ScrollViewBody");

            int[] idarr = m_arr[index];
            // Rewards are laid out four per row, 75 apart starting at x = -20 and 70 lower per
            // row, so the second item sits at (55, 0).
            for (int i = 0; i < idarr.Length; i++)
            {
                Client.Data.Item it = new Client.Data.Item();
                it.item = Singleton<Table<ItemData>>.me.GetById(idarr[i]);

                var bag = PanelTools.AddChild(tmpGo, mItemPrefab);
                bag.GetComponent<BagItem>().InitShow(it,true);
                bag.GetComponent<UIWidget>().depth += 4;
                bag.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                bag.transform.localPosition = new Vector3((i%4)*75-20,-(i/4)*70,0);

                // Pressing an icon shows its item tip and releasing hides it, through
                // onRewardPressHandle.
                UIEventListener.Get(bag).onPress = onRewardPressHandle;
            }

            new TrianBtn(m_BuyTimesGo[index], index, OnBuyClickHandle);
            UpdateRefTimes(index);
            SetState(true, index);
        }

        private void OnBuyClickHandle(int index,int b=-1)
        {
            m_buyTimeIndex = index;
            // Purchases already made are keyed by the group's base id, 80100 for group 0; the VIP
            // allowance minus that count gives the purchases left.
            int cishu = Singleton<UserData>.me.GetRelationResetTimes(80000+100*(index+1));
            int shengyu = GetBuyTimes() - cishu;
            if (shengyu > 0)
            {
                var systemPriceData = Singleton<Table<SystemRefreshCostData>>.me.GetById(1);
                int money = 0;
                // The price steps through NeedMoney by purchases made and stays at the last entry
                // afterwards: with three prices and 5 purchases, the third price applies.
                if(cishu >= systemPriceData.NeedMoney.Length)
                    money = systemPriceData.NeedMoney[systemPriceData.NeedMoney.Length - 1];
                else
                    money = systemPriceData.NeedMoney[cishu];

                // Confirming runs OnOkCallBack, which reads the m_buyTimeIndex set above.
                PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name722) + money + Singleton<StringManager>.me.GetById(StringIndex.Name723) + m_TipsTxt[index] + Singleton<StringManager>.me.GetById(StringIndex.Name724) + shengyu + Singleton<StringManager>.me.GetById(StringIndex.Name725),
                    ErrorID.Def, OnOkCallBack, null, true);
            }
            else
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name726), ErrorID.Def);
            }
        }

        private void OnOkCallBack()
        {
            // currentInsanceId takes the group key (80100 form) while the request carries the
            // first stage id (80101 form); the reply is stored under currentInsanceId, so it must
            // stay unchanged until the reply arrives.
            GameData.Ins.currentInsanceId = 80000+100*(m_buyTimeIndex+1);
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("animal/buytimes", OnBuyTimesHandle, false, UrlParam.GenParams("id", 80000 + 100 * (m_buyTimeIndex + 1) + 1));
        }

        private void OnBuyTimesHandle(List<Net.MsgData> allData)
        {
            for (int i = 0; i < allData.Count; i++)
            {
                // Only reset-time acknowledgements are applied; other messages in the batch are
                // skipped, and the count is refreshed whether or not one arrived.
                if (allData[i].MsgId == Convert.ToInt32(Net.MsgId.ACK_HIGH_INSTANCE_RESET_TIMES))
                {
                    //购买成功，更新战役重置时间
                    var data = Net.MsgJson.JsonDeserializeObject<Net.Data.InstanceResetTime>(allData[i].Data);
                    Singleton<UserData>.me.player.Instance.HighInstanceResetTimes[GameData.Ins.currentInsanceId] = data.Value;
                }
            }
            UpdateRefTimes(m_buyTimeIndex);
        }

        /// <summary>
        /// 更新开启状态
        /// </summary>
        /// <param name="index"></param>
        private void UpdateIsOpenUi(int index)
        {
            // The main picture uses the normal shader when the group is unlocked and the grey one
            // otherwise.
            if (isOpen(index))
                PanelTools.FindChild<UITexture>(m_MainViews[index], "Tu").shader = Game.Ins.NormalShader;
            else
                PanelTools.FindChild<UITexture>(m_MainViews[index], "Tu").shader = Game.Ins.GreyShader;

        }

        private bool isOpen(int m_Index)
        {
            // A group is open once the team level reaches the required level of its first stage,
            // 80101 for group 0 and 80301 for group 2.
            int instanceId = 80101 + m_Index * 100;
            if (Singleton<Client.Data.UserData>.me.player.TeamLevel < Singleton<Table<InstanceData>>.me.GetById(instanceId).NeedLevel)
                return false;

            return true;
        }

        private int GetBuyTimes()
        {
            // Returns Animal from the first non-null VIP row whose Level equals the player's VIP
            // level, or 0 when none matches, which leaves no purchases.
            for (int i = 0; i < Singleton<Table<VipData>>.me.datas.Length; i++)
            {
                VipData data = Singleton<Table<VipData>>.me.datas[i];
                if (data != null && data.Level == Singleton<UserData>.me.player.Vip)
                {
                    return Singleton<Table<VipData>>.me.datas[i].Animal;
                }
            }
            return 0;
        }

        public void UpdateRefTimes(int index)
        {
            // Remaining = m_GodTimes + extra times from AnimalFuNum − times used for the group
            // key; with 3, 1 and 2 that gives 2.
            int residueTimes = GameData.m_GodTimes + Singleton<UserData>.me.GetRelationExtTimes((int)DataCheckID.AnimalFuNum)
                - Singleton<UserData>.me.GetRelationRefTimes(80000 + 100 * (index + 1));

            m_refreshTimesLbl[index].text = Singleton<StringManager>.me.GetById(StringIndex.Name71) + residueTimes;
            m_refreshTimes[index] = residueTimes;
            

            // The buy button appears only when the remaining count is exactly zero.
            if (residueTimes == 0)
            {
                m_BuyTimesGo[index].SetActive(true);
            }
            else
                m_BuyTimesGo[index].SetActive(false);

            // Each refresh also updates the lock shading and rebinds all three difficulty buttons
            // of the group.
            UpdateIsOpenUi(index);
            InitPass(index);
        }

        private void OnClickHandle(int id,int b=-1)
        {
            if (!isOpen(id))
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name73) + Singleton<Table<InstanceData>>.me.GetById(80101 + id * 100).NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name335), ErrorID.Def);
                return;
            }
            // The previous group returns to its main view before m_Index is overwritten; doing
            // this after the assignment would only toggle the new group.
            SetState(true, m_Index);
            m_Index = id;


            SetState(false, id);

            DataManager.getActivityData().mFirstIndex = id + 1;
            InitPass(id);
        }

        private void InitPass(int index)
        {
            // Difficulty i maps to instance 80000 + 100 × (group + 1) + i, so group 1 difficulty 2
            // is 80202, and to child NanDu i, whose trailing digit the click handlers read back
            // from the name.
            for (int i = 1; i <= 3; i++)
            {
                GameObject tmpGo = PanelTools.Find(m_Details[index],"ScrollViewBody/ScrollView/Grid/UiInsItem/NanDu"+i);//战役难度
                UISprite tmpTexture = PanelTools.Find<UISprite>(m_Details[index], "ScrollViewBody/ScrollView/Grid/UiInsItem/TuJi/Tu" + i);//战役图片
                
                GameObject tmpStarGo = PanelTools.FindChild(tmpGo, "Star");
                GameObject srarButtonGo = PanelTools.FindChild(tmpGo, "Button");

                // Both possible handlers are removed before one is assigned, since this runs on
                // every refresh.
                UIEventListener.Get(tmpGo).onClick -= OnSelectPassHandle;
                UIEventListener.Get(tmpGo).onClick -= onShowTipPower;

                int insId = 80000 + 100 * (index + 1) + i;
                InstanceData insData = Singleton<Table<InstanceData>>.me.GetById(insId);
                UILabel levelLabel = PanelTools.Find<UILabel>(tmpGo, "DengJi");
                if (Singleton<UserData>.me.player.TeamLevel >= insData.NeedLevel)
                {
                    levelLabel.gameObject.SetActive(false);
                    
                    tmpTexture.atlas = Game.Ins.atlasTrial;

                    UIEventListener.Get(tmpGo).onClick = OnSelectPassHandle;
                    tmpStarGo.SetActive(true);

                    // Instances maps a played stage to its star count; stars 1 to that count are
                    // lit, so 2 stars lights stars 1 and 2 and hides 3.
                    if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(insId))
                    {
                        for (int j = 1; j <= 3; j++)
                        {
                            if(j <= Singleton<UserData>.me.player.Instance.Instances[insId])
                                PanelTools.FindChild(tmpStarGo, j.ToString()).SetActive(true);
                            else
                                PanelTools.FindChild(tmpStarGo, j.ToString()).SetActive(false);
                        }

                        // The sweep button is offered only for stages with at least one star.
                        if (Singleton<UserData>.me.player.Instance.Instances[insId] > 0)
                        {
                            srarButtonGo.SetActive(true);
                            new TrianBtn(srarButtonGo, index, i, OnSweepInstanceHandle);//扫荡
                        }
                        else
                            srarButtonGo.SetActive(false);
                    }
                    else
                    {
                        //未打过
                        tmpStarGo.SetActive(false);
                        srarButtonGo.SetActive(false);
                    }
                        
                }
                else
                {
                    // Locked stages show the required level in red, use the grey atlas, and a
                    // click only shows the level tip.
                    levelLabel.gameObject.SetActive(true);
                    levelLabel.color = Color.red;
                    levelLabel.text = insData.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name455);
                    tmpTexture.atlas = Game.Ins.atlasTrialGrey;

                    UIEventListener.Get(tmpGo).onClick = onShowTipPower;
                    tmpStarGo.SetActive(false);
                    srarButtonGo.SetActive(false);
                }
            }
        }

        #region 战役扫荡

        private void OnSweepInstanceHandle(int curPassId,int index)
        {
            int instId = 80000 + 100 * (curPassId + 1) + index;
            // For a stage already played, VIP below 5 cannot sweep and VIP 5 to 7 needs three
            // stars; VIP 8 and above has no star limit.
            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instId))
            {
                if (Singleton<UserData>.me.player.Vip < 5)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1062), 2);
                    return;
                }

                if (Singleton<UserData>.me.player.Vip < 8 && Singleton<UserData>.me.player.Instance.Instances[instId] < 3)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1063), 2);
                    return;
                }
                
            }
            // When vigour is short, the vigour goods purchase panel opens if isHaveVigour returns
            // true, and ShowVigourPanel runs otherwise.
            if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<InstanceData>>.me.GetById(instId).ConsumeVigour)
            {
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy, null, true);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
                return;
            }
            // No attempts left for the group stops the sweep after the vigour check.
            if (m_refreshTimes[curPassId] == 0)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name75), 2);
                return;
            }

            // The stage is recorded in both the description data and GameData before the sweep
            // panel opens with a count of 1.
            DataManager.getInstaceDescData().curretInstanceId = GameData.Ins.currentInsanceId = instId;
            Debuger.Log("id = " + GameData.Ins.currentInsanceId);

            if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<InstanceData>>.me.GetById(DataManager.getInstaceDescData().curretInstanceId).ConsumeVigour * 1)
            {
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy, null, true);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
            }
            else
            {
                GameData.Ins.LoveDialogIndex = 0;
                GameData.Ins.currentInstanceSweepCount = 1;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceSweepPanel, null, true);
                // Subscribed on every sweep so the attempt count refreshes afterwards; the handler
                // calls removeEvent for this event type before refreshing.
                SLG.GlobalEventSet.SubscribeEvent(SLG.eEventType.UpdateXiuXingZhiDiEvent, OnUpdateReftimesHandle);
            }			
        }

        bool OnUpdateReftimesHandle(SLG.EventArgs args)
        {
            GlobalEventSet.me.removeEvent((int)eEventType.UpdateXiuXingZhiDiEvent);
            // Refreshes the currently selected group m_Index.
            UpdateRefTimes(m_Index);
			return true;
        }

        private void onShowTipPower(GameObject go)
        {
            // The character after the first five of the clicked object's name is the difficulty:
            // NanDu3 gives 3, so group 0 reads instance 80103.
            int instId = 80000 + 100 * (m_Index+1) + int.Parse(go.name.Substring(5, 1));
            InstanceData insData = Singleton<Table<InstanceData>>.me.GetById(instId);
            String tempstr = Singleton<StringManager>.me.GetById(StringIndex.Name73) + insData.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name335);
            GameData.Ins.ShowTips(tempstr, 2);
        }
        #endregion

        void OnSelectPassHandle(GameObject go)
        {
            
            // Same id scheme as onShowTipPower, applied to the selected group m_Index.
            if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<InstanceData>>.me.GetById(80000 + 100 * (m_Index + 1) + int.Parse(go.name.Substring(5, 1))).ConsumeVigour)
            {
               
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy, null, true);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }				
            }
            else
            {
                // Entry is refused when no attempts remain, even with enough vigour.
                if (m_refreshTimes[m_Index] == 0)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name75), 2);
                    return;
                }
                // The activity scene panel is hidden and the scene type set to
                // Battle_Result_To_GodAnimal; the chosen difficulty and stage id are stored before
                // UpdateInstanceData and before the description panel opens.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.ActivityMainScenePanel, null, true);
                GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_GodAnimal;
                DataManager.getActivityData().mSecondIndex = int.Parse(go.name.Substring(5, 1));
                DataManager.getInstaceDescData().curretInstanceId = 80000 + 100 * (m_Index + 1) + DataManager.getActivityData().mSecondIndex;
                DataManager.getInstaceDescData().UpdateInstanceData();
                DataManager.getGridData().m_gridType = GridType.GodAnimalGrid;
                GameData.Ins.mCurrentInstanceType = 0;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceDescPanel, null, true);
            }
            
        }

        /// <summary>
        /// true shows the group's main card and hides its detail view; false does the reverse.
        /// </summary>
        public void SetState(bool b, int index)
        {
            m_MainViews[index].SetActive(b);
            m_Details[index].SetActive(!b);
        }

        private void onRewardPressHandle(GameObject go,bool b)
        {
            UiItemTips tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                BagItem item = go.GetComponent<BagItem>();
                Client.Data.Item itemData = Singleton<UiBagData>.me.GetItemDataById(item.ItemData.item.Id);
                // The owned count is 0 when the bag has no entry for the item.
                int count = itemData != null ? itemData.count : 0;
                tips.Display(count, item.ItemData.item, go, 0, 40);
            }
            else
            {
                tips.Hide();
            }
        }
    }

    /// <summary>
    /// Binds a click on a GameObject to a callback carrying a fixed index; assigning onClick
    /// replaces any click handler already set on that object.
    /// </summary>
    class TrialBtnType
    {
        System.Action<int> m_callBack;
        int m_index;
        public TrialBtnType(GameObject go,int index,System.Action<int> callBack)
        {
            m_callBack = callBack;
            m_index = index;

            UIEventListener.Get(go).onClick = onClickHandle;
        }
        void onClickHandle(GameObject go)
        {
            // A null callback makes the click do nothing.
            if(m_callBack != null)
            m_callBack.Invoke(m_index);
        }
    }
}
