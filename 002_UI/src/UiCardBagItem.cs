/*
 * Shows one required material for the card quality screen. The slot at pos in
 * UiCardData.me.qualityArea.needItems supplies the icon and an owned/needed count, and both turn
 * red with a warning label when fewer are owned than needed. Start draws it once, so pos must be
 * set before the first frame, and any later change needs another call to UpdateUi.
 */
using Client.Data;
using UnityEngine;

/// <summary>
/// UiCardBagPanel:需要道具物品
/// </summary>
public class UiCardBagItem : MonoBehaviour
{
    public UISprite lpIcon;//物品图片
    public UILabel lbItemNum;//数量
    public UILabel lbCondition;//达标提示

    /// <summary>
    /// 当前物品在数组Items中的位置
    /// </summary>
    public int pos;

    public void UpdateUi()
    {
        lpIcon.spriteName = UiCardData.me.qualityArea.needItems[pos].item.item.Icon;//更新图片
        if (UiCardData.me.qualityArea.needItems[pos].count < UiCardData.me.qualityArea.needItems[pos].needCount)
        {
            lbItemNum.color = Color.red;
            lbCondition.gameObject.SetActive(true);
            lbCondition.text = StringManager.me.GetById(StringIndex.Name124);
            lbCondition.color = Color.red;
        }
        else
        {
            lbItemNum.color = Color.white;
            lbCondition.gameObject.SetActive(false);
        }

        lbItemNum.text = UiCardData.me.qualityArea.needItems[pos].count + "/"
                                  + UiCardData.me.qualityArea.needItems[pos].needCount;//“拥有/需要”数量
    }
    void Start()
    {
        UpdateUi();
    }
}
