/*
 * Drives a trial-activity panel with three entries, each showing reward items and greyed out until
 * the team level reaches the need level of that entry's first instance. Clicking an open entry
 * creates its detail view once from the panel's prefab list, wires the difficulty tabs and picks a
 * default difficulty, which then refreshes four stage rows. Instance ids are built from the entry
 * index, difficulty and stage. One cached attempt count gates both entering a stage and sweeping
 * it. TrianBtn turns NGUI clicks into callbacks that carry a stored id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using EnumType;
using SLG;
using DataMgr;
using BattleClient;
using Client;

namespace UI
{
	public class UIActivityTrial:PanelBase
	{
		
		private const PanelID id = PanelID.ActivityTrialPanel;
		/// <summary>
		/// Reward item ids per entry index, shown under each entry; static, so it is built only by
		/// the first Initimp call and then shared by every panel instance.
		/// </summary>
		private static Dictionary<int,int[]> m_arr;
		
		string[] strShowTip = {Singleton<StringManager>.me.GetById(StringIndex.Name76),Singleton<StringManager>.me.GetById(StringIndex.Name77),Singleton<StringManager>.me.GetById(StringIndex.Name78)};
		
		
		/// <summary>
		/// Child names of the three entries; the index order here matches m_arr, m_MainViews,
		/// kaiqiLevel and the entry ids passed to OnClickHandle.
		/// </summary>
		string[] m_sListNames = {"SiWangMuDi","RongHuoZhiXin","ZhiNanZhiLu"};		
		/// <summary>
		/// Entry whose detail view was last opened; it persists between shows and is the hundreds
		/// digit source for every instance id the detail view builds.
		/// </summary>
		int m_Index = 0;
		int m_buyTimeIndex = 0;
		
		GameObject[]  m_MainViews;
		GameObject[] m_Details;
		UILabel m_refreshTime;
		/// <summary>
		/// Attempts left as computed by UpdateRefTimes; a value of exactly zero blocks both
		/// entering a stage and sweeping.
		/// </summary>
		int m_refreshTimes = 0;
		
		private GameObject[] m_BuyTimesGo;
		private GameObject[] m_itemPrefab ;
		GameObject[] SelectLevel = new GameObject[3];
		string[] SelectLevelNames = {"PuTong","KunNan","ENeng"};
		/// <summary>
		/// Team levels that unlock the three difficulty tabs; these fixed values, not the table's
		/// NeedLevel, gate the tabs, and they must stay ascending for the default pick in
		/// OnClickHandle.
		/// </summary>
		int[] Openlevels = {20,40,60};
		string[] OpenlevelNames={Singleton<StringManager>.me.GetById(StringIndex.Name713),Singleton<StringManager>.me.GetById(StringIndex.Name714),Singleton<StringManager>.me.GetById(StringIndex.Name715)};
		UISprite[] m_WenZi;
		UISprite[] m_Bg;
		private UILabel[] kaiqiLevel;
		/// <summary>
		/// One-based difficulty that becomes the tens digit of instance ids; it keeps the last
		/// choice while the panel lives.
		/// </summary>
		int m_selectLevel = 1;
		public UIActivityTrial ()
		{
		}
		
		public override string GetResPath()
		{
			return "UiYongZheShiLianMain.prefab";	
		}
		
		public override PanelID GetPanelID()
		{
			return PanelID.ActivityTrialPanel;
		}
		
		int currentId;
		
		protected override void Initimp(List<GameObject> prefabs)
		{
			m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
			// The detail view for entry id is created from element id + 1, so the list must hold
			// at least four prefabs.
			m_itemPrefab = prefabs.ToArray();
			if(m_arr == null)
			{
				m_arr = new Dictionary<int, int[]>();
				m_arr[0] = new int[]{4904,4905,4906};
				m_arr[1] = new int[]{4901,4902,4903};
				m_arr[2] = new int[]{4907,4908,4909};
			}
			int arrayLength = 3;
			m_MainViews = new GameObject[arrayLength];
			m_Details = new GameObject[arrayLength];
			kaiqiLevel = new UILabel[arrayLength];
			m_BuyTimesGo = new GameObject[arrayLength];
			m_WenZi = new UISprite[arrayLength];
			m_Bg = new UISprite[arrayLength];
			
			GameObject go = null;
			m_refreshTime = PanelTools.FindChild<UILabel>(Root, "CiShu");
			for(int i = 0;i < arrayLength; i++)
			{
				go = PanelTools.FindChild(Root,m_sListNames[i]);
				m_MainViews[i] = PanelTools.FindChild(go,"YiJi");
				kaiqiLevel[i] = PanelTools.Find<UILabel>(go,"YiJi/KaiQiShiJian");
				// The open level comes from a table lookup, so the instance table needs a row for
				// each entry's first stage.
				kaiqiLevel[i].text = GetOpenLevelById(i) + Singleton<StringManager>.me.GetById(StringIndex.Name718);
				m_WenZi[i] = PanelTools.Find<UISprite>(go,"WenZi");
				m_Bg[i] = PanelTools.Find<UISprite>(go,"Bg");
				InitItemView(go,i,Game.Ins.mBagItemPrefab);
			}
			
			for(int i = 0;i < m_MainViews.Length; i++)
			{
				// The TrianBtn objects are not stored; each stays reachable through the click
				// delegate it registers on its listener.
				new TrianBtn(PanelTools.FindChild(m_MainViews[i],"Tu"),i,OnClickHandle);
			}
				
			PanelTools.FindChild<UILabel>(Root,"TiLiXiaoHao").text = Singleton<StringManager>.me.GetById(StringIndex.Name70) + 6;
			
			SetVisible(false);
		}
				
		protected override void onShow()
		{			
			base.onShow();
			Singleton<GuideManager>.me.ActivityTextTips();
			UpdateRefTimes();
			for (int i = 0; i < m_MainViews.Length; i++)
			{
				UpdateIsOpenUi(i);
			}
			// Detail views exist only after an entry was clicked; an existing one is redrawn with
			// the previously chosen difficulty.
			if(m_Details[m_Index] != null)
			{
				updateDetailView(m_Details[m_Index]);
			}
			
			// Stored one-based, like in OnClickHandle.
			DataMgr.DataManager.getActivityData().mFirstIndex = m_Index + 1;
		}
		
		protected override void OnCloseBtnClick(GameObject go)
		{
			base.OnCloseBtnClick(go);
			// When the panel was reached from the gain panel (panel type not Null), closing
			// returns to the main scene with that panel.
			if(DataMgr.DataManager.getGainData().m_panelType != PanelFromType.Null)
			{
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel,GameData.MainSceneName, true);	
			}
		}
		
		/// <summary>
		/// Lays out each reward item four per row: x = j%4*70-70 and y = -(j/4)*70-100, so j=0 sits
		/// at (-70,-100), j=2 at (70,-100) and j=4 wraps to (-70,-170).
		/// </summary>
		private void InitItemView(GameObject go, int index,GameObject mItemPrefab)
		{
			Client.Data.Item item ;
			
			PanelTools.FindChild(m_MainViews[index],"mask").SetActive(false);		
			int [] goodIndex = m_arr[index];
			for(int j = 0;j < goodIndex.Length; j++)
			{
				item = new Client.Data.Item();
				item.item = Singleton<Table<ItemData>>.me.GetById(goodIndex[j]);
						
				
				GameObject goItem = PanelTools.AddChild(m_MainViews[index],mItemPrefab);
				goItem.GetComponent<BagItem>().InitShow(item,true);
				// A UIWidget is added when missing so the depth below can always be set.
				if(goItem.GetComponent<UIWidget>() == null)
				{
					goItem.AddComponent<UIWidget>();
				}					
				goItem.GetComponent<UIWidget>().depth = 300;
				goItem.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
				goItem.transform.localPosition = new Vector3(j%4*70-70,-(j/4)*70-100,0);
				UIEventListener.Get(goItem).onPress = onRewardPressHandle;
				
			}			
		}
		
		/// <summary>
		/// Switches the entry between its normal and grey shader and atlases, and shows the
		/// unlock-level label only while the entry is locked.
		/// </summary>
		private void UpdateIsOpenUi(int index)
		{
			if (isOpen(index))
			{
				PanelTools.FindChild<UITexture>(m_MainViews[index],"Tu").shader = Game.Ins.NormalShader;
				m_WenZi[index].atlas = Game.Ins.atlasMain;
				m_Bg[index].atlas = Game.Ins.atlasTrial;
				kaiqiLevel[index].gameObject.SetActive(false);
			}
			else
			{	
				PanelTools.FindChild<UITexture>(m_MainViews[index],"Tu").shader = Game.Ins.GreyShader;
				m_WenZi[index].atlas = Game.Ins.atlasMainGrey;
				m_Bg[index].atlas = Game.Ins.atlasTrialGrey;
				kaiqiLevel[index].gameObject.SetActive(true);
			}
		}
		
		private bool isOpen(int index)
		{
			return Singleton<UserData>.me.player.TeamLevel >= GetOpenLevelById(index);
		}
		
		private int GetOpenLevelById(int index)
		{
			// The id is 60000 + 100*(entry+1) + 10*difficulty + stage, fixed here at difficulty 1
			// and stage 1; for example entry 0 gives 60111 and entry 2 gives 60311.
			int instanceId = 60000 + 100 * (index+1) + 10 + 1;
			InstanceData instance = Singleton<Table<InstanceData>>.me.GetById(instanceId);
			return instance.NeedLevel;
		}
		private int GetAllCountById(int index)
		{
			// Uses the same first-stage id as GetOpenLevelById, so the daily count is the one on
			// that row.
			int instanceId = 60000 + 100 * (index+1) + 10 + 1;
			InstanceData instance = Singleton<Table<InstanceData>>.me.GetById(instanceId);
			return instance.DailyTimes;
		}
		public void UpdateRefTimes()
		{
				// All entries share one pool: entry 0's daily count plus extra bought times minus
				// times used under key 60000, for example 3 + 1 - 2 = 2.
				int times = GetAllCountById(0) + Singleton<UserData>.me.GetRelationExtTimes((int)EnumRelations.InstanceAddTimes) -  Singleton<UserData>.me.GetRelationRefTimes(60000);
				m_refreshTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name71) + times;
				m_refreshTimes = times;
		}
		
		/// <summary>
		/// b is a difficulty index to restore; -1, as sent by TrianBtn's first constructor, means
		/// pick the highest unlocked difficulty.
		/// </summary>
		public void OnClickHandle(int id,int b = -1)
		{			
			if(!isOpen(id))
			{
				PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name717)+GetOpenLevelById(id)+Singleton<StringManager>.me.GetById(StringIndex.Name718),ErrorID.Def);
				return;
			}
			m_Index = id;	
			DataMgr.DataManager.getActivityData().mFirstIndex = id + 1;
			if(m_Details[id] == null)
			{
				// Each detail view is built once and then only shown or hidden.
				m_Details[id] = PanelTools.AddChild(Root,m_itemPrefab[id + 1]);
				
				UIEventListener.Get(PanelTools.Find(m_Details[m_Index],"AnchorTopLeft/ButtonBack")).onClick = onCloseHandle;
			}	
			// The tab objects are fetched again and a new click handler is bound on every click,
			// because the detail view may belong to a different entry.
			for(int i = 0;i < 3;i++)
			{
				SelectLevel[i] = PanelTools.Find(m_Details[m_Index],"Select/"+SelectLevelNames[i]);
				new TrialBtnType(SelectLevel[i],i,OnSelectLevelHandle);
			}
			GameObject go= m_Details[id];
			
			go.SetActive(true);
			
			// 默认选中己开启难度（动态计算）
			int instanceId = 60000 + 100 * (m_Index+1) + 10 + 1;
			InstanceData instance = Singleton<Table<InstanceData>>.me.GetById(instanceId);
			int selectIndex = 0;
			if(b != -1)
			{
				selectIndex = b; //记录的上一次点击状态
			}
			else
			{	
				// The loop leaves selectIndex at the last tab whose level is reached; with 20, 40,
				// 60 and team level 45 it ends at 1, and tab 2 gets the label with "(60" and its
				// suffix.
				for(int i = 0;i < 3;i++)
				{
					if(Openlevels[i] <= Singleton<UserData>.me.player.TeamLevel)
					{
						selectIndex = i;
						PanelTools.FindChild<UILabel>(SelectLevel[i],"Label2").text = OpenlevelNames[i];
						// The first tab's KaiQiDengJi child is left unchanged; it is hidden only
						// for higher tabs once they unlock.
						if(i > 0)
						{
							PanelTools.FindChild(SelectLevel[i],"KaiQiDengJi").SetActive(false);
						}
					}
					else
					{
						PanelTools.FindChild<UILabel>(SelectLevel[i],"Label2").text = OpenlevelNames[i] + "("+Openlevels[i]+Singleton<StringManager>.me.GetById(StringIndex.Name716);
					}
				}	
			}
			// Below level 20, selectIndex stays 0, and OnSelectLevelHandle shows a tip without
			// redrawing the rows.
			OnSelectLevelHandle(selectIndex);
		}
		
		private void updateDetailView(GameObject go)
		{
			// Redraws stage rows 1 to 4: star and sweep widgets are hidden first, then shown only
			// for stages that have a positive record.
			for( int i = 1;i <= 4;i++)
			{
				GameObject item = PanelTools.FindChild(go,"NanDu"+i);
				GameObject SaoDangBtnGo = PanelTools.FindChild(item,"Button");
				GameObject starItemGo = PanelTools.FindChild(item,"Star");
				GameObject BgGo = PanelTools.FindChild(item,"Bg");
				
				starItemGo.SetActive(false);
				SaoDangBtnGo.SetActive(false);
				
				// For example entry 1, difficulty 2 and stage 3 give 60000 + 200 + 20 + 3 = 60223.
				int instanceId = 60000 + 100 * (m_Index+1) + m_selectLevel * 10 + i;
				InstanceData instance = Singleton<Table<InstanceData>>.me.GetById(instanceId);
				UILabel DengJi = PanelTools.Find<UILabel>(item,"DengJi");
				// Each row background becomes a click target that passes its stage number 1 to 4
				// to OnSelectPassHandle.
				new TrialBtnType(BgGo,i,OnSelectPassHandle);
				Debuger.LogWarning("Update SaoDang");
				if(Singleton<UserData>.me.player.TeamLevel >= instance.NeedLevel)
				{
					DengJi.text = string.Empty;
					
					
					// A stage with a record of zero keeps an empty level label and shows neither
					// stars nor the sweep button.
					if(Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instance.Id))
					{
						if(Singleton<UserData>.me.player.Instance.Instances[instance.Id]>0)
						{
							InitShowSweepAndStar(SaoDangBtnGo,starItemGo,instanceId);
						}
					}
					else
					{
						DengJi.applyGradient = false;
						
						DengJi.color = new Color(0.35f, 1.0f, 0.2f);
						DengJi.effectColor = new Color(0.02f, 0.02f, 0.06f);
						
						DengJi.text = Singleton<StringManager>.me.GetById(StringIndex.Name711);
					}
				}
				else
				{
					DengJi.applyGradient = false;
					
					DengJi.color = new Color(255.0f/255,0f,0);
					DengJi.effectColor = new Color(0.18f,0f,0f);
					
					DengJi.text = instance.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name62) + Singleton<StringManager>.me.GetById(StringIndex.Name457);
				}
			}
			
		}
		
		private void onCloseHandle(GameObject go)
		{
			m_Details[m_Index].SetActive(false);
		}
		
		/// <summary>
		/// Checks run in order (team level, vigour, then attempts), and the first that fails shows
		/// a tip or a vigour panel and stops. Only when all pass does the panel hide and open the
		/// instance description.
		/// </summary>
		private void OnSelectPassHandle(int index)
		{
			int instanceId = 60000 + 100 * (m_Index+1) + m_selectLevel * 10 + index;
			InstanceData instance = Singleton<Table<InstanceData>>.me.GetById(instanceId);
			
			if(Singleton<UserData>.me.player.TeamLevel < instance.NeedLevel)
			{
				GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name717)+instance.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name718),2);
				return;
			}
			if(Singleton<UserData>.me.player.Vigour.Value < instance.ConsumeVigour)
			{
				// With a vigour item in the bag the player is sent to the vigour goods panel;
				// otherwise the general vigour panel opens.
				if(Singleton<BagList>.me.isHaveVigour())
				{
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.VigourGoodsBuy);
					return;
				}			
				GameData.Ins.ShowVigourPanel();
				return;
			}
			if (m_refreshTimes == 0)
			{
				GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name75), 2);
				return;
			}
			
			SetVisible(false);
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel,PanelID.ActivityMainScenePanel);
			GameData.Ins.SceneTypeEnum = SceneTypeEnum.Battle_Result_To_Trial;
			// Encodes difficulty and stage as 10*difficulty + stage, so difficulty 2 and stage 3
			// give 23.
			DataMgr.DataManager.getActivityData().mSecondIndex = 10 * m_selectLevel + index;
			// The current instance id must be set before UpdateInstanceData is called, since that
			// call follows the stored id.
			DataMgr.DataManager.getInstaceDescData().curretInstanceId = instanceId;
			DataMgr.DataManager.getInstaceDescData().UpdateInstanceData();
			DataManager.getGridData().m_gridType = Client.Data.GridType.TrialGrid;
			GameData.Ins.mCurrentInstanceType = (int)InstanceType.Def;
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.InstanceDescPanel);
		}
		
		/// <summary>
		/// index is zero-based, and m_selectLevel becomes index + 1; a tab below its Openlevels
		/// value only shows a tip, leaving the selection unchanged.
		/// </summary>
		private void OnSelectLevelHandle(int index)
		{			
			if(Openlevels[index] > Singleton<UserData>.me.player.TeamLevel)
			{
				GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name717)+Openlevels[index] + Singleton<StringManager>.me.GetById(StringIndex.Name718),2);
				return;
			}
			
			
			m_selectLevel = index + 1;
			for(int i = 0;i < 3;i++)
			{
				if(i == index)
				{
					PanelTools.FindChild(SelectLevel[i],"WeiXuanZhong").SetActive(false);
					PanelTools.FindChild(SelectLevel[i],"XuanZhong").SetActive(true);
				}
				else
				{
					PanelTools.FindChild(SelectLevel[i],"WeiXuanZhong").SetActive(true);
					PanelTools.FindChild(SelectLevel[i],"XuanZhong").SetActive(false);
				}
			}
			updateDetailView(m_Details[m_Index]);
		}
		
		/// <summary>
		/// The record value is used as a star count: with a record of 2, stars 1 and 2 show and 3
		/// hides. The caller must ensure _id is a key in Instances.
		/// </summary>
		private void InitShowSweepAndStar(GameObject _btnGo,GameObject StarItem,int _id)
		{
			Debuger.LogWarning("InitShowSweepAndStar----"+_id);
			if(Singleton<UserData>.me.player.Instance.Instances[_id]>0)
			{
				_btnGo.SetActive(true);
				// The sweep button passes the full instance id, not a stage number, to
				// OnSaoDangHandle.
				new TrialBtnType(_btnGo,_id,OnSaoDangHandle);
			}
			else
			{
				_btnGo.SetActive(false);
			}
			StarItem.SetActive(true);
			for(int i = 1;i<=3;i++)
			{
				if (i <= Singleton<UserData>.me.player.Instance.Instances[_id])
				{
					PanelTools.FindChild (StarItem, i.ToString ()).SetActive (true);
				}else{
					PanelTools.FindChild (StarItem, i.ToString ()).SetActive (false);
				}
			}
		}
		
		
		//进入扫荡
		private void OnSaoDangHandle(int index)
		{
			if (m_refreshTimes == 0)
			{
				GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name75), 2);
				return;
			}
			currentId = index;
			if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(currentId))
			{
				if (Singleton<UserData>.me.player.Vip < 5)
				{
					GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1062), 2);
					return;
				}
				if (Singleton<UserData>.me.player.Vip < 8 && Singleton<UserData>.me.player.Instance.Instances[currentId] < 3)
				{
					GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1063), 2);
					return;
				}
			}
			DataMgr.DataManager.getInstaceDescData().curretInstanceId = GameData.Ins.currentInsanceId = currentId;
			Debuger.Log("id = " + GameData.Ins.currentInsanceId);
			// Vigour is checked for a single sweep, matching the sweep count of 1 set below.
			if(Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<InstanceData>>.me.GetById(DataMgr.DataManager.getInstaceDescData().curretInstanceId).ConsumeVigour * 1)
			{
				if(Singleton<BagList>.me.isHaveVigour())
				{
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.VigourGoodsBuy);
					return;
				}
				GameData.Ins.ShowVigourPanel();
			}
			else if (Singleton<UserData>.me.player.Vip == 0)
			{
				GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name331), 2);
			}
			else
			{
				GameData.Ins.LoveDialogIndex = 0;
				DataMgr.DataManager.getInstaceDescData().UpdateInstanceData();
				GameData.Ins.currentInstanceSweepCount = 1;
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.InstanceSweepPanel);
				// Subscribes so that the attempt count is redrawn when the sweep finishes.
				SLG.GlobalEventSet.SubscribeEvent(SLG.eEventType.UpdateXiuXingZhiDiEvent, OnUpdateReftimesHandle,-1);
			}
		}
		
		private bool OnUpdateReftimesHandle(SLG.EventArgs args)
		{
			// The handler removes its event type subscription before refreshing, so each sweep
			// subscribes again.
			SLG.GlobalEventSet.me.removeEvent(SLG.eEventType.UpdateXiuXingZhiDiEvent);
			UpdateRefTimes();
			return true;
		}
		
		
		/// <summary>
		/// Pressing shows the item tip with the owned count, or 0 when the bag has none; releasing
		/// hides it.
		/// </summary>
		private void onRewardPressHandle(GameObject go,bool b)
		{
			UiItemTips tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
			if(b)
			{
				BagItem item = go.GetComponent<BagItem>();
				Client.Data.Item uiItemData = Singleton<UiBagData>.me.GetItemDataById(item.ItemData.item.Id);
				int count = uiItemData != null ? uiItemData.count : 0;
				tips.Display(count,item.ItemData.item,go,0,40);
			}
			else
			{
				tips.Hide();
			}
		}
	}
	/// <summary>
	/// Binds a callback to a GameObject's NGUI click, replacing any onClick delegate already on its
	/// listener. The first constructor calls back with (id, -1), and the second with (curPass, id).
	/// </summary>
	public class TrianBtn
	{		
		Action<int,int> m_callbackHandle;
		Action<int,int> m_callbackTwoHandle;
		int m_id ;
		int m_curPassId;
		
		public TrianBtn(GameObject go, int id, Action<int,int> callback) 
		{
			m_id = id;
			m_callbackHandle = callback;
			UIEventListener.Get(go).onClick = OnClickHandle;
		}
		
		public TrianBtn(GameObject go, int curPass, int id, Action<int,int> callback) 
		{
			m_id = id;
			m_curPassId = curPass;
			m_callbackTwoHandle = callback;
			UIEventListener.Get(go).onClick = OnClickTwoHandle;
		}
		
		private void OnClickHandle(GameObject go)
		{
			m_callbackHandle(m_id,-1);
		}
		
		private void OnClickTwoHandle(GameObject go)
		{
			m_callbackTwoHandle(m_curPassId,m_id);
		}
	}
}
