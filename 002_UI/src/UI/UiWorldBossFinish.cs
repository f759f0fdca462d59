/*
 * Shows the world boss result screen once the whole run ends: the coin and total damage earned,
 * the player's own rank row, an optional rank row for another player, and the dropped items.
 * Initimp finds the widgets and wires the two buttons once, then hides the panel. Each onShow sets
 * the depth of the Rewards panel and calls UpdateUI, which fills every label from
 * getWordBossData() and then calls reappear to build the reward grid. The next button returns to
 * WorldBossMain in the main scene and releases this panel, while the stats button opens the battle
 * stats panel on top.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Client.Data;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// 世界BOSS最终完成界面（挑战到最终整个副本完成）
    /// </summary>
    public class UiWorldBossFinish : PanelBase
    {
        private const PanelID id = PanelID.WorldBossFinishPanel;

        private UILabel labelCoin;//金币
        private UILabel labelBossDamage;//总伤词
        private GameObject mItem;//奖励物品

        /// <summary>
        /// Own rank row under Up; UpdateUI always fills it from rankdata.Self.
        /// </summary>
        private UILabel selfRank;
        private UILabel selfName;
        private UISprite selfIcon;

        private GameObject targetObj;
        private UILabel targetRank;
        private UILabel targetName;
        private UISprite targetIcon;

        public override string GetResPath()
        {
            return "UiWorldBossWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="prefabs"></param>
        protected override void Initimp(List<GameObject> prefabs)
        {
            // The second prefab passed in is the template that reappear clones once for each
            // dropped item.
            mItem = prefabs[1];

            labelCoin = Find<UILabel>(Root, "Gold/Label");
            labelBossDamage = Find<UILabel>(Root, "Damage/Label");

            selfRank = Find<UILabel>(Root, "Up/Rank");
            selfName = Find<UILabel>(Root, "Up/Name");
            selfIcon = Find<UISprite>(Root, "Up/TouXiang");

            // The whole Down group is kept so UpdateUI can show or hide the target row as one
            // unit.
            targetObj = FindChild(Root, "Down");

            targetRank = Find<UILabel>(Root, "Down/Rank");
            targetName = Find<UILabel>(Root, "Down/Name");
            targetIcon = Find<UISprite>(Root, "Down/TouXiang");


            UIEventListener.Get(FindChild(Root, "CountButton")).onClick = onButttonStatHandle;
            UIEventListener.Get(Find(Root, "ButtonNext")).onClick = onButttonBackHandle;

            SetVisible(false);
        }

        private void onButttonStatHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel, null, true);
        }

        private void onButttonBackHandle(GameObject go)
        {
            // The order here is panel history trimmed, this panel hidden, jump state cleared,
            // switch to WorldBossMain, and ReleaseSingle with this panel's Root last.
            PanelManage.me.BackPrevPanelDel(2);
            SetVisible(false);
            Game.Ins.BackJumpInitNull();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.WorldBossMain, GameData.MainSceneName, true);
            PanelManage.ReleaseSingle(PanelID.WorldBossFinishPanel, Root);

        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount += 1;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(FindChild(Root, "Rewards"));
            UpdateUI();

        }

        /// <summary>
        /// 更新UI
        /// </summary>
        private void UpdateUI()
        {
            labelCoin.text = DataMgr.DataManager.getWordBossData().curCoin.ToString();
            // The damage label is a localized prefix followed directly by curdamage.
            labelBossDamage.text = Singleton<StringManager>.me.GetById(StringIndex.Name1051) + DataMgr.DataManager.getWordBossData().curdamage.ToString();

            selfRank.text = DataMgr.DataManager.getWordBossData().rankdata.Self.Rank.ToString();
            selfName.text = DataMgr.DataManager.getWordBossData().rankdata.Self.Nick.ToString();
            selfIcon.spriteName=Singleton<UserData>.me.GetHeadPort(DataMgr.DataManager.getWordBossData().rankdata.Self.Head);


            // Target may be null, so the Down row is shown only when it exists and is hidden
            // otherwise, instead of keeping whatever it showed before.
            if (DataMgr.DataManager.getWordBossData().rankdata.Target!=null)
            {
                targetObj.SetActive(true);
                targetRank.text = DataMgr.DataManager.getWordBossData().rankdata.Target.Rank.ToString();
                targetName.text = DataMgr.DataManager.getWordBossData().rankdata.Target.Nick.ToString();
                targetIcon.spriteName = Singleton<UserData>.me.GetHeadPort(DataMgr.DataManager.getWordBossData().rankdata.Target.Head);
            }
            else
            {
                targetObj.SetActive(false);
            }

    

            reappear();
        }

        public void reappear()
        {

            Transform rewardTran = Find(Root, "Rewards").transform;
            UIGrid grid = rewardTran.GetComponent<UIGrid>();

            // One grid child is added per DropItems entry. An empty list adds nothing, and the
            // grid just repositions.
            for (int i = 0; i < DataMgr.DataManager.getWordBossData().DropItems.Count; i++)
            {
                GameObject go = NGUITools.AddChild(rewardTran.gameObject, mItem);
                go.name = "bagitem" + i;
                go.SetActive(true);
              
                DropData dropInfo = DataMgr.DataManager.getWordBossData().DropItems[i];
                ItemData item = Singleton<Table<ItemData>>.me.GetById(dropInfo.Id);
                Item _item = null;
               
                BagItem pB = go.GetComponent<BagItem>();
                _item = new Item();

                _item.item = item as ItemData;
                _item.ShowName = true;          //显示名称

                // The number shown on the slot is the dropped amount, not the amount in the bag.
                _item.count = dropInfo.Num;
            
                pB.InitShow(_item,true);


                // A UIWidget is ensured so its alpha can start at 0. The TweenAlpha then fades it
                // to 1 after a delay of i seconds, so items appear one at a time. For example, the
                // third item (i = 2) starts fading in after 2 seconds.
                if (go.GetComponent<UIWidget>() == null)
                    go.AddComponent<UIWidget>();
                go.GetComponent<UIWidget>().alpha = 0;
                var ta = go.AddComponent<TweenAlpha>();
                ta.from = 0;
                ta.to = 1;
                ta.delay = i * 1.0f;
                UIEventListener.Get(go).onPress = OnItemPress;
            }

            // This is set after all children exist, so the UIGrid lays them all out together.
            grid.repositionNow = true;
        }

        /// <summary>
        /// On press, the tips panel shows with the count of this item in the player's bag, or 0
        /// when its id is absent, at offset 0, 40. On release, the tips panel is hidden.
        /// </summary>
        void OnItemPress(GameObject go, bool b)
        {
            UiItemTips itemTips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                BagItem bagItem = go.GetComponent<BagItem>();
                int count = 0;

                if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(bagItem.mItemData.Id))
                    count = (int)Singleton<UserData>.me.player.Bag.Item[bagItem.mItemData.Id];
                itemTips.Display(count, bagItem.mItemData, go, 0, 40);
            }
            else
            {
                itemTips.Hide();
            }
        }

    }
}
