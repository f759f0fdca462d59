/*
 * Shows one reward row: "X" plus the amount, a fragment mark for ItemType 9, a quality frame, a
 * quality background, and the icon at 50 by 50.
 */
using Client.Data;
using UI;
using UnityEngine;

public class UiTaskRewarditem : UiCommon
{
    public UISprite mSprite;//图标
    public UILabel NumLbl;//数量
    public GameObject suiPian;
    public UISprite kuang;            
    public UISprite Di;

    public void UpdateUi(Item item, int num, bool isTeamExp = false)
    {
        NumLbl.text = "X" + num;
        suiPian.SetActive(item.item.ItemType == 9 ? true : false);
        if (item.IsCard)
        {
            mSprite.atlas = Game.Ins.atlasCardhead;
            // Card frames use two-digit quality numbers: quality 7 gives "kapaipinzhi_0007" and 12
            // gives "kapaipinzhi_0012".
            kuang.spriteName = item.item.Quality < 10 ? "cardquality/kapaipinzhi_000" + item.item.Quality : "cardquality/kapaipinzhi_00" + item.item.Quality;
        }
        else
        {
            kuang.spriteName = "itemquality/pinzhi_000" + item.item.Quality;
        }
        mSprite.spriteName = item.item.Icon;
        // m_BgQuality is indexed by Quality − 1, so Quality must be at least 1; quality 1 uses
        // entry 0.
        Di.spriteName = GameData.m_BgQuality[item.item.Quality - 1];
        mSprite.width = 50;
        mSprite.height = 50;
    }
}
