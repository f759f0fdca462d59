/*
 * Holds the label and sprite references of one chat row, which UIChat fills in for each message.
 */
using UnityEngine;
using UI;
using Client.Data;
using Common;

/// <summary>
/// 聊天界面Ui数据管理类
/// </summary>
public class UIChatItem : UiCommon
{
    public UILabel lvLabel;
    public UILabel nameLabel;
    public UISprite iconSp;
    public UILabel neiRongLabel;
    public UILabel timeLabel;
    public UISprite m_sFrameHead = null;
}
