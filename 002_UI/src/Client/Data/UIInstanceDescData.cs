/*
 * Builds the display data for one stage's description panel from static tables and the player's
 * saved progress. A caller sets curretInstanceId and then calls UpdateInstanceData, which reads
 * the InstanceData row, the earned star count and the monster group of the stage's last step. It
 * then fills monsterID through setMonsterinfo and AddMonster, and dropitems through UpdateReward
 * and its helpers; both collections are cleared and rebuilt on every update. Three further methods
 * turn a stage id into a neighbouring stage id by arithmetic on its decimal digits.
 */
using UnityEngine;


using System.Collections.Generic;

using Net.Data;

using Client.Data;

using BattleInterface;

using BattleClient;

namespace Client.Data
{
	public class UiInstanceDescData {  

		#region 副本简介

		/// <summary>
		/// Stage id read by UpdateInstanceData; set it before calling, since every table lookup and
		/// both digit checks in UpdateReward use it.
		/// </summary>
		public int curretInstanceId;

		public string Desc;

	
		public int starNum;

		// 消耗体力
		
		public int consumeVigour;

	    //副本名称
		
		public string title;

		// 怪物列表
		
		public List<CardTableData> monsterID = new List<CardTableData>();

		// 掉落物
		
		public Dictionary<int, Item> dropitems = new Dictionary<int, Item>();

		// 怪物品质
		
		public int monsterQuality;

		public bool isShowHighShopTip;

		//怪物
		
		private BattleClient.MonsterGroupData monsterInfo;

		#endregion

		#region 副本简介初始化数据

		public void Init()
		{
		   
		}

