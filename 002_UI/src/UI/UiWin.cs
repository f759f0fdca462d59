/*
 * Shows the battle victory screen. onShow reads the results from DataManager.getWinData(), hides
 * the attribute block and starts waitingStart, which drops in one star every half second and then
 * calls reappear. reappear fills in the team level bar, the reward counters, the per-card
 * experience heads and the dropped items. Coroutines run on Game.Ins and are recorded in
 * mCoroutines so onHide can stop them. Next leaves the battle scene and may go back a panel
 * depending on the scene type, Replay switches to the main scene, and pressing a reward shows a
 * tooltip.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using Holoville.HOTween;
using UI;
using UnityEngine;

namespace UI
{
    public class UiWin : PanelBase
    {
        private const PanelID id = PanelID.BattleWinPanel;

        public GameObject mItem;
        public GameObject HeadIcon;
        public GameObject HeadParent;
        public GameObject btnNext;
        public GameObject btnReplay;
        public GameObject Star;
        public bool IsOverStar;
        public int StarNum = 1;

        private UISlider Expvalue;
        private GameObject extlabel;
        private GameObject CoinLb;

        /// <summary>
        /// One "LvUp" marker per card head, kept parallel by index with temp_CardLevelChang;
        /// reappear clears and refills both.
        /// </summary>
        private List<GameObject> temp_CurrentCard;
        private List<int> temp_CardLevelChang;
        
        /// <summary>
        /// Starts as the level before the battle; continueExc advances it once per level gained, so
        /// it ends equal to the team's current level.
        /// </summary>
        private int curlevel;
        private int curExp;
        private int curCoin;
        private int curDiamond;
        /// <summary>
        /// Final fill fraction for the current level, kept so OnItweenComplete can resume after
        /// each level-up tween.
        /// </summary>
        private float TmpExpSlider;
        private GameObject StarParent;
        private UILabel mLevelLb;
        private GameObject mAtrribute;
        private GameObject mDiamondLabel;

        private GameObject mLvObj;
        private GameObject mExpObj;
        private GameObject mDiamondObj;
        private GameObject mCoinObj;
        private GameObject mDamageBtn;
        /// <summary>
        /// Set true in onShow and cleared by the first Next click, so the exit sequence runs once
        /// per show.
        /// </summary>
        private bool IsClick;
        /// <summary>
        /// Coroutines run on Game.Ins rather than on this panel, so they are collected here for
        /// onHide to stop.
        /// </summary>
        private readonly List<Coroutine> mCoroutines = new List<Coroutine>();


        public override string GetResPath()
        {
            return "UiWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.BattleWinPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mDamageBtn = PanelTools.Find(Root, "CountButton");
            mDiamondLabel = PanelTools.Find(Root, "Atrribute/Diamond/Label");
            mLvObj = PanelTools.Find(Root, "Atrribute/Lv");
            mExpObj = PanelTools.Find(Root, "Atrribute/EXP");
            mDiamondObj = PanelTools.Find(Root, "Atrribute/Diamond");
            mCoinObj = PanelTools.Find(Root, "Atrribute/Gold");
            temp_CurrentCard = new List<GameObject>();
            temp_CardLevelChang = new List<int>();


            btnNext = PanelTools.Find(Root, "ButtonNext");
            btnReplay = PanelTools.Find(Root, "ButtonRePlay");
            StarParent = PanelTools.Find(Root, "Sprite_title/Star");
            HeadParent = PanelTools.FindChild(Root, "Sprite_IC");
            extlabel = PanelTools.Find(Root, "Atrribute/EXP/Label");
            CoinLb = PanelTools.Find(Root, "Atrribute/Gold/Label");

            mLevelLb = PanelTools.Find<UILabel>(Root, "Atrribute/Lv/Label");
            Expvalue = PanelTools.Find<UISlider>(Root, "Atrribute/Lv/Uirange");
            mAtrribute = PanelTools.Find(Root, "Atrribute");
            // Prefabs are read by index, so the list passed in needs at least four entries; index
            // 0 is not used here.
            HeadIcon = prefabs[1];
            mItem = prefabs[2];
            Star = prefabs[3];

            UIEventListener.Get(btnNext).onClick = OnNextClick;
            UIEventListener.Get(btnReplay).onClick = OnReplayClick;
            UIEventListener.Get(mDamageBtn).onClick = OnDamagePaiHangBtnClick;
            SetVisible(false);
        }

        public void OnNextClick(GameObject go)
        {
            if (!IsClick)
                return;
            IsClick = false;
            // Time scale is restored to normal before leaving the battle scene.
            Time.timeScale = 1;

            PanelManage.me.HideAll();

            GameData.Ins.IsMainScene = false;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName);


            // Trial, GodAnimal, Default and ThousandLayersTower results each go back one panel;
            // Seaway land and ship results skip that step, and any other type does nothing here.
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Trial)
            {
                PanelManage.me.BackPrevPanelDel(1);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_GodAnimal)
            {
                PanelManage.me.BackPrevPanelDel(1);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayLand ||
                     GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayShip)
            {
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Default)
            {
                PanelManage.me.BackPrevPanelDel(1);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_ThousandLayersTower)
            {
                PanelManage.me.BackPrevPanelDel(1);
            }

            // Pooled objects are dropped after the scene switch has been issued.
            Singleton<ObjectsPoolMgr>.me.RemoveAll();

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.SubtitlesPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.BattleWinPanel, null, false);

            // A pending level-up panel wins; when both flags are set only isShowLevelUp is
            // cleared, so isInstancesChanged stays set.
            if (DataManager.getWinData().isShowLevelUp)
            {
                DataManager.getWinData().isShowLevelUp = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamUpdatePanel);
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0005", AudioManager.ChannelName.Sound);
            }
            else if (DataManager.getWinData().isInstancesChanged)
            {
                DataManager.getWinData().isInstancesChanged = false;
                Singleton<SystemUnlockShowData>.me.ShowSystemOpen();
            }

            // The panel is released last, after every other panel switch has been issued.
            PanelManage.ReleaseSingle(PanelID.BattleWinPanel, Root);
        }


        private void OnReplayClick(GameObject go)
        {
            GameData.Ins.battleIsSuccess = true;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName);
            Hide();
        }

        private void OnDamagePaiHangBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel);
        }

        protected override void onShow()
        {
            base.onShow();
            SetSpecialShow();
            StarNum = DataManager.getWinData().star;
            curlevel = DataManager.getWinData().curlevel;
            curCoin = DataManager.getWinData().curCoin;
            curExp = DataManager.getWinData().curExp;
            curDiamond = DataManager.getWinData().curDiamond;
            // The attribute block stays hidden until reappear shows it at the end of the star
            // animation.
            mAtrribute.SetActive(false);
            // The level label starts at the pre-battle level; OnItweenComplete bumps it as each
            // level-up tween finishes.
            SetLevel(curlevel);
            IsClick = true;

            mDepthCount += 1;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.FindChild(Root, "Rewards"));
            // The star sequence starts before CheckOpenAnimal, so it and the unlock panel delay
            // run at the same time.
            mCoroutines.Add(Game.Ins.StartCoroutine(waitingStart()));
            CheckOpenAnimal();

            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlewin", AudioManager.ChannelName.BgMusic);
        }

        private void SetSpecialShow()
        {
            // Seaway results show only diamonds and coins, each hidden when its amount is 0. Other
            // results show level and experience, hide diamonds and leave the coin row as it was.
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayLand ||
               GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayShip)
            {
                mLvObj.SetActive(false);
                mExpObj.SetActive(false);
                mDiamondObj.SetActive(true);
                mCoinObj.SetActive(true);

                if (DataManager.getWinData().curDiamond == 0)
                    mDiamondObj.SetActive(false);
                if (DataManager.getWinData().curCoin == 0)
                    mCoinObj.SetActive(false);
            }
            else
            {
                mLvObj.SetActive(true);
                mExpObj.SetActive(true);
                mDiamondObj.SetActive(false);
            }
        }

        private void CheckOpenAnimal()
        {
            int openAnimalSys = GameData.Ins.CheckShowOpenAnimalSys();
            // -1 means there is nothing to unlock; otherwise the unlock panel opens after a 0.3 s
            // delay.
            if (openAnimalSys != -1)
            {
                mCoroutines.Add(Game.Ins.StartCoroutine(ShowUnLockAnimalPanel()));
            }
        }

        private System.Collections.IEnumerator ShowUnLockAnimalPanel()
        {
            yield return new WaitForSeconds(.3f);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UnlockGodAnimal);
        }

        protected override void onHide()
        {
            base.onHide();
            // Stops the coroutines this panel started on Game.Ins.
            foreach (Coroutine c in mCoroutines)
                if (c != null)
                    Game.Ins.StopCoroutine(c);
            // Cleared so the next show records only its own coroutines.
            mCoroutines.Clear();
        }

        System.Collections.IEnumerator waitingStart()
        {
            // Stars are hidden first, so Seaway results, which skip the stars and call reappear at
            // once, never show the star row.
            StarParent.SetActive(false);
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayLand ||
                GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_SeawayShip)
            {
                reappear();
            }
            else
            {
                StarParent.SetActive(true);
                // One star appears every 0.5 s, each with a sound. If StarNum is 0 the loop does
                // not run and reappear is never called from here.
                for (int i = 0; i < StarNum; i++)
                {
                    yield return new WaitForSeconds(0.5f);

                    SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0022", AudioManager.ChannelName.Sound);

                    GameObject star = NGUITools.AddChild(StarParent, Star);
                    // Stars step 80 to the right and alternate in height: i=0 at (-72,-333), i=1
                    // at (8,-340), i=2 at (88,-333).
                    star.transform.localPosition = new Vector3(-72 + i*80, -333 - i%2*7, 0);
                    star.SetActive(true);
                    // After the last star there is a 0.1 s pause before the rewards appear.
                    if (i == StarNum - 1)
                    {
                        yield return new WaitForSeconds(0.1f);
                        reappear();
                    }
                }
            }
        }


        public void reappear()
        {
            // Both lists are cleared so their indexes match the heads created in this pass.
            temp_CardLevelChang.Clear();
            temp_CurrentCard.Clear();

            mAtrribute.SetActive(true);
            LevelData curLvData = Singleton<Table<LevelData>>.me.GetById(Singleton<UserData>.me.player.TeamLevel);
            LevelData tempLvData = Singleton<Table<LevelData>>.me.GetById(curlevel);
            // The first value is the team's current experience over the current level's
            // requirement, the fill continueExc ends on; the second is curlevel over the old
            // level's Exp value.
            SetExpSlider((float) Singleton<UserData>.me.player.TeamExp/(float) curLvData.Exp,
                (float) curlevel/(float) tempLvData.Exp);
            SetExp(curExp);
            SetGold(curCoin);
            SetDiamond(curDiamond);
            
            for (int i = 0; i < DataManager.getWinData().LevelAndExpList.Count; i++)
            {
                LevelAndExp exp = DataManager.getWinData().LevelAndExpList[i];
                GameObject CardHead = NGUITools.AddChild(HeadParent, HeadIcon);
                CardHead.SetActive(true);
                // Heads are placed 110 apart starting at x -300: -300, -190, -80 and so on.
                CardHead.transform.localPosition = new Vector3(-300 + 110*i, 0, 0);
                CardHead.name = "cardHead" + i;
                UiwinItem item1 = CardHead.GetComponent<UiwinItem>();
                if (exp.levelAndExp.LevelChange > 0)
                    item1.levelUpEffect.SetActive(true);
                item1.LevelLbl.text = "Lv" + exp.levelAndExp.Level;


                if (exp.levelAndExp.AddExp > 0)
                {
                    GameObject go = CardHead;
                    go.AddComponent<NumberRollingExp>();
                    go.GetComponent<NumberRollingExp>().ItweenValueTo(go, exp.levelAndExp.AddExp);
                }
                else
                {
                    PanelTools.Find(CardHead, "EXP").SetActive(false);
                }
                LevelCardData temp = Singleton<Table<LevelCardData>>.me.GetById(exp.levelAndExp.Level);
                // The bar moves from the experience before the battle to after it, over the
                // level's requirement; e.g. Exp 150, AddExp 50, temp.Exp 200 gives 0.5 to 0.75.
                item1.ExpFromTo((float) (exp.levelAndExp.Exp - exp.levelAndExp.AddExp)/(float) temp.Exp,
                    (float) exp.levelAndExp.Exp/(float) temp.Exp);

                // The icon is first taken from the drop's card id, then replaced with a
                // Foster-aware sprite when the card is found in CardList.
                PanelTools.FindChild<UISprite>(CardHead, "renwu_Icon").spriteName = Utils.GetCard2DFigurelName(exp.data.Id);

                Card card = Singleton<CardList>.me.GetSingleCard(exp.data.Id);
                if (card != null)
                    PanelTools.FindChild<UISprite>(CardHead, "renwu_Icon").spriteName = Utils.GetCard2DFigurelName(card.data.Id,card.card.Foster, false);

                UISlider curSlider = PanelTools.FindChild<UISlider>(CardHead, "ExpSlider");

                // Assumes the i-th child of HeadParent is the head created in this loop, so
                // HeadParent should hold no other children when reappear runs.
                temp_CurrentCard.Add(HeadParent.transform.GetChild(i).FindChild("LvUp").gameObject);
                temp_CurrentCard[i].SetActive(false);
                temp_CardLevelChang.Add(exp.levelAndExp.LevelChange);
                // Each card's addExp waits one frame per experience point, e.g. 100 to 150 takes
                // 50 frames, before showing markers.
                mCoroutines.Add(Game.Ins.StartCoroutine(addExp(curSlider, exp.levelAndExp.Exp - exp.levelAndExp.AddExp, exp.levelAndExp.Exp, temp.Exp)));

                UISprite quality = PanelTools.FindChild<UISprite>(CardHead, "Quality");
                // Stars and quality are set only for cards that exist in CardList.
                if (card != null)
                {
                    item1.SetStars(card.card.Star);

                    // Qualities below 10 get an extra zero so the suffix is four digits: 3 gives
                    // "kapaipinzhi_0003", 12 gives "kapaipinzhi_0012".
                    quality.spriteName = card.card.Quality < 10
                        ? "cardquality/kapaipinzhi_000" + card.card.Quality
                        : "cardquality/kapaipinzhi_00" + card.card.Quality;
                }
            }

            Transform t = PanelTools.Find(Root, "Rewards").transform;
            UIGrid grid = t.GetComponent<UIGrid>();
            // Each drop item is created transparent and fades in on its own delay.
            for (int i = 0; i < DataManager.getWinData().DropItems.Count; i++)
            {
                GameObject item = NGUITools.AddChild(t.gameObject, mItem);
                item.name = "bagitem" + i;
                item.SetActive(true);
                DropData drop = DataManager.getWinData().DropItems[i];
                ItemData temp = Singleton<Table<ItemData>>.me.GetById(drop.Id);
                
                BagItem mItemCom = item.GetComponent<BagItem>();
                Item newItem = new Item();
                newItem.item = temp;
                newItem.ShowName = true;
                newItem.count = drop.Num;
                

                mItemCom.InitShow(newItem, true);
                if (item.GetComponent<UIWidget>() == null)
                    item.AddComponent<UIWidget>();
                // Alpha 0 keeps the item invisible until its tween starts.
                item.GetComponent<UIWidget>().alpha = 0;

                TweenAlpha temp_tween = item.AddComponent<TweenAlpha>();
                temp_tween.from = 0;
                temp_tween.to = 1;
                // NGUI tween delays are in seconds: item 0 fades in at once, item 1 after 1 s,
                // item 2 after 2 s.
                temp_tween.delay = i*1;

                UIEventListener.Get(item).onPress = OnItemPress;
            }

            // A dropped card is shown as one extra reward that fades in without delay.
            if (DataManager.getWinData().DropCard != null)
            {
                GameObject item = NGUITools.AddChild(t.gameObject, mItem);
                item.name = "GodCard";
                item.SetActive(true);
                DropData drop = DataManager.getWinData().DropCard;
                BagItem mItemCom = item.GetComponent<BagItem>();
                mItemCom.godData = Singleton<Table<CardTableData>>.me.GetById(drop.Id);

                Item newItem = new Item();
                // The display item id is 5100 plus the sixth character of the card id; e.g.
                // 1234567 gives "6", so 5106. The id needs at least six characters with a digit
                // there, or Substring or int.Parse throws.
                int itemPeiId = 5100 + int.Parse(drop.Id.ToString().Substring(5, 1));
                // Cloned so that renaming it to the card's name leaves the table's own row
                // unchanged.
                newItem.item = Singleton<Table<ItemData>>.me.GetById(itemPeiId).Clone();
                newItem.item.Name = mItemCom.godData.CardName;
                newItem.ShowName = true;
                newItem.count = 1;

                
                mItemCom.InitShow(newItem, true);
                
                if (item.GetComponent<UIWidget>() == null)
                    item.AddComponent<UIWidget>();
                item.GetComponent<UIWidget>().alpha = 0;

                TweenAlpha temp_tween = item.AddComponent<TweenAlpha>();
                temp_tween.from = 0;
                temp_tween.to = 1;
                temp_tween.delay = 0;

                UIEventListener.Get(item).onPress = OnGodCardPress;
            }
            // Asks the grid to lay out the children once all of them have been added.
            grid.repositionNow = true;
        }


        private void OnGodCardPress(GameObject go, bool state)
        {
            UiHeadTips temp = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            // A press opens the tip and a release hides it.
            if (state)
            {
                BagItem item = go.GetComponent<BagItem>();
                // A Feature of "0" counts as none; the feature is wrapped in NGUI colour markup on
                // its own line.
                temp.GodDisplay(item.godData.CardName, item.godData.Level,
                    item.godData.Desc + "\n[5AFF32]" +
                    (item.godData.Feature.Equals("0") ? string.Empty : item.godData.Feature) + "[-]", item.godData.Id,
                    go, item.Quality, 120);
            }
            else
            {
                temp.Hide();
            }
        }

        private void OnItemPress(GameObject go, bool b)
        {
            UiItemTips temp = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                BagItem item = go.GetComponent<BagItem>();
                // Uses the owned count from the bag, or 0 when the item is not there.
                int count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.mItemData.Id)
                    ? Singleton<UserData>.me.player.Bag.Item[item.mItemData.Id]
                    : 0;
                temp.Display(count, item.mItemData, go, 0, 40);
            }
            else
            {
                temp.Hide();
            }
        }

        System.Collections.IEnumerator addExp(UISlider a, float start, float end, float value)
        {
            // Waits one frame per unit from start to end, so larger gains take longer before the
            // markers appear.
            for (float i = start; i < end; i++)
            {
                yield return 0;
            }
            // After the wait, every card whose level changed gets its marker shown, not only the
            // card owning this slider.
            for (int i = 0; i < temp_CurrentCard.Count; i++)
            {
                if (temp_CardLevelChang[i] > 0)
                {
                    temp_CurrentCard[i].SetActive(true);
                }
            }
        }

        public void SetExpSlider(float number, float preTimesExp)
        {
            // Stored so OnItweenComplete can resume with it after each level-up tween.
            TmpExpSlider = number;
            if (null != Expvalue)
            {
                continueExc(number, preTimesExp);
            }
        }

        void continueExc(float number, float preTimesExp)
        {
            // While TeamLevel differs from curlevel, each pass adds one to curlevel and tweens
            // with 1, preTimesExp and OnItweenComplete. When they match, a tween to number with no
            // callback ends the chain. E.g. curlevel 5 and TeamLevel 7 give two passes labelled 6
            // and 7, then the final tween.
            int curChange = Singleton<UserData>.me.player.TeamLevel - curlevel;
            if (curChange == 0)
            {
                Expvalue.GetComponent<Itween>().ItweenValueTo(Expvalue, null, number, 0);
            }
            else
            {
                curlevel += 1;
                Expvalue.GetComponent<Itween>().ItweenValueTo(Expvalue, OnItweenComplete, 1, preTimesExp);
            }
        }

        void OnItweenComplete()
        {
            // The label shows the newly reached level, and the next pass starts from 0.
            SetLevel(curlevel);
            continueExc(TmpExpSlider, 0);
        }


        void UpdateExpSliderDisplay(float f)
        {
            Expvalue.value = f;
        }

        public void SetExp(int number)
        {
            extlabel.AddComponent<NumberRolling>();
            extlabel.GetComponent<NumberRolling>().ItweenValueTo(extlabel, number, 0, 2f);
        }

        public void SetLevel(int number)
        {
            mLevelLb.text = " " + number;
        }

        public void SetGold(int number)
        {
            CoinLb.AddComponent<NumberRolling>();
            CoinLb.GetComponent<NumberRolling>().ItweenValueTo(CoinLb, int.Parse(number.ToString()), 0, 2f);
        }

        public void SetDiamond(int number)
        {
            mDiamondLabel.AddComponent<NumberRolling>();
            mDiamondLabel.GetComponent<NumberRolling>().ItweenValueTo(mDiamondLabel, int.Parse(number.ToString()), 0,
                2f);
        }
    }

    /// <summary>
    /// Reward slot that looks up its item's icon and name by mId; SetState switches between the
    /// item texture and the "TextureCard" child.
    /// </summary>
    class RewardItem : UiCommon
    {
        public Item mItemData;
        public int mId;
        public UISprite mTexture;
        public UILabel mLabel;

        public override void Init()
        {
            base.Init();
            mTexture = PanelTools.FindChild<UISprite>(gameObject, "Texture");
            mLabel = PanelTools.FindChild<UILabel>(gameObject, "nameTxt");
        }

        public void UpdateUI()
        {
            // mId must be set before UpdateUI is called.
            mTexture.spriteName = Singleton<Table<ItemData>>.me.GetById(mId).Icon;
            mLabel.text = Singleton<Table<ItemData>>.me.GetById(mId).Name;
        }

        public void SetState(bool b)
        {
            // Exactly one of the texture and the card child is visible after this call.
            mTexture.gameObject.SetActive(b);
            PanelTools.FindChild(gameObject, "TextureCard").SetActive(!b);
        }
    }
}
