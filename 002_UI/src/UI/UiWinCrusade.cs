/*
 * Shows the expedition victory panel: on display it plays the win music and hides each currency
 * row whose value in DataManager.getWinData() is zero. It then rolls the coin, diamond and
 * expedition-score labels up to their values and lays out one icon per dropped item, fading the
 * icons in one second apart. Pressing an icon shows an item tip with the player's owned count, and
 * releasing it hides the tip. The Next button restores the battle scene models and the time scale,
 * hides all panels, empties the object pool and restarts the expedition main flow before releasing
 * this panel. Initimp must run before onShow, because onShow relies on the widgets and the item
 * template it caches.
 */
using DataMgr;
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using Client;

namespace UI
{
    /// <summary>
    /// 光荣远征-胜利
    /// </summary>
    public class UiWinCrusade : PanelBase
    {
        private const PanelID id = PanelID.CrusadeWinPanel;

        /// <summary>
        /// This is the item icon template, taken from the second loaded prefab, so prefabs must
        /// hold at least two entries.
        /// </summary>
        public GameObject mItem;

        private int curCoin;
        private int curDiamond;
        private int curExpdScore;

        private GameObject mDiamondLabel;
        private GameObject mCoinLabel;
        private GameObject mExpdScoreLabel;
        private GameObject mDiamondObj;
        private GameObject mCoinObj;
        private GameObject mScoreObj;
        private GameObject mAtrribute;
        
        public UiWinCrusade()
        {
        }
        public override string GetResPath()
        {
            return "UiCrusadeWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CrusadeWinPanel;
        }
        
        protected override void Initimp(List<GameObject> prefabs)
        {
            UIEventListener.Get(PanelTools.Find(Root, "CountButton")).onClick = OnDamagePaiHangBtnClick;
            mDiamondLabel = PanelTools.Find(Root, "Atrribute/Diamond/Label");
            mCoinLabel = PanelTools.Find(Root, "Atrribute/Gold/Label");
            mExpdScoreLabel = PanelTools.Find(Root, "Atrribute/ExpdScore/Label");
            mDiamondObj = PanelTools.Find(Root, "Atrribute/Diamond");
            mCoinObj = PanelTools.Find(Root, "Atrribute/Gold");
            mScoreObj = PanelTools.Find(Root, "Atrribute/ExpdScore");
            mItem = prefabs[1];
            UIEventListener.Get(PanelTools.Find(Root, "ButtonNext")).onClick = ButtonClick;
            // The panel is hidden until the panel manager shows it.
            SetVisible(false);
        }

       

        protected override void onShow()
        {
            base.onShow();
            // mDepthCount is inherited and is increased before SetUIPanelDepth sets the depth of
            // the Rewards panel.
            mDepthCount++;

            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.FindChild(Root, "Rewards"));

            SetAudio();
            // Rows with a zero value are hidden here, and their labels are still rolled later in
            // reappear.
            CheckCoinDiaShow();

            // The values are copied into fields for reappear to roll, while reappear reads the
            // drop items directly from the win data.
            curCoin = DataManager.getWinData().curCoin;
            curDiamond = DataManager.getWinData().curDiamond;
            curExpdScore = DataManager.getWinData().curExpdScore;
            reappear();
        }
        

