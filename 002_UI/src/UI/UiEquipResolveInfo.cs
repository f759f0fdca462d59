/*
 * Previews an equipment breakdown and sends it when the player confirms. onShow turns on
 * m_PuTongDes or m_GaoJiDes by resolveType, then UpdateUI fills two grids from the resolve data:
 * items with a non-zero entry, and a coin row followed by returned items. The confirm button sends
 * equip/disenchant with the chosen ids and the type, after a prompt when resolveEquipList has
 * entries. isCanResClick blocks a second send until the reply arrives. ResolveCallBack redraws the
 * card or bag screen the breakdown came from, gathers coin and items from the reply, shows them in
 * the finish panel and clears the resolve data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using Common;


namespace UI
{
    public class UiEquipResolveInfo : PanelBase
    {
        const PanelID id = PanelID.EquipResolveInfo;

        GameObject m_PuTongDes;
        GameObject m_GaoJiDes;
        GameObject item; 
        GameObject QueDingBtn;

        /// <summary>
        /// Read in onShow, in the returned-count formula and in the request, so it must be set
        /// before the panel is shown. A value other than 0 or 1 turns on neither description
        /// object.
        /// </summary>
        public int resolveType;
        GameObject keNengHuoDe;
        GameObject fenjieHuoDe;

        UIScrollView mScroll;
        UIGrid kenengGrid;
        UIGrid fenjieGrid;
        /// <summary>
        /// Turned off when a request is sent and turned back on only in ResolveCallBack, so without
        /// a reply the button stays blocked.
        /// </summary>
        bool isCanResClick = true;
				
        /// <summary>
        /// Filled from the reply and handed to the finish panel; it is cleared at the start of each
        /// reply.
        /// </summary>
        List<Net.Data.Item> huodeitems = new List<Net.Data.Item>();
        
        public override string GetResPath()
        {
            return "UiEquipResolveInfo.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EquipResolveInfo;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_PuTongDes = PanelTools.Find(Root, "PuTong");
            m_GaoJiDes = PanelTools.Find(Root, "GaoJi");
            m_clostBtn = PanelTools.Find(Root, "ButtonBack");
            QueDingBtn = PanelTools.Find(Root, "QueDingButton");
            UIEventListener.Get(QueDingBtn).onClick = OnQueDingClick;

            mScroll = PanelTools.Find<UIScrollView>(Root, "ScollViewBody/Scroll View");
            kenengGrid = PanelTools.Find<UIGrid>(Root, "ScollViewBody/Scroll View/KeNengHuoDe/Grid");
            fenjieGrid = PanelTools.Find<UIGrid>(Root, "ScollViewBody/Scroll View/FenJieHuoDe/Grid");
            Root.SetActive(false);

            // prefabs[1] is the row template for both grids.
            item = prefabs[1];
        }

        protected override void onShow()
        {
            base.onShow();
            if (resolveType == 0)
            {
                m_PuTongDes.SetActive(true);
                m_GaoJiDes.SetActive(false);
            }
            if (resolveType == 1)
            {
                m_PuTongDes.SetActive(false);
                m_GaoJiDes.SetActive(true);
            }
            mScroll.ResetPosition();
            Common.GameUIManager.me.SetTopPanelDepth(mScroll.gameObject);
            UpdateUI();
        }
		
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
		
        void UpdateUI()
        {
            // The coin amount is read for the current resolveType, so it changes with the type.
            long fenjiehuo = DataManager.getEquipResolveData().ResolveCoin(resolveType);
            KeNengHuoDeItem(DataManager.getEquipResolveData().Items);
            FenJieHuoDeItem(fenjiehuo, DataManager.getEquipResolveData().FenJieFanHuan);
        }

        /// <summary>
        /// Adds one row at 0.7 scale for each item id whose value is non-zero; the row shows the
        /// item without that value.
        /// </summary>
        void KeNengHuoDeItem(Dictionary<int, int> splititems)
        {
            PanelTools.DestroyGameObject(kenengGrid.gameObject);
            foreach (int key in splititems.Keys)
            {
                if(splititems[key] == 0)
                {
                    continue;
                }

                GameObject newItem = PanelTools.AddChild(kenengGrid.gameObject, item);
                Client.Data.Item itemData = new Client.Data.Item();
                itemData.item = Singleton<Table<ItemData>>.me.GetById(key);
                itemData.ShowName = true;
                newItem.transform.localScale = Vector3.one * 0.7f;
                BagItem itemSet = newItem.GetComponent<BagItem>();
                itemSet.InitShow(itemData, false);
            }
            Game.Ins.StartCoroutine(UpdateGrid(kenengGrid));
        }

        void FenJieHuoDeItem(long coin, Dictionary<int, FenJieBack> fenjieitems)
        {
            PanelTools.DestroyGameObject(fenjieGrid.gameObject);
            // The coin row is added first; the long coin amount is cast to int to become its
            // count.
            GameObject jinbiItem = PanelTools.AddChild(fenjieGrid.gameObject, item);
            Client.Data.Item jinbi = Utils.CreateClientItem((int)coin, 100002,
                                                 Singleton<StringManager>.me.GetById(StringIndex.Name577),
                                                 "JinBi01", 10000, true);
            jinbiItem.transform.localScale = Vector3.one * 0.7f;
            jinbiItem.GetComponent<BagItem>().InitShow(jinbi);
            foreach (int key in fenjieitems.Keys)
            {
                // Entries whose two counts are both zero get no row.
                if (fenjieitems[key].bideNum == 0 && fenjieitems[key].kenengNum == 0)
                {
                    continue;
                }
                GameObject newItem = PanelTools.AddChild(fenjieGrid.gameObject, item);
                Client.Data.Item itemData = new Client.Data.Item();
                if(resolveType == 0)
                {
                    // For example, bideNum 4 and kenengNum 1 give Ceiling(2.4) + 1 = 4 in type 0,
                    // and 4 + 1 = 5 in type 1.
                    itemData.count = (int)System.Math.Ceiling((double)fenjieitems[key].bideNum * 0.6) + fenjieitems[key].kenengNum;
                }
                if(resolveType == 1)
                {
                    itemData.count = fenjieitems[key].bideNum + fenjieitems[key].kenengNum;
                }
                
                itemData.ShowName = true;
                itemData.item = Singleton<Table<ItemData>>.me.GetById(key);
                newItem.transform.localScale = Vector3.one * 0.7f;
                BagItem itemSet = newItem.GetComponent<BagItem>();
                itemSet.InitShow(itemData);
            }
            Game.Ins.StartCoroutine(UpdateGrid(fenjieGrid));
        }

        /// <summary>
        /// WaitForSeconds resumes no earlier than a later frame, so Reposition lays out the grid
        /// after this frame's child changes.
        /// </summary>
        IEnumerator UpdateGrid(UIGrid grid)
        {
            yield return new WaitForSeconds(0.01f);
            grid.Reposition();
        }

        void OnQueDingClick(GameObject go)
        {
            if (!isCanResClick)
            {
                return;
            }
            // When resolveEquipList has entries the player must confirm in a prompt first;
            // otherwise the request goes out at once.
            if (DataManager.getEquipResolveData().resolveEquipList.Count > 0)
            {
                PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name463),
                                               ErrorID.Def);
                // The listener is removed by type inside BackDo, so it fires at most once per
                // prompt.
                ObserverEvent.AddEventListener(SLG.eEventType.PormoptCloseMsg, BackDo);
            }
            else
            {
                SendMsgResolve();
                isCanResClick = false;
            }
        }

        void BackDo(ObserverEventArgs args)
        {
            // Runs the same steps as the direct path once the prompt closes.
            ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
            SendMsgResolve();
            isCanResClick = false;
        }

        void SendMsgResolve()
        {
            // Sends the ids from ResolveEquipId together with resolveType; the reply goes to
            // ResolveCallBack.
            HttpMgr.me.SendMsg("equip/disenchant", ResolveCallBack, false,
                               UrlParam.GenParams("id",DataManager.getEquipResolveData().ResolveEquipId()),
                               UrlParam.GenParams("type",resolveType));
        }

        public void ResolveCallBack(List<MsgData> data)
        {
            SetVisible(false);
            isCanResClick = true;
            huodeitems.Clear();

            // Card data is refreshed first so that whichever screen _from names redraws from
            // current data.
            UiCardData.me.UpdateCard();

            if(DataManager.getEquipResolveData()._from == ResolveFrom.card)
            {
                PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi();
            }

            if (DataManager.getEquipResolveData()._from == ResolveFrom.bag)
            {
                // For the bag, the item list is updated, the details are hidden, the filter is
                // reapplied, and the list is repositioned before the full UI refresh.
                UIBag bag = PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel);
                bag.updateItem(true);
                bag.BagDetails.Hide();
                UiBagData.me.SetFilter(UiBagData.me.listArea.filter);
                bag.RepositionList();
                bag.UpdateUi();
            }

            int coin = 0;
            // Messages with id 7 are read as Coin and their Changed values are summed, so 100 and
            // 50 give 150. Each message with id 18 adds one Net.Data.Item.
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].MsgId == 7)
                {
                    Coin msg = MsgJson.JsonDeserializeObject<Coin>(data[i].Data);
                    coin += msg.Changed;
                }
                if(data[i].MsgId == 18)
                {
                    Net.Data.Item msgdata = MsgJson.JsonDeserializeObject<Net.Data.Item>(data[i].Data);
                    huodeitems.Add(msgdata);
                }
            }
            // The finish panel is opened alone and the resolve panel is hidden before UpdataUi
            // fills the finish panel with the totals.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipResolveFinish);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.EquipResolve);
            PanelManage.me.GetPanel<UIEquipResolveFinish>(PanelID.EquipResolveFinish).UpdataUi(coin, huodeitems);

            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0028", AudioManager.ChannelName.Sound, false, false);
            // The resolve data is cleared only after the finish panel has been filled; then Res
            // runs on the resolve panel.
            DataManager.getEquipResolveData().ClearAllItem();
            PanelManage.me.GetPanel<UIEquipResolve>(PanelID.EquipResolve).Res();
        }
    }
}
