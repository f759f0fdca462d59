/*
 * Collects the figures shown after a labour instance battle from one server message list, then
 * opens the finish panel. OnFinishLabourIns first clears its fields and the shared self and target
 * damage lists. It then handles each message by its id: the coin change, the boss's remaining HP
 * ratio, the player's total damage, and the damage each role dealt in this fight, which goes into
 * the ranking lists sorted highest first.
 */
using System.Collections.Generic;
using Client.Data;
using Net.Data;
using UI;

namespace Client.Data
{
	public class UiLabourInsFinishData 
	{
	
		public int curCoin;
		public float bossHpPersent;
		public int allDamage;
		public int onceDamage;

		public void Init()
		{
		   
		}

		public void OnFinishLabourIns(List<Net.MsgData> listData)
		{
			// Reset also clears the shared ranking lists, so stats from an earlier battle are not
			// mixed in.
			Reset ();
			for (int i = 0; i < listData.Count; i++)
			{
				int msgId = listData[i].MsgId;
				if (msgId == System.Convert.ToInt32(Net.MsgId.ACK_COIN))
				{
					Coin coin = Net.MsgJson.JsonDeserializeObject<Coin> (listData [i].Data);
					curCoin = coin.Changed;
				} 
				else if (msgId == System.Convert.ToInt32(Net.MsgId.ACK_LABOUR_INSTANCE))
				{
					Net.Data.LabourInstanceMsg labourInsMsg = Net.MsgJson.JsonDeserializeObject<Net.Data.LabourInstanceMsg>(listData[i].Data);
					// The boss key combines the open id and the boss id: open id 3 and boss id 2
					// give 302.
					int bossHeroId = DataMgr.DataManager.getLabourData().mOpenId * 100 + DataMgr.DataManager.getLabourData().mBossId;
					int curbossHp = (int)labourInsMsg.LabourInstance.BossesHp[bossHeroId];
					int bossTotalHp = (int)DataMgr.DataManager.getLabourData().bossToalHp[bossHeroId];
					// Float division gives the remaining ratio: 250 of 1000 HP gives 0.25.
					bossHpPersent = (float)curbossHp / (float)bossTotalHp;
				}
				else if (msgId == System.Convert.ToInt32(Net.MsgId.ACK_LABOUR_INSTANCE_CHAPTER))
				{
					LabourInsChapterMsg labourInsSelfPlayerMsg = Net.MsgJson.JsonDeserializeObject<LabourInsChapterMsg> (listData [i].Data);
					allDamage = (int)labourInsSelfPlayerMsg.ChapterInfo.InstanceData.DamageTopData[UserData.me.player.User.Pid];
				}
				//选择队伍 计算伤害排行
				else if (msgId == System.Convert.ToInt32(Net.MsgId.ACK_LABOUR_INSTANCE_FINISH))
				{
					PVEBattleClientFinishMsg clientFinishMsg = Net.MsgJson.JsonDeserializeObject<PVEBattleClientFinishMsg> (listData [i].Data);
					BattleInterface.BattleStats battleStatics = clientFinishMsg.Result.Statistics;
					for (int index = 0; index < battleStatics.StatsHpList.Count; index++) 
					{
						if(battleStatics.StatsHpList[index] == null)
						{
							continue;
						}

						// Roles with index below 7 count as the player's side and add to
						// onceDamage; higher indexes go only to the target list. Null entries are
						// skipped.
						if(battleStatics.StatsHpList[index].RoleIndex < 7)
						{
							onceDamage += (int)battleStatics.StatsHpList[index].DamageHp;
							DataMgr.DataManager.getDamagePaiHangData().selfDamageStats.Add(new StatItemData(battleStatics.StatsHpList[index].RoleIndex, clientFinishMsg.Result.Roles[battleStatics.StatsHpList[index].RoleIndex].Id,(int)(battleStatics.StatsHpList[index].DamageHp)));
						}
						else
						{
							DataMgr.DataManager.getDamagePaiHangData().targetDamageStats.Add(new StatItemData(battleStatics.StatsHpList[index].RoleIndex, clientFinishMsg.Result.Roles[battleStatics.StatsHpList[index].RoleIndex].Id,(int)(battleStatics.StatsHpList[index].DamageHp)));
						}
					}
					// Both lists are sorted by damage, highest first, after all entries are in.
					DataMgr.DataManager.getDamagePaiHangData().selfDamageStats.Sort(SortByDamage);
					DataMgr.DataManager.getDamagePaiHangData().targetDamageStats.Sort(SortByDamage);
				}
			}

			ShowFinishPanel ();
		}


		private void ShowFinishPanel()
		{
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.LabourInsBattleFinishPanel, null, true);
		}

		private void Reset()
		{
			curCoin = 0;
			bossHpPersent = 0f;
			allDamage = 0;
			onceDamage = 0;

			DataMgr.DataManager.getDamagePaiHangData().selfDamageStats.Clear();
			DataMgr.DataManager.getDamagePaiHangData().targetDamageStats.Clear();
		}

		//按伤害排行
		static public int SortByDamage(StatItemData x, StatItemData y)
		{		 
			// Comparing y to x reverses the usual order: damages 50 and 80 sort as 80, then 50.
			return y.damage.CompareTo(x.damage); 
		}
	}
}
