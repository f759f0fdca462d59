/*
 * Drives an NGUI panel that shows one selected equipment piece on a card and lets the player
 * equip, unequip, strengthen or up-star it. Init looks up every widget by its hierarchy path and
 * wires the click handlers, so it must run before UpdateUi, which refills those widgets from
 * UiCardData.me.mainPanel and DataManager.getEquipStrengthData(). When the piece has a suit,
 * UpdateSuite fills four SuitItems slots and three suit-effect labels. Equipping and unequipping
 * both post to "equip/on" through HttpMgr, and their callbacks refresh the card data and redraw
 * the UiCard panel.
 */
using UnityEngine;
using UI;
using DataMgr;
using Net;
using Client.Data;

public class UIChangeEquipment:UiCommon
{
    private UILabel mEquipName;
	private UILabel mEquipLevel;
	private UILabel mEquipType;
	private UILabel mEquipDes;

    private UISprite mEquipIcon;
    private UISprite mEquipKuang;

    private UISprite mDi;
	private UILabel mLevel;
	private UILabel mStrLevel;

	private UILabel suiteName;
	//从上往下，i由小到大排列
	private UILabel[] StrengthShuXingType = new UILabel[4];
	/// <summary>
	/// Filled in Init from the ShengXing/ShuXing1..4 paths; UpdateUi only passes the first two
	/// entries on for property display.
	/// </summary>
	private UILabel[] UpStarShuXingType = new UILabel[4];
	/// <summary>
	/// One label per suit effect, filled by ShowTaoZhuangXiaoGuo for indexes 0 to 2 in step with
	/// Attr1 to Attr3 of the suit row.
	/// </summary>
	private UILabel[] equipSuiteLab = new UILabel[3];
	private UILabel mEquipPj;
	private UILabel mOnTiHuanLab;		
    /// <summary>
    /// Star icons StarClone0 to StarClone5; UpdateUi turns on the first Star / 10 of them.
    /// </summary>
    private GameObject[] mStars = new GameObject[6];
    private GameObject mSuite;
	private GameObject StrengthenBtn;
	public GameObject mEquipBackBtn;//穿卸装备按钮
	private GameObject mEquipBapBtn;//装备背包按钮
	private GameObject ShuXingContrastBtn;//属性对比按钮
	private GameObject upStarBtn;//升星按钮
	private GameObject FanHuiBtn;//返回按钮
	private GameObject miaoShu;
	private GameObject mSuiteLab;

	/// <summary>
	/// Recomputed on every UpdateUi from the strength data's Star value; UpStarBtnClick reads it to
	/// decide between opening the up-star panel and showing a tip.
	/// </summary>
	private bool isCanUpStar = true;
    private Equip mEquip;//当前装备
	/// <summary>
	/// Four suit slots whose mEquip is set by SuitItems.Show; OnTuBiaoClick reads it back, so a
	/// slot must have been shown before its icon is clicked.
	/// </summary>
	private SuitItems[] suititems = new SuitItems[4];
	private Equip m_Equip = new Equip();
    private UIScrollView scrollView;
   
    private GameObject effect_kuang;
    private GameObject effect_jiahao;

