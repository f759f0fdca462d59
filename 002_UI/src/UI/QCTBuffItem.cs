using System.Collections.Generic;
using Client.Data;
using Net;
using UI;
using UnityEngine;

/// <summary>
/// One buff on offer in the tower's buff panel between floors: its description, property,
/// value and icon, and a sold tag once bought. A team buff is bought here; a buff for one hero
/// is kept in the tower data and the hero list picks the hero and buys it.
/// </summary>
public class QCTBuffItem
{
    private UILabel desc;
    private UILabel proType;
    private UILabel proValue;
    private UISprite icon;
    private GameObject sellOverObj;
    private QCTBuffData data;
    private UiQianCengTaBuffPanel buffPanel;
    private bool IsBuy;

    public void Init(GameObject obj, UiQianCengTaBuffPanel _buffPanel)
    {
        desc = PanelTools.Find<UILabel>(obj, "Item/ShuoMing");
        proType = PanelTools.Find<UILabel>(obj, "Item/Title/Label");
        proValue = PanelTools.Find<UILabel>(obj, "Item/WuPinTu/XiaoHao");
        sellOverObj = PanelTools.Find(obj, "Item/SellTag");
        icon = PanelTools.Find<UISprite>(obj, "Item/WuPinTu/TuPian/Tu");
        buffPanel = _buffPanel;
        UIEventListener.Get(obj).onClick = OnBtnClick;
    }

    public void Show(QCTBuffData buffData, bool isbuy)
    {
        IsBuy = isbuy;
        data = buffData;
        sellOverObj.SetActive(isbuy);
        desc.text = data.Desc;
        proType.text = DataMgr.DataManager.getQCTdata().getValueType(data.Property);
        // ValueType 1 is kept in ten-thousandths, so 1500 shows as 15.0%.
        proValue.text = data.ValueType == 1 ? (data.Value / 10000f).ToString("0.0%") : data.Value.ToString();
        icon.spriteName = data.Icon;
    }

    private void OnBtnClick(GameObject go)
    {
        Net.Data.Tower towerData = UserData.me.player.Tower;
        if (IsBuy)
        {
            PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1014), ErrorID.Def);
            return;
        }
        if (data.NeedStar > (towerData.OneceGetStar - towerData.ConsumStar))
        {
            PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1015), ErrorID.Def);
            return;
        }
        // Target 1 is a buff for the whole team (card id 0).
        if (data.Target == 1)
        {
            HttpMgr.me.SendMsg("tower/bugbuff", MsgBack, false, UrlParam.GenParams("id", data.Id), UrlParam.GenParams("cardid", 0));
        }
        else
        {
            DataMgr.DataManager.getQCTdata().buffdata = data;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QCTHeroList, null, true);
        }
    }

    private void MsgBack(List<MsgData> listdata)
    {
        Show(data, UserData.me.player.Tower.Buff[data.Id]);
        buffPanel.CheckIsClose();
    }
}
