/*
 * Drives one card cell in a selection grid. InitData stores the card and the owner's callback and
 * hooks the cell's click, which forwards the cell, its id, its dead state and its in-battle state.
 * SetShow fills the card visuals. SetShowForCrusade and SetShowForQianCengTa fill the HP and MP
 * sliders and mark the card dead at zero HP. ResetForDrag hides those visuals again.
 * SetCLickBattle, SetIsDeBoat and SetIsDeIsland set the check mark and flags that the owning
 * panels read, such as IsHuSong for the escort cooldown.
 */
using UnityEngine;
//选卡的item 
using Net.Data;
using DataMgr;
using Client.Data;

public class UIGrid1Item : MonoBehaviour
{
    [HideInInspector]
    public delegate void ClickDelegate(GameObject go, int id, bool isDead, bool isBattle);
    [HideInInspector]
    public ClickDelegate OnClickDefine;
    public GameObject objDuihao;
    public GameObject objBoss;
    public GameObject objTuiJian;
    public GameObject objDiTu;

    public GameObject objCrusadeParent;
    public GameObject objZhenWang;
    public UISlider sliderHp;
    public UISlider sliderMp;
    public UISprite spriteProIcon;
    public UISprite spriteCardIcon;
    public UISprite spriteQualityIcon;
    public UILabel labelCardLevel;
    public UILabel labelCardName;
    public UILabel labelHusong;
    [HideInInspector]
    public Client.Data.Card Card;
    [HideInInspector]
    public int id = 0;
    [HideInInspector]
    public bool IsBattle = false;

    /// <summary>
    /// Set by SetIsDeBoat; panels read it to refuse recently dispatched cards.
    /// </summary>
    public bool IsHuSong;
    public bool IsShouDao;
    public GameObject objStarParent;
    public GameObject[] objStars;

    /// <summary>
    /// SetStars shows stars only when Type is 1.
    /// </summary>
    public int Type = 1;
    /// <summary>
    /// 是否死亡（显示状态）
    /// </summary>
    bool isDead = false;

    public GameObject keziEffect;
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="pCard">卡牌展示用数据</param>
    public void InitData(Client.Data.Card pCard, ClickDelegate onClick)
    {
        OnClickDefine = onClick;
        Card = pCard;
        // For the HeroTrain grid, the challenge card (compared by reference) keeps its data and
        // callback but gets no click listener, so it cannot be clicked.
        if (DataManager.getGridData().m_gridType == GridType.HeroTrain && Card == DataManager.getChallengeData().cardData)
        {
            return;
        }
        UIEventListener.Get(gameObject).onClick = OnClickCard;
    }

    void OnClickCard(GameObject go)
    {
        // Ignores clicks until both a callback and a card are set.
        if (OnClickDefine != null && Card != null)
        {
            OnClickDefine(gameObject, id, isDead, IsBattle);
        }
    }

    public void SetCLickBattle(bool b)
    {
        IsBattle = b;
        objDuihao.SetActive(b);
    }