		/// <summary>
		/// 更新关卡描述数据.
		/// </summary>
		public void UpdateInstanceData()
		{
			Debuger.Log ("--------------->>> " + curretInstanceId);
			monsterID.Clear ();
			dropitems.Clear ();
			InstanceData mInstanceData=new InstanceData();
			mInstanceData=Singleton<Table<InstanceData>>.me.GetById(curretInstanceId);
			Desc = mInstanceData.Desc;
			title = mInstanceData.Name;
			consumeVigour = mInstanceData.ConsumeVigour;

			// An id present in the player's Instances map has been cleared before and maps to its
			// star count; an absent id is shown as 0 stars.
			if (UserData.me.player.Instance.Instances.ContainsKey(curretInstanceId))
			{
				starNum = UserData.me.player.Instance.Instances[curretInstanceId];
			}
			else
			{
				starNum = 0;
			}
			Debuger.Log ("--------------->>> starNum [ " + starNum + " ]");
			int preStageMonsterId=0;
			// The monsters shown come from the group of the stage's final step: with StepCount 2
			// the group id is Step2. A StepCount outside 1 to 3 leaves the id at 0.
			switch(mInstanceData.StepCount)
			{
				case 1:preStageMonsterId= mInstanceData.Step1;
					break;
				case 2:preStageMonsterId= mInstanceData.Step2;
					break;
				case 3:preStageMonsterId= mInstanceData.Step3;
					break;
			}
			monsterInfo = Singleton<Table<BattleClient.MonsterGroupData>>.me.GetById(preStageMonsterId);
			monsterQuality = monsterInfo.Quality;
			// monsterInfo is assigned just above because AddMonster copies level, star and quality
			// from that field, not from its argument.
			setMonsterinfo (monsterInfo);
			UpdateReward(mInstanceData);
		}
		/// <summary>
		/// 设置怪物信息.
		/// </summary>
		/// <param name="monsterData">Monster data.</param>
		void setMonsterinfo(BattleClient.MonsterGroupData monsterData)
		{
			// Slots M1 to M6 are checked in order and a 0 id is skipped, so monsterID keeps slot
			// order without gaps; the slot number is passed on as the index compared with the boss
			// position.
			if (monsterData.M1!=0)
			{
				AddMonster(Singleton<Table<CardTableData>>.me.GetById(monsterData.M1),1,monsterData.Boss1);
			}
			if (monsterData.M2!=0)
			{
				AddMonster(Singleton<Table<CardTableData>>.me.GetById(monsterData.M2),2,monsterData.Boss1);

			}
			if (monsterData.M3!=0)
			{
				AddMonster(Singleton<Table<CardTableData>>.me.GetById(monsterData.M3),3,monsterData.Boss1);
			}
			if (monsterData.M4!=0)
			{
				AddMonster(Singleton<Table<CardTableData>>.me.GetById(monsterData.M4),4,monsterData.Boss1);
			}
			if (monsterData.M5!=0)
			{
				AddMonster(Singleton<Table<CardTableData>>.me.GetById(monsterData.M5),5,monsterData.Boss1);
			}
			if (monsterData.M6!=0)
			{
				AddMonster(Singleton<Table<CardTableData>>.me.GetById(monsterData.M6),6,monsterData.Boss1);
			}

		}
		void AddMonster(CardTableData monsterData ,int index,int bossPos)
		{
			// The row is deep-copied so that setting IsBoss, Level, Star and Quality changes only
			// this display copy and not the shared CardTableData row.
			CardTableData data=(CardTableData)Utils.DeepCopy(monsterData);
			// Only the copy whose slot number equals the boss position is flagged: with Boss1 = 3,
			// only the M3 copy gets IsBoss true.
			if(bossPos==index)
			{
				data.IsBoss=true;
			}
			else
			{
				data.IsBoss=false;
			}
			data.Level = monsterInfo.Level;
			data.Star=monsterInfo.Star;
			data.Quality= monsterInfo.Quality;
			monsterID.Add(data);
		}
		/// <summary>
		/// 处理掉落物
		/// </summary>
		/// <param name="dropData">Drop data.</param>
		void UpdateReward(InstanceData dropData)
		{
			dropitems.Clear ();
		
			// The Length check guards the [0] access. When DropIcon starts with a non-zero id,
			// that list alone is shown, and none of the first-clear, drop-table or boss drops are
			// added.
			if (dropData.DropIcon.Length>0&&dropData.DropIcon[0]!=0)
			{
				for(int i=0;i<dropData.DropIcon.Length;i++)
				{
					Item item=new Item();
					item.item= Singleton<Table<ItemData>>.me.GetById(dropData.DropIcon[i]);
					dropitems.Add (dropData.DropIcon[i],item);}
			}
			else
			{
				//掉落信息的获取
				//判断是否首次通关
				if(!UserData.me.player.Instance.Instances.ContainsKey(curretInstanceId)&&dropData.FirstDrop!=null)//首次通关
				{
					// First-clear items are added before the regular drops, so when a drop table
					// lists the same item, AddDropData skips it and the IsFirstDrop flag set here
					// is kept.
					AddFisrtDropData(dropData.FirstDrop);
				}
				// Stage ids whose first decimal digit is 8 get one extra item, chosen by
				// AddShenShouFirstDropData.
				if(curretInstanceId.ToString().Substring(0,1).Equals("8"))
				{
					AddShenShouFirstDropData();
				}
				//主卡或碎片
				if(dropData.Drop1!=0)
				{
					AddDropData(Singleton<Table<DropItemData>>.me.GetById(dropData.Drop1));
				}
				if(dropData.Drop2!=0)
				{
					AddDropData(Singleton<Table<DropItemData>>.me.GetById(dropData.Drop2));
				}
				if(dropData.Drop3!=0)
				{
					AddDropData(Singleton<Table<DropItemData>>.me.GetById(dropData.Drop3));
				}
				if(dropData.Drop4!=0)
				{
					AddDropData(Singleton<Table<DropItemData>>.me.GetById(dropData.Drop4));
				}
				if(dropData.Drop5!=0)
				{
					AddDropData(Singleton<Table<DropItemData>>.me.GetById(dropData.Drop5));
				}
				//boss掉落
				if(dropData.Boss1Drop!=0)
				{
					// The boss drop table is used only when the id's decimal form is not six
					// digits long; ids from 100000 to 999999 are skipped.
					if(dropData.Boss1Drop.ToString().Length!=6)
					{
						AddDropData(Singleton<Table<DropItemData>>.me.GetById(dropData.Boss1Drop));
					}
				}
				
			}
		}
		/// <summary>
		/// 添加 首抓道具
		/// </summary>
		/// <param name="firstDrop">First drop.</param>
		void AddFisrtDropData(int[] firstDrop)
		{
			for(int i=0;i<firstDrop.Length;i++)
			{
				if(firstDrop[i]!=0)
				{
					ItemData itemdata = Singleton<Table<ItemData>>.me.GetById(firstDrop[i]);
					Item itemInfo=new Item();
					itemInfo.item=itemdata;
					itemInfo.IsFirstDrop=true;
					dropitems.Add (firstDrop[i],itemInfo);
				}
			}
		}
		/// <summary>
		/// 添加 掉落数据
		/// </summary>
		/// <param name="drop">Drop.</param>
		void AddDropData(DropItemData drop)
		{
			for(int i=0;i<drop.Items.Length;i++)
			{
				ItemData itemdata = Singleton<Table<ItemData>>.me.GetById(drop.Items[i]);
				// An item already listed by an earlier source is not added again, so the first
				// entry and its flags stay.
				if(!dropitems.ContainsKey(drop.Items[i]))
				{
					Item itema=new Item();
					itema.item=itemdata;
					dropitems.Add (drop.Items[i],itema);
				}
			}
		}
		/// <summary>
		/// add  神兽的 奖励
		/// </summary>
		public void AddShenShouFirstDropData()
		{
			int drop = 0;
			
			
			// The third digit of the instance id picks the item. For any other digit drop stays 0
			// and nothing is added.
			switch (curretInstanceId.ToString().Substring(2,1))
			{
			case "1":drop = 5101;
				break;
			case "2":drop = 5103;
				break;
			case "3":drop = 5102;
				break;
			default:
				break;
			}
			
			// Nothing is added when the digit matched no case or the item is already listed, which
			// also keeps Add from meeting a duplicate key.
			if (drop == 0 || dropitems.ContainsKey (drop))
			{
				return;
			}
			Item itema = new Item ();
			itema.item = Singleton<Table<ItemData>>.me.GetById (drop);
			dropitems.Add (drop, itema);
		}
		#endregion

