/*
 * Panel for choosing a login channel, built from the LoginSelectRole prefab. Initimp finds the
 * input, wires the two buttons and starts the panel hidden. Each button passes a "channel"
 * parameter ("qq" or "weixin") to the platform plugin's "login" function. If the plugin does not
 * report "login" as supported, the click does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;
using UI;

namespace UI
{
    public class UiLoginSelect : PanelBase
    {
        const PanelID id = PanelID.LoginSelectPanel;
        UIInput input;

        public UiLoginSelect()
            : base()
        {

        }

        public override string GetResPath()
        {
            return @"LoginSelectRole.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LoginSelectPanel;
        }

        /// <summary>
        /// Runs once when the prefab loads. The panel stays hidden until it is shown.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            input = PanelTools.FindChild<UIInput>(Root, "Input");
            UIEventListener.Get(PanelTools.FindChild(Root, "qqBtn")).onClick = OnQQHandle;
            UIEventListener.Get(PanelTools.FindChild(Root, "wxBtn")).onClick = OnWxHandle;
            SetVisible(false);
            if (input != null)
            {
            }
        }
        protected override void onShow()
        {
            // Depth is only raised after Initimp has run, because Root is needed for it.
            if (isInit)
            {
                Singleton<Common.GameUIManager>.me.SetTopPanelDepth(Root, 21);
            }
        }

        /// <summary>
        /// Only the channel value differs from OnWxHandle. The login result is not handled here.
        /// </summary>
        void OnQQHandle(GameObject go)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("channel", "qq");
            if (Torlero.LxPluginUser.getInstance().isFunctionSupported("login"))
                Torlero.LxPluginUser.getInstance().callFunction("login", parameters);
        }
        void OnWxHandle(GameObject go)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("channel", "weixin");
            if (Torlero.LxPluginUser.getInstance().isFunctionSupported("login"))
                Torlero.LxPluginUser.getInstance().callFunction("login", parameters);
        }
    }
}
