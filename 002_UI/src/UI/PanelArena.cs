/*
 * Two arena panels. UIArenaTop rebuilds a ranking list from the arena data's Top and FPs arrays.
 * It creates one prefab per entry and wraps it in a RankItem, which fills name, portrait, frame,
 * rank digits, level and power. Clicks on a row come back to the panel, which asks ArenaData for
 * that player's info by Pid. UiArenaReward, each time it is shown after initialisation, shows the
 * current history rank, the change and a diamond amount from ArenaData.mHisTopData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using Net.Data;
using Common;

namespace UI
{
/*竞技场排行榜*/
	public class UIArenaTop : PanelBase
	{
		const PanelID id = PanelID.ArenaTopPanel;
		GameObject mGridParent;
		GameObject mGridItem;
		GameObject mGridFirstItem;
		GameObject mGridSecondItem;
		GameObject mGridThirdItem;
		UILabel mRankLabel;
		UILabel mPowerLabel;
		UILabel mRivalTimesLabel;
		List<GameObject> mGameObjectList;
		GameObject mNumberItem;
		UIScrollView mScrollView; 
		
		public override string GetResPath () {
			return "UiArenaRanking.prefab";
		}
		
		public override PanelID GetPanelID ()
		{
			return PanelID.ArenaTopPanel;
		}

		protected override void Initimp (List<GameObject> prefabs)
		{
			// Prefab indices 1 to 5 hold the normal row, mNumberItem and the dedicated rows for
			// ranks 1, 2 and 3.
			mGridItem = prefabs [1];
			mNumberItem = prefabs [2];
			mGridFirstItem = prefabs [3];
			mGridSecondItem = prefabs [4];
			mGridThirdItem = prefabs [5];
			mGameObjectList = new List<GameObject> ();
			mGridParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
			mScrollView = PanelTools.Find<UIScrollView> (Root,"ScrollViewBody/ScrollView");
			m_clostBtn = PanelTools.FindChild (Root, "ButtonClose");
			
			SetVisible (false);
		}
		
		protected override void onShow ()
		{
			base.onShow ();
			// Each show resets the scroll position and raises mDepthCount by one before
			// GameUIManager sets the scroll view's panel depth.
			mScrollView.ResetPosition ();
			mDepthCount++;
			Singleton<GameUIManager>.me.SetUIPanelDepth (PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
			
		}
		
		public void UpdateGridList ()
		{
			// Rows from the previous call are destroyed first, so calling again rebuilds rather
			// than appends.
			PanelTools.DestroyGameObject (mGameObjectList);
			mGameObjectList.Clear ();
			// Top and FPs are read in parallel by index, so FPs needs at least as many entries as
			// Top.
			for (int i = 0; i < DataMgr.DataManager.getArenaData ().mArenaTopData.Top.Length; i++) {
				GameObject newItem;
				switch (i) {
					case 0 :
						newItem = PanelTools.AddChild (mGridParent, mGridFirstItem);
						break;
					case 1 :
						newItem = PanelTools.AddChild (mGridParent, mGridSecondItem);
						break;
					case 2 :
						newItem = PanelTools.AddChild (mGridParent, mGridThirdItem);
						break;
					default :
						newItem = PanelTools.AddChild (mGridParent, mGridItem);
						break;
				}
				// The name carries the 1-based rank that RankItem parses back: index 4 becomes
				// "otherItem5", rank 5.
				newItem.name = "otherItem" + (i + 1);
				mGameObjectList.Add (newItem);
				// Rows stack 110 units apart downward: index 3 sits at y = -330.
				newItem.transform.localPosition = new Vector3 (0, -i * 110, 0);
				RankItem r = new RankItem (newItem, DataMgr.DataManager.getArenaData ().mArenaTopData.Top [i], mNumberItem, DataMgr.DataManager.getArenaData ().mArenaTopData.FPs[i]);
				// The RankItem is not stored; it stays reachable through the click delegate it
				// registered on the row.
				r.OnClickEventHandle = new RankItem.OnClick (this.OnClickHandle);
			}
		}
		
		void OnClickHandle (TopData data)
		{			
			DataMgr.DataManager.getArenaData ().SendPlayerInfoMsg (data.Pid);
		}
	}
	
	class RankItem
	{
		public delegate void OnClick (TopData data);
		/// <summary>
		/// Assigned by UIArenaTop after construction; a click invokes it with this row's TopData.
		/// </summary>
		public OnClick OnClickEventHandle;
		
		GameObject mBaseGo;
		TopData mTopData;
		
		public RankItem (GameObject go, TopData topData, GameObject mNumberItem, int fp)
		{
			mBaseGo = go;
			mTopData = topData;
			UIEventListener.Get (mBaseGo).onClick = OnClickHandle;
			
			//名字只显示'['之前的部分
			int index = mTopData.Nick.IndexOf ('[');
			if (index != -1)
			{
				PanelTools.Find<UILabel>(mBaseGo,"MingZi").text  = mTopData.Nick.Substring (0, index);
			}
			else
			{
				PanelTools.Find<UILabel>(mBaseGo,"MingZi").text  = mTopData.Nick;
			}
			
			//头像和头像框
			if (mTopData.Head == 1000 && mTopData.Sex == 0)
			{
				// Head 1000 with Sex 0 uses this fixed sprite; any other pair goes through
				// UserData.GetHeadPort.
				PanelTools.Find<UISprite>(mBaseGo,"TouXiangXinXi/TouXiang").spriteName = "C0000_nv";
			}
			else
			{
				PanelTools.Find<UISprite>(mBaseGo,"TouXiangXinXi/TouXiang").spriteName = Singleton<UserData>.me.GetHeadPort (mTopData.Head);
			}
			PanelTools.Find<UISprite>(mBaseGo,"TouXiangXinXi/TouXiangKuang").spriteName = Singleton<UserData>.me.GetFrameHead (mTopData.Frame);
			
			// Rank comes from the object name set by UIArenaTop, so int.Parse depends on that
			// "otherItem" prefix.
			int pos = int.Parse (go.name.Substring ("otherItem".Length));
			GameObject ling = PanelTools.FindChild (go, "MingCi");
			// Ranks 1 to 3 leave MingCi as the prefab has it. From rank 4, child 1 gets the ones
			// digit and child 0 the tens digit: rank 27 gives num_7 and num_2, rank 5 gives num_5
			// with the tens child hidden.
			if (pos > 3)
			{
				int gwei = pos%10;//个位
				int gshi = pos%100/10;//十位
				Transform gwei1 = ling.transform.GetChild (1);
				Transform gshi2 = ling.transform.GetChild(0);
				gwei1.GetComponent<UISprite> ().spriteName = "num/num_" + gwei ;
				gshi2.GetComponent<UISprite> ().spriteName = "num/num_" + gshi ;
				gwei1.gameObject.SetActive (true);
				if (gshi == 0)
					gshi2.gameObject.SetActive (false);
				else
					gshi2.gameObject.SetActive (true);
			}
			
			PanelTools.Find<UILabel>(mBaseGo,"DengJi/DengJi").text    = mTopData.Level.ToString ();
			PanelTools.Find<UILabel>(mBaseGo,"ZhanLi").text = fp.ToString();
		}
		
		void OnClickHandle (GameObject go)
		{
			OnClickEventHandle (mTopData);
		}
	}
	
	public class UiArenaReward : PanelBase
	{
		const PanelID id = PanelID.ArenaRewardPanel;
		private UILabel mMaxScore;
		private UILabel mCurScore;
		private UILabel mAddScore;
		private UILabel mDiamond;
		public override string GetResPath ()
		{
			return "UiArenaReward.prefab";
		}
		
		public override PanelID GetPanelID ()
		{
			return PanelID.ArenaRewardPanel;
		}

		protected override void Initimp (List<GameObject> prefabs)
		{
			mMaxScore=PanelTools.FindChild<UILabel>(Root, "ZuiGaoPaiMing");
			mCurScore= PanelTools.FindChild<UILabel>(Root, "LiShiPaiMing");
			mAddScore=PanelTools.Find<UILabel>(Root, "ShangShengMingCi/ShangShengMingCi");
			mDiamond=PanelTools.FindChild<UILabel>(Root, "ZuanShiShu");
			m_clostBtn = PanelTools.FindChild(Root, "Button");
	
			m_IsCanSetDepth = true;
			
			SetVisible (false);
		}
		protected override void onShow ()
		{
			// Runs only after initialisation; resets mDepthCount to 0 and puts the root on top
			// before filling the labels.
			if (isInit)
			{
				mDepthCount = 0;
				Singleton<GameUIManager>.me.SetTopPanelDepth(Root);
				ArenaHistoryTop topData=DataMgr.DataManager.getArenaData().mHisTopData;
				Debuger.Log("CurPos("+topData.CurPos+"),Diff("+topData.Diff+"),Diamond("+topData.Diamond+")");
				UpdateUi(topData.CurPos,topData.Diff,topData.Diamond);
			}
		}
		
		void UpdateUi (int _cur,int _change,int _diamond)
		{
			// Integer addition happens before concatenation, so cur 120 and change 30 show "150",
			// "120" and " 30".
			mMaxScore.text = _cur+_change + string.Empty;
			mCurScore.text = _cur + string.Empty;
			mAddScore.text = " "+_change;
			mDiamond.text = _diamond + string.Empty;
		}

		protected override void OnCloseBtnClick (GameObject go)
		{
			// Closing only hides the panel.
			SetVisible (false);
		}
	
	}
	
}