    public override void Init()
    {
        base.Init();
		miaoShu = PanelTools.Find(base.gameObject,"ScrollViewBody/ScrollView/Grid/MiaoShu");
		mSuite = PanelTools.Find(base.gameObject,"ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing");
		mSuiteLab = PanelTools.Find(base.gameObject,"ScrollViewBody/ScrollView/Grid/TaoZhuangXiangQing/Label");

		mEquipName = PanelTools.Find<UILabel>(base.gameObject,"Name");
		mEquipType = PanelTools.Find<UILabel>(base.gameObject,"LeiXing");
		mEquipDes = PanelTools.Find<UILabel>(base.gameObject,"ScrollViewBody/ScrollView/Grid/MiaoShu/MiaoShu");
	
		mEquipIcon = PanelTools.Find<UISprite>(base.gameObject,"Icon/Tu");
		mEquipKuang = PanelTools.Find<UISprite>(base.gameObject,"Icon/Kuang");
		mOnTiHuanLab = PanelTools.Find<UILabel>(base.gameObject,"XieXiaButton/Label");
		mLevel = PanelTools.Find<UILabel>(base.gameObject,"Icon/DengJi");
		mStrLevel = PanelTools.Find<UILabel>(base.gameObject,"ScrollViewBody/ScrollView/Grid/QiangHuaDengJi/DengJi");
		mStrLevel.color = Color.white;
        scrollView = PanelTools.Find<UIScrollView>(base.gameObject, "ScrollViewBody/ScrollView");
        suiteName = PanelTools.Find<UILabel>(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/WenZi");
        mDi = PanelTools.Find<UISprite>(base.gameObject,"Icon/Di");
		// The loop counts 1 to 4 because the hierarchy names are 1-based, while the arrays are
		// filled at i - 1, so ShuXing1 and TuBiao1 land at index 0.
		for(int i = 1;i<5;++i)
		{
			StrengthShuXingType[i - 1] = PanelTools.Find<UILabel>(base.gameObject,"ScrollViewBody/ScrollView/Grid/QiangHua/ShuXing"+i+"/ShuXing");
			UpStarShuXingType[i- 1] = PanelTools.Find<UILabel>(base.gameObject,"ScrollViewBody/ScrollView/Grid/ShengXing/ShuXing"+i+"/ShuXing");
			suititems[i - 1] = new SuitItems();
			suititems[i - 1].mObj = PanelTools.Find(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "");
			suititems[i - 1].icon = PanelTools.Find<UISprite>(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "/Sprite");
			suititems[i - 1].kuang = PanelTools.Find<UISprite>(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "/Kuang");
			suititems[i - 1].name = PanelTools.Find<UILabel>(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "/Label");
			suititems[i - 1].Di = PanelTools.Find<UISprite>(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "/Di");
            suititems[i - 1].jh = PanelTools.Find(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "/JiaHao");
            suititems[i - 1].physicKuang = PanelTools.Find<UITexture>(base.gameObject, "ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/TuBiao" + i + "/Texture");
            // Each slot forwards its effect toggles through this panel's UpdateEffect to the
            // UiCard panel.
            suititems[i - 1].UpdateEffect = UpdateEffect;
			UIEventListener.Get(suititems[i - 1].mObj).onClick = OnTuBiaoClick;
		}
		for(int i=0;i<3;++i)
		{
			equipSuiteLab[i] = PanelTools.Find<UILabel>(base.gameObject,"ScrollViewBody/ScrollView/Grid/TaoZhuangShuXing/XiaoGuo"+ (i + 1) + "/ShuXing1/ShuXing");
			equipSuiteLab[i].color = Color.white;
		}
        for (int i = 0; i < 6; i++)
        {
            mStars[i] = PanelTools.Find(base.gameObject, "ScrollViewBody/ScrollView/Grid/ShengXing/DengJi/Stars/StarClone" + i + "");
        }
        StrengthenBtn = PanelTools.Find(base.gameObject, "ScrollViewBody/ScrollView/Grid/QiangHua/QiangHuaButton");
        mEquipBackBtn = PanelTools.Find(base.gameObject, "XieXiaButton");
        FanHuiBtn = PanelTools.Find(base.gameObject, "FanHuiButton");
        UIEventListener.Get(FanHuiBtn).onClick = OnFanHuiBtnClick;
		UIEventListener.Get(StrengthenBtn).onClick = OnStrengthenBtnClick;
        upStarBtn = PanelTools.Find(base.gameObject, "ScrollViewBody/ScrollView/Grid/ShengXing/ShengXing");
        UIEventListener.Get(upStarBtn).onClick = UpStarBtnClick;
    }

    private void UpdateEffect(bool boolen,UITexture tex)
    {
        // Delegates the effect on the given texture to the card panel, which SuitItems reaches
        // through its UpdateEffect delegate.
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateEffect(boolen,tex);
    }

    //装备图标的点击事件
    void OnTuBiaoClick(GameObject go)
    {
        // The clicked object is a TuBiaoN slot, so character 6 of its name is the digit N; for
        // "TuBiao3" this gives 3 - 1 = 2, the slot index. Only a single-digit suffix is read.
        int num = int.Parse(go.name.Substring(6, 1)) - 1;
        DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.Tab.EquipChangeArea, UI.PanelID.Null);
        UIHeroGain gain = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.Tab.EquipChangeArea, UI.PanelID.Null);
        gain.m_GainTypeNum = 1;
        gain.m_GainItemId = suititems[num].mEquip.item.Id;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel, null, true);
    }

	void UpStarBtnClick(GameObject go)
	{
        // The unlock check runs first and may show its own message, so the star limit tip only
        // appears once the feature is open.
        if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipStarOpen, true)) return;
        if (isCanUpStar == false)
        {
            PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name483));
            return;
        }
		PanelManage.me.GetPanel<UIUpStartEquip>(PanelID.EquipUpStar).mType = UpEquipType.UpStar;
		Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipUpStar,null,true);
    }
    void OnFanHuiBtnClick(GameObject go)
    {
        UiCardData.me.isClickQuality = false;
        // An equipIndex of -1 clears the slot selection before the card panel is redrawn on its
        // equip area tab.
        UiCardData.me.mainPanel.equipIndex = -1;
        UiCardData.me.SetTab(UiCardData.Tab.EquipArea);
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
    }
    public override void UpdateUi()
    {
        scrollView.ResetPosition();
        // Puts the scroll view's panel one depth above the card panel's root, so its contents draw
        // over that panel.
        scrollView.GetComponent<UIPanel>().depth = PanelManage.me.getPanelById(PanelID.CardPanel).Root.GetComponent<UIPanel>().depth + 1;
		mEquip = null;
		mEquip = UiCardData.me.mainPanel.showEquip;
		// With no piece selected, the method stops before touching any widget, so the panel keeps
		// what it showed last.
		if(mEquip == null)
		{
			return;
		}
		// A Star value of 60 or more turns off up-starring; any lower value turns it back on.
		if(DataManager.getEquipStrengthData().Star >= 60)
		{
			isCanUpStar = false;
		}else
		{
			isCanUpStar = true;
		}
        // The handler is reassigned on every refresh, so a click runs either the unequip request
        // or the equip request, never both.
        if (UiCardData.me.mainPanel.isNowEquip)
        {
            mOnTiHuanLab.text = StringManager.me.GetById(StringIndex.Name447);
            UIEventListener.Get(mEquipBackBtn).onClick = OnEquipBackBtnClick;
        }
        else
        {
            mOnTiHuanLab.text = StringManager.me.GetById(StringIndex.Name442);
            UIEventListener.Get(mEquipBackBtn).onClick = OnChangeEquipBtnClick;
        }
		// A suitId of 0 takes the no-suit layout: the suit block is hidden and ResGrid(true) moves
		// the description up.
		if(DataManager.getEquipStrengthData().suitId == 0)
		{
			mSuite.SetActive(false);
            ResGrid(true);
		}else
		{
			mSuite.SetActive(true);
			UpdateSuite();
            ResGrid(false);
		}
        // Shows the piece's level against the team level, prefixed with an NGUI colour tag.
        mStrLevel.text = "[8c2300]" + DataManager.getEquipStrengthData().EquipLevel + "/" + Singleton<UserData>.me.player.TeamLevel;
        mLevel.text = "+" + DataManager.getEquipStrengthData().EquipLevel;
        mEquipName.text = DataManager.getEquipStrengthData().EquipName;
        mEquipName.color = DataManager.getEquipStrengthData().NameColor(DataManager.getEquipStrengthData().EquipQuality);
        mEquipType.text = DataManager.getEquipStrengthData().GetEquipType(DataManager.getEquipStrengthData().m_CurrentEquip.EquipDatas.Type);
        mEquipDes.text = DataManager.getEquipStrengthData().EquipDes;
        mEquipIcon.spriteName = DataManager.getEquipStrengthData().IconName;
        mEquipKuang.spriteName = "itemquality/pinzhi_000" + DataManager.getEquipStrengthData().EquipQuality;
        // Quality 1 uses the plain background; for example, quality 3 gives
        // "itemquality/pinzhi_bg02".
        if (DataManager.getEquipStrengthData().EquipQuality == 1)
            mDi.spriteName = "itemquality/pinzhi_bg";
        else
            mDi.spriteName = "itemquality/pinzhi_bg0" + (DataManager.getEquipStrengthData().EquipQuality - 1);
		
        // Integer division drops the remainder: Star 45 gives 4 lit stars, and any value under 10
        // gives none.
        int num = (int)(DataManager.getEquipStrengthData().m_CurrentEquip.equip.Star / 10);
        for (int i = 0; i < 6; i++)
        {
            if (num != 0)
            {
                if (i < num)
                {
                    mStars[i].SetActive(true);
                }
                else
                {
                    mStars[i].SetActive(false);
                }
            }
            else
            {
                mStars[i].SetActive(false);
            }
        }

		// The strength data writes the property texts into the first strength label and the first
		// two up-star labels for the current equip.
		DataManager.getEquipStrengthData().UpdataPropertyShow(StrengthShuXingType[0],UpStarShuXingType[0],UpStarShuXingType[1],DataManager.getEquipStrengthData().m_CurrentEquip,false);
    }
    /// <summary>
    /// True is the no-suit case: it shows mSuiteLab and lifts miaoShu to y -320; false hides
    /// mSuiteLab and puts miaoShu at y -551.8, below the suit block.
    /// </summary>
    private void ResGrid(bool boolen)
    {
        if (boolen == true)
        {
            mSuiteLab.SetActive(true);
            miaoShu.transform.localPosition = new Vector3(234.3089f, -320f, 0f);
        }
        else
        {
            mSuiteLab.SetActive(false);
            miaoShu.transform.localPosition = new Vector3(234.3089f, -551.8f, 0f);
        }
 
    }
    private void UpdateSuite()
    {
        // Reads the suit's table row, whose name and three attributes feed the name label and the
        // effect labels.
        EquipSuitData suitdata = Singleton<Table<EquipSuitData>>.me.GetById(DataManager.getEquipStrengthData().suitId);
		int suitnum = 0;
		// Whether UiCardData has an entry for this suit decides which slots look equipped and how
		// many pieces count toward the effects.
		bool have = UiCardData.me.suit.mSuit.ContainsKey(DataManager.getEquipStrengthData().suitId);
		// If the strength data lists no pieces for this suit, the method returns before setting
		// the name or effects, so those labels keep their earlier text.
		if(DataManager.getEquipStrengthData().suites.ContainsKey(DataManager.getEquipStrengthData().suitId))
		{
            // The loop reads equips[0] to equips[3], so the stored array must hold at least four
            // pieces.
            Equip[] equips = DataManager.getEquipStrengthData().suites[DataManager.getEquipStrengthData().suitId];
			for(int i =0;i<4;i++)//加入模型边框
			{
                if (have)
                {
                    // A non-zero type entry at slot i shows that piece in colour with its effect;
                    // zero shows it grey with jh visible.
                    if (UiCardData.me.suit.mSuit[DataManager.getEquipStrengthData().suitId].type[i] != 0)
                        suititems[i].Show(equips[i],true);
                    else
                        suititems[i].Show(equips[i]);
                }
                else
                {
				    suititems[i].Show(equips[i]);
                }
			}
			suiteName.text = suitdata.Name;
		}else
		{
            return;
		}
		if(have)
		{
			// Without an entry, suitnum stays 0, so all three effects take the prefixed form.
			suitnum = UiCardData.me.suit.mSuit[DataManager.getEquipStrengthData().suitId].count;
		}
		for(int i =0;i<3;i++)
		{
			ShowTaoZhuangXiaoGuo(i,suitdata,suitnum);
		}
	}
    private void ShowTaoZhuangXiaoGuo(int index, EquipSuitData suitdata,int suitnum)
    {
        int type = 0;
        int attr = 0;
        int value = 0;
        // Index picks the matching Attr1, Attr2 or Attr3 columns; any other index leaves all three
        // values at 0.
        switch (index)
        {
            case 0:
                    attr = suitdata.Attr1;
                    value = suitdata.Attr1Value;
                    type = suitdata.Attr1Type;
                    break;
            case 1:
                    attr = suitdata.Attr2;
                    value = suitdata.Attr2Value;
                    type = suitdata.Attr2Type;
                    break;
            case 2:
                    attr = suitdata.Attr3;
                    value = suitdata.Attr3Value;
                    type = suitdata.Attr3Type;
                    break;
        }
		bool light = true;
		// Effect i becomes non-light once suitnum reaches i + 2: with suitnum 3, effects 0 and 1
		// go non-light and effect 2 stays light.
		if(suitnum >= 2)
		{
			if(index < suitnum - 1)
			{
				light = false;
			}
		}
        string s = string.Empty;
        // A type of 0 passes false as the fourth argument and any other type passes true, and the
        // rest of the call is the same.
        if (type == 0)
        {
            s = DataManager.getEquipStrengthData().ShowPropertyToChinese(attr, value, false, false, null, null,light);
        }
        else
        {
            s = DataManager.getEquipStrengthData().ShowPropertyToChinese(attr, value, false, true, null, null, light);
        }
		// The same comparison chooses the text: effects below suitnum - 1 show the bare string,
		// and the rest get a colour tag plus string Name192. With suitnum 0 or 1, all three get
		// the prefix.
		if(suitnum >= 2)
		{
			if(index < suitnum - 1)
			{
				equipSuiteLab[index].text = s;
			}else
			{
				equipSuiteLab[index].text = "[42393AFF]" + s + StringManager.me.GetById(StringIndex.Name192);
			}
		}else
		{
			equipSuiteLab[index].text = "[42393AFF]" + s + StringManager.me.GetById(StringIndex.Name192);
		}
    }

  
	/// <summary>
	/// Stores the strength data's current equip in m_Equip and redraws the same property labels
	/// that UpdateUi fills at its end.
	/// </summary>
	private void UpdataPropertyShow()
	{
		m_Equip = DataManager.getEquipStrengthData().m_CurrentEquip;
		DataManager.getEquipStrengthData().UpdataPropertyShow(StrengthShuXingType[0],UpStarShuXingType[0],UpStarShuXingType[1],m_Equip,false);
	}
    
    public void OnChangeEquipBtnClick(GameObject go)
    {
        // Passes false to CanOpen and shows its own tip Name484 when the equip feature is locked.
        if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen, false))
        {
            PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name484));
            return;
        }
        SendChangeMsg();

    }
    private void SendChangeMsg()
    {
        // Sends the card id, the slot from EquipCurrentPos and the piece's id; OnClickCallBack
        // handles the reply.
        HttpMgr.me.SendMsg("equip/on", OnClickCallBack, false,
            UrlParam.GenParams("cardid", UiCardData.me.card.card.Id),
            UrlParam.GenParams("addr", DataManager.getEquipStrengthData().EquipCurrentPos),
            UrlParam.GenParams("equipid", DataManager.getEquipStrengthData().EquipId));
    }

    void OnStrengthenBtnClick(GameObject go)
    {
		// Opens the same EquipUpStar panel as the up-star button, set to strength mode, with no
		// unlock or star check.
		PanelManage.me.GetPanel<UIUpStartEquip>(PanelID.EquipUpStar).mType = UpEquipType.Strength;
		Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipUpStar,null,true);
    }

    void OnEquipBackBtnClick(GameObject go)
    {
        // Unequips through the same "equip/on" endpoint by sending equipid 0; the slot is
        // equipIndex + 1, which matches the -1 used for no selection.
        HttpMgr.me.SendMsg("equip/on", OffClickCallBack, false,
            UrlParam.GenParams("cardid", UiCardData.me.card.card.Id),
            UrlParam.GenParams("addr", UiCardData.me.mainPanel.equipIndex + 1),
            UrlParam.GenParams("equipid", 0));
    }
    void OnClickCallBack(System.Collections.Generic.List<MsgData> data)
    {
        GuideManager.me.SendEquipGuide();
        // Marks the piece as worn, so the next UpdateUi shows the Name447 label and routes the
        // button to OnEquipBackBtnClick. The reply data is not read.
        UiCardData.me.mainPanel.isNowEquip = true;
        UiCardData.me.UpdateCard();
        UiCardData.me.isClickQuality = false;
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
    }
    void OffClickCallBack(System.Collections.Generic.List<MsgData> data)
    {
        // Unlike the equip callback, this one sets the tab to EquipArea, so the redraw leaves this
        // detail view for the equip area.
        UiCardData.me.tab = UiCardData.Tab.EquipArea;
        GuideManager.me.SendEquipGuide();
        UiCardData.me.UpdateCard();
        UiCardData.me.isClickQuality = false;
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
    }
}
/// <summary>
/// Holds the widgets of one suit slot and the Equip it shows; Init fills the fields and the
/// UpdateEffect delegate before Show is called.
/// </summary>
public class SuitItems
{
    public System.Action<bool,UITexture> UpdateEffect;
    public UILabel name;
    public UISprite kuang;
    public UISprite icon;
    public UISprite Di;
    public GameObject texiao;
    public GameObject JiaHao;
    public Equip mEquip;
	public GameObject mObj;
	public GameObject jh;
    public UITexture physicKuang;  