		/// <summary>
        /// 获取上一个副本ID
        /// </summary>
        public int GetPreInsId(int index)
		{
			// Ids below 10000, and the ids 10101 and 20101, are returned as they are.
			if (index < 10000)
			{
				return index;
			}
			
			if (index == 10101 || index == 20101)
			{
				return index;
			}
			
			// Digits four and five of the id are its position within its group: 10305 gives 05,
			// which is not 01, so the result is 10304.
			if (int.Parse(index.ToString().Substring(3, 2)) != 1)
			{
				return index - 1;
			}
			
			// Position 01 steps back to position 10 of the previous group: 10301 - 91 = 10210. The
			// id needs at least five digits, or Substring throws.
			return index - 91;
		}
		   
        /// <summary>
        /// 获取下一个副本ID
        /// </summary>
        /// <param name="index">Index.</param>
        public int GetNextInsId(int index)
        {
            if (index == 10810 || index == 20810)
            {
                return index;
            }

            string num = index.ToString().Substring(3, 2);
		    // Below position 10 the next id is one higher: 10305 gives 10306. The id 10810 or
		    // 20810 is returned unchanged instead.
		    if (int.Parse(num) != 10)
			{
                 return index + 1;
            }

            // Position 10 moves to position 01 of the next group: 10310 + 91 = 10401.
            return index + 91;
        }

		public int getNextInsId(int index)
		{
			// Results are capped: any index of 20805 or more returns 20806.
			if (index + 1 >= 20806)
			{
				return 20806;
			}
			
			InstanceData data = Singleton<Table<InstanceData>>.me.GetById(index + 1);
			if (data == null)
			{
				// When GetById returns null for index + 1, the third digit is raised by one and
				// position 01 is built under the 20000 base: 20305 with no 20306 row gives 20000 +
				// 4 * 100 + 1 = 20401.
				return 20000 + (int.Parse(index.ToString().Substring(2, 1)) + 1) * 100 + 1;
			}
			
			return index + 1;
		}
    }
}
