/*
 * Shows the detail view of one labour instance stage. UpdateUI takes a checkpoint item and looks
 * up its InstanceData. It has the labour data fill the drop items and boss ids, then rebuilds the
 * drop, boss and assist lists and sets the name, description and remaining boss HP. Showing the
 * panel starts a 60-step countdown driven by update, and the fight button moves on to the grid
 * panel only while that count is above zero. Closing sends a labour/iabort request for the open
 * chapter, and pressing a drop icon shows item tips until release.
 */
using Client.Data;
using DataMgr;
using System.Collections.Generic;
using BattleClient;
using Net;
using UnityEngine;

namespace UI
{
    public class UiLabourInsDesc : PanelBase
    {
        const PanelID id = PanelID.LabourInsDesc;

        UISlider bossHp;
        UILabel chaperName;
        UILabel chaperDes;
        UILabel mZhuLi;

        GameObject dropItemPref;           // 掉落物品预设
        GameObject dropItemGrid;           // 掉落物品UIGrid

        GameObject noZhuLi;

        GameObject assistGrid;
        GameObject assistPref;

        UILabel labelTiming;
        /// <summary>
        /// Steps left on the countdown. It stays at its old value (0 at first) until BeginTiming
        /// sets it to 60, so a fight click made before then takes the timeout branch.
        /// </summary>
        int timingIndex;
        /// <summary>
        /// Time gathered since the last countdown step.
        /// </summary>
        float timeCount = 0;
        /// <summary>
        /// Gates the countdown in update; BeginTiming sets it and it is cleared when the count
        /// reaches zero.
        /// </summary>
        private bool canBeginTiming = false;
        private GameObject enemyItem;
        private GameObject bossScroll;
        public override string GetResPath()
        {
            return "UiLabourInstanceDesc.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsDesc;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            noZhuLi = PanelTools.Find(Root, "WanJiaWenZi");
            bossScroll = PanelTools.Find(Root, "BossIcon/ScrollView/Grid");
            // The prefabs list is read by fixed index: 1 is the drop icon, 2 the assist row and 3
            // the enemy icon.
            assistPref = prefabs[2];
            assistGrid = PanelTools.Find(Root, "ZhuLiWanJia/ScrollView/Grid");
            dropItemGrid = PanelTools.Find(Root, "DiaoLuo/ScrollView/Grid");
            dropItemPref = prefabs[1];
            enemyItem = prefabs[3];
            chaperName = PanelTools.Find<UILabel>(Root, "FuBenMingCheng");
            chaperDes = PanelTools.Find<UILabel>(Root, "FuBenMiaoShu");
            mZhuLi = PanelTools.Find<UILabel>(Root, "GongJiJiaCheng");
            bossHp = PanelTools.Find<UISlider>(Root, "ShengYuXueLiang");
            labelTiming = PanelTools.Find<UILabel>(Root, "ZhanDouButton/JiShi");
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            PanelTools.Find<UIButton>(Root, "ZhuLiButton").onClick.Add(new EventDelegate(OnZhuLiClick));
            UIEventListener.Get(PanelTools.Find(Root, "ZhanDouButton")).onClick = OnFightClick;



            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // BeginTiming is scheduled through InvokeFun with 0.1f rather than called here, so
            // each show restarts the count at 60 once it fires.
            Game.Ins.InvokeFun(BeginTiming, 0.1f);
            Common.GameUIManager.me.SetUIPanelDepth(assistGrid.transform.parent.gameObject);
            Common.GameUIManager.me.SetUIPanelDepth(bossScroll.transform.parent.gameObject);
            Common.GameUIManager.me.SetUIPanelDepth(dropItemGrid.transform.parent.gameObject);
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // The cid sent is mOpenId minus 300, so with mOpenId 301 the request carries cid 1.
            HttpMgr.me.SendMsg("labour/iabort", null, false,
                UrlParam.GenParams("cid", DataManager.getLabourData().mOpenId - 300));
        }


        private void BeginTiming()
        {
            canBeginTiming = true;
            timingIndex = 60;
            timeCount = 0;
            labelTiming.text = timingIndex.ToString();
        }

        public override void update()
        {
            base.update();
            if (!canBeginTiming)
                return;
            // Each frame adds deltaTime, and once it reaches 1 the count drops by one. The
            // leftover above 1 is discarded, so each step takes at least a second and 60 steps
            // take slightly over a minute.
            timeCount += Time.deltaTime;
            if (timeCount >= 1)
            {
                timeCount = 0;
                timingIndex--;
                labelTiming.text = timingIndex.ToString();
                // Reaching 0 stops the countdown with 0 left on the label, which OnFightClick
                // treats as timed out.
                if (timingIndex == 0)
                    canBeginTiming = false;
            }
        }


