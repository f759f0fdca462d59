/*
 * Shows the sea-route victory panel: on display it decides which reward rows to show and rolls the
 * coin, diamond, experience and sea-route coin labels to the values in DataManager.getWinData().
 * It then lays out one fading icon per dropped item and plays the win music. While an item icon is
 * pressed, it shows a tip with the owned count. The Next button tears down the battle: it resets
 * the time scale, hides all panels, switches back to the default scene, empties the object pool
 * and hides the subtitle panel and this one. It then opens the log panel for a replay and the team
 * level-up panel when flagged, and releases this panel.
 */
using DataMgr;
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using Client;

namespace UI
{
    /// <summary>
    /// 海道-胜利
    /// </summary>
    public class UiWinSeaway : PanelBase
    {
        private const PanelID id = PanelID.GreatBattleWin;

        /// <summary>
        /// This is the template for reward icons, taken from the second loaded prefab, so at least
        /// two prefabs are required.
        /// </summary>
        public GameObject mItem;

        private int curCoin;
        private int curDiamond;
        private int curExp;
        private int curSeawayCoin;

        private GameObject mDiamondLabel;
        private GameObject mCoinLabel;
        private GameObject mDiamondObj;
        private GameObject mCoinObj;

        private GameObject mExpObj;
        private GameObject mExpLab;

        private GameObject mSeawayCoin;
        private GameObject mSeawayCoinLab;

        public UiWinSeaway()
        {
        }
        public override string GetResPath()
        {
            return "UiWinSeaway.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GreatBattleWin;
        }
        
        protected override void Initimp(List<GameObject> prefabs)
        {
            UIEventListener.Get(PanelTools.Find(Root, "CountButton")).onClick = OnDamagePaiHangBtnClick;
            mDiamondLabel = PanelTools.Find(Root, "Atrribute/Diamond/Label");
            mCoinLabel = PanelTools.Find(Root, "Atrribute/Gold/Label");
            mDiamondObj = PanelTools.Find(Root, "Atrribute/Diamond");
            mCoinObj = PanelTools.Find(Root, "Atrribute/Gold");
            mExpLab = PanelTools.Find(Root, "Atrribute/ZhanDuiExp/Label");
            mExpObj = PanelTools.Find(Root, "Atrribute/ZhanDuiExp");
            mSeawayCoinLab = PanelTools.Find(Root, "Atrribute/HangHaiBi/Label");
            mSeawayCoin = PanelTools.Find(Root, "Atrribute/HangHaiBi");
            mItem = prefabs[1];
            UIEventListener.Get(PanelTools.Find(Root, "ButtonNext")).onClick = OnNextClick;
            // The panel is kept hidden until the panel manager shows it.
            SetVisible(false);
        }
       

        protected override void onShow()
        {
            base.onShow();
            // The inherited depth counter is increased before the Rewards panel's depth is set.
            mDepthCount++;

            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.FindChild(Root, "Rewards"));

            // Row visibility is decided from the win data before the values are copied and rolled.
            CheckCoinDiaShow();

            curCoin = DataManager.getWinData().curCoin;
            curDiamond = DataManager.getWinData().curDiamond;
            curExp = DataManager.getWinData().curExp;
            curSeawayCoin = DataManager.getWinData().curSeawayCoin;
            // The rewards are laid out before the music switches, and this order only affects when
            // the track starts.
            reappear();

            SetAudio();
        }
        
