/*
 * Sweep-mode buff purchase: a view with three tiered buff buttons plus a button whose action
 * depends on sweep progress. While SweepBuffIndex is below SweepBuffMax, the button sends
 * tower/sweepbuff with mode 0 and refreshes on reply. After that it sends mode 1, and on reply it
 * restarts the sweep panel's tweener at sweepIndex and then advances sweepIndex. QCTSweepBuffItem
 * buys whole-team buffs directly; for other buffs it stores the choice in the QCT data and opens
 * the hero list to pick a target.
 */
using Client.Data;
using Net;
using SLG;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

// 前层塔购买
public class UiQCTSweepBuffBuy : UiCommon
{
    public UILabel leftStars;
    public UILabel btnName;
    public GameObject btn;
    public QCTSweepBuffItem[] buffBtns = new QCTSweepBuffItem[3];

    public UiQCTSweepBuffBuy()
    {

    }

    public override void Init()
    {
        base.Init();
        Debuger.Log("Sweep   Buff   Init");

        UIEventListener.Get(btn).onClick = OnOverClick;
        for (int i = 0; i < 3; i++)
        {
            buffBtns[i] = new QCTSweepBuffItem();
            buffBtns[i].Init(PanelTools.Find(gameObject, "Button" + (i + 1)), this);
        }
    }

    public override void UpdateUi()
    {
        UpdateShow();
    }

    public void UpdateShow()
    {
        // The label shows Name1019 while SweepBuffIndex is below SweepBuffMax and Name1020 once it
        // reaches it, matching the mode OnOverClick will send.
        btnName.text = UserData.me.player.Tower.SweepBuffIndex < UserData.me.player.Tower.SweepBuffMax ? StringManager.me.GetById(StringIndex.Name1019) : StringManager.me.GetById(StringIndex.Name1020);
        Net.Data.Tower towerData = UserData.me.player.Tower;
        leftStars.text = (towerData.OneceGetStar - towerData.ConsumStar).ToString();
        if (towerData.Buff == null)
        {
            return;
        }
        foreach (var pair in towerData.Buff)
        {
            QCTBuffData buffData = Singleton<Table<QCTBuffData>>.me.GetById(pair.Key);
            // Same tiering as the tower buff panel: 3 stars go to the first button, 15 to the
            // second, others to the third.
            if (buffData.NeedStar == 3)
            {
                buffBtns[0].Show(buffData, pair.Value);
            }
            else if (buffData.NeedStar == 15)
            {
                buffBtns[1].Show(buffData, pair.Value);
            }
            else
            {
                buffBtns[2].Show(buffData, pair.Value);
            }
        }
    }
       
    public void CheckIsClose()
    {
        Net.Data.Tower towerData = UserData.me.player.Tower;
        leftStars.text = (towerData.OneceGetStar - towerData.ConsumStar).ToString();
    }

    private void OnOverClick(GameObject go)
    {
        if (UserData.me.player.Tower.SweepBuffIndex < UserData.me.player.Tower.SweepBuffMax)
        {
            HttpMgr.me.SendMsg("tower/sweepbuff", BackDo,false,UrlParam.GenParams("mode", 0));
        }
        else
        {
            HttpMgr.me.SendMsg("tower/sweepbuff", BackDo1, false, UrlParam.GenParams("mode", 1));
        }
    }

    private void BackDo(List<Net.MsgData> data)
    {
        UpdateShow();
    }

    private void BackDo1(List<Net.MsgData> data)
    {
        // The current sweepIndex is passed before it is incremented, so each reply uses the value
        // held before that reply.
        PanelManage.me.GetPanel<UiQianCengTaSaoDangPanel>(PanelID.QCTSaoDang).ResetTweener(DataMgr.DataManager.getQCTdata().sweepIndex);
        DataMgr.DataManager.getQCTdata().sweepIndex++;
    }
}

public class QCTSweepBuffItem
{
    private UILabel useStar;
    private UISprite icon;
    private GameObject sellOverObj;
    private UILabel desc;
    private QCTBuffData data;
    private UILabel proType;
    private UILabel proValue;
    private UiQCTSweepBuffBuy buffPanel;
    private bool IsBuy;

    public QCTSweepBuffItem()
    {

    }

    public void Init(GameObject obj, UiQCTSweepBuffBuy _buffPanel)
    {
        desc = PanelTools.Find<UILabel>(obj, "Item/ShuoMing");//Description
        proType = PanelTools.Find<UILabel>(obj, "Item/Title/Label");
        proValue = PanelTools.Find<UILabel>(obj, "Item/WuPinTu/XiaoHao");
        sellOverObj = PanelTools.Find(obj, "Item/SellTag");
        buffPanel = _buffPanel;
        icon = PanelTools.Find<UISprite>(obj, "Item/WuPinTu/TuPian/Tu");
        UIEventListener.Get(obj).onClick = OnBtnClick;
    }

    public void Show(QCTBuffData buffId, bool isbuy)
    {
        IsBuy = isbuy;
        data = buffId;
        sellOverObj.SetActive(isbuy);
        desc.text = data.Desc;

        proType.text = DataMgr.DataManager.getQCTdata().getValueType(data.Property);
        // ValueType 1 is stored in ten-thousandths and shown as a percent with one decimal, e.g.
        // 1250 shows 12.5%.
        if (data.ValueType == 1)
        {
            proValue.text = (data.Value / 10000f).ToString("0.0%");
        }
        else
        {
            proValue.text = data.Value.ToString();
        }
        icon.spriteName = data.Icon;
    }

    private void OnBtnClick(GameObject go)
    {
        Net.Data.Tower towerData = UserData.me.player.Tower;
        // Both branches refuse a buff that is already bought or that costs more than the remaining
        // stars before acting.
        if (data.Target == 1)
        {//全队BUFF
            if (IsBuy)
            {//判断是否已经购买
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1014), ErrorID.Def);
                return;
            }
            if (data.NeedStar > (towerData.OneceGetStar - towerData.ConsumStar))
            {//判断星魂代币数
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1015), ErrorID.Def);
                return;
            }
            // Whole-team buffs need no hero, so cardid is sent as 0.
            HttpMgr.me.SendMsg("tower/bugbuff", MsgBack, false, UrlParam.GenParams("id", data.Id), UrlParam.GenParams("cardid", 0));
        }
        else
        {
            if (IsBuy)
            {//判断是否已经购买
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1014), ErrorID.Def);
                return;
            }
            if (data.NeedStar > (towerData.OneceGetStar - towerData.ConsumStar))
            {//判断星魂代币数
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1015), ErrorID.Def);
                return;
            }
            // Stored for the hero list, whose click reads buffdata to send the purchase for the
            // chosen hero.
            DataMgr.DataManager.getQCTdata().buffdata = data;
            PanelManage.me.GetPanel<UiQianCengTaSaoDangPanel>(PanelID.QCTSaoDang).SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QCTHeroList, null, true);
        }
    }

    private void MsgBack(List<Net.MsgData> listdata)
    {
        // Redraws with the bought flag now held in Tower.Buff for this buff id, then refreshes the
        // parent's star count.
        Show(data, UserData.me.player.Tower.Buff[data.Id]);
        buffPanel.CheckIsClose();
    }
}
