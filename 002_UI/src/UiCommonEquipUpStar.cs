/*
 * Drives an equipment star-upgrade panel: Init binds labels, star slots, effect objects and two
 * material slots, and UpdateUi refreshes them from the shared equip-strength data. Pressing the
 * upgrade button sends an "equip/upstar" request with buy set to 0. On message 168 the response
 * handler stores the result and starts a one-second wait, counted in Update, before PlayNext plays
 * the success or failure effects. On message 223 it shows a prompt whose confirm resends the
 * request with buy set to 1. Star totals are read in tiers of ten, up to 60: Star / 10 gives lit
 * stars and the tier, and Star % 10 gives progress toward the next tier.
 */
using UI;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 装备升星界面
/// </summary>
public class UiCommonEquipUpStar : UiCommon
{
    private UISprite icon;
    /// <summary>第1个生星属性</summary>
    private UILabel leijiaShuXing1;
    /// <summary>第2个生星属性</summary>
    private UILabel leijiaShuXing2;
    private UILabel Coin;
    private UILabel lucky;
    private UILabel xiaJi,xiajieShuXing1,xiajieShuXingValue1,xiajieShuXing2,xiajieShuXingValue2,
                    fujiaShuXing1,fujiaShuXingValue1,fujiaShuXing2,fujiaShuXingValue2;

    private GameObject UpStarBtn;

    /// <summary>
    /// Six star slots; slot i is lit when i is less than Star / 10.
    /// </summary>
    private GameObject[] stars = new GameObject[6];
    /// <summary>装备数据</summary>
    private Client.Data.Equip mEquipData;
    /// <summary>装备materials</summary>
    CaiLiaoItem[] cailiaoitem = new CaiLiaoItem[2];
    private UISlider JiDuTiao;
    private UILabel JiDuLab;
    private UILabel chenggonglv;
    /// <summary>
    /// Four effect objects: 0 and 3 play on success, and 1 or 2 is picked at random on failure.
    /// </summary>
    private GameObject[] texiaos;
    GameObject showPanel;
    GameObject max;
    /// <summary>升星效果</summary>
    public GameObject startEffect;
    public GameObject EffectValueTips;
    /// <summary>
    /// True until the first UpdateUi below the star cap draws the progress bar from data; Hide sets
    /// it back to true.
    /// </summary>
    private bool isFirst = true;
    private Color _color = new Color();
    /// <summary>
    /// Player coin count as of the last UpdateUi; Update repaints the cost label whenever the live
    /// count differs from it.
    /// </summary>
    private long coinNum;
    public GameObject effectValueParent;
    private GameObject mEffect;
    /// <summary>
    /// Set by PlayNext when a success lands on a multiple of ten, so that UpdateStarShow animates
    /// the new star instead of just redrawing.
    /// </summary>
    private bool isUPstar = false;
    /// <summary>
    /// Last successful upgrade response, read one second later by PlayNext.
    /// </summary>
    private Net.Data.UpStarEquip item;
    private GameObject effect;
    private GameObject effect1;
    /// <summary>
    /// Floating value labels; at most two are created, and later runs reuse them.
    /// </summary>
    private List<GameObject> effects = new List<GameObject>();
    /// <summary>
    /// Lucky value recorded at the end of UpdateUi; PlayNext compares the current Lucky against it.
    /// </summary>
    private int luckyCha;
    /// <summary>
    /// While true, Update lowers the progress bar by 0.07 every frame.
    /// </summary>
    private bool isPlay;
    /// <summary>是否可以点击</summary>
    public bool isCanClick = true;
    /// <summary>
    /// False from a success response until Update has counted one second and called PlayNext.
    /// </summary>
    private bool canPlayNext = true;
    /// <summary>
    /// Seconds counted since the button was locked; clicking is re-enabled at 0.2.
    /// </summary>
    private float net;
    /// <summary>
    /// Seconds counted since the last success response.
    /// </summary>
    private float fIndex;
    /// <summary>
    /// Stars still missing to reach the next multiple of ten, recomputed for each attribute in
    /// UpdateShowPro.
    /// </summary>
    private int cha;