    /// <summary>
    /// Sets the name, frame and icon from the piece. isEquipOn then chooses a look: true turns the
    /// effect on, tints physicKuang with the quality colour, uses the normal atlases and hides jh;
    /// false turns the effect off, sets white, uses the grey atlases and shows jh.
    /// </summary>
    public void Show(Equip equip, bool isEquipOn = false)
    {
		mEquip = equip;
        name.text = equip.item.Name;
        kuang.spriteName = "itemquality/pinzhi_000" + equip.EquipDatas.Quality;
        icon.spriteName = equip.item.Icon;
        // The background follows this set piece's own quality, as the frame does. Quality 1 uses
        // the plain background; quality q above that uses background q-1.
        if (equip.EquipDatas.Quality == 1)
            Di.spriteName = "itemquality/pinzhi_bg";
        else
            Di.spriteName = "itemquality/pinzhi_bg0" + (equip.EquipDatas.Quality - 1);
        Object.Destroy(JiaHao);
        if (isEquipOn)
        {
            UpdateEffect(true,physicKuang);
            physicKuang.color = GameData.Ins.GetColor(equip.EquipDatas.Quality);
            SetAtlas(Game.Ins.atlasItems,Game.Ins.atlasCommon);
            jh.SetActive(false);
        }
        else
        {
            UpdateEffect(false, physicKuang);
            physicKuang.color = Color.white;
            SetAtlas(Game.Ins.atlasItemsGrey,Game.Ins.atlasCommonGrey);
            jh.SetActive(true);
        }
    }
    /// <summary>
    /// Swaps only the icon and the background atlases; kuang keeps whatever atlas it already has.
    /// </summary>
    private void SetAtlas(UIAtlas item, UIAtlas comm)
    {
        icon.atlas= item;
        Di.atlas = comm;
    }
}

/// <summary>
/// An empty MonoBehaviour with no members, so it adds nothing to Unity's base behaviour.
/// </summary>
public class UIEquipBapItem : MonoBehaviour
{
}