    public void ResetForDrag(bool isGodRight = false)
    {
        // With isGodRight only the figure is hidden; otherwise every visual part is hidden and the
        // quality sprite is cleared.
        if (isGodRight)
        {
            spriteCardIcon.gameObject.SetActive(false);
        }
        else
        {
            objTuiJian.SetActive(false);
            spriteQualityIcon.spriteName = string.Empty;
            objDiTu.SetActive(false);
            labelCardLevel.gameObject.SetActive(false);
            spriteProIcon.gameObject.SetActive(false);
            spriteCardIcon.gameObject.SetActive(false);
            objDuihao.SetActive(false);
            labelCardName.gameObject.SetActive(false);
            objStarParent.SetActive(false);
            labelHusong.gameObject.SetActive(false);
            objBoss.SetActive(false);
            objCrusadeParent.SetActive(false);
        }
    }
    public void SetShow(Client.Data.Card pCard, bool isShowTuiJian, bool isGodRight = false, bool isShowName = true)
    {
        if (isGodRight)
        {
            spriteCardIcon.gameObject.SetActive(true);
            spriteCardIcon.spriteName = pCard.GetCard2DFigurelName();
        }
        else
        {
            // Hides the optional parts first, so a reused cell keeps no marker from an earlier
            // card.
            objCrusadeParent.SetActive(false);
            objTuiJian.SetActive(false);
            objStarParent.SetActive(false);
            labelHusong.gameObject.SetActive(false);
            if (isShowTuiJian)
            {
                // Skips the 11-character "UiGridItem_" prefix that Additem puts on the name, so
                // "UiGridItem_1035" yields 1035. Any other name form makes the parse throw.
                UpdateTuiJian(int.Parse(gameObject.name.Substring(11)));
            }
            // Cards with data Type 2 or 5 get no quality frame and no stars.
            if (pCard.data.Type != 2 && pCard.data.Type != 5)
            {
                // Pads the quality to four digits, so quality 7 gives "..._0007" and quality 12
                // gives "..._0012".
                spriteQualityIcon.spriteName = pCard.card.Quality < 10 ? "cardquality/kapaipinzhi_000" + pCard.card.Quality : "cardquality/kapaipinzhi_00" + pCard.card.Quality;
                objStarParent.SetActive(true);
                SetStars(pCard.card.Star);
            }
            if (isShowName)
            {
                labelCardName.gameObject.SetActive(true);
                labelCardName.text = pCard.data.CardName;
            }
            else
            {
                labelCardName.gameObject.SetActive(false);
            }
            spriteProIcon.gameObject.SetActive(true);
            setProIcon(pCard.card.Quality, pCard.data);
            objDiTu.SetActive(true);
            labelCardLevel.gameObject.SetActive(true);
            labelCardLevel.text = pCard.card.Level.ToString();
            spriteCardIcon.gameObject.SetActive(true);
            spriteCardIcon.spriteName = pCard.GetCard2DFigurelName();
            objBoss.SetActive(pCard.data.IsBoss);
        }
    }

    public void ShowKeZi(bool isShow)
    {
        if (keziEffect != null)
        {
            keziEffect.SetActive(isShow);
        }
    }
    public void SetShowForCrusade(Client.Data.Card mCard, bool isEnermy)
    {
        objCrusadeParent.SetActive(true);
        bool isIn;
        float curHp;
        float curMp;
        if (isEnermy)
        {
            isIn = DataManager.getCrusadeData().mExpdEnemyCardsHP.ContainsKey(mCard.card.Id);
            // Enemy HP fraction is the stored Hp divided by the formula's full HP, and MP is Mp
            // out of 1000. A card missing from the table shows full HP and empty MP.
            curHp = isIn ? (float)(DataManager.getCrusadeData().mExpdEnemyCardsHP[mCard.card.Id].Hp / BattleClient.Formula.HpFormula(mCard.data.HealthGrowth, mCard.data.CardHp, mCard.card.Level, mCard.card.Star, mCard.card.Quality)) : 1f;
            curMp = isIn ? (float)(DataManager.getCrusadeData().mExpdEnemyCardsHP[mCard.card.Id].Mp / 1000f) : 0f;
        }
        else
        {
            isIn = Singleton<UserData>.me.player.Expd.CardsInfo.ContainsKey(mCard.card.Id);
            // Own cards divide by FinalHp as a float. For example, Hp 500 of FinalHp 2000 gives
            // 0.25.
            curHp = isIn ? (float)(Singleton<UserData>.me.player.Expd.CardsInfo[mCard.card.Id].Hp / (float)mCard.data.FinalHp) : 1f;
            curMp = isIn ? Singleton<UserData>.me.player.Expd.CardsInfo[mCard.card.Id].Mp / 1000f : 0f;
        }
        // Only an exact zero marks the card dead: the dead marker shows and both sliders drop to
        // 0. The name label goes to the same position in both branches.
        if (curHp == 0f)
        {
            isDead = true;
            objZhenWang.SetActive(true);
            sliderHp.value = 0f;
            sliderMp.value = 0f;
            labelCardName.transform.localPosition = new Vector3(0, -110f, 0);
        }
        else
        {
            objZhenWang.SetActive(false);
            sliderHp.value = curHp;
            sliderMp.value = curMp;
            labelCardName.transform.localPosition = new Vector3(0f, -110f, 0);
        }
    }

