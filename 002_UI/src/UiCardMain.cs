/*
 * Drives the card main panel: its buttons send level, star and step upgrade requests for the
 * selected card through HttpMgr, and each callback refreshes UiCardData and redraws the card
 * panel. Level-ups can also spend an item through item/use. Update picks a batch size from how
 * long a press has lasted, and guideLevelup uses a fixed count of 2. UpdateUi stores
 * UiCardData.me.card in the card field, which UpdateName and the challenge button handler read
 * later, so UpdateUi must run before them. The isSendMsg flag and the fAddTime timer together
 * limit how often the level button can send.
 */
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
#pragma warning disable 612,618
#pragma warning disable 0114
public class UiCardMain : UiCommon
{
    public UILabel lbStarExps;
    public UIButton btnUpgradLevel;
    public UIButton btnUpgradLevelPanel;
    public UIButton btnUpgradStar;
    public UIButton btnUpgradUp;
    public UIButton btnChalange;
    public GameObject upStarEffect;
    public UiCardModel uiCardModel;
    public UISlider sliderStar;
    public UiEquipsBg uiEquipGroup;
    public UILabel lbDengJi;
    public UILabel mNickName;
    public UILabel btnChalengeName;
    private float mCurrentTime;
    private float mPreTime;
    private bool mPress = false;
    /// <summary>
    /// Seconds counted since isSendMsg was last cleared; Update resets both once this passes 0.5.
    /// </summary>
    private float fAddTime;

    private bool isSendMsg;
    /// <summary>
    /// Set from UiCardData.me.card in UpdateUi; it is null until then, which is why UpdateName
    /// checks it.
    /// </summary>
    Client.Data.Card card;
    public void Start()
    {
        UIEventListener.Get(btnUpgradLevel.gameObject).onClick = OnButtonUpgradeLevelClick;
        UIEventListener.Get(btnUpgradStar.gameObject).onClick = OnButtonUpgradeStarClick;
        UIEventListener.Get(btnUpgradUp.gameObject).onClick = OnButtonUpgradeUpClick;
        UIEventListener.Get(btnChalange.gameObject).onClick = OnButtonClickChalangeHandle;
        UIEventListener.Get(btnUpgradLevelPanel.gameObject).onClick = OnOpenLevelUpHandle;
    }