    public override void Init()
    {
        base.Init();
        icon = PanelTools.Find<UISprite>(gameObject, "Icon");
        // Binds StarClone0 through StarClone5 in order, so stars[i] matches tier i + 1.
        for (int i = 0; i < 6; i++)
        {
            stars[i] = PanelTools.Find(gameObject, "Stars/StarClone" + i);

        }
        lucky = PanelTools.Find<UILabel>(gameObject, "ShowPanel/XingYunZhi");
        xiaJi = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/XiaJi");
        leijiaShuXing1= PanelTools.Find<UILabel>(gameObject, "LeiJiaShuXing/ShuXing1/ShuXing");
        leijiaShuXing2 = PanelTools.Find<UILabel>(gameObject, "LeiJiaShuXing/ShuXing2/ShuXing");
        xiajieShuXing1 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/XinShuXing1/ShuXing");
        xiajieShuXingValue1 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/XinShuXing1/ShuZhi");
        xiajieShuXing2 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/XinShuXing2/ShuXing");
        xiajieShuXingValue2 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/XinShuXing2/ShuZhi");
        fujiaShuXing1 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/EWaiShuXing1/ShuXing");
        fujiaShuXingValue1 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/EWaiShuXing1/ShuZhi");
        fujiaShuXing2 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/EWaiShuXing2/ShuXing");
        fujiaShuXingValue2 = PanelTools.Find<UILabel>(gameObject, "XiaJiShuXing/EWaiShuXing2/ShuZhi");
        chenggonglv = PanelTools.Find<UILabel>(gameObject, "ShowPanel/ChengGongLv");
        UpStarBtn = PanelTools.Find(gameObject, "ShowPanel/ShengXingButton");
        JiDuTiao = PanelTools.Find<UISlider>(gameObject, "ShowPanel/JinDu");
        JiDuLab = PanelTools.Find<UILabel>(gameObject, "ShowPanel/JinDu/ShuZi");
        texiaos = new GameObject[4];
        texiaos[0] = PanelTools.Find(gameObject, "UI_Effect_ShengXing");
        texiaos[1] = PanelTools.Find(gameObject, "UI_Effect_UpStars_WenZi_01");
        texiaos[2] = PanelTools.Find(gameObject, "UI_Effect_UpStars_WenZi_02");
        texiaos[3] = PanelTools.Find(gameObject, "UI_Effect_UpStars_WenZi_03");
        // All effects start hidden, so ResetEffects and PlayNext only ever see effects they
        // activated themselves.
        for (int i = 0; i < texiaos.Length; i++)
        {
            texiaos[i].SetActive(false);
        }
        showPanel = PanelTools.Find(gameObject, "ShowPanel");
        max = PanelTools.Find(gameObject, "Max");
        UIEventListener.Get(UpStarBtn).onClick = OnUpStarBtnClick;
        // Slots are the children CaiLiao1 and CaiLiao2; OnTuBiaoClick recovers the slot index from
        // that digit in the name.
        for (int i = 0; i < 2; i++)
        {
            cailiaoitem[i] = new CaiLiaoItem();
            cailiaoitem[i].Init(PanelTools.Find(gameObject, "ShowPanel/CaiLiao" + (i + 1)));
            UIEventListener.Get(cailiaoitem[i].mItem).onClick = OnTuBiaoClick;

        }
        Coin = PanelTools.Find<UILabel>(gameObject, "ShowPanel/JinBi/Shu");
        // Keeps the label's original colour so it can be restored once coins are enough again.
        _color = Coin.color;
        // startEffect is a public reference set outside this class, and Init dereferences it, so
        // it must already be assigned.
        startEffect.SetActive(false);
        mEffect = PanelTools.Find(gameObject, "UI_Effect_ShengXingChengGong_01");
        mEffect.SetActive(false);

    }
    /// <summary>
    /// 物品图标点击
    /// </summary>
    /// <param name="go"></param>
    private void OnTuBiaoClick(GameObject go)
    {
        // Takes the character at index 7 of the clicked object's name; for "CaiLiao1" that is '1',
        // which gives slot 0.
        int num = int.Parse(go.name.Substring(7, 1)) - 1;

        // Tells the gain panel which item to show and where to return to, then switches to it.
        UIHeroGain heroGain = UI.PanelManage.me.GetPanel<UIHeroGain>(UI.PanelID.GainPanel);
        heroGain.m_GainTypeNum = 1;
        heroGain.m_GainItemId = cailiaoitem[num].m_Item.item.Id;

        DataMgr.DataManager.getGainData().SetType(PanelFromType.Card,Client.Data.UiCardData.Tab.EquipChangeArea,PanelID.EquipUpStar);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.GainPanel, null, true);
    }
    /// <summary>
    /// 升星按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnUpStarBtnClick(GameObject go)
    {
        // Blocks repeat clicks until Update re-enables clicking 0.2 seconds later.
        if (!isCanClick)
            return;
        // Clears effects left over from the previous attempt before the new result arrives.
        ResetEffects();
        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("equip/upstar", MsgBack, false, Net.UrlParam.GenParams("id", DataMgr.DataManager.getEquipStrengthData().EquipId), Net.UrlParam.GenParams("buy", 0));
        isCanClick = false;
    }

    /// <summary>
    /// 花钻石
    /// </summary>
    void SendUpStarMsg()
    {
        // Used as the confirm callback of the prompt raised for message 223; it repeats the
        // request with buy set to 1.
        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("equip/upstar", MsgBack, false, Net.UrlParam.GenParams("id", DataMgr.DataManager.getEquipStrengthData().EquipId), Net.UrlParam.GenParams("buy", 1));       
        isCanClick = false;
    }

    void MsgBack(System.Collections.Generic.List<Net.MsgData> allData)
    {
        msgBackDo(allData);


    }
    private void msgBackDo(List<Net.MsgData> allData)
    {
        bool isError = false;
        for (int i = 0; i < allData.Count; i++)
        {
            // The success response carries an UpStarEquip, which PlayNext reads later through the
            // item field.
            if (allData[i].MsgId == 168)
            {
                item = Net.MsgJson.JsonDeserializeObject<Net.Data.UpStarEquip>(allData[i].Data);


                mEffect.SetActive(false);
                // Switching the effect off and then on restarts it even if it is still playing.
                mEffect.SetActive(true);
                // Together with fIndex = 0, this starts the one-second countdown in Update that
                // ends by calling PlayNext.
                canPlayNext = false;
                // Reloads the strength data for the returned equipment, so the refresh below and
                // PlayNext read the new star and Lucky values.
                DataMgr.DataManager.getEquipStrengthData().InitData(item.Equip.Id);
                fIndex = 0;

            }
            else if (allData[i].MsgId == 223)
            {
                // The error flag skips the refresh below, leaving the panel unchanged while the
                // prompt is open.
                isError = true;
                Net.Data.EquipUpStarInt eupsi = Net.MsgJson.JsonDeserializeObject<Net.Data.EquipUpStarInt>(allData[i].Data);

                UI.PanelManage.me.ShowCommonTips_3(string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name980),eupsi.Id), ErrorID.Def, SendUpStarMsg, null, true);

            }
        }
        // Refreshes the card data, the card panel and this panel, but only when no 223 message
        // came back.
        if (!isError)
        {
            Singleton<Client.Data.UiCardData>.me.UpdateCard();
            UI.PanelManage.me.GetPanel<UI.UiCard>(UI.PanelID.CardPanel).UpdateUi(false);
            UpdateUi();
        }

    }

    void PlayNext()
    {


        mEffect.SetActive(false);
        isUPstar = false;


        if (item.Success)
        {
            // A success that lands on a multiple of ten opens a new tier, for example 19 to 20;
            // this plays the tier sound and animates the next star.
            if ((item.Equip.Star) % 10 == 0)
            {
                isUPstar = true;
                UpdateStarShow();
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0030", AudioManager.ChannelName.Sound, false, false);
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0029", AudioManager.ChannelName.Sound, false, false);
            }
            texiaos[0].SetActive(true);
            texiaos[3].SetActive(true);
            // The value tips appear 0.5 and 0.7 seconds later via ShowUpStarValue, and the
            // progress bar updates at once.
            Game.Ins.StartCoroutine(ShowUpStarValue());
            UpdateJiDu();
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0031", AudioManager.ChannelName.Sound, false, false);
            // Random.Range with int arguments returns 1 to 4. If Lucky has risen by 200 or more
            // since UpdateUi, the values 3 and 4 pick texiaos[2], a one-in-two chance. Otherwise
            // only 4 picks it, a one-in-four chance, and texiaos[1] plays in the other cases.
            if (DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip.equip.Lucky - luckyCha >= 200)
            {
                float num = UnityEngine.Random.Range(1, 5);
                if (num > 2)
                {
                    texiaos[2].SetActive(true);
                }
                else
                {
                    texiaos[1].SetActive(true);
                }
            }
            else
            {
                float num = UnityEngine.Random.Range(1, 5);
                if (num > 3)
                {
                    texiaos[2].SetActive(true);
                }
                else
                {
                    texiaos[1].SetActive(true);
                }
            }
            UpdateJinDu();

        }
    }
    /// <summary>
    /// Stops and pauses the particles of each active effect and then hides it, so the next
    /// activation starts fresh.
    /// </summary>
    void ResetEffects()
    {
        ParticleSystem[] pcs = mEffect.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < texiaos.Length; i++)
        {
            if (texiaos[i].activeSelf)
            {
                pcs = texiaos[i].GetComponentsInChildren<ParticleSystem>();
                for (int j = 0; j < pcs.Length; j++)
                {
                    pcs[j].Stop();
                    pcs[j].Pause();
                }
                texiaos[i].SetActive(false);
            }
        }
    }
    IEnumerator ShowUpStarValue()
    {
        yield return new WaitForSeconds(0.5f);
        // The first run creates two tip labels. Later runs reactivate effects[0] and effects[1]
        // instead of adding more.
        if (effects.Count < 2)
        {
            effect = PanelTools.AddChild(effectValueParent, EffectValueTips);
            effects.Add(effect);
        }
        else
        {
            effect = effects[0];
            effect.SetActive(true);
        }

        // Shows the first star attribute with UpstarValue1; the second label below uses StarAttr2
        // and UpstarValue2.
        effect.GetComponent<UILabel>().text = DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese(DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip.EquipDatas.StarAttr1, DataMgr.DataManager.getEquipStrengthData().UpstarValue1, true, false, null, null, true);
        yield return new WaitForSeconds(0.2f);
        if (effects.Count < 2)
        {
            effect1 = PanelTools.AddChild(effectValueParent, EffectValueTips);
            effects.Add(effect1);
        }
        else
        {
            effect1 = effects[1];
            effect1.SetActive(true);

        }
        effect1.GetComponent<UILabel>().text = DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese(DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip.EquipDatas.StarAttr2, DataMgr.DataManager.getEquipStrengthData().UpstarValue2, true, false, null, null, true);

    }
    /// <summary>
    /// 更新信息
    /// </summary>
    public override void UpdateUi()
    {
       
        icon.spriteName = DataMgr.DataManager.getEquipStrengthData().IconName;
        UpdateStarShow();
        UpdateShowPro();
        // The tier picks the success-rate text; for example, Star 34 gives tier 3.
        int num = DataMgr.DataManager.getEquipStrengthData().Star / 10;
        UpdateChengGonglv(num);
        // 60 is six full tiers. At the cap, the upgrade controls are swapped for the max view.
        if (DataMgr.DataManager.getEquipStrengthData().Star >=60)//最大星级显示特殊状态
        {
            showPanel.SetActive(false);
            max.SetActive(true);
        }
        else
        {
            showPanel.SetActive(true);
            max.SetActive(false);
            // The bar is drawn from data only on the first show; after that, PlayNext keeps it
            // current through UpdateJinDu and UpdateJiDu.
            if (isFirst)
            {
                for (int i = 0; i < texiaos.Length; i++)
                {
                    texiaos[i].SetActive(false);
                }
                UpdateJinDu();
                isFirst = false;
            }
            
            UpdateItem();
            // Snapshot that Update compares against, so later coin changes repaint the cost.
            coinNum = Singleton<Client.Data.UserData>.me.player.Coin;
            if (DataMgr.DataManager.getEquipStrengthData().upStarLevelData != null)
            {
                Coin.text = DataMgr.DataManager.getEquipStrengthData().upStarLevelData.NeedCoin.ToString();
                // The cost turns red when the player cannot afford it and returns to the stored
                // colour otherwise.
                if (DataMgr.DataManager.getEquipStrengthData().upStarLevelData.NeedCoin > Singleton<Client.Data.UserData>.me.player.Coin)
                {
                    Coin.color = Color.red;
                }
                else
                {
                    Coin.color = _color;
                }
            }
            else
            {
                Coin.text = "0";
            }
            // Records the Lucky value for PlayNext's failure-effect choice.
            luckyCha = DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip.equip.Lucky;
        }
    }
    private void UpdateChengGonglv(int star)
    {
        // Tiers 0 to 5 each have their own text; any other value leaves the label unchanged.
        switch (star)
        {
            case 0:
                chenggonglv.text = Singleton<StringManager>.me.GetById(StringIndex.Name487);
                break;
            case 1:
                chenggonglv.text = Singleton<StringManager>.me.GetById(StringIndex.Name488);
                break;
            case 2:
                chenggonglv.text = Singleton<StringManager>.me.GetById(StringIndex.Name489);
                break;
            case 3:
                chenggonglv.text = Singleton<StringManager>.me.GetById(StringIndex.Name490);
                break;
            case 4:
                chenggonglv.text = Singleton<StringManager>.me.GetById(StringIndex.Name491);
                break;
            case 5:
                chenggonglv.text = Singleton<StringManager>.me.GetById(StringIndex.Name492);
                break;
            default:
                break;
        }
    }
    private void UpdateJinDu()
    {
        Debuger.Log("更新进度条显示");
        if (DataMgr.DataManager.getEquipStrengthData().Star >= 60)
        {
            JiDuTiao.value = 1;
            JiDuLab.text = "10/10";

        }
        else
        {
            // Bar value is progress within the tier plus a luck share. For example, Star 34 with
            // Lucky 2000 gives 0.4 + 0.1 = 0.5 and the label "4/10".
            int starLv = DataMgr.DataManager.getEquipStrengthData().Star % 10;
            float num = starLv / 10f ;
            JiDuTiao.value = num+getLuckPro();
            JiDuLab.text = starLv + "/10";
        }
    }

    private void UpdateJiDu()//升星完成
    {
       
        int starLv = DataMgr.DataManager.getEquipStrengthData().Star % 10;
        // A non-zero remainder is drawn as in UpdateJinDu. A zero remainder below 60 means a tier
        // was just crossed, so the bar plays an animation.
        if (starLv != 0)
        {
            float num = starLv / 10f;
            JiDuTiao.value = num+getLuckPro();
            JiDuLab.text = starLv + "/10";
        }
        else
        {
            if (DataMgr.DataManager.getEquipStrengthData().Star >= 60)
            {
                JiDuTiao.value = 1;
                JiDuLab.text = "10/10";
            }
            else
            {
                Game.Ins.StartCoroutine(JiDuAinima(starLv));
            }
        }
    }
    IEnumerator JiDuAinima(int num)
    { 
        // The bar starts full, and the label is set at once to the new remainder. Update drains
        // the bar for one second, then it settles at remainder / 10 plus the luck share.
        JiDuTiao.value = 1;
        JiDuLab.text = "10/10";
        isPlay = true;
        JiDuLab.text = num.ToString() + "/10";
        yield return new WaitForSeconds(1);
        isPlay = false;
        JiDuTiao.value = num / 10f+getLuckPro();
    }

    void Update()
    {
        if (!canPlayNext)
        {
            // After one second from the success response, PlayNext runs once and canPlayNext
            // blocks it from running again.
            fIndex += Time.deltaTime;
            if (fIndex > 1)
            {
                canPlayNext = true;
                PlayNext();
            }
        }
        if (isPlay)
        {
            JiDuTiao.value = JiDuTiao.value - 0.07f;
        }
        if (!isCanClick)
        {
            net += Time.deltaTime;
            if (net >= 0.2f)
            {
                isCanClick = true;
                net = 0;
            }
        }
        // Repaints the coin cost whenever the player's coins differ from the snapshot, using the
        // same rules as UpdateUi.
        if (coinNum != Singleton<Client.Data.UserData>.me.player.Coin)
        {
            if (DataMgr.DataManager.getEquipStrengthData().upStarLevelData != null && Coin!=null)
            {
                Coin.text = DataMgr.DataManager.getEquipStrengthData().upStarLevelData.NeedCoin.ToString();

                if (DataMgr.DataManager.getEquipStrengthData().upStarLevelData.NeedCoin > Singleton<Client.Data.UserData>.me.player.Coin)
                {
                    Coin.color = Color.red;
                }
                else
                {
                    Coin.color = _color;
                }
            }
            else
            {
                Coin.text = "0";
            }
        }
    }

    float getLuckPro()
    {
        // Each point of Lucky adds 1/20000 to the bar, so 2000 Lucky adds 0.1.
        return DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip.equip.Lucky / 20000f;
    }
    private void UpdateItem()
    {
        for (int i = 0; i < 2; i++)
        {    
            // Index 0 shows the base item and index 1 the special item.
            cailiaoitem[i].Show(i);
        }
    }
    public override void Hide()
    {
        base.Hide();
        isFirst = true;
        isPlay = false;
        isUPstar = false;
        isCanClick = true;
        canPlayNext = true;
        mEffect.SetActive(false);
        // Stops every coroutine on Game.Ins, which is where this panel starts its bar, star and
        // value animations.
        Game.Ins.StopAllCoroutines();

    }
    /// <summary>
    /// 更新生星属性
    /// </summary>
    private void UpdateShowPro()
    {
        Client.Data.Equip equip = DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip;
        // The tier is whole tens of stars; it decides how many tier bonuses are included and
        // whether a next-tier preview exists.
        int equipLv = equip.equip.Star / 10;


        #region 第一个属性
        int attr = equip.EquipDatas.StarAttr1;
        int num = 0;
        if (equipLv != 0)
        {
            // Total equals growth times stars plus the bonus of each completed tier. For example,
            // growth 5, Star 23 and bonuses {10, 20, ...} give 115 + 10 + 20 = 145.
            num = equip.EquipDatas.StarAttr1Growth * equip.equip.Star;
            for (int i = 0; i < equip.EquipDatas.AddadAttr1Value.Length; i++)
            {
                if ((i) < equipLv)
                {
                    num += equip.EquipDatas.AddadAttr1Value[i];
                }
            }
        }
        else
        {
            num = equip.EquipDatas.StarAttr1Growth * equip.equip.Star;
        }
        leijiaShuXing1.text = DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese1(attr, (num), false, false, null, null, false);
        // At tier 6 there is no next tier, so the preview rows are hidden.
        if (equipLv >= 6)
        {
            xiaJi.gameObject.SetActive(false);
            xiajieShuXing1.gameObject.SetActive(false);
            xiajieShuXingValue1.gameObject.SetActive(false);
            fujiaShuXing1.gameObject.SetActive(false);
            fujiaShuXingValue1.gameObject.SetActive(false);
        }
        else
        {
            xiaJi.gameObject.SetActive(true);
            xiajieShuXing1.gameObject.SetActive(true);
            xiajieShuXingValue1.gameObject.SetActive(true);
            fujiaShuXing1.gameObject.SetActive(true);
            fujiaShuXingValue1.gameObject.SetActive(true);
            // Stars to the next tier. For example, Star 23 gives 30 - 23 = 7, so the preview is
            // 145 + 7 × 5 = 180.
            cha = (equipLv + 1) * 10 - equip.equip.Star;
            xiaJi.text = Singleton<StringManager>.me.GetById(StringIndex.Name494) + (equipLv + 1) + Singleton<StringManager>.me.GetById(StringIndex.Name495);
            xiajieShuXing1.text = string.Empty;
            DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese1(attr, num + cha * equip.EquipDatas.StarAttr1Growth, false, false, xiajieShuXing1, xiajieShuXingValue1, false);
            fujiaShuXing1.text = "[42393AFF]" + Singleton<StringManager>.me.GetById(StringIndex.Name493);
            // Shows the bonus granted on reaching the next tier; this needs AddadAttr1Value to
            // have more entries than equipLv.
            DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese1(attr, equip.EquipDatas.AddadAttr1Value[equipLv], false, false, fujiaShuXing1, fujiaShuXingValue1, false);
        }
        #endregion
        #region 第二个属性
        attr = equip.EquipDatas.StarAttr2;
        if (equipLv != 0)
        {
            num = equip.EquipDatas.StarAttr2Growth * equip.equip.Star;
            for (int i = 0; i < equip.EquipDatas.AddadAttr2Value.Length; i++)
            {
                if (i < equipLv)
                {
                    num += equip.EquipDatas.AddadAttr2Value[i];
                }
            }
        }
        else
        {
            num = equip.EquipDatas.StarAttr2Growth * equip.equip.Star;
        }
        leijiaShuXing2.text = DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese1(attr, (num), false, false, null, null, false);
        // The tier header xiaJi is shared by both attributes and is toggled only in the first
        // block.
        if (equipLv >= 6)
        {
            xiajieShuXing2.gameObject.SetActive(false);
            xiajieShuXingValue2.gameObject.SetActive(false);
            fujiaShuXing2.gameObject.SetActive(false);
            fujiaShuXingValue2.gameObject.SetActive(false);
        }
        else
        {
            xiajieShuXing2.gameObject.SetActive(true);
            xiajieShuXingValue2.gameObject.SetActive(true);
            fujiaShuXing2.gameObject.SetActive(true);
            fujiaShuXingValue2.gameObject.SetActive(true);
            cha = (equipLv + 1) * 10 - equip.equip.Star;
            xiajieShuXing2.text = string.Empty;
            DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese1(attr, num + cha * equip.EquipDatas.StarAttr2Growth, false, false, xiajieShuXing2, xiajieShuXingValue2, false);
            fujiaShuXing2.text = "[42393AFF]" + Singleton<StringManager>.me.GetById(StringIndex.Name493);
            DataMgr.DataManager.getEquipStrengthData().ShowPropertyToChinese1(attr, equip.EquipDatas.AddadAttr2Value[equipLv], false, false, fujiaShuXing2, fujiaShuXingValue2, false);
        }
        #endregion
    }

    /// <summary>
    /// 更新星星状态
    /// </summary>
    private void UpdateStarShow()
    {
        int starLv = DataMgr.DataManager.getEquipStrengthData().Star / 10;

        // isUPstar is set only by PlayNext on a tier-crossing success, so the star appears after
        // the effect instead of at once.
        if (isUPstar)
        {
            Game.Ins.StartCoroutine(PlayUpstarEffect(starLv));
        }
        else
        {
            showStar(starLv);
        }
    }
    IEnumerator PlayUpstarEffect(int num)
    {
        startEffect.SetActive(false);
        // Places the effect on the newly reached star; num must be at least 1 for this index.
        startEffect.transform.localPosition = stars[num - 1].transform.localPosition;
        startEffect.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        startEffect.SetActive(false);
        showStar(num);
    }
    void showStar(int num)
    {
        for (int i = 0; i < 6; i++)
        {
            // With num at 0 every star is hidden; otherwise the first num stars are lit.
            if (num == 0)
            {
                stars[i].SetActive(false);
            }
            else
            {
                if (i < num)
                {
                    stars[i].SetActive(true);
                }
                else
                {
                    stars[i].SetActive(false);
                }
            }
        }
        // Clears the animation request, so later redraws show stars without the effect.
        isUPstar = false;
    }
}
//消耗材料
class CaiLiaoItem
{

