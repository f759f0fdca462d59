/*
 * Turns a server-sent activity (ConfEvent) into a local EventData record with a start and end
 * time, and decides whether that activity is open now. SetData fills the record and tags it with
 * condition 1000, which CheckActivityOpen resolves by comparing raw server time with startTime and
 * endTime. For the named conditions, CheckActivityOpen counts from the player's open time, the
 * account creation time or a calendar date. It also compares against endTime, which SetEndTime
 * derives for those conditions, so SetEndTime should run first.
 */
using Net.Data;
namespace Client.Data
{
	public class MEventData
	{
		public EventData mData;

		public long endTime;

		public long startTime;

		public MEventData()
		{
		}

		public void SetData(ActivityType type, ConfEvent confevent)
		{
			Debuger.Log(
				type + "/////" + Utils.GetTime(confevent.StartTime.ToString()) + "/////" +
				Utils.GetTime(confevent.EndTime.ToString()));
			// mData is replaced on every call, so nothing set by an earlier call carries over.
			mData = new EventData();
			EventData eventdata = null;
			// Most cases pick a table row, whose Name and ImageId are copied below, plus a
			// DisplayOrder. CfXiMei, CfGwelfareInfo, Dial and any unlisted type get no row and so
			// no name. CfGwelfareInfo is the only one that sets ImageId directly.
			switch (type)
			{
				case ActivityType.CfDiamondUse:
					eventdata = Singleton<Table<EventData>>.me.GetById(5);
					mData.DisplayOrder = 1000;
					break;
				case ActivityType.CfCoinUse:
					eventdata = Singleton<Table<EventData>>.me.GetById(6);
					mData.DisplayOrder = 1001;
					break;
				case ActivityType.CfRecharge:
					eventdata = Singleton<Table<EventData>>.me.GetById(16);
					mData.DisplayOrder = 1002;
					break;
				case ActivityType.CfXiMei:
					mData.DisplayOrder = 1002;
					break;
				case ActivityType.CfGwelfareInfo:
					mData.DisplayOrder = 0;
					mData.ImageId = 27;
					break;
				case ActivityType.CfDiamondCall:
					eventdata = Singleton<Table<EventData>>.me.GetById(8);
					mData.DisplayOrder = 1003;
					break;
				case ActivityType.CfDailyPay:
					eventdata = Singleton<Table<EventData>>.me.GetById(7);
					mData.DisplayOrder = 1004;
					break;
				case ActivityType.Dial:
					break;
			}

			mData.Type = (int) type;
			// 1000 has no named value; only the last branch of CheckActivityOpen matches it.
			mData.Condition = (ENUM_CONDITION) 1000;
			startTime = confevent.StartTime;
			endTime = confevent.EndTime;
			mData.Desc = confevent.Desc;
			// The times and Desc are stored before this return, so they are set even when no table
			// row was chosen.
			if (eventdata == null)
			{
				return;
			}

			mData.Name = eventdata.Name;
			mData.ImageId = eventdata.ImageId;
		}

		public bool CheckActivityOpen()
		{
			if (mData.Condition == ENUM_CONDITION.OPEN)
			{
				return true;
			}

			if (mData.Condition == ENUM_CONDITION.BEIGN_LEVEL)
			{
				// StartTime[0] is an hour offset; for example, 24 gives open time plus 86400
				// seconds. The activity is open from that point until just before endTime.
				long a = Singleton<UserData>.me.player.OpenTime + (long) mData.StartTime[0] * 3600L;
				if ((int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString())
					    .Subtract(Utils.GetTime(a.ToString())).TotalSeconds >= 0)
				{
					if ((int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString())
						    .Subtract(Utils.GetTime(endTime.ToString())).TotalSeconds
					    < 0)
					{
						return true;
					}
				}
			}
			else if (mData.Condition == ENUM_CONDITION.REG_LEVEL)
			{
				long b = Singleton<UserData>.me.player.User.CreateTime + (long) mData.StartTime[0] * 3600L;
				if ((int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString())
					    .Subtract(Utils.GetTime(b.ToString())).TotalSeconds >= 0)
				{
					if ((int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString())
						    .Subtract(Utils.GetTime(endTime.ToString())).TotalSeconds
					    < 0)
					{
						return true;
					}
				}
			}
			else if (mData.Condition == ENUM_CONDITION.DATE)
			{
				// For DATE, StartTime holds year, month, day, hour, minute and second at indexes 0
				// to 5.
				int[] array = mData.StartTime;
				int num =
					(int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString())
						.Subtract(Utils.GetTime(endTime.ToString())).TotalSeconds;
				int num2 = (int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString())
					.Subtract(new System.DateTime(array[0], array[1], array[2], array[3], array[4], array[5]))
					.TotalSeconds;
				if (num < 0 && num2 >= 0)
				{
					return true;
				}
			}
			else if (mData.Condition == (ENUM_CONDITION) 1000 && Singleton<ServerTime>.me.serverTime < endTime &&
			         Singleton<ServerTime>.me.serverTime >= startTime)
			{
				return true;
			}

			return false;
		}

		public void SetEndTime()
		{
			if (mData.Condition == ENUM_CONDITION.OPEN)
			{
				// CheckActivityOpen returns true for OPEN before reading endTime, so this -1 is
				// never compared there.
				endTime = -1L;
			}

			if (mData.Condition == ENUM_CONDITION.REG_LEVEL)
			{
				// The end is the creation time plus (StartTime[0] + EndTime[0]) hours; for
				// example, 24 and 48 give creation time plus 259200 seconds.
				endTime = Singleton<UserData>.me.player.User.CreateTime + (long) (mData.StartTime[0] + mData.EndTime[0]) *
					3600L;
			}

			if (mData.Condition == ENUM_CONDITION.BEIGN_LEVEL)
			{
				Debuger.Log(mData.Id + "////" + Singleton<UserData>.me.player.OpenTime + "/" +
				            Utils.GetTime(Singleton<UserData>.me.player.OpenTime.ToString()));
				endTime = Singleton<UserData>.me.player.OpenTime + (long) (mData.StartTime[0] + mData.EndTime[0]) * 3600L;
			}

			if (mData.Condition == ENUM_CONDITION.DATE)
			{
				int[] array = mData.EndTime;
				// num is the number of seconds since the EndTime date, so serverTime minus num
				// gives that date on the serverTime scale.
				int num = (int) Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString()).Subtract(
					new System.DateTime(array[0], array[1], array[2], array[3], array[4], array[5])).TotalSeconds;
				endTime = Singleton<ServerTime>.me.serverTime - num;
			}
		}
	}
}