    void OnOpenLevelUpHandle(GameObject go) {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CardLevelUpPanel, null, true);
    }

    public void OnButtonUpgradeUpClick(GameObject go)
    {
        // UpqualityCallback handles the reply without reading any of the returned messages.
        HttpMgr.me.SendMsg("card/upstep", UpqualityCallback, false, UrlParam.GenParams("id", UiCardData.me.card.card.Id));
    }

    void UpqualityCallback(List<Net.MsgData> allData)
    {
        UiCardData.me.UpdateCard();
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QualitySuccessPanel, null, true);
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
    }

    public void OnButtonUpgradeLevelClick(GameObject go)
    {
        // Clicks are dropped while the flag is set. Update clears the flag on its timer, not when
        // the reply arrives, so another request can go out about 0.5 s later even if the first has
        // not returned.
        if (isSendMsg)
        {
            return;
        }
        isSendMsg = true;
        HttpMgr.me.SendMsg("card/uplevel", UpgradCallBack, false, UrlParam.GenParams("id", UiCardData.me.card.card.Id));
    }

    void UpGradeLevel(int count)
    {
        // A drug id above zero means an item is chosen and the request is sent. Otherwise a tip
        // string is shown and nothing is sent.
        if (UiCardData.me.mainPanel.GetDrugId() > 0)
        {
            HttpMgr.me.SendMsg("item/use", UpgradCallBack, false, UrlParam.GenParams("id", UiCardData.me.mainPanel.GetDrugId())
                                       , UrlParam.GenParams("cardid", UiCardData.me.card.card.Id)
                                       , UrlParam.GenParams("count", count));
        }
        else
        {
            PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name806), ErrorID.Def);
        }
    }

    void OnUpgradeLevelHandle(GameObject go, bool isPress)
    {
        mPress = isPress;
        if (isPress)
        {
            mPreTime = Time.time;
            // Both timestamps start at press time. mPreTime paces one batch per second, and
            // mCurrentTime measures how long the press has lasted.
            mCurrentTime = Time.time;
            Debuger.Log("press");
        }

        else
        {
            mCurrentTime = 0;
        }
    }
    void Update() {
        fAddTime += Time.deltaTime;
        if (fAddTime>0.5f)
        {
            isSendMsg = false;
            fAddTime = 0;
        }
        // Runs at most once per second while pressed, because mPreTime is moved to now each time
        // this branch is entered.
        if (mPress && Time.time - mPreTime >= 1.0f)
        {
            Debuger.Log("press time = " + (Time.time - mPreTime));
            mPreTime = Time.time;
            // Thresholds are tested from largest to smallest, so the first match wins. Held for 1
            // s it sends 3, at 2 s it sends 5, from 3 to 8 s it sends 10, and from 9 s on it sends
            // 20 each second.
            if (Time.time - mCurrentTime >= 9)
            {
                UpGradeLevel(20);
            }
            else if (Time.time - mCurrentTime >= 3)
            {
                UpGradeLevel(10);
            }
            else if (Time.time - mCurrentTime >= 2)
            {
                UpGradeLevel(5);
            }
            else if (Time.time - mCurrentTime >= 1)
            {
                UpGradeLevel(3);
            }
        }
    }

    void UpdateName()
    {
        if (card != null)
        {
            UiCardData.me.UpdateCard();
            // The challenge button is shown only when the card's Foster value is nonzero. Its
            // sprite then depends on whether the player's copy of the card has a foster level
            // above zero.
            btnChalange.gameObject.SetActive(card.data.Foster == 0 ? false : true);
            if (btnChalange.gameObject.activeSelf && UserData.me.player.Cards[card.data.Id].Foster != null)
            {
                btnChalange.GetComponent<UIButton>().normalSprite = UserData.me.player.Cards[card.data.Id].Foster.Level > 0 ? "PeiYang" : "TuPo";
            }
        }
    }

    public void UpgradCallBack(List<MsgData> listData)
    {
        // Scans every returned message for the level-and-exp message. A positive LevelChange
        // replays the level-up effect and plays a sound.
        for (int i = 0; i < listData.Count; ++i)
        {
            int msgId = listData[i].MsgId;
            if (msgId == Convert.ToInt32(MsgId.ACK_LEVEL_AND_EXP))
            {
                Net.Data.CardLevelAndExp levelAndExp = MsgJson.JsonDeserializeObject<Net.Data.CardLevelAndExp>(listData[i].Data);
                if (levelAndExp.LevelChange > 0)
                {
                    UiCard uiCard = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                    // Switching the effect off first makes the following SetActive(true) start it
                    // again even if it is still active.
                    uiCard.uplevelGo.SetActive(false);
                    uiCard.uplevelGo.SetActive(true);
                    AudioManager.me.Play("Audios/ui/U_0006",
                                        AudioManager.ChannelName.Sound, false, false);
                }
            }
        }
        // The refresh runs after the scan whatever messages came back.
        UiCardData.me.Refresh(UiCardData.me.index);
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
    }

    public void UpStargradCallBack(List<MsgData> allData)
    {
        // The success panel gets the card object before Refresh runs, and UpdateNext is called
        // only after the refresh and the card panel redraw.
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.StarSuccessPanel, null, true);
        PanelManage.me.GetPanel<UiUpstarSuccess>(PanelID.StarSuccessPanel).UpdateUI(UiCardData.me.card);
        UiCardData.me.Refresh(UiCardData.me.index);
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
        PanelManage.me.GetPanel<UiUpstarSuccess>(PanelID.StarSuccessPanel).UpdateNext();

            AudioManager.me.Play("Audios/ui/U_0009",
                                AudioManager.ChannelName.Sound, false, false);

    }

    public void OnButtonUpgradeStarClick(GameObject go)
    {
        // Star-up requests are sent only while UiCardData allows clicks.
        if (!UiCardData.me.isCanClick)
        {
            return;
        }

        HttpMgr.me.SendMsg("card/upstar",
                           UpStargradCallBack, false, UrlParam.GenParams("id", UiCardData.me.card.card.Id));
    }

    private void OnButtonClickChalangeHandle(GameObject go)
    {
        // Passes the cached card to the challenge data and marks the entry as coming from here.
        // UiCardModel.UpdateUi reads isFromChanlenge to choose the foster model.
        DataManager.getChallengeData().SetCardData(card);
        DataManager.getChallengeData().isFromChanlenge = true;
        UiChallengePanel chanllengePanel = PanelManage.me.GetPanel<UiChallengePanel>(PanelID.UIChalengePanel);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIChalengePanel, null, true);
        uiCardModel.gameObject.SetActive(false);
        DataManager.getChallengeData().isXianshi = true;

        // Picks which challenge sub-panel is visible from the player's foster level. Without a
        // foster record, both sub-panels keep their current state.
        if (UserData.me.player.Cards[card.data.Id].Foster != null)
        {
            if (UserData.me.player.Cards[card.data.Id].Foster.Level > 0)
            {
                chanllengePanel.trainPanel.SetActive(true);
                chanllengePanel.chalengePanel.SetActive(false);
            }
            else
            {
                chanllengePanel.trainPanel.SetActive(false);
                chanllengePanel.chalengePanel.SetActive(true);
            }
        }
    }

    public override void UpdateUi()
    {
        upStarEffect.SetActive(false);
        card = UiCardData.me.card;
        lbDengJi.text = "Lv." + card.card.Level.ToString();
        // A CardName2 of "0" means no nickname and is shown as empty text.
        mNickName.text = card.data.CardName2 == "0" ? string.Empty : card.data.CardName2;
        UpdateName();
        UiCardData.MainPanel mainData = UiCardData.me.mainPanel;
        // A starMaxExp of -1 means there is no further star exp to show, so the slider is filled
        // and a fixed string replaces the numbers.
        if (mainData.starMaxExp == -1)
        {
            sliderStar.value = 1;
            lbStarExps.text = StringManager.me.GetById(StringIndex.Name181);
        }
        else
        {
            // For example, starExp 30 and starMaxExp 60 give a slider value of 0.5 and the text
            // "30/60". The effect shows only when the bar is full and Star is below 5.
            sliderStar.value = (float)(mainData.starExp) / (float)(mainData.starMaxExp);
            lbStarExps.text = mainData.starExp.ToString() + "/" + mainData.starMaxExp.ToString();
            upStarEffect.SetActive(sliderStar.value >= 1 && card.card.Star < 5 ? true : false);
        }
        uiEquipGroup.UpdateUi();
    }

    public void guideLevelup()
    {
        UpGradeLevel(2);
    }
}
