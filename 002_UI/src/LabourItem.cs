/*
 * Holds one member row's widgets and that member's team level, pid, last online time and online
 * flag; UiLabourMain fills them in AddItem and reads them back on clicks, and UpdateWroShipBtn
 * only toggles the worship button.
 */
using System;
using UnityEngine;
/// <summary>
/// UI 公会成员Item 
/// </summary>
public class LabourItem : UiCommon
{
    public Int32 TeamLevel;
    public UISprite IconSp;
    public UILabel Lv;
    public UILabel ItemName;
    public UILabel ZhiWei;
    public UILabel IfOnline;
    public UIButton mWorshipBtn;//膜拜按钮
    public Int64 mPid;
    public GameObject pMoBai;//已膜拜Btn
    public UILabel labourDailyExp; //公会每日贡献
    public UILabel JinRiGongXian; 
    
    public UISprite m_frameHead;    //装饰框

    //这俩个字段用于传递数据和排序
    public long time;
    public byte isOnline;

    public void UpdateWroShipBtn(bool isShow)
    {
        mWorshipBtn.gameObject.SetActive(isShow);
    }
}