    public UILabel xiaohao;
    public UISprite kuang;
    public UISprite icon;
    public UILabel Name;
    public GameObject mItem;


    public Client.Data.Item m_Item;
    /// <summary>
    /// Diamonds needed to cover the missing count, recomputed on each Show.
    /// </summary>
    public int needDiamond;

    /// <summary>
    /// True only when the bag holds at least the required count.
    /// </summary>
    public bool IsEnough;
    public CaiLiaoItem()
    {

    }
    public void Init(GameObject item)
    {
        xiaohao = PanelTools.Find<UILabel>(item, "XiaoHao");
        kuang = PanelTools.Find<UISprite>(item, "Kuang");
        icon = PanelTools.Find<UISprite>(item, "Icon");
        Name = PanelTools.Find<UILabel>(item, "Name");
        mItem = item;
        m_Item = new Client.Data.Item();

    }
    public void Show(int type)
    {
        // Reset first, so an early return leaves no stale shortfall from an earlier Show.
        needDiamond = 0;
        IsEnough = false;
        EquipStarLevelData _equipStarLevelDatas = DataMgr.DataManager.getEquipStrengthData().upStarLevelData;

        EquipmentData _equipData = DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip.EquipDatas;

        bool a = false;

        // Without level data nothing is redrawn, and the slot keeps its previous text and icon.
        if (_equipStarLevelDatas == null)
        {
            return;
        }
        int id, num;
        if (type == 0)
        {
            id = _equipData.BaseItem;
            a = Singleton<Client.Data.UserData>.me.player.Bag.Item.ContainsKey(_equipData.BaseItem);

            num = _equipStarLevelDatas.BaseItemCount;
            m_Item.item = Singleton<Table<ItemData>>.me.GetById(_equipData.BaseItem);
        }
        else
        {
            id = _equipData.SpecialItem;
            a = Singleton<Client.Data.UserData>.me.player.Bag.Item.ContainsKey(_equipData.SpecialItem);

            num = _equipStarLevelDatas.SpecialItemCount;
            m_Item.item = Singleton<Table<ItemData>>.me.GetById(_equipData.SpecialItem);
        }
        // When owned, the label reads owned/required. For example, 3 owned out of 5 at 10 diamonds
        // each gives needDiamond 20 and a red label.
        if (a)
        {
            xiaohao.text = Singleton<Client.Data.UserData>.me.player.Bag.Item[id] + "/" + num;
            if (num > Singleton<Client.Data.UserData>.me.player.Bag.Item[id])
            {
                needDiamond = (num - Singleton<Client.Data.UserData>.me.player.Bag.Item[id]) * Singleton<Table<ItemValueData>>.me.GetById(id).Diamond;
                xiaohao.color = Color.red;
            }
            else
            {
                IsEnough = true;
                xiaohao.color = Color.white;
            }
        }
        else
        {
            // When the item is absent, the whole required count is charged in diamonds, and the
            // label is red unless nothing is required.
            needDiamond = num * Singleton<Table<ItemValueData>>.me.GetById(id).Diamond;
            xiaohao.text = "0/" + num;
            xiaohao.color = num == 0 ? Color.white : Color.red;
        }
        // The frame sprite name is built from the item's quality, and the icon and name come from
        // the item table entry.
        kuang.spriteName = "itemquality/pinzhi_000" + m_Item.item.Quality;
        icon.spriteName = m_Item.item.Icon;
        Name.text = m_Item.item.Name;
    }
}