    public void SetShowForQianCengTa(Client.Data.Card mCard, bool isEnermy)
    {
        Tower tower = Singleton<UserData>.me.player.Tower;
        objCrusadeParent.SetActive(true);
        bool isIn;
        float curHp;
        float curMp;
        if (isEnermy)
        {
            // EnemyIndex 3 reads the table at index 0; other values are used as-is.
            int enemyIndex = DataManager.getQCTdata().EnemyIndex == 3 ? 0 : DataManager.getQCTdata().EnemyIndex;
            isIn = Singleton<UserData>.me.player.Tower.EnemyCardsInfo[enemyIndex].ContainsKey(mCard.card.Id);
            Debuger.Log(isIn + "//////" + mCard.data.CardName);
            curHp = isIn ? (float)Singleton<UserData>.me.player.Tower.EnemyCardsInfo[enemyIndex][mCard.card.Id].Hp / (float)Singleton<UserData>.me.player.Tower.EnemyCardsInfo[enemyIndex][mCard.card.Id].MaxHp : 1f;
            if (isIn)
            {
                Debuger.Log("当前血量：" + Singleton<UserData>.me.player.Tower.EnemyCardsInfo[enemyIndex][mCard.card.Id].Hp + "////最大血量：" + Singleton<UserData>.me.player.Tower.EnemyCardsInfo[enemyIndex][mCard.card.Id].MaxHp);
            }
            curMp = isIn ? Singleton<UserData>.me.player.Tower.EnemyCardsInfo[enemyIndex][mCard.card.Id].Mp / 1000f : 0f;
            Debuger.Log("敌方初始能量" + curMp);
        }
        else
        {
            // A null CardsInfo counts as absent, which shows full HP.
            isIn = Singleton<UserData>.me.player.Tower.CardsInfo == null ? false : Singleton<UserData>.me.player.Tower.CardsInfo.ContainsKey(mCard.card.Id);
            curHp = isIn ? (float)(Singleton<UserData>.me.player.Tower.CardsInfo[mCard.card.Id].Hp / (float)mCard.data.FinalHp) : 1f;
            // Own MP is the stored Mp, or FinalInitEnergy when there is no entry, plus any buff,
            // out of 1000. For example, Mp 300 with buff 200 gives 0.5.
            int buffMp = 0;
            if (tower.CardsBuffMp != null)
            {
                buffMp = tower.CardsBuffMp.ContainsKey(mCard.card.Id) ? tower.CardsBuffMp[mCard.card.Id] : 0;
            } 
            if (tower.CardsInfo != null)
            {
                if (tower.CardsInfo.ContainsKey(mCard.card.Id))
                {
                    curMp = (Singleton<UserData>.me.player.Tower.CardsInfo[mCard.card.Id].Mp + buffMp) / 1000f;
                }
                else
                {
                    curMp = (mCard.data.FinalInitEnergy + buffMp) / 1000f;
                }
            }
            else
            {
                curMp = (mCard.data.FinalInitEnergy + buffMp) / 1000f;
            }
        }
        if (curHp == 0f)
        {
            isDead = true;
            objZhenWang.SetActive(true);
            sliderHp.value = 0f;
            sliderMp.value = 0f;
            labelCardName.transform.localPosition = new Vector3(0, -110f, 0);
        }
        else
        {
            objZhenWang.SetActive(false);
            sliderHp.value = curHp;
            sliderMp.value = curMp;
            labelCardName.transform.localPosition = new Vector3(0f, -110f, 0);
        }
    }
    

