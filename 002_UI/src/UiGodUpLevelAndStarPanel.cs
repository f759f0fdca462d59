/*
 * Shows the selected god's name, fighting power and stars, plus one of two progress views chosen
 * by the god data's showTag: level-up exp, or star breakthrough exp that grows with server time.
 * In breakthrough mode, UpdateExpStar is subscribed to the game's CD tick and the repeat is
 * started. UpdateTuPo then recalculates the bar, switches the main button between opening the
 * breakthrough popup and requesting a star-up, and cancels the tick once exp is full. Level-up and
 * star-up requests go through the god data with UpdateUi as the callback, and Hide stops the tick.
 */
using DataMgr;
using Client;
using Client.Data;
using System;
using UnityEngine;
using UI;


public class UiGodUpLevelAndStarPanel : UiCommon {
    public UISprite[] Stars = new UISprite[6];
    public UILabel mGodName;
    public UILabel mGodLevel;
    public UILabel mGodFp;
    public UILabel mGodProgram;
    public GameObject jiaHao;//加号
    public GameObject UpLevelBtn;
    public GameObject mTuPoBtn;
    public GameObject effectUpStarBtn;
    public GameObject effectUpLevelBtn;
    public UISlider mGodSlider;
    public UILabel mLabel;
    public GameObject btn;
    public GameObject obj;
    public UILabel tiShiLab;
    /// <summary>
    /// Invoked at the end of each UpdateTuPo when set.
    /// </summary>
    public Action UpdateExp;
    public GameObject redPoint;
    public UILabel timeTishi;
    public UILabel wenzi;
    public GameObject EffectUpLevel;

    /// <summary>
    /// Exp needed for the card's current level, refreshed in updateUplevel.
    /// </summary>
    private int _totalExp;
    /// <summary>
    /// Star count cached by UpdateTuPo for OnTuPoClick to check.
    /// </summary>
    private int star;

    public override void Init()
    {
        base.Init();
        UIEventListener.Get(PanelTools.Find(gameObject, "ShengJi/JiaButton")).onClick=OpenUpLevelPanel;
        UIEventListener.Get(PanelTools.Find(gameObject, "ShengJi/Button")).onClick=OnUpLevelClick;
    }


