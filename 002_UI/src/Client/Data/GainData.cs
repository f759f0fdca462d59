/*
 * Answers, for a hero or item id, where it can be obtained and whether each source can be used
 * now, by reading the player's shop stock from Singleton<UserData>, the roll and drop tables, and
 * instance progress. The isequip flag is state shared by the shop checks and CheckHeroFragIns:
 * when it is true, they also accept the id multiplied by ten. CheckHeroFragIns feeds drop-table
 * matches into CheckDropId, then RemoveEqualListItem, then a sort. That sort may call CheckIsOpen
 * through DataManager.getGainData() rather than through this instance. SetType records the panel a
 * jump started from, and ResetType clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Client.Data;
using System;
using BattleClient;
using UI;
using DataMgr;

namespace Client.Data
{
	public class GainData
	{
		/// <summary>
		/// 因侠缘面板加入，每次不同打开方式进行标识
		/// </summary>
		public PanelFromType m_panelType;

		/// <summary>
		/// Set together with m_panelType by the three-argument SetType; ResetType restores it to
		/// QualityArea.
		/// </summary>
		public UiCardData.Tab PanelFromCardTab;
		
		/// <summary>
		/// Takes default(PanelID) when SetType's third argument is omitted; ResetType sets it to
		/// PanelID.Null.
		/// </summary>
		public PanelID m_panelId;

		//是否是碎片
		public bool isequip = false;

		//是否有功勋副本
		public bool isHaveLabourIns = false;

		/// <summary>
		/// Callback slot that ResetType sets back to null.
		/// </summary>
		public System.Action<GameObject> act=null;

		/// <summary>
		/// Item ids whose instance lists in CheckHeroFragIns are ordered by SortInstance instead of
		/// by plain ascending id.
		/// </summary>
		private List<int> specialSortItemIds = new List<int>(){9001, 9002, 9003, 9004};
		#region method

		public void Init()
		{
			
		}

        /// <summary>
        /// 跳转的时候设置跳转的出发界面
        /// </summary>
		public void SetType(PanelFromType m_panelType, UiCardData.Tab PanelFromCardTab, PanelID m_panelId = default(PanelID))
		{
			this.m_panelType = m_panelType;
			this.PanelFromCardTab = PanelFromCardTab;
			this.m_panelId = m_panelId;
		}

        /// <summary>
        /// 跳转的时候设置跳转的出发界面
        /// </summary>
        public void SetType(PanelFromType m_panelType)
        {
            this.m_panelType = m_panelType;
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void ResetType()
        {
            // Clears the jump origin, the fragment flag and the callback; isHaveLabourIns keeps
            // its current value.
            m_panelType = PanelFromType.Null;
            PanelFromCardTab = UiCardData.Tab.QualityArea;
            m_panelId = PanelID.Null;
            isequip = false;
            act = null;

        }
		/// <summary>
		/// 点击获取跳转到副本详情
		/// </summary>
		/// <returns></returns>
		public List<int> CheckDropId(ArrayList _tmpInstanceArr, int dropId)
		{
			// Casts each entry to InstanceData and keeps its Id when any of Drop1 to Drop5 equals
			// dropId. The five slots are joined with ||, so an instance is added at most once even
			// when several slots match. Ids come out in array order.
			List<int> tmpInstIds = new List<int>();
			for(int i = 0; i < _tmpInstanceArr.Count; i++)
			{
				InstanceData data = _tmpInstanceArr[i] as InstanceData;
				if(data.Drop1 == dropId || data.Drop2 == dropId || data.Drop3 == dropId || data.Drop4 == dropId || data.Drop5 == dropId)
				{
					//加载到
					tmpInstIds.Add(data.Id);
				}
			}
			return tmpInstIds;
		}
		
		/// <summary>
		/// 检查副将是否在乱战岛商店里
		/// </summary>
		/// <returns><c>true</c>, if great island shop was checked, <c>false</c> otherwise.</returns>
		/// <param name="heroid">Heroid.</param>
		public bool CheckGreatIslandShop(int heroid)
		{
			// Returns false when there is no seaway shop, and skips null slots. A slot matches
			// when its Id equals heroid and Num is above zero. When isequip is set, a slot whose
			// Id equals heroid * 10 also matches if it has stock; e.g. heroid 123 then also
			// matches a stocked 1230.
			if(Singleton<UserData>.me.player.Seaway.Shop == null)
				return false;
			
			for (int i = 0; i < Singleton<UserData>.me.player.Seaway.Shop.Items.Length; i++)
			{
				if(Singleton<UserData>.me.player.Seaway.Shop.Items[i] != null)
				{
					if(Singleton<UserData>.me.player.Seaway.Shop.Items[i].Id == heroid && Singleton<UserData>.me.player.Seaway.Shop.Items[i].Num > 0)
					{
						return true;
					}else if(isequip)
					{
						if(Singleton<UserData>.me.player.Seaway.Shop.Items[i].Id == heroid * 10 && Singleton<UserData>.me.player.Seaway.Shop.Items[i].Num > 0)
						{
							return true;
						}
					}
					
				}
				
			}
			return false;
		}
		
		/// <summary>
		/// 检查副将是否在梦幻商店里
		/// </summary>
		/// <returns><c>true</c>, if hero frag shop was checked, <c>false</c> otherwise.</returns>
		/// <param name="heroid">Heroid.</param>
		public bool CheckHeroFragShop(int heroid)
		{
			// Uses the same id and stock rule as CheckGreatIslandShop against the main shop; a
			// null Items array means false.
			if(Singleton<UserData>.me.player.Shop.Items == null)
				return false;
            for (int i = 0; i < Singleton<UserData>.me.player.Shop.Items.Length; i++)
			{
                if (Singleton<UserData>.me.player.Shop.Items[i] != null)
				{
                    if (Singleton<UserData>.me.player.Shop.Items[i].Id == heroid && Singleton<UserData>.me.player.Shop.Items[i].Num > 0)
					{
						return true;
                    }
                    else if (isequip)
					{
                        if (Singleton<UserData>.me.player.Shop.Items[i].Id == heroid * 10 && Singleton<UserData>.me.player.Shop.Items[i].Num > 0)
						{
							return true;
						}
					}
					
				}
				
			}
			return false;
		}
		
		/// <summary>
		/// 检查副将是否在远征商店里
		/// </summary>
		/// <returns><c>true</c>, if hero frag expd shop was checked, <c>false</c> otherwise.</returns>
		/// <param name="heroid">Heroid.</param>
		public bool CheckHeroFragExpdShop(int heroid)
		{
			// Uses the same id and stock rule against the expedition shop; a null Items array
			// falls through to false.
			if(Singleton<UserData>.me.player.ExpdShop.Items != null)
			{
                for (int i = 0; i < Singleton<UserData>.me.player.ExpdShop.Items.Length; i++)
				{
                    if (Singleton<UserData>.me.player.ExpdShop.Items[i].Id == heroid && Singleton<UserData>.me.player.ExpdShop.Items[i].Num > 0)
					{
						return true;
                    }
                    else if (isequip)
					{
                        if (Singleton<UserData>.me.player.ExpdShop.Items[i].Id == heroid * 10 && Singleton<UserData>.me.player.ExpdShop.Items[i].Num > 0)
						{
							return true;
						}
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// 检查副将是否在竞技商店里
		/// </summary>
		/// <returns><c>true</c>, if hero frag arena shop was checked, <c>false</c> otherwise.</returns>
		/// <param name="heroid">Heroid.</param>
		public bool CheckHeroFragArenaShop(int heroid)
		{
			// Uses the same id and stock rule against the arena shop.
			if(Singleton<UserData>.me.player.Arena.Shop.Items != null)
			{
				for (int i = 0; i < Singleton<UserData>.me.player.Arena.Shop.Items.Length; i++)
				{
					if(Singleton<UserData>.me.player.Arena.Shop.Items[i].Id == heroid && Singleton<UserData>.me.player.Arena.Shop.Items[i].Num > 0)
					{
						return true;
					}else if(isequip)
					{
						if(Singleton<UserData>.me.player.Arena.Shop.Items[i].Id == heroid * 10 && Singleton<UserData>.me.player.Arena.Shop.Items[i].Num > 0)
						{
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// 检查副将是否在功勋商店里
		/// </summary>
		/// <returns><c>true</c>, if hero frag labour shop was checked, <c>false</c> otherwise.</returns>
		/// <param name="heroid">Heroid.</param>
		public bool CheckHeroFragLabourShop(int heroid)
		{
			// A missing Labour record, or one whose Id is 0, returns false before the shop's Items
			// are read.
			if(Singleton<UserData>.me.player.Labour == null)
				return false;
			if(Singleton<UserData>.me.player.Labour.Id == 0)
				return  false;
			if(Singleton<UserData>.me.player.Labour.Shop.Items != null)
			{
				for (int i = 0; i < Singleton<UserData>.me.player.Labour.Shop.Items.Length; i++)
				{
					if(Singleton<UserData>.me.player.Labour.Shop.Items[i].Id == heroid && Singleton<UserData>.me.player.Labour.Shop.Items[i].Num > 0)
					{
						return true;
					}else if(isequip)
					{
						if(Singleton<UserData>.me.player.Labour.Shop.Items[i].Id == heroid * 10 && Singleton<UserData>.me.player.Labour.Shop.Items[i].Num > 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 检查副将是否在vip商店里
		/// </summary>
		/// <returns><c>true</c>, if hero frag vip shop was checked, <c>false</c> otherwise.</returns>
		/// <param name="heroid">Heroid.</param>
		public bool CheckHeroFragVipShop(int heroid)
		{
            // Returns false only when the main panel's hero button is inactive and the VIP row for
            // the player's Vip level has ShopVIP other than 1. Either condition alone lets the
            // shop scan run.
            if (!(PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).m_heroBtn.activeSelf) && Singleton<Table<VipData>>.me.GetByStrId(Singleton<UserData>.me.player.Vip, "Level").ShopVIP != 1)
                return false;
			if(Singleton<UserData>.me.player.VIPShop.Items != null) 
			{
				for (int i = 0; i < Singleton<UserData>.me.player.VIPShop.Items.Length; i++)
				{
					if(Singleton<UserData>.me.player.VIPShop.Items[i].Id == heroid && Singleton<UserData>.me.player.VIPShop.Items[i].Num > 0)
					{
						return true;
					}else if(isequip)
					{
						if(Singleton<UserData>.me.player.VIPShop.Items[i].Id == heroid * 10 && Singleton<UserData>.me.player.VIPShop.Items[i].Num > 0)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 检查副将是否有在表中的道具获取方式
		/// </summary>
		/// <returns><c>true</c>, if coin roll item was checked, <c>false</c> otherwise.</returns>
		public bool CheckCoinRollItem(int heroid)
		{
			// The hero id is first turned into its item GroupId, because roll table rows are
			// matched on RollId against that group rather than against the id itself.
			int datagroupID = Singleton<Table<ItemData>>.me.GetById(heroid).GroupId;
			ArrayList arr = Singleton<Table<CoinRollItemData>>.me.GetAllData();
			//返回在免费轮抽里
			for(int i = 0; i < arr.Count; i++)
			{
				CoinRollItemData itemdata = arr[i] as CoinRollItemData;
				
				if(itemdata.RollId == datagroupID)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 检查副将是否在钻石抽取中
		/// </summary>
		/// <returns><c>true</c>, if diamond roll item was checked, <c>false</c> otherwise.</returns>
		public bool CheckDiamondRollItem(int heroid)
		{
			// Does the same GroupId lookup as CheckCoinRollItem, against the diamond roll table.
			int datagroupID = Singleton<Table<ItemData>>.me.GetById(heroid).GroupId;
			ArrayList arr = Singleton<Table<DiamonRollItemData>>.me.GetAllData();
			//返回在钻石轮抽里
			for(int i = 0; i < arr.Count; i++)
			{
				DiamonRollItemData itemdata = arr[i] as DiamonRollItemData;
				
				if(itemdata.RollId == datagroupID)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 副将碎片的副本挑选
		/// </summary>
		/// <returns>掉落该道具的副本Id列表</returns>
		/// <param name="itemid">Itemid.</param>
		public List<int> CheckHeroFragIns(int itemid)
		{	
			// The sort choice is decided from the raw itemid, so it does not depend on isequip.
			bool isspecialSort = CheckisSpecialSort(itemid);
			ArrayList allInsData = Singleton<Table<DropItemData>>.me.GetAllData();
			List<int> InsIDs = new List<int>();

			//循环找出道具所在于那个副本Id
			for(int i = 0; i < allInsData.Count; i ++)
			{
				DropItemData insData = allInsData[i] as DropItemData;
				// The inner loop breaks on the first matching slot, so each drop entry adds its Id
				// at most once.
				for(int j = 0; j < insData.Items.Length; j++)
				{
					if(isequip)
					{
						// With isequip set, a slot holding either itemid or itemid * 10 counts as
						// a match.
						if(insData.Items[j] == itemid || insData.Items[j] == itemid * 10)
						{
							InsIDs.Add(insData.Id);
							break;
						}
					}else{
						if(insData.Items[j] == itemid)
						{
							InsIDs.Add(insData.Id);
							break;
						}
					}
				}
			}
			
			List<int> tmpInstIds = new List<int>();
			ArrayList runtimeInsData = Singleton<Table<InstanceData>>.me.GetAllData();

			//循环找出副本的Id集合
			for(int j = 0; j < InsIDs.Count; j++)
			{
				// Maps each drop id to the instances whose Drop1 to Drop5 reference it. One
				// instance can appear under several drop ids, which is why the list is
				// deduplicated next.
				List<int> insIds = CheckDropId(runtimeInsData, InsIDs[j]);
				//往insIds后面加object
				tmpInstIds.AddRange(insIds);
			}
			Debuger.Log("排除相同项前个数"+tmpInstIds.Count);
			
			// Deduplication keeps the first occurrence of each id, e.g. [20101, 10203, 20101]
			// becomes [20101, 10203], before either sort runs.
			RemoveEqualListItem(tmpInstIds);
            if(isspecialSort)
            {
                tmpInstIds.Sort(SortInstance);
            }
            else
            {
                tmpInstIds.Sort();
            }
            
			Debuger.Log("排除相同项后个数"+tmpInstIds.Count);
			return tmpInstIds;
		}

        private bool CheckisSpecialSort(int itemid)
        { 
            return specialSortItemIds.Contains(itemid);
        }

        /// <summary>
        /// Only when both ids are below 30000 and fall in different ten-thousand bands are they
        /// ordered by whether they are open. An open instance sorts ahead of a closed one, and two
        /// with equal openness sort by descending id. Every other pair sorts ascending. E.g. for
        /// 10203 and 20105 (bands 1 and 2), 20105 comes first if only it is open, and also comes
        /// first if both are open.
        /// </summary>
        private static int SortInstance(int x, int y)
        {
            if (x / 10000 < 3 && y / 10000 < 3 && x / 10000 != y / 10000)
            {
                bool xopen = DataManager.getGainData().CheckIsOpen(x, GainType.InstanceNormal);
                bool yopen = DataManager.getGainData().CheckIsOpen(y, GainType.InstanceNormal);
                if (xopen != yopen)
                    return xopen ? -1 : 1;
                return y.CompareTo(x);
            }
            else
                return x.CompareTo(y);
        }

		/// <summary>
		/// 排除一个list中的相同项
		/// </summary>
		/// <param name="pList">P list.</param>
		public void RemoveEqualListItem(List<int> pList)
		{
			// For each i, walks j down from the end to i + 1 and removes later copies of pList[i].
			// Walking downward keeps the unvisited indices valid after each RemoveAt. The list is
			// changed in place, first occurrences keep their order, and the cost is quadratic in
			// the list length.
			for (int i = 0; i < pList.Count; i++)
			{
				for (int j = pList.Count - 1; j > i; j--)
				{
					if (pList[i] == pList[j])
					{
						pList.RemoveAt(j);//若是相等，则把小标较大的移除
					}
				}
			}
		}

        public bool CheckIsOpen(int index, GainType type)
        {
            // Starts as false, so Arena, the shop types, CallCoin, CallDiamond, ThousandTower and
            // any unlisted type always report closed.
            bool open = false;

            switch (type)
            {
                case GainType.InstanceNormal:
                    // A normal instance is open if the player has a record for it, has one for the
                    // id GetPreInsId returns for it, or the index is exactly 10101.
                    open = Singleton<UserData>.me.player.Instance.Instances.ContainsKey(index) || Singleton<UserData>.me.player.Instance.Instances.ContainsKey(DataManager.getInstaceDescData().GetPreInsId(index)) || index == 10101;
                    break;
                case GainType.InstanceHard:
                    Debuger.Log("通过获取路径跳转前当前显示的卡牌ID+++++++++++" + DataManager.getInstaceDescData().getNextInsId(UIInstance.GetEndInstanceID(2)));
                    // A hard instance needs HighInstanceOpen unlocked, plus either its own record
                    // or an index equal to getNextInsId of GetEndInstanceID(2).
                    open = (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(index) || index == DataManager.getInstaceDescData().getNextInsId(UIInstance.GetEndInstanceID(2))) && Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.HighInstanceOpen);
                    break;
                case GainType.InstanceLabour:
                    // Requires a labour record whose Id and CurrentChapter are both non-zero, and
                    // whose chapter reaches index / 100 - 300. E.g. index 30512 gives 305 - 300 =
                    // 5, so chapter 5 or higher opens it.
                    open = (Singleton<UserData>.me.player.Labour.Id != 0 && Singleton<UserData>.me.player.Labour.CurrentChapter != 0 && Singleton<UserData>.me.player.Labour.CurrentChapter >= (index / 100 - 300));
                    break;
                case GainType.Arena:
                    break;
                case GainType.Trial:
                    // Trial and Trian need TeamLevel to be at least index.
                    open = Singleton<UserData>.me.player.TeamLevel >= index; 
                    break;
                case GainType.Trian:
                    open = Singleton<UserData>.me.player.TeamLevel >= index; 
                    break;
                case GainType.GodAnimal:
                    open = Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodInstanceOpen);
                    break;
                case GainType.ShopNormal:
                    break;
                case GainType.ShopArena:
                    break;
                case GainType.ShopExped:
                    break;
                case GainType.ShopSeaway:
                    break;
                case GainType.CallCoin:
                    break;
                case GainType.CallDiamond:
                    break;
                case GainType.WorldBoss:
                    // The world boss needs both the activity to be open for all and the WorldBoss
                    // unlock.
                    open = DataManager.getNewActivityData().IsWorldBossOpenForAll() && Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.WorldBoss);
                    break;
                case GainType.ThousandTower:
                    break;
                default:
                    break;
            }
            return open;
        }
		#endregion
	}
}
