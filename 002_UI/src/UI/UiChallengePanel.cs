/*
 * Runs a card panel with two views, chosen by the card's foster level: a breakthrough view that
 * lists costs, conditions and rewards, and a training view with four stat progress bars. Initimp
 * looks up every widget by path and wires the click handlers, so it must run before any other
 * member. onShow reads the selected card from the shared challenge data and picks a view. The
 * challenge button sends card/herobreak, and its reply fills a success overlay. Training sends
 * card/foster, stores the four returned temporary values on cardFoster, and update() redraws them
 * every frame; exchanging sends card/fosterapply and then re-reads the foster data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using Net;
using Client;
using Client.Data;
using Net.Data;
using DataMgr;
namespace UI
{
    /// <summary>
    /// Panel for a single card, whose data is always read through DataManager.getChallengeData().
    /// The fields level, type, time and cardFoster hold the state that the handlers, the network
    /// replies and the per-frame update share.
    /// </summary>
    public class UiChallengePanel : PanelBase
    {
        #region setValue
        const PanelID id = PanelID.UIChalengePanel;
        GameObject chalengeBtn;//挑战按钮上
        global::UiCardModel mModel;//卡牌Model
        UILabel cardName;//卡牌名字
        UISprite chalengeBtnSpt;
        UISprite trainBtnSpt;
        UILabel coinCount;//需要金币数量
        UISprite propIconNeed;   //需要物品
        UILabel propCount;  //物品数量
        UILabel propName;//物品名字
        GameObject propBtn; //物品上前往
        UISprite propKuang;
        BoxCollider chalengeBtnBc;
        /// <summary>
        /// The fixed array sizes match the loop bounds in Initimp: four reward or stat rows, two
        /// conditions, six stars.
        /// </summary>
        UILabel[] propertyTexts = new UILabel[4];
        UILabel[] tiaojian = new UILabel[2];
        UISprite[] stars = new UISprite[6];
        #region PeiYang
        public GameObject chalengePanel;
        public GameObject trainPanel;
        public GameObject trainTimes;
        public GameObject upSuccessPanel;
        /// <summary>
        /// Training rows, indexed 0 to 3 in the same order as cardFoster.Value,
        /// cardFoster.TempValue and the Lv*Limit arrays.
        /// </summary>
        UILabel[] valuePropertyProgress = new UILabel[4];
        UISlider[] proptertySliders = new UISlider[4];
        UILabel[] properTypes = new UILabel[4];
        UILabel[] properValues = new UILabel[4];
        /// <summary>
        /// Up and down arrow sprites for each row. Their active state is read back by IsAllTrue, so
        /// they hold state as well as drawing it.
        /// </summary>
        UISprite[] properUps = new UISprite[4];
        UISprite[] properDowns = new UISprite[4];
        UISprite[] propIcon = new UISprite[2];
        /// <summary>
        /// Index 0 shows the item count and index 1 the coin count for the basic option;
        /// highNeedNum uses index 1 for the diamond count.
        /// </summary>
        UILabel[] nomalNeedNum = new UILabel[2];
        UILabel[] highNeedNum = new UILabel[2];
        public GameObject[] effects = new GameObject[4];
        GameObject closeTimeBtn;
        /// <summary>
        /// The three buttons that pick how many times to train, matched by object name in
        /// OnTimeSelectHandle.
        /// </summary>
        GameObject[] timeBtns = new GameObject[3];
        GameObject tiaozhandes;
        UILabel trainLevelText;
        /// <summary>
        /// Training repeat count. OnTimeSelectHandle sets it to 1, 5 or 10; it is sent as "times"
        /// and multiplies the costs shown by SetNeedNum.
        /// </summary>
        int time = 1;
        int nomalNeedProp;
        int normalNeedCoin;
        int highNeddProp;
        int highNeedDimaond;
        UISprite propTexture;//训练界面上 属性丹材质
        UILabel propText;   //训练界面上 属性丹数量
        GameObject wayBtn;//训练界面上 单材质的加号
        UILabel trainTimesText;//识练次数text
        GameObject trainTimesBtn;//训练次数按钮
        UISprite[] zhiye = new UISprite[2];
        UISprite[] headPorter = new UISprite[2];
        UILabel[] zhandouli = new UILabel[2];
        /// <summary>
        /// The first index is the stat row; the second is 0 for the stat name, 1 for the old value
        /// and 2 for the new value in the success overlay.
        /// </summary>
        UILabel[,] propretySuccess = new UILabel[4, 3];
        GameObject successCloseBtn;
        UIToggle midleTrainToggle;
        UIToggle highTrainToggle;
        GameObject exchangeBtn;
        GameObject trainBtn;
        #endregion
        /// <summary>
        /// Foster level of the card. Zero selects the breakthrough view, and 1 to 5 pick which
        /// Lv*Limit array the progress bars use.
        /// </summary>
        int level;
        /// <summary>
        /// Training type sent to the server: 0 when the middle toggle is on, 1 when the high toggle
        /// is on; it keeps its last value when neither is on.
        /// </summary>
        int type;
        int propId;
        /// <summary>
        /// Foster record of the current card, taken from the player's Cards keyed by card Id. It is
        /// null when the card has no foster data, and the training methods index into it without a
        /// check.
        /// </summary>
        Net.Data.CardFoster cardFoster;
        /// <summary>
        /// Cached results of IsFullLevel, IsCanExchange and IsAllTrue; each is overwritten on every
        /// call.
        /// </summary>
        bool isFull;
        int ItemID;
        ItemData itemData1;
        int needPropChalleng;
        bool isCan;
        bool isAllTrue;
        /// <summary>
        /// Field initializers run when this panel object is constructed, so the card panel and
        /// world boss panel must already be registered with PanelManage by then.
        /// </summary>
        global::UiCardMain uicard = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardMain;
        UiWorldBossMain _panel = PanelManage.me.GetPanel<UiWorldBossMain>(PanelID.WorldBossMain);
        #endregion
        public override string GetResPath()
        {
            return "UiChallengePanel.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.UIChalengePanel;
        }
        /// <summary>
        /// Finds the widgets by path, wires the handlers, adds a TopMoney bar, and starts hidden
        /// with the exchange button and the success overlay off.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            chalengeBtn = PanelTools.Find(Root, "TiaoZhan/TuPoButton");
            coinCount = PanelTools.Find<UILabel>(Root, "TiaoZhan/Coin/CoinNum");
            propIconNeed = PanelTools.Find<UISprite>(Root, "TiaoZhan/UiBagItem/ItemIcon");
            propCount = PanelTools.Find<UILabel>(Root, "TiaoZhan/UiBagItem/Label");
            propName = PanelTools.Find<UILabel>(Root, "TiaoZhan/UiBagItem/NameLabel");
            propBtn = PanelTools.Find(Root, "TiaoZhan/UiBagItem");
            UIEventListener.Get(propBtn).onClick = OnChanelengePorpGetWay;
            UIEventListener.Get(chalengeBtn).onClick = OnChanlengeLayOut;
            upSuccessPanel = PanelTools.Find(Root, "UpSuccess");
            mModel = PanelTools.Find<global::UiCardModel>(Root, "UiCardModel");
            cardName = PanelTools.Find<UILabel>(Root, "MiaoShu/MingZi");
            chalengeBtnSpt = PanelTools.Find<UISprite>(chalengeBtn, "Background");
            chalengeBtnBc = chalengeBtn.GetComponent<BoxCollider>();
            chalengePanel = PanelTools.Find(Root, "TiaoZhan");

            #region trainribLevelPanel
            trainPanel = PanelTools.Find(Root, "PeiYang");
            trainTimes = PanelTools.Find(Root, "PeiYangTimes");
            trainLevelText = PanelTools.Find<UILabel>(trainPanel, "YingXiongPeiYang/JieDuanNum");
            propTexture = PanelTools.Find<UISprite>(trainPanel, "PeiYangJieMian/ZuanShi");
            propText = PanelTools.Find<UILabel>(trainPanel, "PeiYangJieMian/ZuanShi/Num");
            wayBtn = PanelTools.Find(trainPanel, "PeiYangJieMian/ZuanShi/JiaHao");
            UIEventListener.Get(wayBtn).onClick = OnGetWay;
            trainTimesText = PanelTools.Find<UILabel>(Root, "PeiYang/PeiYangJieMian/PeiYang/Num");
            trainTimesBtn = PanelTools.Find(trainPanel, "PeiYangJieMian/PeiYang/JiaHao");
            UIEventListener.Get(trainTimesBtn).onClick = OnTimesHandle;
            closeTimeBtn = PanelTools.Find(trainTimes, "GuanBi");
            UIEventListener.Get(closeTimeBtn).onClick = OnHideTimePanle;
            midleTrainToggle = PanelTools.Find<UIToggle>(trainPanel, "PeiYangJieMian/DiBan/ZuanShi0/DuiGou");
            highTrainToggle = PanelTools.Find<UIToggle>(trainPanel, "PeiYangJieMian/DiBan/ZuanShi1/DuiGou");
            exchangeBtn = PanelTools.Find(trainPanel, "TiHuanButton");
            UIEventListener.Get(exchangeBtn).onClick = OnExchangeHandle;
            trainBtn = PanelTools.Find(trainPanel, "TiaoZhanButton");
            trainBtnSpt = PanelTools.Find<UISprite>(trainBtn, "Background");
            tiaozhandes = PanelTools.Find(trainPanel, "YingXiongPeiYang/TiaozhanDes");
            UIEventListener.Get(trainBtn).onClick = OnTrainHandle;
            // The objects PeiYang1 to PeiYang3 share a single handler, which tells them apart by
            // go.name.
            for (int i = 0; i < 3; i++)
            {
                timeBtns[i] = PanelTools.Find(trainTimes, "PeiYang" + (i + 1));
                UIEventListener.Get(timeBtns[i]).onClick = OnTimeSelectHandle;
            }
            // Each row's up arrow, down arrow and effect start hidden, and are later turned on by
            // UpdateUpAndDownIcon and OnExchangeHandle.
            for (int i = 0; i < 4; i++)
            {
                valuePropertyProgress[i] = PanelTools.Find<UILabel>(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1) + "/valueProgress");
                proptertySliders[i] = PanelTools.Find<UISlider>(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1));
                properTypes[i] = PanelTools.Find<UILabel>(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1) + "/GongJi");
                properValues[i] = PanelTools.Find<UILabel>(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1) + "/GongJiNum");
                properUps[i] = PanelTools.Find<UISprite>(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1) + "/BG");
                properDowns[i] = PanelTools.Find<UISprite>(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1) + "/BG1");
                effects[i] = PanelTools.Find(trainPanel, "YingXiongPeiYang/TiaozhanDes/JinDuTiao" + (i + 1) + "/UI_Effect_YingXiongPeiYangNow" + (i + 1));
                properUps[i].gameObject.SetActive(false);
                properDowns[i].gameObject.SetActive(false);
                effects[i].gameObject.SetActive(false);
            }
            #endregion
            #region setvalue
            // The widget names count from 1, so index i - 1 fills the 0-based arrays.
            for (int i = 1; i < 5; i++)
            {
                propertyTexts[i - 1] = PanelTools.Find<UILabel>(Root, "TiaoZhan/ShuXingJiangLi/JiangLi" + i);
            }
            for (int i = 1; i < 3; i++)
            {
                tiaojian[i - 1] = PanelTools.Find<UILabel>(Root, "TiaoZhan/TiaoZhanTiaoJian/TiaoJian" + i);
            }
            for (int i = 0; i < 6; i++)
            {
                stars[i] = PanelTools.Find<UISprite>(Root, "MiaoShu/XingHui" + i + "/Xing" + i);
            }
            for (int i = 0; i < 2; i++)
            {
                // Both toggle rows show the same item icon. nomalNeedNum always reads from
                // ZuanShi0 and highNeedNum from ZuanShi1, with Num1 and Num2 as the two cost
                // labels.
                propIcon[i] = PanelTools.Find<UISprite>(trainPanel, "PeiYangJieMian/DiBan/ZuanShi" + i + "/Zuan");
                nomalNeedNum[i] = PanelTools.Find<UILabel>(trainPanel, "PeiYangJieMian/DiBan/ZuanShi0/Num" + (i + 1));
                highNeedNum[i] = PanelTools.Find<UILabel>(trainPanel, "PeiYangJieMian/DiBan/ZuanShi1/Num" + (i + 1));
                zhiye[i] = PanelTools.Find<UISprite>(upSuccessPanel, "HeadItem" + (i + 1) + "/ProIcon");
                headPorter[i] = PanelTools.Find<UISprite>(upSuccessPanel, "HeadItem" + (i + 1) + "/renwu_Icon");
                zhandouli[i] = PanelTools.Find<UILabel>(upSuccessPanel, "ZhanLi/ZhanLi" + (i + 1));
            }
            propretySuccess[0, 0] = PanelTools.Find<UILabel>(upSuccessPanel, "Hp/Hp");
            propretySuccess[1, 0] = PanelTools.Find<UILabel>(upSuccessPanel, "Attack/Attack");
            propretySuccess[2, 0] = PanelTools.Find<UILabel>(upSuccessPanel, "Dpp/Dpp");
            propretySuccess[3, 0] = PanelTools.Find<UILabel>(upSuccessPanel, "Dmp/Dmp");
            propretySuccess[0, 1] = PanelTools.Find<UILabel>(upSuccessPanel, "Hp/Label");
            propretySuccess[1, 1] = PanelTools.Find<UILabel>(upSuccessPanel, "Attack/Label");
            propretySuccess[2, 1] = PanelTools.Find<UILabel>(upSuccessPanel, "Dpp/Label");
            propretySuccess[3, 1] = PanelTools.Find<UILabel>(upSuccessPanel, "Dmp/Label");
            propretySuccess[0, 2] = PanelTools.Find<UILabel>(upSuccessPanel, "Hp/nLabel");
            propretySuccess[1, 2] = PanelTools.Find<UILabel>(upSuccessPanel, "Attack/nLabel");
            propretySuccess[2, 2] = PanelTools.Find<UILabel>(upSuccessPanel, "Dpp/nLabel");
            propretySuccess[3, 2] = PanelTools.Find<UILabel>(upSuccessPanel, "Dmp/nLabel");
            successCloseBtn = PanelTools.Find(upSuccessPanel, "ButtonBack");
            UIEventListener.Get(successCloseBtn).onClick = SuccessCloseHandle;
            propKuang = PanelTools.Find<UISprite>(Root, "TiaoZhan/UiBagItem/bg");
            // Loads the top money bar prefab from the resource pool and attaches it under this
            // panel's root.
            var Obj = ResourcesPoolMgr.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
            var sett = PanelTools.AddChild(Root, Obj);
            var top = sett.AddComponent<TopMoney>();

            #endregion
            exchangeBtn.SetActive(false);
            upSuccessPanel.SetActive(false);
            SetVisible(false);
        }
        /// <summary>
        /// Closes the success overlay, hides this panel and the card panel's model, asks Game to
        /// switch to this panel again, then redraws the view that fits the current level.
        /// </summary>
        void SuccessCloseHandle(GameObject go)
        {
            upSuccessPanel.SetActive(false);
            SetVisible(false);
            uicard.uiCardModel.gameObject.SetActive(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIChalengePanel);
            UpdateChanlengeOrTrain();
        }
        /// <summary>
        /// Fills the success overlay. The first loop writes each stat's current value, then each
        /// pass of the second loop refreshes the card data before it writes the old value plus the
        /// break value.
        /// </summary>
        void UpdeteSuccessPanel()
        {
            var cardclass = Table<ClassesData>.me.GetById(DataMgr.DataManager.getChallengeData().cardData.data.CardProf);
            for (int i = 0; i < 2; i++)
            {
                zhiye[i].spriteName = "Occupation/"+cardclass.Icon.ToString();
            }
            headPorter[0].spriteName = DataMgr.DataManager.getChallengeData().cardData.data.Card2DFigure;
            headPorter[1].spriteName = DataMgr.DataManager.getChallengeData().cardData.data.Foster2DFigure;
            for (int i = 0; i < 4; i++)
            {
                propretySuccess[i, 0].text = DataMgr.DataManager.getChallengeData().propertyStr[i];
                // Break properties 6 and 7 are shown with a percent sign; the others are shown as
                // plain numbers.
                if (DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i] == 6 || DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i] == 7)
                {
                    propretySuccess[i, 1].text = (GetSuccessOldValue(DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i]) + "%").ToString();
                }
                else
                {
                    propretySuccess[i, 1].text = GetSuccessOldValue(DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i]).ToString();
                }
            }
            for (int i = 0; i < 4; i++)
            {
                // The refresh runs before GetSuccessOldValue is read again, so the new-value
                // column reads whatever cardData holds after UpdateCardPropertyAndFP has updated
                // it by reference.
                Singleton<UiCardData>.me.UpdateCard();
                Singleton<UserData>.me.UpdateCardPropertyAndFP(ref DataMgr.DataManager.getChallengeData().cardData);
                if (DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i] == 6 || DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i] == 7)
                {
                    // For percent stats the break value is divided by 100: an old value of 12 with
                    // a break value of 250 shows "14.5%".
                    propretySuccess[i, 2].text = (GetSuccessOldValue(DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i]) + DataMgr.DataManager.getChallengeData().breakData.BreakValues[i] / 100.0f)  + "%";
                }
                else
                {
                    propretySuccess[i, 2].text = (GetSuccessOldValue(DataMgr.DataManager.getChallengeData().breakData.BreakProperties[i]) + DataMgr.DataManager.getChallengeData().breakData.BreakValues[i]).ToString();
                }
            }

            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0009");
        }
        /// <summary>
        /// Maps a CardData.PropertyEnums index to the matching Final* value of the current card;
        /// any index it does not list gives 0.
        /// </summary>
        float GetSuccessOldValue(int index)
        {
            switch (index)
            {
                case (int)CardData.PropertyEnums.Atk:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalAttack;
                case (int)CardData.PropertyEnums.PhysicalDef:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalPhysicalDefense;
                case (int)CardData.PropertyEnums.MagicDef:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalMagicDefense;
                case (int)CardData.PropertyEnums.Hp:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalHp;
                case (int)CardData.PropertyEnums.Move:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalSpeed;
                case (int)CardData.PropertyEnums.CTR:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalCrit;
                case (int)CardData.PropertyEnums.Pen:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalCriteDefense;
                case (int)CardData.PropertyEnums.Rps:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalRate;
                case (int)CardData.PropertyEnums.Dodge:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalDodge;
                case (int)CardData.PropertyEnums.InitEnergy:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalInitEnergy;
                case (int)CardData.PropertyEnums.HpRecover:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalBloodRecover;
                case (int)CardData.PropertyEnums.EnergyRecover:
                    return DataMgr.DataManager.getChallengeData().cardData.data.FinalEnergyRecover;

                default:
                    return 0;
            }
        }
        /// <summary>
        /// Opens the gain panel for the breakthrough item (gain type 1), first recording the card
        /// panel, tab and this panel as the source.
        /// </summary>
        void OnChanelengePorpGetWay(GameObject go)
        {
            UIHeroGain Gain = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
            Gain.m_GainTypeNum = 1;
            Gain.m_GainItemId = DataMgr.DataManager.getChallengeData().breakData.BreakItem;
            DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.me.tab, PanelID.UIChalengePanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
        }
        /// <summary>
        /// After the base close, clears isXianshi and redraws the card data and the card panel so
        /// they show any foster or break changes.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            DataMgr.DataManager.getChallengeData().isXianshi = false;
            Singleton<UiCardData>.me.UpdateCard();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardModel.UpdateUi();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
        }



        /// <summary>
        /// Sends the breakthrough request for the current card Id. The button's collider is only
        /// enabled when IsMatchCondition holds.
        /// </summary>
        void OnChanlengeLayOut(GameObject go)
        {

            HttpMgr.me.SendMsg("card/herobreak", MsgBreak, false, UrlParam.GenParams("id", DataMgr.DataManager.getChallengeData().cardData.data.Id));

        }

        /// <summary>
        /// The reply's message list is not read; the overlay is filled from the client-side
        /// challenge and card data.
        /// </summary>
        void MsgBreak(List<MsgData> jsonList)
        {
            UpdeteSuccessPanel();
            upSuccessPanel.SetActive(true);
        }
        /// <summary>
        /// Sets isFromChanlenge, then raises the depth of the root and then of the success overlay,
        /// so the overlay is placed after the root, before the data is drawn.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            DataMgr.DataManager.getChallengeData().isFromChanlenge = true;
           
            mDepthCount++;
            GameUIManager.me.SetUIPanelDepth(Root);
            mDepthCount++;
            Common.GameUIManager.me.SetUIPanelDepth(upSuccessPanel);
            UpdateUi();

        }
        /// <summary>
        /// If the card has no Foster data, level is set to 0, so the breakthrough view is shown.
        /// </summary>
        void UpdateUi()
        {
            // Reads the player's own card record by Id, not the challenge copy, so the foster
            // state matches what the server last sent to the player.
            cardFoster = UserData.me.player.Cards[DataMgr.DataManager.getChallengeData().cardData.data.Id].Foster;
            if (cardFoster != null)
            {
                level = UserData.me.player.Cards[DataMgr.DataManager.getChallengeData().cardData.data.Id].Foster.Level;
            }
            else
            {
                level = 0;
            }
            UpdateChanlengeOrTrain();
            mModel.UpdateUi(DataMgr.DataManager.getChallengeData().cardData.data);
            mModel.gameObject.transform.localPosition = new Vector3(-273, -247, 0);
            cardName.text = DataMgr.DataManager.getChallengeData().cardData.data.CardName;
            // Shows one star per star level, capped at six. For a card with Star 3, stars 0 to 2
            // are on and 3 to 5 are off.
            for (int i = 0; i < 6; i++)
            {
                if (i < DataMgr.DataManager.getChallengeData().cardData.card.Star)
                {
                    stars[i].gameObject.SetActive(true);
                }
                else
                {
                    stars[i].gameObject.SetActive(false);
                }
            }

        }
        /// <summary>
        /// Shows exactly one of the two views: level 0 gives the breakthrough view, and any
        /// positive level gives training.
        /// </summary>
        public void UpdateChanlengeOrTrain()
        {
            if (level > 0)
            {
                chalengePanel.SetActive(false);
                trainPanel.SetActive(true);
                UpdateTrainScene();
            }
            else
            {
                chalengePanel.SetActive(true);
                trainPanel.SetActive(false);
                UpdateChanllengeScene();
            }
        }
        /// <summary>
        /// Draws the breakthrough costs, reward list and conditions. The coin text and the item
        /// count each use a different NGUI color tag depending on whether the player has enough.
        /// </summary>
        public void UpdateChanllengeScene()
        {
            itemData1 = Table<ItemData>.me.GetById(DataMgr.DataManager.getChallengeData().breakData.BreakItem);
            needPropChalleng = DataMgr.DataManager.getChallengeData().breakData.BreakItemCount;
            coinCount.text = DataMgr.DataManager.getChallengeData().breakData.BreakCoin.ToString();
            // The first coin text written above is always replaced by one of these two tagged
            // versions.
            if (UserData.me.player.Coin >= DataMgr.DataManager.getChallengeData().breakData.BreakCoin)
            {
                coinCount.text = "[F06400FF]" + DataMgr.DataManager.getChallengeData().breakData.BreakCoin.ToString() + "[-]";
            }
            else
            {
                coinCount.text = "[FF0000FF]" + DataMgr.DataManager.getChallengeData().breakData.BreakCoin.ToString() + "[-]";
            }
            propId = DataMgr.DataManager.getChallengeData().breakData.BreakItem;
            GetXChanllengeProp(propId);
            propKuang.spriteName = "itemquality/pinzhi_000" + itemData1.Quality;
            for (int i = 0; i < 4; i++)
            {
                // Rewards named by string ids Name114 or Name115 are stored in hundredths and
                // shown as percentages: a value of 250 shows "2.5%".
                if (DataMgr.DataManager.getChallengeData().propertyStr[i] == Singleton<StringManager>.me.GetById(StringIndex.Name115) || DataMgr.DataManager.getChallengeData().propertyStr[i] == Singleton<StringManager>.me.GetById(StringIndex.Name114))
                {

                    propertyTexts[i].text = "[414141]" + DataMgr.DataManager.getChallengeData().propertyStr[i] + " ： [-][8c2300]" + DataMgr.DataManager.getChallengeData().propertyValue[i] / 100f +"%[-]";
                }
                else
                {
                    propertyTexts[i].text = "[414141]" + DataMgr.DataManager.getChallengeData().propertyStr[i] + " ： [-][8c2300]" + DataMgr.DataManager.getChallengeData().propertyValue[i] + "[-]";
                }
            }
            for (int i = 0; i < 2; i++)
            {
                // Condition colors come from IsMatchStar and IsMatchQuality. The text gets the
                // extra Name1061 string while star is below 5 or quality is below 4.
                tiaojian[0].color = DataMgr.DataManager.getChallengeData().IsMatchStar() ? Color.green : Color.red;
                tiaojian[1].color = DataMgr.DataManager.getChallengeData().IsMatchQuality() ? Color.green : Color.red;
                if (DataMgr.DataManager.getChallengeData().cardData.card.Star >= 5)
                {
                    tiaojian[0].text = Singleton<StringManager>.me.GetById(StringIndex.Name1059) ;
                }
                else
                {
                    tiaojian[0].text = Singleton<StringManager>.me.GetById(StringIndex.Name1059) + Singleton<StringManager>.me.GetById(StringIndex.Name1061);
                }
                if (DataMgr.DataManager.getChallengeData().cardData.card.Quality >= 4)
                {
                    tiaojian[1].text = Singleton<StringManager>.me.GetById(StringIndex.Name1060);
                }
                else
                {
                    tiaojian[1].text = Singleton<StringManager>.me.GetById(StringIndex.Name1060) + Singleton<StringManager>.me.GetById(StringIndex.Name1061);
                }
            }
            // Turning off the collider stops clicks, so OnChanlengeLayOut cannot fire while the
            // conditions are not met.
            chalengeBtnBc.enabled = DataMgr.DataManager.getChallengeData().IsMatchCondition() ? true : false;
            // The count is written as "have/need": 3 held against 5 needed gives "3/5" in a red
            // tag, and 5 or more gives plain white text.
            if (GetChallengePropCount(propId) >= DataMgr.DataManager.getChallengeData().breakData.BreakItemCount)
            {
                propCount.text = GetChallengePropCount(propId) + "/" + needPropChalleng;
                propCount.color = Color.white;
            }
            else
            {
                propCount.text = "[FF0000FF]" + GetChallengePropCount(propId) + "/" + needPropChalleng + "[-]";
            }
        }
        /// <summary>
        /// Does nothing while the training view is hidden. UpdateChanlengeOrTrain turns the view on
        /// before calling this method, so the first draw still happens.
        /// </summary>
        void UpdateTrainScene()
        {
            if (trainPanel.activeSelf)
            {
                SetTrainType();
                GetProp();
                for (int i = 0; i < 4; i++)
                {
                    properTypes[i].text = DataMgr.DataManager.getChallengeData().trainProptertyStr[i];
                }
                UpdateValue();
                SetNeedNum(level);
                // When every bar is full, the level is read again from the player's foster data
                // and the bars are redrawn for the limits of that level.
                if (IsFullLevel())
                {
                    level = UserData.me.player.Cards[DataMgr.DataManager.getChallengeData().cardData.data.Id].Foster.Level;
                    UpdateValue();
                }
                if (IsFullLevel() && level < 5)
                {
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any temporary value is negative, and true only when all four
        /// are zero or positive.
        /// </summary>
        public bool IsNotHaveFu()
        {
            bool isHave = false ;
            for (int i = 0; i < 4; i++)
            {
                if (cardFoster.TempValue[i] < 0)
                {
                    isHave = false;
                    return isHave;
                }
                isHave = true;
            }
            return isHave ;
        }
        /// <summary>
        /// Selects the limits for the current level and redraws the bars. Levels outside 1 to 5,
        /// including 0, leave the bars as they are.
        /// </summary>
        void UpdateValue()
        {
            switch (level)
            {
                case 1:
                    SetProgress(DataMgr.DataManager.getChallengeData().breakData.Lv1Limit);
                    break;
                case 2:
                    SetProgress(DataMgr.DataManager.getChallengeData().breakData.Lv2Limit);
                    break;
                case 3:
                    SetProgress(DataMgr.DataManager.getChallengeData().breakData.Lv3Limit);
                    break;
                case 4:
                    SetProgress(DataMgr.DataManager.getChallengeData().breakData.Lv4Limit);
                    break;
                case 5:
                    SetProgress(DataMgr.DataManager.getChallengeData().breakData.Lv5Limit);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// True only when all four sliders are exactly 1, meaning each stat's value has reached its
        /// limit.
        /// </summary>
        bool IsFullLevel()
        {
          
            for (int i=0;i<4;i++)
            {
                if (proptertySliders[i].value == 1)
                {
                    isFull = true;
                }
                else
                {
                    isFull = false;
                    return isFull;
                }
            }
            return isFull;
        }
        /// <summary>
        /// Costs come from the require data for the given level, multiplied by time: a
        /// BasicItemCount of 3 with time 5 shows "15".
        /// </summary>
        void SetNeedNum(int level)
        {
            nomalNeedNum[0].text = (DataMgr.DataManager.getChallengeData().GetRequireData(level).BasicItemCount * time).ToString();
            nomalNeedNum[1].text = (DataMgr.DataManager.getChallengeData().GetRequireData(level).BasicCoin * time).ToString();
            highNeedNum[0].text = (DataMgr.DataManager.getChallengeData().GetRequireData(level).AdvanceItemCount * time).ToString();
            highNeedNum[1].text = (DataMgr.DataManager.getChallengeData().GetRequireData(level).AdvanceDiamond * time).ToString();
        }
        /// <summary>
        /// Each bar shows "value/limit" and fills to the same ratio; for example, a value of 30
        /// against a limit of 60 shows "30/60" at 0.5. The float cast avoids integer division,
        /// which would give 0 for any value below the limit.
        /// </summary>
        void SetProgress(int[] limit)
        {
            for (int i = 0; i < 4; i++)
            {
               
                valuePropertyProgress[i].text = cardFoster.Value[i] + "/" + limit[i];
                proptertySliders[i].value = cardFoster.Value[i] / (float)limit[i];
            }
        }
        /// <summary>
        /// Reads the toggles every frame through update(). The middle toggle wins if both are on.
        /// </summary>
        int SetTrainType()
        {
            if (midleTrainToggle.value)
            {
                type = 0;
            }
            else if (highTrainToggle.value)
            {
                type = 1;
            }
            return type;
        }
        /// <summary>
        /// Uses the basic item of the current level's require data for the stat-pill icon, both
        /// option icons and the owned count from the bag.
        /// </summary>
        void GetProp()
        {
            ItemID = DataMgr.DataManager.getChallengeData().GetRequireData(level).BasicItem;
            ItemData item = Table<ItemData>.me.GetById(ItemID);
            propTexture.spriteName = item.Icon;
            for (int i = 0; i < 2; i++)
            {
                propIcon[i].spriteName = item.Icon;
            }
            propText.text = UiBagData.me.GetDrugCountById(ItemID).ToString();
        }
        /// <summary>
        /// Draws from itemData1 and ignores id, so itemData1 must be loaded first, as
        /// UpdateChanllengeScene does.
        /// </summary>
        void GetXChanllengeProp(int id)
        {
            propIconNeed.spriteName = itemData1.Icon;
            propName.text = itemData1.Name;
        }

        int GetChallengePropCount(int id)
        {
            return UiBagData.me.GetDrugCountById(id);
        }

        /// <summary>
        /// Clears the shown deltas and hides exchange before sending. No request is sent when every
        /// bar is full at level 5.
        /// </summary>
        void OnTrainHandle(GameObject go)
        {
            ResetValue();
            exchangeBtn.SetActive(false);
            if (IsFullLevel() && level == 5)
            {
            }
            else
            {
                HttpMgr.me.SendMsg("card/foster", MsgBack, false, UrlParam.GenParams("id", DataMgr.DataManager.getChallengeData().cardData.data.Id), UrlParam.GenParams("type", type), UrlParam.GenParams("times", time));
            }

        }
        /// <summary>
        /// Only messages with id 229 are handled. Their four values become the card's pending
        /// temporary foster values.
        /// </summary>
        void MsgBack(List<MsgData> jsonList)
        {
            for (int i = 0; i < jsonList.Count; i++)
            {
                if (jsonList[i].MsgId == 229)
                {
                    FostValues tempValues = MsgJson.JsonDeserializeObject<FostValues>(jsonList[i].Data);
                    for (int j = 0; j < 4; j++)
                    {
                        cardFoster.TempValue[j] = tempValues.Values[j];
                    }
                    // IsAllTrue reads the up arrows before UpdatePropTempValues redraws them, so
                    // it sees the arrow state from before this reply.
                    if (IsAllTrue()||IsNotHaveFu())
                    {
                        trainBtn.SetActive(false);
                    }
                    else
                    {
                        trainBtn.SetActive(true);
                    }
                    UpdatePropTempValues();
                    UpdateTrainScene();
                }
            }
        }

        #region 加减效果
        /// <summary>
        /// Writes each pending value with a sign and color: green with a leading "+" when positive,
        /// red when negative, white when zero. Then it sets the matching arrow.
        /// </summary>
        public void UpdatePropTempValues()
        {
            for (int i = 0; i < 4; i++)
            {
                properValues[i].text = cardFoster.TempValue[i].ToString();
                if (cardFoster.TempValue[i] > 0)
                {
                    properValues[i].text = "+" + cardFoster.TempValue[i].ToString();
                    properValues[i].color = Color.green;
                }
                else if (cardFoster.TempValue[i] < 0)
                {
                    properValues[i].text = cardFoster.TempValue[i].ToString();
                    properValues[i].color = Color.red;
                }
                else
                {
                    properValues[i].text = cardFoster.TempValue[i].ToString();
                    properValues[i].color = Color.white;
                }
                UpdateUpAndDownIcon(i);
            }
        }
        /// <summary>
        /// Shows "0" in white on every row and hides both arrows.
        /// </summary>
        public void ResetValue()
        {
            for (int i = 0; i < 4; i++)
            {
                properValues[i].text = 0 + string.Empty;
                properValues[i].color = Color.white;
                properUps[i].gameObject.SetActive(false);
                properDowns[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides any up or down arrow that is currently showing.
        /// </summary>
        public void SetDowns()
        {
            for (int i = 0; i < 4; i++)
            {
                if (properUps[i].gameObject.activeSelf == true)
                {
                    properUps[i].gameObject.SetActive(false);
                }
                if (properDowns[i].gameObject.activeSelf==true)
                {
                    properDowns[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// True as soon as one pending value is positive. If none are positive, the loop leaves
        /// false.
        /// </summary>
        public bool IsCanExchange()
        {
            for (int i = 0; i < 4; i++)
            {
                if (cardFoster.TempValue[i] > 0)
                {
                    isCan = true;
                    return isCan;
                }
                else
                {
                    isCan = false;
                }
            }
            return isCan;
        }

        /// <summary>
        /// Hides both arrows first, so exactly one or neither shows: up for a positive value, down
        /// for a negative one.
        /// </summary>
        void UpdateUpAndDownIcon(int i)
        {
            properUps[i].gameObject.SetActive(false);
            properDowns[i].gameObject.SetActive(false);
            if (cardFoster.TempValue[i] > 0)
            {
                properUps[i].gameObject.SetActive(true);
                properUps[i].GetComponent<UISprite>().color = Color.green;
            }
            else if (cardFoster.TempValue[i] < 0)
            {
                properDowns[i].gameObject.SetActive(true);
                properDowns[i].GetComponent<UISprite>().color = Color.red;
            }
            else
            {
                properUps[i].gameObject.SetActive(false);
                properDowns[i].gameObject.SetActive(false);
            }

        }
        /// <summary>
        /// After one second, hides all four effects, reads the level again from the player's foster
        /// data and redraws the level text and bars. It runs on Game.Ins, so it is not tied to this
        /// panel's visibility.
        /// </summary>
        IEnumerator closeEffect()
        {
            yield return new WaitForSeconds(1);
            for (int i = 0; i < 4; i++)
            {
                effects[i].SetActive(false);
            }
            level = UserData.me.player.Cards[DataMgr.DataManager.getChallengeData().cardData.data.Id].Foster.Level;
            trainLevelText.text = level + "/5";
            UpdateValue();
        }

        /// <summary>
        /// After half a second, disables the challenge button's collider.
        /// </summary>
        IEnumerator closeCollider()
        {
            yield return new WaitForSeconds(0.5f);
            chalengeBtnBc.enabled = false;
        }
        #endregion
        /// <summary>
        /// Sends the apply request, then plays an effect on every row whose pending value is
        /// nonzero, without waiting for the reply. Each of those rows starts its own closeEffect,
        /// so up to four run at once.
        /// </summary>
        void OnExchangeHandle(GameObject go)
        {

           ResetValue();
          exchangeBtn.SetActive(false);
          HttpMgr.me.SendMsg("card/fosterapply", MsgBack1, false, UrlParam.GenParams("id", DataMgr.DataManager.getChallengeData().cardData.data.Id));
            exchangeBtn.SetActive(false);
            trainBtn.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                properUps[i].gameObject.SetActive(false);
                properDowns[i].gameObject.SetActive(false);
                if (cardFoster.TempValue[i] != 0)
                {
                    effects[i].SetActive(true);
                    Game.Ins.StartCoroutine(closeEffect());
                }
            }
        }
        /// <summary>
        /// On the apply reply, takes the foster record again from the player data, redraws the bars
        /// and the card panel, and sets isXianshi.
        /// </summary>
        void MsgBack1(List<MsgData> jsonList)
        {
            Common.GameUIManager.me.SetUIPanelDepth(Root);
            cardFoster = UserData.me.player.Cards[DataMgr.DataManager.getChallengeData().cardData.data.Id].Foster;
            Debuger.Log("has enter this method ,method name is MsgBack222");
            UpdateValue();
            Debuger.Log("has enter this method ,method name is MsgBack1111");
            Client.Data.UiCardData.me.UpdateCard();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
            DataMgr.DataManager.getChallengeData().isXianshi = true;

        }

        void OnTimesHandle(GameObject go)
        {
            trainTimes.SetActive(true);
        }

        void OnHideTimePanle(GameObject go)
        {
            trainTimes.SetActive(false);
        }



        /// <summary>
        /// Picks 1, 5 or 10 times. The 5 needs VIP 2 or more and the 10 needs VIP 6 or more;
        /// without it a tip is shown and time stays the same. Costs are redrawn in every case.
        /// </summary>
        void OnTimeSelectHandle(GameObject go)
        {
            if (go.name == "PeiYang1")
            {
                time = 1;
            }
            else if (go.name == "PeiYang2")
            {
                if (UserData.me.player.Vip >= 2)
                {
                    time = 5;
                }
                else
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name1032), ErrorID.Def);
                }
            }
            else if (go.name == "PeiYang3")
            {
                if (UserData.me.player.Vip >= 6)
                {
                    time = 10;
                }
                else
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name1033), ErrorID.Def);
                }
            }
            SetNeedNum(level);
            trainTimes.SetActive(false);

        }

        /// <summary>
        /// True only when all four up arrows are active, which happens when all four pending values
        /// were positive at the last redraw.
        /// </summary>
        public bool IsAllTrue()
        {
            if (properUps[0].gameObject.activeSelf == true && properUps[1].gameObject.activeSelf == true && properUps[2].gameObject.activeSelf == true && properUps[3].gameObject.activeSelf == true)
            {
                isAllTrue = true;
            }
            else
            {
                isAllTrue = false;
            }
            return isAllTrue;
        }

        /// <summary>
        /// True only at level 5 with all four bars exactly full.
        /// </summary>
        public bool IsTop()
        {
            if (proptertySliders[0].value == 1 && proptertySliders[1].value == 1 && proptertySliders[2].value == 1 && proptertySliders[3].value == 1&& level==5)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Opens the gain panel for the current level's basic training item, which GetProp set in
        /// ItemID.
        /// </summary>
        void OnGetWay(GameObject go)
        {
            UIHeroGain Gain = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
            Gain.m_GainTypeNum = 1;
            Gain.m_GainItemId = ItemID;
            DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.me.tab, PanelID.UIChalengePanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
        }

        /// <summary>
        /// Runs every frame. It refreshes the toggle type, the grey or normal challenge button
        /// atlas, the train button sprite and the times text; while training is shown, it also
        /// redraws the level, bars and pending values.
        /// </summary>
        public override void update()
        {
            base.update();
            SetTrainType();
            chalengeBtnSpt.atlas = DataMgr.DataManager.getChallengeData().IsMatchCondition() ? Game.Ins.atlasBasic : Game.Ins.atlasBasicGrey;
            trainBtnSpt.spriteName = IsTop()&&level==5 ? "ButtonHui" : "Button14";
            trainTimesText.text =string.Format( Singleton<StringManager>.me.GetById(StringIndex.Name1034),time);
            if (trainPanel.activeSelf)
            {
                trainLevelText.text = level + "/5";
                UpdateValue();
                for (int i = 0; i < 4; i++)
                {
                    properValues[i].text = cardFoster.TempValue[i].ToString();
                    UpdatePropTempValues();
                    exchangeBtn.SetActive(true);
                }
                // Exchange is offered only when at least one pending value is positive. When all
                // are zero or none is positive, it is hidden and training is offered again.
                if (IsAllActive() || IsCanExchange() == false)
                {
                    exchangeBtn.SetActive(false);
                    trainBtn.SetActive(true);
                }
                else
                {
                    exchangeBtn.SetActive(true);
                }
            }
        }

        /// <summary>
        /// True only when all four pending values are exactly zero, meaning there is nothing to
        /// apply.
        /// </summary>
        bool IsAllActive()
        {
            bool isAllActive = false;
            if (cardFoster.TempValue[0] == 0 && cardFoster.TempValue[1] == 0 && cardFoster.TempValue[2] == 0 && cardFoster.TempValue[3] == 0)
            {
                isAllActive = true;
            }
            else
            {
                isAllActive = false;
            }
            return isAllActive;
        }
        /// <summary>
        /// Clears the shown deltas only when no exchange is pending, restores the train button and
        /// its sprite, clears isFromChanlenge and turns back on the card model that
        /// SuccessCloseHandle hid.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
      
                if (exchangeBtn.activeSelf == false)
                {
                    ResetValue();
                }

           
            trainBtn.SetActive(true);
            trainBtnSpt.spriteName = "Button14";
            DataMgr.DataManager.getChallengeData().isFromChanlenge = false;
            uicard.uiCardModel.gameObject.SetActive(true);
        }
    }





}
