/*
 * Holds one applicant row's widget references, an id and two buttons, with no behaviour.
 */
using System;
using UnityEngine;
/// <summary>
/// UI 申请成员Item 
/// </summary>
public class LabourMgrApplyItem :UiCommon
{
    public Int32 id;
    public UISprite IconSp;
    public UILabel Lv;
    public UILabel ItemName;
    public UILabel Vip;
    public UIButton AgreeBtn;
    public UIButton HulueBtn;
    
}
