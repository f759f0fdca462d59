/*
 * Popup listing the rewards held in GameData.Ins.TaskReward. Each show marks team updates as
 * coming from a task, rebuilds one row per reward, sizes the background to the row count, and
 * starts the TaskConFirm guide 0.1 seconds later. Each reward type is turned into a
 * Client.Data.Item and passed with its amount to UiTaskRewarditem.UpdateUi. Confirm hides the
 * panel, runs the callback from WaitClose, then starts the TaskClose guide.
 */
using System.Collections.Generic;
using Client.Data;
using UnityEngine;
using Common;
using SLG;

namespace UI
{
    public class UiTaskReward : PanelBase
    {
        public override string GetResPath()
        {
            return "UiTaskReward.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.TaskRewardPanel;
        }        

        const PanelID id = PanelID.TaskRewardPanel;
        public UISprite bg;        
        public UIButton btn;
        public GameObject grid;

        /// <summary>
        /// prefab；
        /// </summary>
        public GameObject taskItem;

        public GameObject pConfirm;

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            // goArr is created here, so ClearItem and UpdateUi rely on Initimp having run first.
            goArr = new List<GameObject>();

            bg = PanelTools.Find<UISprite>(Root, "Bg/Background");
            btn = PanelTools.Find<UIButton>(Root, "BtnPos/Button");            
            grid = PanelTools.Find(Root, "gridPos/Grid");
            // prefabs[1] is the row template, and each row must carry a UiTaskRewarditem
            // component.
            taskItem = prefabs[1];            							                        
            
            UIEventListener.Get(btn.gameObject).onClick = SureBtnClick;

            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            GameData.Ins.m_TeamUpdteFrom = TeamUpdtaFromType.Task;
            UpdateUi();
            // onDelay runs through Game.Ins.InvokeFun after the rows exist. It finds the confirm
            // button into pConfirm before the guide starts.
            Game.Ins.InvokeFun(onDelay, 0.1f);
        }
        
        private List<GameObject> goArr ;
        private System.Action mBack;
        /// <summary>
        /// Holds a single callback; a later call replaces it. It is not cleared after use, so it
        /// runs again on the next confirm unless it is replaced.
        /// </summary>
        public void WaitClose(System.Action Back)
        {
            mBack = Back;
        }


        private void onDelay()
        {
            pConfirm = PanelTools.Find(Root, "BtnPos/Button");
            Singleton<GuideManager>.me.StartGuide(GuideType.TaskConFirm);
        }