        void OnZhuLiClick()
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsSupport);
        }

        public void UpdateUI(CheckPointItem item)
        {
            // Order matters here: GetDropItem must fill DropItems before AddBossDropItem reads
            // them, and GetEnemyId must fill bossIds before UpdateBossList walks them.
            var data = Singleton<Table<InstanceData>>.me.GetById(item.id);
            DataManager.getLabourData().GetDropItem(data);
            AddBossDropItem();
            chaperName.text = data.Name;
            chaperDes.text = data.Desc;
            // progress is treated as the share already done, so the slider shows what is left: a
            // progress of 0.3 gives 0.7.
            bossHp.value = (float)(1f - item.progress.value);
            // Only the monster group named by data.Step1 supplies the boss ids and the quality,
            // star and level used on every icon.
            var monster = Singleton<Table<MonsterGroupData>>.me.GetById(data.Step1);
            DataManager.getLabourData().GetEnemyId(monster);
            UpdateBossList(monster);
            UpdateZhuLiList();
        }
        private void UpdateBossList(MonsterGroupData _monsterData)
        {
            PanelTools.DestroyGameObject(bossScroll);

            for (int i = 0;i < DataManager.getLabourData().bossIds.Count;i++)
            {
                var grid = PanelTools.AddChild(bossScroll, enemyItem).GetComponent<GridItem>();
                grid.transform.localScale = Vector3.one * 0.7f;
                // Icons are laid out by hand at scale 0.7 and x = -308 + i * 90, so the third boss
                // (i = 2) sits at x = -128.
                grid.transform.localPosition = new Vector3(-308 + i * 90, -49.6f, 0);
                var enemyId = DataManager.getLabourData().bossIds[i];
                CardTableData _enemyData = Singleton<Table<CardTableData>>.me.GetById(enemyId);

                // A separate Card is built for each icon so that it draws with the monster group's
                // quality, star and level.
                Card _enemyCard = new Card();
                _enemyCard.data = _enemyData;
                _enemyCard.card = new Net.Data.Card();
                _enemyCard.card.Quality = _monsterData.Quality;
                _enemyCard.card.Star = _monsterData.Star;
                _enemyCard.card.Level = _monsterData.Level;
                bool wasBoss = _enemyData.IsBoss;
                // Boss1 is compared as a 1-based position in bossIds: Boss1 = 2 marks the icon at
                // i = 1, and Boss1 = 0 marks none.
                if (_monsterData.Boss1 - 1 == i)
                {
                    // This writes IsBoss onto the shared table row, and the old value is put
                    // back once the icon is drawn.
                    _enemyData.IsBoss = true;
                }
                grid.UpdateEnemyDis(_enemyCard);
                _enemyData.IsBoss = wasBoss;
            }
        }

        public void UpdateZhuLiList()
        {
            PanelTools.DestroyGameObject(assistGrid);
            // The label is the localized prefix followed by the chapter's Assist value and a
            // percent sign, so an Assist of 15 ends in "15%".
            mZhuLi.text = Singleton<StringManager>.me.GetById(StringIndex.Name847) + (DataManager.getLabourData().mInsChapterData.InstanceData).Assist + "%";
            var index = 0;
            // The empty-list hint is shown only when AssistList has no entries.
            noZhuLi.SetActive(
                DataManager.getLabourData().mInsChapterData.InstanceData.AssistList.Count == 0 ? true : false);
            foreach (KeyValuePair<long, int> kv in (DataManager.getLabourData().mInsChapterData.InstanceData).AssistList)
            {
                var child = PanelTools.AddChild(assistGrid, assistPref);
                // Rows stack downward 35 units apart from y = -20, so the third row sits at y =
                // -90.
                child.transform.localPosition = new Vector3(-115.3f, -20 - index * 35, 0);
                // A name is filled in only for pids found in the labour's member list; otherwise
                // the prefab's own label text stays.
                if (Singleton<UserData>.me.player.Labour.Members.ContainsKey(kv.Key))
                {
                    PanelTools.Find<UILabel>(child, "Name").text = Singleton<UserData>.me.player.Labour.Members[kv.Key].Nick;
                }
                // Each AssistList entry's value is shown as that player's count.
                PanelTools.Find<UILabel>(child, "ShuLiang").text = kv.Value.ToString();
                index++;
            }
        }

        void AddBossDropItem()
        {
            ClearItem();
            var index = 0;
            foreach (var kv in DataManager.getLabourData().DropItems.Values)
            {
                Item _item = kv;
                GameObject go = PanelTools.AddChild(dropItemGrid, dropItemPref);
                // Drop icons are placed left to right at x = -312 + index * 90, in the order
                // DropItems.Values yields them.
                go.transform.localPosition = new Vector3(-312 + index * 90, -40, 0);

                BagItem bagItem = go.GetComponent<BagItem>();

                bagItem.InitShow(_item, false);
                // onPress fires on both press and release, and OnItemPress uses the flag to show
                // or hide the tip.
                UIEventListener.Get(go).onPress = OnItemPress;

                index++;
            }
        }

        private void OnItemPress(GameObject go, bool b)
        {
            UiItemTips uiTips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            var itemData = go.GetComponent<BagItem>().ItemData;
            if (b)
            {
                // The owned count comes from the player's bag and is 0 when the item id is absent.
                var count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(itemData.item.Id) ? Singleton<UserData>.me.player.Bag.Item[itemData.item.Id] : 0;
                uiTips.Display(count, itemData.item, go, 0, 40);
            }
            else
            {
                uiTips.Hide();
            }
        }

        void ClearItem()
        {
            PanelTools.DestroyGameObject(dropItemGrid);
        }

        void OnFightClick(GameObject go)
        {
            // A timingIndex at or below zero means the countdown ran out or has not started, so
            // the player gets a tip instead of entering.
            if (timingIndex <= 0)
            {
                GameData.Ins.ShowTips("已经超时，请重新进入", 2);
            }
            else
            {
                // The grid type is set before the switch so that the grid panel opens in LabourIns
                // mode.
                DataManager.getGridData().m_gridType = GridType.LabourIns;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridLabourInstance);
            }
        }
    }
}
