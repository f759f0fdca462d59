/*
 * Shows a reconnect prompt whose one button hides the panel and asks the HTTP manager to resend.
 * The panel starts hidden, and each time it is shown after initialization it is moved to the top
 * depth.
 */
using Common;
using Net;

namespace UI
{
    public class ReconnectionTips : PanelBase
    {
        private const PanelID id = PanelID.ReconnectionTipsPanel;

        public override string GetResPath()
        {
            return "UiHttpChongLian.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ReconnectionTipsPanel;
        }

        protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
        {
            UIEventListener.Get(PanelTools.FindChild(Root, "ButtonChongLian")).onClick = OnReconnectionHandle;
            SetVisible(false);
        }

        /// <summary>
        /// Runs only after Initimp has finished. The depth counter is cleared before the panel is
        /// placed on top with offset 40.
        /// </summary>
        protected override void onShow() {
            if(isInit)
            {
                mDepthCount = 0;
                Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 40);
            }
        }

        void OnReconnectionHandle(UnityEngine.GameObject go)
        {
            // The panel is hidden before the resend, so it stays closed unless other code shows it
            // again.
            SetVisible(false);
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.ReconnectionSendMsg();
        }
    }
}
