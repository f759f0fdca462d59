/*
 * Wraps one talent slot GameObject. The constructor hooks the slot's click and calls update.
 * update asks the god data manager for the slot's server value, shows or hides the locked marker,
 * builds the level label from that value, and fires a click when the slot index equals initId. A
 * click passes isOpen, skill id and index to the callback and turns on the selected marker.
 */
using System;
using System.Globalization;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
	public class GodTanlentItem
	{
		public delegate void OnClickEvent(int isOpen, int sId, int index);

		private string m_level = string.Empty;

		public GodTanlentItem.OnClickEvent onClickHandle;

		private int m_skillId;

		public int m_isOpen;

		private int m_index;

		private GameObject m_clickState;

		private GameObject m_openState;

		private GameObject m_go;

		public GodTanlentItem(GameObject go, Card godData, int skillId, int limitLevel, int index, GodTanlentItem.OnClickEvent click, int initId)
		{
			this.m_go = go;
			UIEventListener.Get(this.m_go).onClick = new UIEventListener.VoidDelegate(this.onClickHandler);
			this.update(godData, skillId, limitLevel, index, click, initId);
		}

		public void update(Card godData, int skillId, int limitLevel, int index, GodTanlentItem.OnClickEvent click, int initId)
		{
			this.onClickHandle = click;
			this.m_skillId = skillId;
			this.m_index = index;
			int serverGodData = DataManager.getGodData().GetServerGodData(godData, index, limitLevel);
			this.m_isOpen = serverGodData;
			GameObject gameObject = PanelTools.FindChild(this.m_go, "KaiQiZhuangTai");
			this.m_clickState = PanelTools.FindChild(gameObject, "XuanZhong");
			this.m_openState = PanelTools.FindChild(gameObject, "WeiKaiQi");
			TalentUpData godTalentData = DataManager.getGodData().getGodTalentData(skillId);
			UILabel uILabel = PanelTools.Find<UILabel>(this.m_go, "kaiQiDengji/DengJi");
			this.setClickState(false);
			// A value of -1 means locked: the locked marker shows, and the label is limitLevel
			// followed by a string.
			if (serverGodData == -1)
			{
				this.m_openState.SetActive(true);
				this.m_level = limitLevel + Singleton<StringManager>.me.GetById(StringIndex.Name62);
			}
			else
			{
				if (serverGodData == 0)
				{
					this.m_openState.SetActive(false);
					this.m_level = godTalentData.Name + 0 + Singleton<StringManager>.me.GetById(StringIndex.Name20);
				}
				else
				{
					// A positive server value replaces the skillId argument, so clicks report the
					// server value instead.
					this.m_skillId = serverGodData;
					this.m_openState.SetActive(false);
					// Formats value/100 with two decimals and parses the digits after the point,
					// which gives value mod 100. For 1250 the text is "12.50" and num is 50, which
					// picks a separate string; for 1203 the text is "12.03" and num is 3.
					string text = ((float)serverGodData / 100f).ToString("0.00", CultureInfo.InvariantCulture);
					int num = int.Parse(text.Split(new char[]
					{
						'.'
					})[1]);
					if (num == 50)
					{
						this.m_level = Singleton<StringManager>.me.GetById(StringIndex.Name320);
					}
					else
					{
						this.m_level = godTalentData.Name + num + Singleton<StringManager>.me.GetById(StringIndex.Name20);
					}
				}
			}
			uILabel.text = this.m_level;
			if (this.m_index == initId)
			{
				// Selects the initial slot during update; onClickHandle is assigned at the top of
				// update, so it is already set when this runs.
				this.onClickHandler(null);
			}
		}

		private void onClickHandler(GameObject go)
		{
			this.onClickHandle(this.m_isOpen, this.m_skillId, this.m_index);
			this.setClickState(true);
		}

		public void setClickState(bool b)
		{
			this.m_clickState.SetActive(b);
		}
	}
}