        private void OnDamagePaiHangBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel, null, true);
        }

        protected override void onHide()
        {
            base.onHide();
            // This stops every coroutine on the shared Game.Ins object, including any that this
            // panel did not start.
            Game.Ins.StopAllCoroutines();
        }
        private void SetAudio()
        {
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlewin", AudioManager.ChannelName.BgMusic, false, false);
        }

        public void OnNextClick(GameObject go)
        {

            Time.timeScale = 1f;
            PanelManage.me.HideAll();

            GameData.Ins.IsMainScene = false;

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName, true);

            // The pooled objects are cleared after the scene switch is requested and before the
            // follow-up panels open.
            Singleton<ObjectsPoolMgr>.me.RemoveAll();

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.SubtitlesPanel, null, true);

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GreatBattleWin, null, false);

            // Only a replay result opens the log panel, while a normal result just returns to the
            // default scene.
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeaWayMainReplay)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLog, null, true);
            }

            if (DataManager.getWinData().isShowLevelUp)
            {
                // The flag is cleared before the panel opens, so the level-up panel is shown once
                // for this result.
                DataManager.getWinData().isShowLevelUp = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamUpdatePanel, null, true);
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0005", AudioManager.ChannelName.Sound, false, false);
            }

            PanelManage.ReleaseSingle(PanelID.GreatBattleWin, this.Root);
        }
        /// <summary>
        /// 检查是否显示
        /// </summary>
        private void CheckCoinDiaShow()
        {
            // The diamond, coin and sea-route coin rows are forced visible even at zero. Only the
            // experience row can be hidden, and only when experience is zero.
            mDiamondObj.SetActive(true);
            mCoinObj.SetActive(true);
            mSeawayCoin.SetActive(true);

            if (DataManager.getWinData().curExp == 0)
            {
                mExpObj.SetActive(false);
            }
        }

        public void reappear()
        {
            SetGold(curCoin);
            SetDiamond(curDiamond);
            SetExp(curExp);
            SetSeawayCoin(curSeawayCoin);

            Transform gridT = PanelTools.Find(Root, "Rewards").transform;
            UIGrid mGrid = gridT.GetComponent<UIGrid>();
            // Each drop becomes one child of the Rewards grid, named bagitem plus its index, e.g.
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
                // Unlike the other win panels, this uses the template's UIWidget directly with no
                // check, so the item template must carry one.
                go.GetComponent<UIWidget>().alpha = 0;
                TweenAlpha tweenAlpha = go.AddComponent<TweenAlpha>();
                tweenAlpha.from = 0;
                tweenAlpha.to = 1;
                // The fades are staggered one second apart: the third item (i = 2) begins fading
                // in 2 s after the icons are added.
                tweenAlpha.delay = i * 1;
                UIEventListener.Get(go).onPress = this.OnItemPress;
            }
            // The layout is requested once, after every icon is added.
            mGrid.repositionNow = true;
        }
        private void OnItemPress(GameObject go, bool b)
        {
            UiItemTips ui = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                var item = go.GetComponent<BagItem>();
                // This is the bag count for the pressed item's Id, or 0 when the bag has no entry
                // for it.
                int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.mItemData.Id) ? Singleton<UserData>.me.player.Bag.Item[item.mItemData.Id] : 0;
                ui.Display(num, item.mItemData, go, 0, 40);

            }
            else
            {
                // The tip is hidden when the press ends.
                ui.Hide();
            }
        }

        public void SetGold(int number)
        {
            mCoinLabel.AddComponent<NumberRolling>();
            // NumberRolling is added and then looked up to animate the label toward the given
            // amount.
            mCoinLabel.GetComponent<NumberRolling>().ItweenValueTo(mCoinLabel, int.Parse(number.ToString()), 0, 2f);
        }
        public void SetDiamond(int number)
        {
            mDiamondLabel.AddComponent<NumberRolling>();
            mDiamondLabel.GetComponent<NumberRolling>().ItweenValueTo(mDiamondLabel, int.Parse(number.ToString()), 0, 2f);
        }
        public void SetSeawayCoin(int number)
        {
            mSeawayCoinLab.AddComponent<NumberRolling>();
            mSeawayCoinLab.GetComponent<NumberRolling>().ItweenValueTo(mSeawayCoinLab, int.Parse(number.ToString()), 0, 2f);
        }
        public void SetExp(int number)
        {
            mExpLab.AddComponent<NumberRolling>();
            mExpLab.GetComponent<NumberRolling>().ItweenValueTo(mExpLab, int.Parse(number.ToString()), 0, 2f);
        }
    }
}
