/*
 * Enumerations for equipment slots, equipment attributes, item types, gain sources, grid kinds,
 * shop backgrounds, member ranks, resolve sources and drag panels. The first three put a
 * DescriptionAttribute from System.ComponentModel on their members, holding a display label that
 * can be read back through reflection on the enum field. Members without an explicit value take
 * the previous value plus 1, or 0 if they come first.
 */
using System.ComponentModel;

namespace Client.Data
{
    public enum ENUM_EQUIPTYPE
    {
        /// <summary>
        /// Weapon is set to 1, so the later slots are 2, 3 and 4, and no member has the value 0.
        /// </summary>
        [DescriptionAttribute("武器")]
        Weapon = 1,
        [DescriptionAttribute("衣服")]
        Helmet,
        [DescriptionAttribute("饰品")]
        Necklace,
        [DescriptionAttribute("鞋")]
        Breastplate,
    }

    public enum ENUM_EQUIPATT
    {
        /// <summary>
        /// None is 0, so default(ENUM_EQUIPATT) is None, and Ap through HpTake run from 1 to 12.
        /// </summary>
        [DescriptionAttribute("NULL")]
        None = 0,
        [DescriptionAttribute("攻击")]
        Ap = 1,
        [DescriptionAttribute("物防")]
        Dpp,
        [DescriptionAttribute("魔防")]
        Dmp,
        [DescriptionAttribute("生命")]
        Hp,
        [DescriptionAttribute("速度")]
        Sp,
        [DescriptionAttribute("暴击")]
        Cp,
        [DescriptionAttribute("暴伤减免")]
        Dcp,
        [DescriptionAttribute("命中")]
        Tp,
        [DescriptionAttribute("闪避")]
        Dtp,
        [DescriptionAttribute("初始能量")]
        OriMp,
        [DescriptionAttribute("血量恢复")]
        HpRe,
        [DescriptionAttribute("能量恢复")]
        MpRe,
        [DescriptionAttribute("吸血")]
        HpTake,
    }

    public enum ENUM_ITEMTYPE
    {
        /// <summary>
        /// Values fall in separate bands: NONE is 0, ItemFrag to TuPo run 1 to 14, FuWen is 100 and
        /// Equip 101, then ShowItem is 1000 and HuoBi 10000. A member added after TuPo would take
        /// 15, and one added after Equip would take 102.
        /// </summary>
        [DescriptionAttribute("无")]
        NONE = 0,
        [DescriptionAttribute("碎片")]
        ItemFrag,
        [DescriptionAttribute("经验药")]
        Exp,
        [DescriptionAttribute("杂货")]
        Groceries,
        [DescriptionAttribute("兽魂")]
        ShouHun,
        [DescriptionAttribute("升星道具")]
        QiangHuaCaiLiao,
        [DescriptionAttribute("恋爱道具")]
        LoveItem,
        [DescriptionAttribute("体力药")]
        TiLiItem,
        [DescriptionAttribute("礼包")]
        LiBaoItem,
        [DescriptionAttribute("装备碎片")]
        EquipPicec,
        [DescriptionAttribute("进阶道具")]
        JinJieItem,
        [DescriptionAttribute("神兽经验")]
        GodFrag,
        [DescriptionAttribute("战队经验")]
        TeamFrag,
        [DescriptionAttribute("培养道具")]
        PeiYang,
        [DescriptionAttribute("突破道具")]
        TuPo,

        [DescriptionAttribute("符文")]
        FuWen = 100,
        [DescriptionAttribute("装备")]
        Equip,

        [DescriptionAttribute("展示道具")]
        ShowItem = 1000,
        [DescriptionAttribute("货币")]
        HuoBi = 10000,
    }

    public enum GainType
    {
        InstanceNormal,
        InstanceHard,
        InstanceLabour,
        Arena,
        Trial,
        Trian,
        GodAnimal,
        ShopNormal,
        ShopArena,
        ShopExped,
        ShopSeaway,
        CallCoin,
        CallDiamond,
        WorldBoss,
        ThousandTower,
    }

    /// <summary>
    /// Numbered 0 to 17 by position, from None at 0 through ThousandLayersTower at 17.
    /// </summary>
    public enum GridType
    {
        None,
        InstanceGrid,
        ArenaDefendGrid,
        ArenaChallengeGrid,
        CrusadeGrid,//征讨
        TrialGrid,
        TrainGrid,
        GodAnimalGrid,
        EscortLandGrid,//远征战术图
        EscortShipGrid,
        EscortLandDefend,//远征战术防守
        EscortShipDefend,
        KOFGrid,
        LabourIns,
        HeroTrain,
        WorldBossGrid,
        WorldBossDefendGrid,
        ThousandLayersTower,
    }

    public enum ShopBgType
    {
        /// <summary>
        /// Null is declared last and so has the value 5; default(ShopBgType) is MainShop, not Null.
        /// </summary>
        MainShop,
        ArenaShop,
        CrusadeShop,
        SeawayShop,
        LabourShop,
        Null,
    }

    public enum LabourMemeberType
    {
        Normal,
        Manager,
        Boss,
    }

    public enum ResolveFrom
    {
        bag,
        card,
    }

    public enum DragPanelType
    {
        NULL,
        GridPanel,
        CheckPanel
    }
}
