/*
 * A tips panel that shows an icon, a name, a description and an optional condition line. Initimp
 * finds the four widgets under Root and hides Root. SetUiAdvancedTips then fills the widgets and
 * moves Root to one of two fixed spots, picked by whether the condition is shown.
 * SetUiAdvancedTips never turns Root back on, so making the panel visible happens elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class AdvancedTips : PanelBase
    {
        const PanelID id = PanelID.CardAdvancedTips;

        public UISprite ZhiYeIcon;
        public UILabel ZhiYeName;
        public UILabel ZhiYeTiaoJian;
        public UILabel ZhiYeMiaoShu;

        public override string GetResPath()
        {
            return "UiAdvancedTips1.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CardAdvancedTips;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // The public widget fields are only set here, so SetUiAdvancedTips must not run before
            // Initimp.
            ZhiYeIcon = PanelTools.Find<UISprite>(Root, "ZhiYeIcon/Sprite");
            ZhiYeTiaoJian = PanelTools.Find<UILabel>(Root, "ZhiYeTiaoJian");
            ZhiYeName = PanelTools.Find<UILabel>(Root, "XinZhiYe");
            ZhiYeMiaoShu = PanelTools.Find<UILabel>(Root, "XinZhiYMiaoShu");
            Root.SetActive(false);
        }


        public void SetUiAdvancedTips(string iconName, string zhiyeMiaoShu, string zhiyeName, string zhiyeTiaoJian, bool isnext)
        {
            // The icon path is compared exactly; only the string "Occupation/-1" hides the icon,
            // and any other name is shown as a sprite name.
            if (iconName == "Occupation/-1")
                ZhiYeIcon.gameObject.SetActive(false);
            else
            {
                ZhiYeIcon.gameObject.SetActive(true);
                ZhiYeIcon.spriteName = iconName;
            }
            ZhiYeMiaoShu.text = zhiyeMiaoShu;
            ZhiYeName.text = zhiyeName;
            // With the condition shown, the panel sits on the right at x = 186.01; without it, it
            // sits on the left at x = -186.63. Both use the same y.
            if (isnext)
            {
                ZhiYeTiaoJian.gameObject.SetActive(true);
                ZhiYeTiaoJian.text = zhiyeTiaoJian;
                Root.transform.localPosition = new Vector3(186.01f, 91.9f, 0);
            }
            else
            {
                ZhiYeTiaoJian.gameObject.SetActive(false);
                Root.transform.localPosition = new Vector3(-186.63f, 91.9f, 0);
            }
        
        }
    }
}
