/*
 * Panel that shows carnival final reward progress and an obtainable item count. It starts hidden
 * once its widgets are found and redraws from carnival data each time it is shown.
 */
using UnityEngine;
using UI;
using System.Collections.Generic;
using DataMgr;
using Client.Data;

namespace UI
{
public class UICanivalFinalReward : PanelBase
{
    private const PanelID id = PanelID.CarnivalFinalRewardPanel;

    //进度
    private UILabel labelJinDu;
    //物品
    private UILabel labelNum;

    public override string GetResPath()
    {
        return "UiCarnivalReward.prefab";
    }

    public override PanelID GetPanelID()
    {
        return PanelID.CarnivalFinalRewardPanel;
    }

    protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
    {
        //关闭按钮
        m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
        //进度
        labelJinDu = PanelTools.Find<UILabel>(Root, "Text/LabelJindu");
        //可获得数量
        labelNum = PanelTools.Find<UILabel>(Root, "Text/LabelNum");

        SetVisible(false);
    }

    protected override void onShow()
    {
        base.onShow();
        UpdateUI();
    }

    //刷新UI
    private void UpdateUI()
    {
        //获取包含次数和可获得物品数量
        int[] nums = DataManager.getCarnivalData().GetFinalProgressAndNum();
        // The array must hold at least three values: the first two form the "a/b" progress text
        // and the third is the count, so {3, 10, 5} reads 3/10 and 5.
        labelJinDu.text = nums[0] + "/" + nums[1];
        labelNum.text = nums[2].ToString();
    }
}
}
