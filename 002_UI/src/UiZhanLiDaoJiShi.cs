/*
 * Shows the time left in the ForcsRewards activity, refreshed by Game's UpdateCDTimeDo event.
 * UpdateUi unsubscribes before subscribing, so repeated calls keep a single handler.
 */
using Client.Data;
using Common;
using UnityEngine;
using DataMgr;

/// <summary>
/// 战力比拼 倒计时
/// </summary>
public class UiZhanLiDaoJiShi : UiCommon
{
    public UILabel leftTimeLab;

    public override void UpdateUi()
    {
       
        Game.Ins.UpdateCDTimeDo -= UpdateTime;
        Game.Ins.UpdateCDTimeDo += UpdateTime;

      
        Game.Ins.InvokeRepet();
    }

    void UpdateTime()
    {
        long leftTime = DataMgr.DataManager.getNewActivityData().GetActiviyEndTime(ActivityType.ForcsRewards) - Singleton<ServerTime>.me.serverTime;
        if (leftTime >= 0)
        {
            leftTimeLab.text = Utils.GetTimeActivity(leftTime);
        }
        else
        {
            leftTimeLab.text = Utils.GetTimeActivity(leftTime);
            // Once the end time has passed, the handler writes the negative time one last time and
            // unsubscribes itself.
            Game.Ins.UpdateCDTimeDo -= UpdateTime;
        }
    }


    public override void Hide()
    {
        base.Hide();
        Game.Ins.UpdateCDTimeDo -= UpdateTime;

    }

}
