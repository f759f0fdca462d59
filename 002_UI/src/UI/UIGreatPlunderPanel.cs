/*
 * Hidden popup registered as GreatPlunder, built from the resource named by GetResPath. Initimp
 * binds the CloseButton child as the close button and hides the panel. Closing only hides it
 * again, with no panel switch.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace UI
{
    public class UIGreatPlunderPanel : PanelBase
    {
        private const PanelID id = PanelID.GreatPlunder;
        public GameObject plunderBtn;
        public GameObject closeBtn;
        public string Id;

        public override PanelID GetPanelID()
        {
            return PanelID.GreatPlunder;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            SetVisible(false);
        }

        public override string GetResPath()
        {
            return "UiEquipEnhanceMian.prefab";
        }

        /// <summary>
        /// Stores the string as given, with no parsing or check.
        /// </summary>
        public void Init(string id)
        {
            Id = id;
        }

        protected override void onShow()
        {
            base.onShow();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);

        }
        public void UpdateUI()
        {

        }

        public void OnPlunderClick(GameObject go)
        {

        }

        public override void update()
        {

        }
    }
}
