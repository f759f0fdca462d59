/*
 * Answers red point checks for the main activity screen by testing bits and values in the player's
 * event data. It also holds the last sign-in reward details passed to UpdataRewardForSign.
 */
using UnityEngine;
using Net.Data;
using UI;
using Client;

namespace Client.Data
{
public class UiMainActivityData {

    public string rewardspriteName;
    public string rewardname;
    public int rewardcount;
    public int id;
    /// <summary>
    /// A uint one, so the shift in getDaysForSign is unsigned and C# masks the shift count to
    /// 0..31.
    /// </summary>
    private uint one = 1;

    public UiMainActivityData ()
    {		
	}

    /// <summary>
    /// 判断主活动是否需要红点提示
    /// </summary>
    /// <returns></returns>
    public bool CheckRedPointForMainActivity()
    {
        if (CheckRedPointForSign() || CheckRedPointForSeven() || CheckRedPointForGrowth())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断七日登录是否可领取奖励/返回True为可以领取
    /// </summary>
    /// <returns></returns>
    public bool CheckRedPointForSeven()
    {
        if (UserData.me.player.Instance.Instances.ContainsKey(10109))  //判断是否开启七日登录功能，如果开启则进入
        {
            for (int i = 0; i < 7; i++)
            {
                // Day d (1 to 7) is claimable when bit d of SevenLogin is clear and LoginDays has
                // reached d. For example, LoginDays 3 with SevenLogin 6 (bits 1 and 2 set) returns
                // true at day 3.
                if (getDaysForSeven(i + 1) == 0 && UserData.me.player.Other.LoginDays >= i + 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获得七日某一日奖励领取与否标识
    /// </summary>
    /// <returns></returns>
    public int getDaysForSeven(int days)
    {
        // Bit 0 is never read by CheckRedPointForSeven. A nonzero result means that day's bit is
        // set.
        int day = 1 << days;
        return day & UserData.me.player.Event.SevenLogin;
    }

    /// <summary>
    /// 获得成长基金是否可以领取 (true为可以领取)
    /// </summary>
    /// <returns></returns>
    public bool CheckRedPointForGrowth()
    {
        bool ret = false;
        int activityId = (int)UserData.me.player.Event.GrowthFund;
        int teamlevel = UserData.me.player.TeamLevel;
        // Once the fund is bought and team level is at least 10, the result is true when
        // getGuideCommonValue(1, activityId) is false. For example, level 25 makes two passes with
        // the same arguments.
        bool isBuy = Utils.getGuideCommonValue(0, activityId);
        if (isBuy)
        {
            if (teamlevel >= 10) //玩家等级达到10级
            {
                int teamlevelTimes = teamlevel / 10;
                for (int i = 0; i < teamlevelTimes; i++)
                {                    
                    if (!Utils.getGuideCommonValue(1, activityId))
                    {
                        ret = true;                                                           
                    }
                }
            }
        }else{
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// 获得累计签到某一天领取奖励的标志
    /// </summary>
    /// <param name="days"></param>
    /// <returns></returns>
    public uint getDaysForSign(int days)
    {
        // Returns the masked bit itself, so day 3 gives 8 when that bit is set and 0 when it is
        // not.
        uint day = one << days;
        return day & UserData.me.player.Event.MonthCheckIn;
    }

    /// <summary>
    /// 领取累计签到的 最后一笔奖励的信息
    /// </summary>
    /// <param name="spriteName"></param>
    /// <param name="name"></param>
    /// <param name="count"></param>
    /// <param name="id"></param>
    public void UpdataRewardForSign(string spriteName, string name, int count, int id)
    {
        rewardspriteName = spriteName;
        rewardname = name;
        rewardcount = count;
        this.id = id;
    }

    /// <summary>
    /// 检查当月累计签到是否有奖励可以领取
    /// </summary>
    /// <returns></returns>
    public bool CheckRedPointForSign()
    {
        // Only bit 0 of MonthCheckIn is tested, and the result is true when that bit is clear.
        if ((one & UserData.me.player.Event.MonthCheckIn) == 0)
        {
            return true;
        }
        return false;
    }
}
}
