/*
 * Row component for one frame entry. Awake caches the child widgets by name. ShowView resets them
 * through init and then picks one of three states from the player's data. The frame in use shows
 * the in-use tip and its bonuses. An owned frame shows the change button, its bonuses, and a red
 * point when its UsedFramesBit bit is not set. Any other frame shows its unlock text. The change
 * button sends the stored frame id to the server.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using UI;

namespace UI{
	public class UIFrameTeamItem : MonoBehaviour {

		//相框头像
		private UISprite m_gFramehead;
		//相框名字
		private UILabel m_lFrameName;
		//使用中的tip
		private GameObject m_gUsedTip;
		//更换按钮
		private GameObject m_gChangeBtn;
		//属性加成
		private UILabel m_lproperty1;
		private UILabel m_lproperty2;
		//解锁的提示语
		private UILabel m_lTips;

		/// <summary>
		/// Entry from the last ShowView call; OnChangeHandle reads its Id.
		/// </summary>
		private FrameTeamData m_data;

		//红点提示
		private GameObject m_redPointTips;
		//头像
		private UISprite m_frameHead;

		#region methods
		private void Awake()
		{
			m_gFramehead = PanelTools.FindChild<UISprite>(gameObject, "Kuang");
			m_lFrameName =  PanelTools.FindChild<UILabel>(gameObject, "KuangMing");
			m_gUsedTip = PanelTools.FindChild(gameObject, "ShiYongZhong");
			m_gChangeBtn =PanelTools.FindChild(gameObject, "Button");
			m_redPointTips = PanelTools.FindChild(m_gChangeBtn, "RedPoint");
			m_lproperty1 = PanelTools.Find<UILabel>(gameObject, "ShuXing/ShuXing1");
			m_lproperty2 = PanelTools.Find<UILabel>(gameObject, "ShuXing/ShuXing2");
			m_lTips = PanelTools.FindChild<UILabel>(gameObject, "JieSuo");

			m_frameHead = PanelTools.FindChild<UISprite>(gameObject, "TouXiang");
		}


		/// <summary>
		/// Hides every optional widget and clears both bonus labels, so a reused row carries no
		/// state over from its previous entry.
		/// </summary>
		private void init()
		{

			m_redPointTips.SetActive(false);
			m_gChangeBtn.SetActive(false);
			m_gUsedTip.SetActive(false);
			m_lTips.gameObject.SetActive(false);
			m_lproperty1.text = string.Empty;
			m_lproperty2.text = string.Empty;
		}
		#endregion
		//============================================

		/// <summary>
		/// 填充数据
		/// </summary>
		public void ShowView(FrameTeamData data)
		{
			init();
			m_data = data;
			m_gFramehead.spriteName = "Team/"+data.FrameFigure;
			m_lFrameName.text = data.FrameName;
			m_frameHead.spriteName = Singleton<UserData>.me.GetHeadPort();
			//若匹配当前使用
			if(data.Id == Singleton<UserData>.me.player.User.Frame)
			{
				//显示时间
				if(Singleton<UserData>.me.player.Achievements.Frames[data.Id]>0)
				{
					// The elapsed value is serverTime minus the stored Frames value and is shown
					// only when positive. E.g. a stored 1000 with serverTime 1600 passes 600 to
					// GetTimeDiffFormatString.
					long lasttm = Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.Achievements.Frames[data.Id];
					if(lasttm > 0)
					{
						m_lFrameName.text = data.FrameName + "("+Utils.GetTimeDiffFormatString(lasttm)+")";
					}
					
				}
				m_gUsedTip.SetActive(true);
				Showproperty(data);
				
			}//存在集合中
			else if(Singleton<UserData>.me.player.Achievements.Frames.ContainsKey(data.Id))
			{
				if(Singleton<UserData>.me.player.Achievements.Frames[data.Id]>0)
				{
					long lasttm = Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.Achievements.Frames[data.Id];
					if(lasttm > 0)
					{
						m_lFrameName.text = data.FrameName + "("+Utils.GetTimeDiffFormatString(lasttm)+")";
					}
					
				}
				m_gChangeBtn.SetActive(true);
                if (!Singleton<UserData>.me.player.Achievements.UsedFramesBit.Get(data.Id))
				{
					//未点击过该物品
					m_redPointTips.SetActive(true);
				}
				Showproperty(data);
				
			}else
			{
				m_lTips.gameObject.SetActive(true);
				// Locked frames show their Desc followed by the Name828 string, with no bonuses.
				m_lTips.text = data.Desc + Singleton<StringManager>.me.GetById(StringIndex.Name828);
			}
			// Assigned with = on every call, so reusing a row replaces the handler instead of
			// stacking a second one.
			UIEventListener.Get(m_gChangeBtn).onClick = OnChangeHandle;
		}
		//=========================================
		/// <summary>
		/// 展示属性加成
		/// </summary>
		/// <param name="data">Data.</param>
		private void Showproperty(FrameTeamData data)
		{
			if(data.Property1 != 0 )
			{
				m_lproperty1.text = Singleton<UserData>.me.GetpropertyById(data.Property1) + "+" + data.Value1;
			}else{
				m_lproperty1.text = string.Empty;
			}
			
			// A second bonus moves into the first label when there is no first bonus. E.g.
			// Property1 0 with Property2 set fills only m_lproperty1 and leaves m_lproperty2
			// empty.
			if(data.Property2 != 0)
			{
				if(m_lproperty1.text == string.Empty)
				{
					m_lproperty1.text = Singleton<UserData>.me.GetpropertyById(data.Property2) + "+" + data.Value2;
				}else
				{
					m_lproperty2.text = Singleton<UserData>.me.GetpropertyById(data.Property2) + "+" + data.Value2;
				}
			}
			else
			{
				m_lproperty2.text = string.Empty;
			}
		}
		/// <summary>
		/// 更换头像框
		/// </summary>
		private void OnChangeHandle(GameObject go)
		{
			//发送修改到服务器
			DataManager.getFrameData().SendChangeToServer(m_data.Id);
		}
	}
}