    private void OpenUpLevelPanel(GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GodLevelUpPanel, null, true);
    }

    private void OnUpLevelClick(GameObject go)
    {
        // A god's level may not pass the player's team level; at or above it, a tip is shown and
        // no request is sent.
        if (DataManager.getGodData().mCardData.card.Level >= UserData.me.player.TeamLevel)
        {
            GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name909), 2);
            return;
        }
        DataManager.getGodData().SendUplevel(UpdateUi);
    }

    public override void UpdateUi()
    {

        if (UserData.me.player.TeamLevel < Table<LevelData>.me.datas.Length)
        {//玩家等级小于最大值
            int nextLevel = 0;
            int CurLevel = Table<LevelData>.me.GetById(UserData.me.player.TeamLevel).AnimalLvl_Max;//判断神灵之前等级
            for (int i = UserData.me.player.TeamLevel + 1; i < Table<LevelData>.me.datas.Length; i++)
            {//循环所有等级 如果小于上一个等级 那就进过这一级开起来
                int a = Table<LevelData>.me.GetById(i).AnimalLvl_Max;
                if (a != CurLevel)
                {
                    nextLevel = i;
                    break;
                }
            }
        }
        Card ct = DataManager.getGodData().mCardData;
        mGodName.text = ct.data.CardName;
        mGodFp.text = StringManager.me.GetById(StringIndex.Name152) + ct.card.Fp;
        // Lights the first Star sprites and dims the rest: with 3 stars, indices 0 to 2 are lit
        // and 3 to 5 dimmed.
        for (int i = 0; i < Stars.Length; i++)
        {
            if (i < ct.card.Star)
            {
                Stars[i].spriteName = "FuBen/Xing03";
            }
            else
            {
                Stars[i].spriteName = "FuBen/Xing01";
            }
        }
        UpdateBtnState();
    }


    public void PlayEffect()
    {
        // Turning the effect off first makes the next SetActive(true) a real activation even if it
        // was already on.
        EffectUpLevel.SetActive(false);
        EffectUpLevel.SetActive(true);
    }


    void updateUplevel()
    {

        _totalExp = Table<LevelAnimalData>.me.GetById(DataManager.getGodData().mCardData.card.Level).Exp;
        // timeTatal is shared with the breakthrough views; here it is the missing level exp
        // divided by 10.
        float value = (float)DataManager.getGodData().mCardData.card.Exp / _totalExp;
        mGodSlider.value = value;
        DataManager.getGodData().timeTatal = (_totalExp - DataManager.getGodData().mCardData.card.Exp) / 10;
        mGodProgram.text = DataManager.getGodData().mCardData.card.Exp + "/" + _totalExp;
        // The level-up button effect follows the red point's current visibility.
        effectUpLevelBtn.SetActive(redPoint.activeSelf);
    }



    void OnTuPoClick(GameObject go)
    {
        // Above 5 stars, the breakthrough popup is not opened and the bar is shown full instead.
        if (star > 5)
        {
            GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name981), 2);
            mGodSlider.value = 1;
        }
        else
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GodTuPoPanel, null, true);
        }
    }

    public void UpdateTuPo()
    {
        effectUpStarBtn.SetActive(false);
        Card carddata = DataManager.getGodData().mCardData;
        mGodLevel.gameObject.SetActive(false);
        star = carddata.card.Star;
        // Breakthrough rows are keyed by card id times 10 plus star: card 100002 at 3 stars reads
        // row 1000023.
        AnimationUpStarData tupo = Table<AnimationUpStarData>.me.GetById(carddata.card.Id * 10 + star);
        tiShiLab.text = StringManager.me.GetById(StringIndex.Name916);
        // Reset on every call so the button goes back to opening the popup after a star-up; the
        // full-exp branches below replace it.
        UIEventListener.Get(btn).onClick=OnTuPoClick;
        if (carddata.card.ExpStar >= tupo.NeedExp)
        {
            mGodSlider.value = 1;
            mGodProgram.text = carddata.card.ExpStar + "/" + tupo.NeedExp;
            // Once exp is full, the tick is no longer needed, so UpdateExpStar is removed and the
            // repeat cancelled.
            Game.Ins.UpdateCDTimeDo -= UpdateExpStar;
            Game.Ins.CancleInvokeDo();
            mLabel.text = StringManager.me.GetById(StringIndex.Name905);
            UIEventListener.Get(btn).onClick = OnShengXingClick;
            effectUpStarBtn.SetActive(true);
            if (carddata.card.Star < 6)
            {
                tiShiLab.text = StringManager.me.GetById(StringIndex.Name914);
            }
            else
            {
                tiShiLab.text = StringManager.me.GetById(StringIndex.Name915);
                timeTishi.gameObject.SetActive(false);
            }
            timeTishi.gameObject.SetActive(false);

        }
        else
        {
            mLabel.text = StringManager.me.GetById(StringIndex.Name906);
            long overTime = ServerTime.me.serverTime - carddata.card.UpStarTime;
            int time = (int)(overTime / 60);
            // Same time-based exp as the breakthrough popup: 10 exp per whole 60 of server time
            // since UpStarTime.
            int exp = carddata.card.ExpStar + time * 10;
            float v = (float)exp / (float)tupo.NeedExp;
            mGodSlider.value = v;
            if (exp >= tupo.NeedExp)
            {
                Game.Ins.UpdateCDTimeDo -= UpdateExpStar;
                Game.Ins.CancleInvokeDo();
                exp = tupo.NeedExp;
                mLabel.text = StringManager.me.GetById(StringIndex.Name905);
                UIEventListener.Get(btn).onClick = OnShengXingClick;
                effectUpStarBtn.SetActive(true);
                if (carddata.card.Star < 6)
                {
                    tiShiLab.text = StringManager.me.GetById(StringIndex.Name914);
                }
                else
                {
                    tiShiLab.text = StringManager.me.GetById(StringIndex.Name915);
                    timeTishi.gameObject.SetActive(false);
                }
            }
            else if (carddata.card.Star >= 6)
            {
                tiShiLab.text = StringManager.me.GetById(StringIndex.Name915);
                timeTishi.gameObject.SetActive(false);
                obj.SetActive(false);
            }
            timeTishi.gameObject.SetActive(true);
            DataManager.getGodData().timeTatal = (tupo.NeedExp - exp) / 10;
            mGodProgram.text = exp + "/" + tupo.NeedExp;
            timeTishi.text = DataManager.getGodData().GetUpNeedTime();
        }
        // At 6 stars or more, this overrides whatever the branches above showed: a full bar, no
        // effect or timer, and the max text.
        if (carddata.card.Star >= 6)
        {
            effectUpStarBtn.SetActive(false);
            mGodSlider.value = 1;
            timeTishi.gameObject.SetActive(false);
            mGodProgram.text = StringManager.me.GetById(StringIndex.Name915);
        }
        if (UpdateExp != null)
        {
            UpdateExp();
        }
    }

    /// <summary>
    /// Above 5 stars, a tip is shown instead of a request; otherwise the star-up is sent and
    /// UpdateUi redraws on reply.
    /// </summary>
    void OnShengXingClick(GameObject go)
    {
        if (DataManager.getGodData().mCardData.card.Star > 5)
        {
            GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name908), 2);
        }
        else
        {
            DataManager.getGodData().SendUpStar(UpdateUi);
        }
    }

    void UpdateExpStar()
    {
        long overTime = ServerTime.me.serverTime - DataManager.getGodData().mCardData.card.UpStarTime;
        // Refreshes only on ticks where the elapsed time is an exact multiple of 60, so 120
        // refreshes and 121 does not, matching the points where exp grows.
        int time = (int)(overTime % 60);
        if (time == 0)
        {
            UpdateTuPo();
        }

    }

    public void UpdateBtnState()
    {
        if (DataManager.getGodData().showTag == GodTag.UpLevel)
        {
            obj.SetActive(false);
            mTuPoBtn.SetActive(false);
            jiaHao.SetActive(true);
            UpLevelBtn.SetActive(true);
            mGodLevel.gameObject.SetActive(true);
            wenzi.gameObject.SetActive(true);
            timeTishi.gameObject.SetActive(false);
            updateUplevel();
        }
        else
        {
            obj.SetActive(true);
            // Removing before adding keeps a single subscription however often this runs.
            Game.Ins.UpdateCDTimeDo -= UpdateExpStar;
            Game.Ins.UpdateCDTimeDo += UpdateExpStar;
            Game.Ins.InvokeRepet();
            mTuPoBtn.SetActive(true);
            jiaHao.SetActive(false);
            UpLevelBtn.SetActive(false);
            mGodLevel.gameObject.SetActive(false);
            wenzi.gameObject.SetActive(false);
            timeTishi.gameObject.SetActive(true);
            UpdateTuPo();
        }
        mGodLevel.text = DataManager.getGodData().mCardData.card.Level.ToString();
    }

    public void ResTimeCD()
    {
        Game.Ins.UpdateCDTimeDo -= UpdateExpStar;
        Game.Ins.CancleInvokeDo();
    }

    public override void Hide()
    {
        base.Hide();
        // Stops the breakthrough tick so UpdateExpStar no longer runs while the panel is hidden.
        ResTimeCD();
    }
}
