/*
 * Renders one sign-in reward tile. UpdateItemUi takes a SignDayData and picks the icon, atlas,
 * quality frame and background by reward Type, then fills the day, count and VIP-double labels.
 * RefreshUi separately toggles the claimable and claimed markers. The icon's original atlas is
 * cached on the first UpdateItemUi call so that a tile can switch back to it after showing a card.
 * A Type outside 1 to 4 leaves the icon and frames as they were, but the labels are still updated.
 */
using UnityEngine;
using Net.Data;
using UI;

public class SignItem : MonoBehaviour
{
    public SignDayData m_data;
    public GameObject pKeling;
    public GameObject pYiLing;
    public UISprite pIcon;
    public UILabel pCountLabel;
    public UILabel pVipDoubleLabel;
    public GameObject pVipDoubleObj;
    public UILabel pDayLabel;
    public GameObject suiPian;
    public UISprite pKuang;
    private UIAtlas m_iconAtlas;

    internal void UpdateItemUi(SignDayData signDayData)
    {
        m_data = signDayData;
        // The cache is filled only while it is null, so it captures the atlas the tile starts with
        // before case 3 can replace it, and later calls reuse that atlas.
        if (m_iconAtlas == null)
        {
            m_iconAtlas = pIcon.atlas;
        }
        switch (signDayData.Type)
        {
            case 1:
                pIcon.atlas = m_iconAtlas;
                pIcon.spriteName = Singleton<Table<ItemData>>.me.GetById(signDayData.ItemId).Icon;
                // The frame sprite name is the prefix plus the quality number: quality 3 gives
                // "itemquality/pinzhi_0003".
                pKuang.spriteName = "itemquality/pinzhi_000" + Singleton<Table<ItemData>>.me.GetById(signDayData.ItemId).Quality;
                // m_BgQuality is indexed by Quality - 1, so quality 1 maps to the first background
                // and the item's quality must be at least 1.
                PanelTools.FindChild<UISprite>(gameObject, "Di").spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(signDayData.ItemId).Quality - 1];
                break;
            case 2:
                pIcon.atlas = m_iconAtlas;
                pIcon.spriteName = "ZuanShi01";
                // For diamonds the quality comes from Utils based on the reward count rather than
                // from the item table, and the same value drives both the frame and the
                // background.
                pKuang.spriteName = "itemquality/pinzhi_000" + Utils.UpdateCoinOrDiamondQuality(10001, signDayData.Count);
                PanelTools.FindChild<UISprite>(gameObject, "Di").spriteName = GameData.m_BgQuality[Utils.UpdateCoinOrDiamondQuality(10001, signDayData.Count) - 1];
                break;
            case 3:
                // Card rewards switch the icon to the card head atlas. Item, diamond and coin
                // cases restore the original atlas.
                pIcon.atlas =Game.Ins.atlasCardhead;
                pIcon.spriteName = Singleton<Table<CardTableData>>.me.GetById(signDayData.ItemId).Card2DFigure;
                // The card case looks up the same ItemId in both the card table and the item
                // table, so the id has to exist in both.
                pKuang.spriteName = "itemquality/pinzhi_000" + Singleton<Table<ItemData>>.me.GetById(signDayData.ItemId).Quality;
                PanelTools.FindChild<UISprite>(gameObject, "Di").spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(signDayData.ItemId).Quality - 1];
                break;
            case 4:
                pIcon.atlas = m_iconAtlas;
                pIcon.spriteName = "JinBi01";
                pKuang.spriteName = "itemquality/pinzhi_000" + Utils.UpdateCoinOrDiamondQuality(10000, signDayData.Count);
                PanelTools.FindChild<UISprite>(gameObject, "Di").spriteName = GameData.m_BgQuality[Utils.UpdateCoinOrDiamondQuality(10000, signDayData.Count) - 1];
                break;
            default:
                break;

        }
        pDayLabel.text = signDayData.Day.ToString();
        pCountLabel.text = "X" + signDayData.Count.ToString();

        // A DoubleLevel of 0 hides the badge. Otherwise, for example, DoubleLevel 3 shows "V3"
        // followed by the localized string.
        if (signDayData.DoubleLevel == 0)
        {
            pVipDoubleObj.SetActive(false);
        }
        else
        {
            pVipDoubleObj.SetActive(true);
            pVipDoubleLabel.text = "V" + signDayData.DoubleLevel + Singleton<StringManager>.me.GetById(StringIndex.Name169);
        }

    }

    /// <summary>
    /// Exactly one of the two markers is visible afterwards: true shows pYiLing and false shows
    /// pKeling.
    /// </summary>
    public void RefreshUi(bool isHadLingQU)
    {
        if (isHadLingQU)
        {
            pKeling.SetActive(false);
            pYiLing.SetActive(true);
        }
        else
        {
            pKeling.SetActive(true);
            pYiLing.SetActive(false);
        }
    }
}
