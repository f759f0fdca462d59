/*
 * Shows the call-failure panel and hides it when any button named in buttonsname under Buttons is
 * clicked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UiCallFail : PanelBase
    {
        private const PanelID id = PanelID.CallFailPanel;

        /// <summary>
        /// Child names under Buttons that get the hiding click handler; adding a name here wires
        /// another button.
        /// </summary>
        private string[] buttonsname = new[]
        {
            "Button1"
        };

        public override string GetResPath()
        {
            return "UiCallFail.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CallFailPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            for (int i = 0; i < buttonsname.Length; i++)
            {
                UIEventListener.Get(PanelTools.Find(Root, "Buttons/" + buttonsname[i])).onClick = buttonClick;
            }
        }
        void Update()
        {

        }

        void buttonClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
