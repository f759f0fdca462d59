/*
 * Rule panel for islands: it loads its prefab hidden and wires one close button that hides it,
 * with no other state or behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
	/// <summary>
	/// 岛屿规则
	/// </summary>
	public class UIGreatIslandRule : PanelBase
	{
		private const PanelID id = PanelID.GreatIslandRule;

		public UIGreatIslandRule()
		{
		}
		
		public override PanelID GetPanelID()
		{
			return PanelID.GreatIslandRule;
		}

		public override string GetResPath()
		{
			return "UiSeawayIslandRule.prefab";
		}
		
		protected override void Initimp(List<GameObject> prefabs)
		{
			
			m_clostBtn = PanelTools.Find(Root, "ButtonClose");
			Root.SetActive(false);
		}

		protected override void OnCloseBtnClick(GameObject go)
		{
			SetVisible(false);
		}
	}
}
