/*
 * Rule panel for the boat feature: it loads its prefab hidden and only wires a close button that
 * hides it again, with no other state or behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
	/// <summary>
	/// 货船规则
	/// </summary>
	public class UIGreatBoatRule : PanelBase
	{
		private const PanelID id = PanelID.GreatBoatRule;

		public UIGreatBoatRule()
		{
		}
		
		public override PanelID GetPanelID()
		{
			return PanelID.GreatBoatRule;
		}

		public override string GetResPath()
		{
			return "UiSeawayCarryRule.prefab";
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
