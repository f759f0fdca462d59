/*
 * Shows the training-instance victory panel: on display it writes the completion percentage and
 * plays the win music. It also starts a coroutine on Game.Ins that drops one star every half
 * second and then lays out the dropped items with a staggered fade. The Next button is guarded so
 * it acts once per showing. It tears down the battle scene, hides the subtitles and this panel,
 * shows either the team level-up panel or the system-unlock display, and releases the panel.
 * Hiding the panel stops the star coroutine along with every other coroutine on Game.Ins.
 */
using DataMgr;
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using System.Collections;
using Client;

namespace UI
{
    /// <summary>
    /// 训练副本-胜利
    /// </summary>
    public class UiWinTrian : PanelBase
    {
        private const PanelID id = PanelID.TrainWinPanel;
        
        private GameObject mItem;
        /// <summary>
        /// This is set true in onShow and false on the first Next click, so later clicks are
        /// ignored until the panel is shown again.
        /// </summary>
        private bool IsClick;
        private UILabel labelFinishValue;
        private GameObject mAtrribute;

        private GameObject StarParent;
        /// <summary>
        /// This is the star template, loaded as the third prefab after the item template in the
        /// second, so prefabs needs at least three entries.
        /// </summary>
        public GameObject Star;
        /// <summary>
        /// The value is overwritten from the win data each time the panel is shown.
        /// </summary>
        public int StarNum = 1;

        public UiWinTrian()
        {
        }

        public override string GetResPath()
        {
            return "UiTrianWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.TrainWinPanel;
        }
        
        protected override void Initimp(List<GameObject> prefabs)
        {
            UIEventListener.Get(PanelTools.Find(Root, "CountButton")).onClick = OnDamagePaiHangBtnClick;
            mItem = prefabs[1];
            Star = prefabs[2];
            labelFinishValue = PanelTools.Find<UILabel>(Root, "Atrribute/WanChengJinDu/Label");
            StarParent = PanelTools.Find(Root, "Sprite_title/Star");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonNext")).onClick = ButtonClick;
            SetVisible(false);
        }

       

        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;

            // The PVE result's star field is printed as a percentage, e.g. 85 becomes "85%".
            labelFinishValue.text = BattleClient.BattleManageController.Instance.GetPVEResultData().star + "%";
            IsClick = true;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.FindChild(Root, "Rewards"));
            // This is the number of stars the coroutine will spawn, and 0 spawns none and goes
            // straight to the rewards after 0.1 s.
            StarNum = DataManager.getWinData().star;

            // The coroutine is started on Game.Ins, so the StopAllCoroutines call in onHide ends
            // it.
            Game.Ins.StartCoroutine(waitingStart());

            SetAudio();
        }

        private void OnDamagePaiHangBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel, null, true);
        }

        private void ButtonClick(GameObject go)
        {
            // Repeat clicks are ignored while the first one is being handled.
            if(!IsClick)
            {
                return;
            }
            IsClick = false;
            Time.timeScale = 1f;

            PanelManage.me.HideAll();

            GameData.Ins.IsMainScene = false;

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName, true);
            PanelManage.me.BackPrevPanelDel(1);
            Singleton<ObjectsPoolMgr>.me.RemoveAll();

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.SubtitlesPanel, null, true);

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TrainWinPanel, null, false);

            // Level-up takes precedence: when both flags are set, only the level-up panel opens
            // and isInstancesChanged stays set.
            if (DataManager.getWinData().isShowLevelUp)
            {
                DataManager.getWinData().isShowLevelUp = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamUpdatePanel, null, true);
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0005", AudioManager.ChannelName.Sound, false, false);
            }
            else if (DataManager.getWinData().isInstancesChanged)
            {
                DataManager.getWinData().isInstancesChanged = false;
                Singleton<SystemUnlockShowData>.me.ShowSystemOpen();
            }

            PanelManage.ReleaseSingle(PanelID.TrainWinPanel, this.Root);
        }


        private IEnumerator waitingStart()
        {
            // Spawned stars sit under this parent, which is activated before the first star
            // appears.
            StarParent.SetActive(true);
            for (int i = 0; i < StarNum; i++)
            {
                // The wait comes before each star, so the first star appears 0.5 s after display,
                // and with 3 stars the rewards start at 1.6 s.
                yield return new WaitForSeconds(0.5f);
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0022", AudioManager.ChannelName.Sound, false, false);
                GameObject star = NGUITools.AddChild(StarParent, Star);
                // Each star steps 80 units right and alternates in height: i=0 sits at (-72,-333),
                // i=1 at (8,-340) and i=2 at (88,-333).
                star.transform.localPosition = new Vector3(-72 + i * 80, -333 - (i % 2) * 7, 0);
                star.SetActive(true);
            }
            yield return new WaitForSeconds(0.1f);
            reappear();
        }

        protected override void onHide()
        {
            base.onHide();
            Game.Ins.StopAllCoroutines();
        }
        private void SetAudio()
        {
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlewin", AudioManager.ChannelName.BgMusic, false, false);
        }

        public void reappear()
        {
            Transform gridT = PanelTools.Find(Root, "Rewards").transform;
            UIGrid mGrid = gridT.GetComponent<UIGrid>();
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
                // A UIWidget is added when the template lacks one, so the alpha can be set and
                // tweened.
                if (go.GetComponent<UIWidget>() == null)
                {
                    go.AddComponent<UIWidget>();
                }
                go.GetComponent<UIWidget>().alpha = 0;
                TweenAlpha tweenAlpha = go.AddComponent<TweenAlpha>();
                tweenAlpha.from = 0;
                tweenAlpha.to = 1;
                // Item i starts fading in i seconds after the rewards are laid out.
                tweenAlpha.delay = i * 1;
                UIEventListener.Get(go).onPress = this.OnItemPress;
            }
            // The grid does one layout pass once every icon is in place.
            mGrid.repositionNow = true;
        }
        private void OnItemPress(GameObject go, bool b)
        {
            UiItemTips ui = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                var item = go.GetComponent<BagItem>();
                // This is the owned count from the bag, or 0 when the item Id is absent.
                int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.mItemData.Id) ? Singleton<UserData>.me.player.Bag.Item[item.mItemData.Id] : 0;
                ui.Display(num, item.mItemData, go, 0, 40);

            }
            else
            {
                // The tip is hidden when the press is released.
                ui.Hide();
            }
        }
    }
}
