/*
 * Quit confirmation dialog. The confirm button logs out of Facebook when logged in and then quits
 * the application. The cancel button is stored as m_clostBtn, and OnCloseBtnClick only hides the
 * panel.
 */
namespace UI
{
    using Common;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIQuit : PanelBase
    {
        private const PanelID id = PanelID.UIQUIT;

        /// <summary>
        /// Logs out first only when a Facebook session is active. Application.Quit has no effect
        /// inside the Unity editor.
        /// </summary>
        private void CloseApplication(GameObject go)
        {
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                Facebook.Unity.FB.LogOut();
            }
            Application.Quit();
        }

        public override PanelID GetPanelID()
        {
            return PanelID.UIQUIT;
        }

        public override string GetResPath()
        {
            return "UiQuit.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            this.m_clostBtn = PanelTools.FindChild(base.Root, "QuXiaoButton");
            UIEventListener.Get(PanelTools.FindChild(base.Root, "QueDingButton")).onClick = new UIEventListener.VoidDelegate(this.CloseApplication);
            base.SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.SetVisible(false);
        }

        protected override void onShow()
        {
            // Only after initialization: resets mDepthCount and raises Root to the top depth with
            // 30.
            if (this.isInit)
            {
                this.mDepthCount = 0;
                Singleton<GameUIManager>.me.SetTopPanelDepth(base.Root, 30);
            }
        }
    }
}