    public void UpdateTuiJian(int cardid)
    {
        switch (DataManager.getGridData().m_gridType)
        {
            // Grid types without a case get no recommendation marker.
            case GridType.None:
                break;
            case GridType.InstanceGrid:
            case GridType.TrialGrid:
            case GridType.TrainGrid:
            case GridType.GodAnimalGrid:
                int i = DataManager.getInstaceDescData().curretInstanceId;
                TuiJian(i, cardid);
                break;
            case GridType.LabourIns:
                // The Labour table id combines the open id and the boss id. For example, open id 3
                // and boss 5 give 305.
                int id = DataManager.getLabourData().mOpenId * 100 + DataManager.getLabourData().mBossId;
                // 打Boss推荐卡牌
                TuiJian(id, cardid);
                break;
            default:
                break;
        }
    }

    void TuiJian(int instanceId, int cardid)
    {
        // Shows the marker when cardid is in the instance row's BestHeros. The marker is only ever
        // turned on here, and SetShow turns it off first.
        BattleClient.InstanceData mInstanceId = Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId);
        if (mInstanceId.BestHeros != null)
        {
            for (int i = 0; i < mInstanceId.BestHeros.Length; i++)
            {
                if (mInstanceId.BestHeros[i] == cardid)
                {
                    objTuiJian.SetActive(true);
                    break;
                }
            }
        }
    }

    void setProIcon(int quality, CardTableData tabledata)
    {
        ClassesData classdata;
        int proindex = 0;
        // Maps quality to a profession slot: 1 uses CardProf; 2–3 use CardQualityProf[0]; 4–6 use
        // [1]; 7–10 use [2]; 11 and above use [2] too. A quality below 1 leaves index 0. For
        // example, quality 5 reads CardQualityProf[1].
        if (quality >= 1 && quality < 2)
        {
            proindex = -1;
        }
        else if (quality >= 2 && quality < 4)
        {
            proindex = 0;
        }
        else if (quality >= 4 && quality < 7)
        {
            proindex = 1;
        }
        else if (quality >= 7 && quality < 11)
        {
            proindex = 2;
        }
        else if (quality >= 11)
        {
            proindex = 11;
        }
        if (proindex == -1)
        {
            classdata = Singleton<Table<ClassesData>>.me.GetById(tabledata.CardProf);
        }
        else if (proindex == 11)
        {
            classdata = Singleton<Table<ClassesData>>.me.GetById(tabledata.CardQualityProf[2]);
        }
        else
        {
            classdata = Singleton<Table<ClassesData>>.me.GetById(tabledata.CardQualityProf[proindex]);
        }
        // When no class row is found, the icon keeps its previous sprite.
        if (classdata != null)
        {
            spriteProIcon.spriteName = "Occupation/" + classdata.Icon;
        }
    }

    void SetStars(int num)
    {
        // A Type other than 1 hides every star. Type 1 shows the first num stars, so num must not
        // exceed objStars.Length.
        if (Type != 1)
        {
            if (objStars == null)
            {
                return;
            }
            for (int i = 0; i < objStars.Length; i++)
            {
                objStars[i].SetActive(false);
            }
            return;
        }
        for (int i = 0; i < objStars.Length; i++)
        {
            objStars[i].SetActive(false);
        }
        for (int i = 0; i < num; i++)
        {
            objStars[i].SetActive(true);
        }
    }

    public void SetIsDeIsland(bool b)
    {
        // Shares labelHusong with SetIsDeBoat, so the label shows the text of whichever method ran
        // last.
        IsShouDao = b;
        labelHusong.gameObject.SetActive(b);
        labelHusong.text = Singleton<StringManager>.me.GetById(StringIndex.Name780);
    }

    public void SetIsDeBoat(bool b)
    {
        // Sets the flag that the seaway panels check before allowing a click.
        IsHuSong = b;
        labelHusong.gameObject.SetActive(b);
        labelHusong.text = Singleton<StringManager>.me.GetById(StringIndex.Name781);
    }
 
}