        //更换界面
        public void UpdateUi()
        { 
            // Rows from the previous show are destroyed first, so the grid holds exactly one row
            // per current reward.
            ClearItem();

            //设置奖励
            for (int i = 0; i < GameData.Ins.TaskReward.Count; i++)
            {
                GameObject tmp = PanelTools.AddChild(grid, taskItem);
                tmp.SetActive(true);
                goArr.Add(tmp);

                // Rows stack 60 units apart going down; the third reward sits at y -120.
                tmp.transform.localPosition = new Vector3(0, -i * 60, 0);
                // Types are tested in this order with is. A reward of any other type still gets an
                // active row, but its UiTaskRewarditem is never filled.
                if (GameData.Ins.TaskReward[i] is Net.Data.Coin)
                {
                    Net.Data.Coin coin = GameData.Ins.TaskReward[i] as Net.Data.Coin;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    _data.item = new ItemData();
                    // The coin's quality comes from Utils.UpdateCoinOrDiamondQuality and depends
                    // on the Changed amount. The count passed to the row is Changed, not
                    // _data.count.
                    _data.item.Quality = Utils.UpdateCoinOrDiamondQuality(10000, coin.Changed, 100002);
                    _data.item.Icon = "common22";
                    _data.item.Name = Singleton<StringManager>.me.GetById(StringIndex.Name174);
                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    // Coin, vigour and diamond icons live in the common atlas, so the row's sprite
                    // atlas is switched before UpdateUi sets the icon name.
                    item.mSprite.atlas = Game.Ins.atlasCommon;
                    item.UpdateUi(_data,coin.Changed);
                }
                else if (GameData.Ins.TaskReward[i] is Net.Data.VigourChange)
                {
                    Net.Data.VigourChange ac = GameData.Ins.TaskReward[i] as Net.Data.VigourChange;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    _data.item = new ItemData();
                    _data.item.Quality = 1;
                    _data.item.Icon = "common3";
                    _data.item.Name = Singleton<StringManager>.me.GetById(StringIndex.Name175);
                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    item.mSprite.atlas = Game.Ins.atlasCommon;
                    item.UpdateUi(_data, ac.Changed);
                }
                else if (GameData.Ins.TaskReward[i] is Net.Data.Diamond)
                {
                    Net.Data.Diamond diamond = GameData.Ins.TaskReward[i] as Net.Data.Diamond;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    _data.item = new ItemData();
                    _data.item.Quality = Utils.UpdateCoinOrDiamondQuality(10001, diamond.Changed, 100001);
                    _data.item.Icon = "common20";
                    _data.item.Name = Singleton<StringManager>.me.GetById(StringIndex.Name173);
                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    item.mSprite.atlas = Game.Ins.atlasCommon;
                    item.UpdateUi(_data, diamond.Changed);
                }
                else if (GameData.Ins.TaskReward[i] is Net.Data.Item)
                {
                    Net.Data.Item it = GameData.Ins.TaskReward[i] as Net.Data.Item;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    // Item and equip rows take name, icon, quality and ItemType from the item
                    // table, and they keep the row's current atlas.
                    _data.item = Singleton<Table<ItemData>>.me.GetById(it.Id);
                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    item.UpdateUi(_data, it.Changed);
                }
                else if (GameData.Ins.TaskReward[i] is Net.Data.NewCard)
                {
                    Net.Data.NewCard newCard = GameData.Ins.TaskReward[i] as Net.Data.NewCard;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    // IsCard makes UpdateUi switch to the card head atlas and card frames. The
                    // icon is the card's 2D figure name for its Id and Foster, and the count shown
                    // is always 1.
                    _data.IsCard = true;
                    _data.item = new ItemData();
                    CardTableData cardTableData = Singleton<Table<CardTableData>>.me.GetById(newCard.Card.Id);
                    _data.item.Icon = Utils.GetCard2DFigurelName(newCard.Card.Id, newCard.Card.Foster, false);
                    _data.item.Quality = newCard.Card.Quality;
                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    item.UpdateUi(_data, 1);
                }
                else if (GameData.Ins.TaskReward[i] is Net.Data.CardLevelAndExp)
                {
                    Net.Data.CardLevelAndExp clExp = GameData.Ins.TaskReward[i] as Net.Data.CardLevelAndExp;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    _data.item = new ItemData();
                    _data.item.Quality = 1;
                    _data.item.Icon = "100001";
                    _data.item.Name = Singleton<StringManager>.me.GetById(StringIndex.Name176);

                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    // Card experience uses a fixed icon name and quality 1, and it shows the
                    // Changed amount.
                    item.UpdateUi(_data, clExp.Changed,true);
                }
                else if (GameData.Ins.TaskReward[i] is Net.Data.NewEquip)
                {
                    Net.Data.NewEquip entityEquip = GameData.Ins.TaskReward[i] as Net.Data.NewEquip;

                    Client.Data.Item _data = new Item();
                    _data.count = 0;
                    // An equip is looked up by its EquipId and always shown with count 1.
                    _data.item = Singleton<Table<ItemData>>.me.GetById(entityEquip.Equip.EquipId);
                    UiTaskRewarditem item = tmp.GetComponent<UiTaskRewarditem>();
                    item.UpdateUi(_data, 1);
                }
            }
            //设置背景
            if (GameData.Ins.TaskReward.Count < 3)
            {
                bg.height = 300;
                bg.transform.localPosition = new Vector3(0f, 10f, 0);
            }
            else
            {
                bg.height = 210 + GameData.Ins.TaskReward.Count * 50;
                bg.transform.localPosition = new Vector3(0f, 55 - 25 * GameData.Ins.TaskReward.Count, 0);
            }
        }

        /// <summary>
        /// The panel is hidden before the callback runs, and the TaskClose guide starts after it.
        /// </summary>
        public void SureBtnClick(GameObject go)
        {
            SetVisible(false);
            if(mBack!=null)
            mBack();
            Singleton<GuideManager>.me.StartGuide(GuideType.TaskClose);
        }

        private void ClearItem()
        {
            // Uses the GameObject.Destroy inherited from UnityEngine.Object, which removes each
            // row at the end of the frame.
            for (int i = 0; i < goArr.Count; i++)
            {
                GameObject.Destroy(goArr[i]);
            }
            goArr.Clear();
        }
    }
}