        private void OnDamagePaiHangBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel, null, true);
        }

        private void ButtonClick(GameObject go)
        {
            BattleClient.BattleClientScene.GetInstance().ChangeModelsVisible(true);
            BattleClient.BattleClientScene.GetInstance().ChangeModelsVisible1(false);
            // This resets Unity's global time scale to 1, so the following screens run at normal
            // speed.
            Time.timeScale = 1f;
            PanelManage.me.HideAll();
            
            Singleton<ObjectsPoolMgr>.me.RemoveAll();
            SetVisible(false);
            Game.Ins.BackJumpInitNull();

            // The expedition main flow restarts only after the panels are hidden, the pool is
            // emptied and the back-jump state is reset, and the panel itself is released last.
            Singleton<ExpedBeforeBattle>.me.StartExpedMain(false);
            PanelManage.ReleaseSingle(PanelID.CrusadeWinPanel, this.Root);
        }

        protected override void onHide()
        {
            base.onHide();
            // StopAllCoroutines on Game.Ins stops every coroutine on that shared object, not only
            // ones started for this panel.
            Game.Ins.StopAllCoroutines();
        }
        private void SetAudio()
        {
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlewin", AudioManager.ChannelName.BgMusic, false, false);
        }

        /// <summary>
        /// 检查是否显示
        /// </summary>
        private void CheckCoinDiaShow()
        {
            // Each row is first shown and then hidden if its value is zero, so a row hidden after
            // an earlier win comes back when the new value is nonzero.
            mDiamondObj.SetActive(true);
            mCoinObj.SetActive(true);
            mScoreObj.SetActive(true);
            if (DataManager.getWinData().curDiamond == 0)
            {
                mDiamondObj.SetActive(false);
            }
            if (DataManager.getWinData().curCoin == 0)
            {
                mCoinObj.SetActive(false);
            }
            if (DataManager.getWinData().curExpdScore == 0)
            {
                mScoreObj.SetActive(false);
            }
        }

        public void reappear()
        {
            SetGold(curCoin);
            SetDiamond(curDiamond);
            SetExpdScore(curExpdScore);

            Transform gridT = PanelTools.Find(Root, "Rewards").transform;
            UIGrid mGrid = gridT.GetComponent<UIGrid>();
            // Each entry becomes one child of the Rewards grid, named bagitem plus its index, e.g.
            // bagitem0, bagitem1.
            for (int i = 0; i < DataManager.getWinData().DropItems.Count; i++)
            {
                GameObject go = NGUITools.AddChild(gridT.gameObject, mItem);
                go.name = "bagitem" + i;
                go.SetActive(true);
                DropData drop = DataManager.getWinData().DropItems[i];

                Item item = null;
                BagItem para = go.GetComponent<BagItem>();
                ItemData itemData = Singleton<Table<ItemData>>.me.GetById(drop.Id);
                item = new Item();
                item.item = itemData;
                item.ShowName = true;
                item.count = drop.Num;
                para.InitShow(item, true);
                // The template may lack a UIWidget, so one is added to give the alpha fade a
                // widget to act on.
                if (go.GetComponent<UIWidget>() == null)
                {
                    go.AddComponent<UIWidget>();
                }
                go.GetComponent<UIWidget>().alpha = 0;
                TweenAlpha tweenAlpha = go.AddComponent<TweenAlpha>();
                tweenAlpha.from = 0;
                tweenAlpha.to = 1;
                // The delay equals the index in seconds: item 0 fades in at once, and item 3
                // starts after 3 s.
                tweenAlpha.delay = i * 1;
                UIEventListener.Get(go).onPress = this.OnItemPress;
            }
            // Repositioning is requested once, after all the children exist, so the grid lays them
            // out in a single pass.
            mGrid.repositionNow = true;
        }
        private void OnItemPress(GameObject go, bool b)
        {
            UiItemTips ui = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                var item = go.GetComponent<BagItem>();
                // The owned count comes from the bag dictionary keyed by item Id, and is 0 when
                // the player has none.
                int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.mItemData.Id) ? Singleton<UserData>.me.player.Bag.Item[item.mItemData.Id] : 0;
                ui.Display(num, item.mItemData, go, 0, 40);

            }
            else
            {
                // Releasing the press hides the tip that was shown on press.
                ui.Hide();
            }
        }

        public void SetGold(int number)
        {
            mCoinLabel.AddComponent<NumberRolling>();
            // NumberRolling is added and then fetched to animate the label toward the given
            // amount, which passes through unchanged.
            mCoinLabel.GetComponent<NumberRolling>().ItweenValueTo(mCoinLabel, int.Parse(number.ToString()), 0, 2f);
        }
        public void SetDiamond(int number)
        {
            mDiamondLabel.AddComponent<NumberRolling>();
            mDiamondLabel.GetComponent<NumberRolling>().ItweenValueTo(mDiamondLabel, int.Parse(number.ToString()), 0, 2f);
        }
        private void SetExpdScore(int number)
        {
            mExpdScoreLabel.AddComponent<NumberRolling>();
            mExpdScoreLabel.GetComponent<NumberRolling>().ItweenValueTo(mExpdScoreLabel, int.Parse(number.ToString()), 0, 2f);
        }
    }
}
