/*
 * Shows a skill tooltip panel. Each display method writes the same icon, name, level and
 * description fields and the arrow flag, then places the panel in its own way and makes it
 * visible. Initimp finds the widgets and hides the panel until a display call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
	public class UiSkillTips:PanelBase
	{
		private const PanelID id = PanelID.SkillTips;

		UILabel m_skillName;
		UILabel m_skillLevel;
		UILabel m_skillCurDes;
		UILabel m_skillNextDes;
		UISprite m_skillIcon;
		GameObject m_skillArrow;

		public override string GetResPath()
		{
			return "UiSkillTips.prefab";
		}

		public override PanelID GetPanelID()
		{
			return id;
		}

		protected override void Initimp (List<GameObject> prefabs)
		{	
			m_skillName = PanelTools.Find<UILabel>(Root,"Name/Label");
			m_skillLevel = PanelTools.FindChild<UILabel>(Root,"Label");
			m_skillCurDes = PanelTools.FindChild<UILabel>(Root,"DangQian");
			m_skillNextDes = PanelTools.FindChild<UILabel>(Root,"XiaJi");
			m_skillIcon = PanelTools.Find<UISprite>(Root,"SkillIcon/Icon");
			m_skillArrow = PanelTools.FindChild(Root,"JianTou");

			SetVisible (false);
		}

		public void DisplayToCard(string icon ,string _name ,string curDesc ,string nextDesc ,int level ,bool b ,GameObject go,int index)
		{
			m_skillIcon.spriteName = icon;
			m_skillName.text = _name;
			// The level uses a full-width colon; level 3 reads "LV：3".
			m_skillLevel.text = string.Format("LV：{0}",level);
			m_skillCurDes.text = curDesc;
			m_skillNextDes.text = nextDesc;
			m_skillArrow.SetActive (b);

			Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
			pos.y += 40;

			// The vertical slot drops 90 per index, with a floor of -130: index 0 gives 90, 1
			// gives 0, 2 gives -90, and 3 gives -180, which is raised to -130; x is always -219.
			int i = 90-index*90;
			Root.transform.localPosition = new Vector3 (-219,i >= -130?i:-130,0);

			SetVisible (true);
		}

		public void DisplayToCard(string icon ,string _name ,string curDesc ,string nextDesc ,int level ,bool b ,Vector3 pos)
		{
			m_skillIcon.spriteName = icon;
			m_skillName.text = _name;
			m_skillLevel.text = string.Format("LV：{0}",level);
			m_skillCurDes.text = curDesc;
			m_skillNextDes.text = nextDesc;
			m_skillArrow.SetActive (b);

			// The caller's position is used as the panel's local position as it stands.
			Root.transform.localPosition = pos;

			SetVisible (true);
		}

		public void DisplayToGod(string icon ,string _name ,string curDesc ,string nextDesc ,int level ,bool b ,GameObject go,int index)
		{
			m_skillIcon.spriteName = icon;
			m_skillName.text = _name;
			m_skillLevel.text = string.Format("LV：{0}",level);
			m_skillCurDes.text = curDesc;
			m_skillNextDes.text = nextDesc;
			m_skillArrow.SetActive (b);

			// Only x follows the target: its local x minus 150, with y and z set to 0.
			Vector3 pos = go.transform.localPosition;
			pos.y += 40;
			Root.transform.localPosition = new Vector3 (pos.x-150,0,0);

			SetVisible (true);
		}

        public void UpPanelDepth()
        {
            // The depth grows by 3 on every call, and nothing shown here lowers it again.
            Root.GetComponent<UIPanel>().depth += 3;
        }
	}
}
