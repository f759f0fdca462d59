/*
 * Shows the local player's own ranking card: portrait, nick, team level, historical power, frame
 * and rank text. An mPos of -1 in the activity data shows string Name877; any other value is
 * formatted into Name875.
 */
using Common;
using UI;
using UnityEngine;
using DataMgr;
using Net.Data;
using Client.Data;

public class UiZhanLiMyPaiMing : UiCommon 
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel level;
    public UILabel fp;
    public UILabel mPaiMingLab;
    public UISprite kuang;

    public override void UpdateUi()
    {
        UpdateShow();
    }


    public void UpdateShow()
    {
        // Same head-id rewrite as the ranking rows: the first character is replaced by "C0".
        Icon.spriteName = "C0" +Singleton<Client.Data.UserData>.me.player.User.HeadPort.ToString().Substring(1);
        Name.text = Singleton<Client.Data.UserData>.me.player.User.Nick;
        level.text = Singleton<Client.Data.UserData>.me.player.TeamLevel.ToString();
        fp.text = Singleton<Client.Data.UserData>.me.player.HistoryFp.ToString();
        this.kuang.spriteName = "Team/" + Singleton<Table<FrameTeamData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.User.Frame).FrameFigure;
        if (DataManager.getNewActivityData().mPos == -1)
        {

            mPaiMingLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name877);
        }
        else
        {
            mPaiMingLab.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name875), DataManager.getNewActivityData().mPos);
        }
    }
}
