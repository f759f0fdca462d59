/*
 * Holds one member row's widget references plus its id, pid, time and online flag; it adds no
 * behaviour.
 */
using System;
using UnityEngine;
/// <summary>
/// UI 公会成员Item 
/// </summary>
public class LabourMemberItem :UiCommon
{
    public UISprite IconSp;
    public UILabel Lv;
    public UILabel ItemName;
    public UILabel Zhiwu;
    public UILabel TimeLabel;

    public Int32 id;
    public Int64 Pid;
    //这俩个字段用于传递数据和排序
    public long time;
    public byte isOnline;

    
}
