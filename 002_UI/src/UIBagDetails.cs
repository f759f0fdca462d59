/*
 * Fills the bag detail pane from the item in UiBagData.detailArea and routes its two buttons to
 * other panels. UpdateUi draws ordinary items and UpdateEquipUi draws equipment; the equipment
 * view hides the sale row, shows the stats block and puts the sell price in the owned-count row.
 * The button labels and actions depend on the numeric item type. The main button opens the soul
 * stone upgrade, the potion use panel, the equipment decompose screen or the bag's sell dialog,
 * and the second button opens the potion panel or the acquisition panel. Both views read
 * detailArea.item, so Select must have set it first.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using Net.Data;
using UI;
using UnityEngine;

public class UIBagDetails : UiCommon
{
    public delegate void TabClickEvent(int id);

    public TabClickEvent SellClick;
    public UILabel ItemName;
    public UILabel ItemLv;
    public UILabel ItemOwnNum;
    public UILabel ItemSale;
    public UILabel ItemLevelShu;
    public UILabel OwnShu;
    public UILabel SaleShu;
    public UILabel saleDes;//出售字符;

    public UILabel ItemDesc;
    public BagItem ItemIcon;
    public GameObject SellBtn;
    public GameObject GetBtn;

    public GameObject ScrollGo;

    public UILabel itemTypeLab;

    private int curType;
    private List<GameObject> BagItemArr;

    public GameObject EquipProperty;
    /// <summary>
    /// UpdateEquipUi writes to slots 0, 2 and 3, so this array needs at least four labels.
    /// </summary>
    public UILabel[] ShuXingLab;
    public UILabel[] TaoZhuangShuXing;

    void Awake()
    {
    }

    /// <summary>
    /// Re-shows the sale label and value that UpdateEquipUi hides, so the two views can follow each
    /// other in either order.
    /// </summary>
    public override void UpdateUi()
    {
        UI.PanelTools.Find(gameObject,"DetailsScroll/saleLabel").SetActive(true);
        SaleShu.gameObject.SetActive(true);

        // Puts the scroll area back at a fixed offset each time, so a new item does not open at
        // the previous scroll position.
        ScrollGo.transform.localPosition = new Vector3(5, -5, 0);
        ScrollGo.GetComponent<UIPanel>().clipOffset = new Vector2(2.7f, 0);
        UI.PanelTools.Find<UILabel>(gameObject, "DetailsScroll/saleLabel").text = StringManager.me.GetById(StringIndex.Name680);
        var detailArea = UiBagData.me.detailArea;
        ItemName.text = detailArea.item.item.Name;
        ItemLv.text = StringManager.me.GetById(StringIndex.Name105);
        ItemLevelShu.text = detailArea.item.item.NeedLevel.ToString();
        ItemOwnNum.text = StringManager.me.GetById(StringIndex.Name106);
        OwnShu.text = detailArea.item.count.ToString();
        ItemSale.text = StringManager.me.GetById(StringIndex.Name107);
        SaleShu.text = detailArea.item.item.SellCoin.ToString();
        ItemDesc.text = StringManager.me.GetById(StringIndex.Name108) + detailArea.item.item.Desc;
        ItemIcon.InitShow(UiBagData.me.detailArea.item);

        // The item type number is cast to ENUM_ITEMTYPE to look up its display name.
        itemTypeLab.text = "[" + GameData.Ins.GetDesc((ENUM_ITEMTYPE)detailArea.item.item.ItemType) + "]";
        EquipProperty.SetActive(false);//显示装备属性;  

        // Type 9 gets string Name461, the same text UpdateEquipUi puts on this button.
        if (detailArea.item.item.ItemType == 9)
        {
            UI.PanelTools.Find<UILabel>(SellBtn, "Animation/Label").text = StringManager.me.GetById(StringIndex.Name461);
        }
        else if (UiBagData.me.detailArea.item.item.ItemType == 2 ||
                 UiBagData.me.detailArea.item.item.ItemType == 7) //魂石界面里，出售改为使用;
        {
            UI.PanelTools.Find<UILabel>(SellBtn, "Animation/Label").text = StringManager.me.GetById(StringIndex.Name677);
        }
        else
        {
            UI.PanelTools.Find<UILabel>(SellBtn, "Animation/Label").text =
                StringManager.me.GetById(StringIndex.Name678);
        }

        // Only type 8 relabels the second button; every other type gets Name679.
        if (UiBagData.me.detailArea.item.item.ItemType == 8)
        {
            UI.PanelTools.Find<UILabel>(GetBtn, "Animation/Label").text = StringManager.me.GetById(StringIndex.Name677);
        }
        else
        {
            UI.PanelTools.Find<UILabel>(GetBtn, "Animation/Label").text =
                StringManager.me.GetById(StringIndex.Name679);
        }

        // Experience, stamina items, equipment pieces and equipment get one caption; every other
        // type gets the other.
        saleDes.text = ItemTypeValueShow((ENUM_ITEMTYPE) detailArea.item.item.ItemType);//判断显示阅历或出售;

        // Each handler is removed before it is added, so repeated refreshes keep one subscription
        // per button.
        UIEventListener.Get(SellBtn).onClick -= OnClick;
        UIEventListener.Get(SellBtn).onClick += OnClick;
        UIEventListener.Get(GetBtn).onClick -= OnGetClick;
        UIEventListener.Get(GetBtn).onClick += OnGetClick;
    }

    /// <summary>
    /// Draws an equipment entry. The icon comes from detailArea.item rather than from the equip
    /// argument, so it matches the argument only when that is the selected item.
    /// </summary>
    public void UpdateEquipUi(Client.Data.Equip equip)
    {
        //显示装备属性-//看是否装备;
        itemTypeLab.text = "[" +
                           DataManager.getEquipStrengthData().GetEquipType(equip.EquipDatas.Type) +
                           "]";
        SaleShu.gameObject.SetActive(false);
        UI.PanelTools.Find(gameObject, "DetailsScroll/saleLabel").SetActive(false);
        ScrollGo.transform.localPosition = new Vector3(5, -5, 0);
        ScrollGo.GetComponent<UIPanel>().clipOffset = new Vector2(2.7f, 0);


        ItemName.text = equip.item.Name;
        ItemLv.text = StringManager.me.GetById(StringIndex.Name105);
        ItemLevelShu.text = equip.item.NeedLevel.ToString();
        // The owned-count row is reused for the sell price and ItemSale is cleared; no stack count
        // is shown for equipment.
        ItemOwnNum.text = StringManager.me.GetById(StringIndex.Name107);
        OwnShu.text = equip.item.SellCoin.ToString();
        ItemSale.text = string.Empty;
        ItemDesc.text = StringManager.me.GetById(StringIndex.Name108) + equip.item.Desc;
        ItemIcon.InitShow(UiBagData.me.detailArea.item);

        UI.PanelTools.Find<UILabel>(GetBtn, "Animation/Label").text =
            StringManager.me.GetById(StringIndex.Name679);
        EquipProperty.SetActive(true);
        UI.PanelTools.Find<UILabel>(gameObject, "DetailsScroll/OwnNum").text =ItemTypeValueShow(ENUM_ITEMTYPE.Equip);
        // The strength data writes the stat values into labels 0, 2 and 3; label 1 is left
        // unchanged here.
        DataManager.getEquipStrengthData().UpdataPropertyShow(ShuXingLab[0],
            ShuXingLab[2], ShuXingLab[3], equip, false);
        UI.PanelTools.Find<UILabel>(SellBtn, "Animation/Label").text =StringManager.me.GetById(StringIndex.Name461);    
        UIEventListener.Get(SellBtn).onClick -= OnClick;
        UIEventListener.Get(SellBtn).onClick += OnClick;
        UIEventListener.Get(GetBtn).onClick -= OnGetClick;
        UIEventListener.Get(GetBtn).onClick += OnGetClick;
    }

    /// <summary>
    /// Picks the caption for the value row: Name682 for the four listed types and Name681 for all
    /// others.
    /// </summary>
    private string ItemTypeValueShow(ENUM_ITEMTYPE itemType)
    {
        if (itemType == ENUM_ITEMTYPE.Exp || itemType == ENUM_ITEMTYPE.TiLiItem ||
            itemType == ENUM_ITEMTYPE.EquipPicec || itemType == ENUM_ITEMTYPE.Equip)
        {
            return StringManager.me.GetById(StringIndex.Name682);
        }
        else
        {
            return StringManager.me.GetById(StringIndex.Name681);
        }
    }

    private void OnGetClick(GameObject go)
    {
        // Stamina items go straight to the use panel with the selected entry and skip the
        // acquisition panel.
        if (UiBagData.me.detailArea.item.item.ItemType == ((int) Net.Data.ItemType.TiLiItem))//跳出时力药智能使用;
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsUsePanel, null, true);
            PanelManage.me.GetPanel<UiVigourGoodsUsePanel>(PanelID.VigourGoodsUsePanel)
                      .UpdateUI(UiBagData.me.detailArea.item, false);
            return;
        }

        var item = UiBagData.me.detailArea.item;
        int itemId = item.item.Id;
        UIHeroGain GainPanel = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        // Marks the bag as the source before the gain panel opens.
        DataManager.getGainData().SetType(PanelFromType.Bag);
        // The type is read from the static item table by id, not from the bag entry. Type 1 passes
        // the id as a hero id with mode 0; type 101 and every other type pass it as an item id
        // with mode 1.
        switch (Singleton<Table<ItemData>>.me.GetById(itemId).ItemType)
        {
            case 1: //魂石;//魂卡类型;
                   GainPanel.m_GainTypeNum = 0;
                   GainPanel.m_GainHeroid = itemId;
                   break;
            case 101://魂卡,出站;
                GainPanel.m_GainTypeNum = 1;
                GainPanel.m_GainItemId = itemId;//道具id,类型,id(isOwn来判断是不是英雄);
                break;
            default:
                GainPanel.m_GainTypeNum = 1;
                GainPanel.m_GainItemId = itemId;
                break;
        }

        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel, null, true);
    }

    /// <summary>
    /// Main button. Each branch either switches to another panel or opens the bag's sell dialog;
    /// nothing is sold directly here.
    /// </summary>
    private void OnClick(GameObject go)
    {
        Debuger.Log(" click========================= ");
        // Does nothing unless UICamera reports a hovered object.
        if (UICamera.hoveredObject != null)
        {
            if (UiBagData.me.detailArea.item.item.ItemType == 2)//魂石的使用（魂石升级）
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CardBagLevelUpPanel, null, true);//界面切换含魂石界面的跳转
            }
            else if (UiBagData.me.detailArea.item.item.ItemType == 7) //药品的使用，直接跳转至药品界面
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsUsePanel, null, true);
                PanelManage.me.GetPanel<UiVigourGoodsUsePanel>(PanelID.VigourGoodsUsePanel)
                          .UpdateUI(UiBagData.me.detailArea.item, false);
            }
            else
            {
                // A successful cast to Equip selects the decompose route.
                var eq = UiBagData.me.detailArea.item as Client.Data.Equip;
                if (eq != null)
                {
                    if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen, true))
                        return;
                    // The resolve lists are cleared first so that only this item is queued.
                    // Quality 2 goes to greenEquip, 3 to blueEquip and anything above 3 to
                    // resolveEquipList. Quality 1 or lower is queued nowhere, but the screen still
                    // opens.
                    DataManager.getEquipResolveData().ClearAllItem();
                    if (eq.EquipDatas.Quality == 2)
                        DataManager.getEquipResolveData().AddItem(DataManager.getEquipResolveData().greenEquip, eq);
                    if (eq.EquipDatas.Quality == 3)
                        DataManager.getEquipResolveData().AddItem(DataManager.getEquipResolveData().blueEquip, eq);
                    if (eq.EquipDatas.Quality > 3)
                        DataManager.getEquipResolveData().AddItem(DataManager.getEquipResolveData().resolveEquipList, eq);
                    // Records the bag as the origin before the resolve screen opens.
                    DataManager.getEquipResolveData()._from = ResolveFrom.bag;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipResolveInfo, null, true);
                }
                else
                {
                    // Equipment pieces need the equipment system unlocked; other items go to the
                    // sell dialog whether or not it is unlocked.
                    if (UiBagData.me.detailArea.item.item.ItemType == (int)Net.Data.ItemType.EquipPicec && !SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen, true))
                        return;                    

                    // 通用物品的处理;
                    var item = UiBagData.me.detailArea;
                    // Passes the name, sell price and stack count as strings, together with the
                    // entry itself.
                    PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel)
                        .ShowClick(item.item.item.Name, item.item.item.SellCoin.ToString(),
                            item.item.count.ToString(), item.item);
                }
            }
        }
    }

    /// <summary>
    /// Builds "name：value" for stat type numbers 1 to 13. For types 6 and 7 the value is divided by
    /// 10000 and shown as a percentage with one decimal, so 1250 becomes 0.125 and shows as about
    /// 12.5%. An unknown type gives an empty name followed by the separator and the value.
    /// </summary>
    private string ConvertAttTypeToChinese(int proType, int value)
    {
        string result = string.Empty;
        string valueShow = value.ToString();
        switch (proType)
        {
            case 1:
                result = StringManager.me.GetById(StringIndex.Name109);
                break;
            case 2:
                result = StringManager.me.GetById(StringIndex.Name110);
                break;
            case 3:
                result = StringManager.me.GetById(StringIndex.Name111);
                break;
            case 4:
                result = StringManager.me.GetById(StringIndex.Name112);
                break;
            case 5:
                result = StringManager.me.GetById(StringIndex.Name113);
                break;
            case 6:
                result = StringManager.me.GetById(StringIndex.Name114);
                valueShow = string.Format("{0:P1}", value/10000f);
                break;
            case 7:
                result = StringManager.me.GetById(StringIndex.Name115);
                valueShow = string.Format("{0:P1}", value/10000f);
                break;
            case 8:
                result = StringManager.me.GetById(StringIndex.Name116);
                break;
            case 9:
                result = StringManager.me.GetById(StringIndex.Name117);
                break;
            case 10:
                result = StringManager.me.GetById(StringIndex.Name118);
                break;
            case 11:
                result = StringManager.me.GetById(StringIndex.Name119);
                break;
            case 12:
                result = StringManager.me.GetById(StringIndex.Name120);
                break;

            case 13:
                result = (StringManager.me.GetById(StringIndex.Name121));
                break;
        }
        return (result + "：" + valueShow);
    }
}
