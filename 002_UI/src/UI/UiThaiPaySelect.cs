/*
 * Payment method choice built from the separate UiSelectionMethodThai.prefab, under its own panel
 * id. Buttons are bound once in Initimp, and the Mol option's visibility is checked again on every
 * show.
 */
using Client;
using UnityEngine;
using Client.Data;


namespace UI
{
    public class UiThaiPaySelect : PanelBase
    {
        private const PanelID id = PanelID.ThaiPaySelectPanel;
        private  GameObject molObj;

        public UiThaiPaySelect()
		{}
		public override string GetResPath()
		{
			return "UiSelectionMethodThai.prefab";
		}
		public override PanelID GetPanelID()
		{
			return id;
		}
		protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
		{
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            molObj = PanelTools.FindChild(Root, "Mol");
			UIEventListener.Get( PanelTools.FindChild(Root, "Google")).onClick = OnGooglePayClick;
            UIEventListener.Get(PanelTools.FindChild(Root, "Mol")).onClick = OnMolPayClick;
			SetVisible(false);
		}

        private void OnGooglePayClick(GameObject go)
        {
        }

        private void OnMolPayClick(GameObject go)
        {
        }

        protected override void onShow()
        {
            base.onShow();
            // Both conditions must hold: isOpenMol set and TeamLevel of 10 or more, so level 10
            // shows Mol and level 9 hides it.
            molObj.SetActive(GameData.Ins.isOpenMol && (UserData.me.player.TeamLevel >= 10));
        }
    }
}
