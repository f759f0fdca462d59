/*
 * Panel that lists the non-null frame table entries in a scroll view, with the player's current
 * frame moved to the top, and reuses row objects through a pool. Initimp must run before onShow:
 * it creates the lists, caches prefabs[1] as the row template, finds the scroll view and grid, and
 * hides the panel. Each show calls ShowGridList, which first returns the current rows to the pool
 * and then rebuilds one row per entry.
 */
using UnityEngine;
using UI;
using DataMgr;
using System.Collections.Generic;
using Client.Data;

namespace UI{
	public class UIFrameTeam : PanelBase {

		const PanelID id = PanelID.FrameTeamPanel;
		
		//滚动条
		private GameObject m_gScrollView;
		//滚动条内容
		private GameObject m_gGrid;
		//道具模板
		private GameObject m_item;
		//Cells
		private List<GameObject> m_items;
		//相框数据
		private List<FrameTeamData> m_frameList;
		//缓存池
		private List<GameObject> m_itemPools;

		#region methods

		public override string GetResPath()
		{
			return "Team/UiTeamFrameMain.prefab";
		}

		public override PanelID GetPanelID() {
			return UI.PanelID.FrameTeamPanel;
		}

		/// <summary>
		/// 初始化回调
		/// </summary>
		protected override void Initimp(List<GameObject> prefabs)
		{
			m_item = prefabs[1];
			m_items = new List<GameObject>();
			m_frameList =new List<FrameTeamData>();
			m_itemPools = new List<GameObject>();

			mIsCanEase = true;
			m_gScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
			m_gGrid = PanelTools.FindChild(m_gScrollView, "Grid");

			GameObject backPressBtn = PanelTools.FindChild(Root, "ButtonClose");
			UIEventListener.Get(backPressBtn).onClick = OnBackHandle;
			SetVisible(false);
		}

		protected override void onShow()
		{
			base.onShow();

			Singleton<Common.GameUIManager>.me.SetUIPanelDepth(m_gScrollView);
			ShowGridList();
		}
		/// <summary>
		/// 展示列表
		/// </summary>
		public void ShowGridList()
		{
			ClearList();

			m_frameList.Clear();
			// Null slots in the table array are skipped.
			FrameTeamData[] arr = Singleton<Table<FrameTeamData>>.me.datas;
			for(int i = 0; i < arr.Length; i++)
			{
				if(arr[i] != null)
				{
					m_frameList.Add(arr[i]);
				}
			}
			
			// If nothing matches, no entry is moved to the front and the table order is kept.
			FrameTeamData datas = null;
			//将已装备放在首个
			for(int i = 0; i < m_frameList.Count; i++)
			{
				// A matching entry is removed here and reinserted at index 0 after the loop, so
				// the frame in use is drawn first.
				if(m_frameList[i].Id == Singleton<UserData>.me.player.User.Frame)
				{
					datas = m_frameList[i];
					m_frameList.RemoveAt(i);
				}
			}
			if(datas != null)
			{
				m_frameList.Insert(0, datas);
			}
			
			//绘制ScrollView
			for(int i = 0; i < m_frameList.Count; i++)
			{		
				GameObject go = GetGoByPool();
				// Rows are placed by hand 120 units apart going down, so row i sits at y = -120 *
				// i; e.g. the third row is at -240.
				go.transform.localPosition = new Vector3( 0, -120*i, 0);
				UIFrameTeamItem frameItem = go.GetComponent<UIFrameTeamItem>();
				if(frameItem == null)
				{
					frameItem = go.AddComponent<UIFrameTeamItem>();
				}
				frameItem.ShowView(m_frameList[i]);
				m_items.Add(go);
			}
		}

		
		/// <summary>
		/// 关闭按钮响应
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnBackHandle(GameObject go)
		{
			SetVisible(false);
		}
		
		//============================================
		//------------缓存池-----------------
		//============================================
		/// <summary>
		/// 从缓存池中 取出一个
		/// </summary>
		/// <returns>The go by pool.</returns>
		private GameObject GetGoByPool()
		{
			// Reuses the front pooled row and reactivates it. A new copy of the template is added
			// under the grid only when the pool is empty.
			if(m_itemPools.Count > 0)
			{
				GameObject go = m_itemPools[0];
				go.SetActive(true);
				//缓存池中remove
				m_itemPools.RemoveAt(0);
				return go;
			}
			
			GameObject item = PanelTools.AddChild(m_gGrid , m_item);
			return item;
		}
		/// <summary>
		/// 回收列表项到缓存池
		/// </summary>
		private void ClearList()
		{
			// Deactivates each shown row and moves it to the pool instead of destroying it, then
			// empties m_items so ShowGridList can refill it.
			for(int i= 0; i < m_items.Count; i++)
			{
				m_items[i].SetActive(false);
				m_itemPools.Add(m_items[i]);
			}
			m_items.Clear();
		}

		#endregion
	}
}
