/*
 * Panel built from UiActivityInstanceMain.prefab; on init it binds the Button_Back child as its
 * close button and starts hidden until shown.
 */
using BattleClient;
using Client.Data;
using DataMgr;
using Net.Data;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UIActivity : PanelBase
    {
        private const PanelID id = PanelID.ActivityMainScenePanel;
        public override string GetResPath()
        {
            return "UiActivityInstanceMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.BagPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.FindChild(Root, "Button_Back");
            SetVisible(false);
        }

    }
}
