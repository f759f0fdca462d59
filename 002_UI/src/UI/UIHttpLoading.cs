/*
 * Loading overlay panel. Initimp hides it and finds the background and the sprite. onShow records
 * the show time, hides the sprite and raises the panel to the top depth. update hides the
 * background once the battle client has initialised; otherwise it shows the background and reveals
 * the sprite after a delay.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace UI
{
	public class UIHttpLoading : PanelBase
	{
		private const PanelID id = PanelID.LoadingHttp;

		private GameObject background;

		private GameObject m_loading;

		private float m_prevTime;

		public override string GetResPath()
		{
			return "UIHttploading.prefab";
		}

		public override PanelID GetPanelID()
		{
			return PanelID.LoadingHttp;
		}

		protected override void Initimp(List<GameObject> prefabs)
		{
			this.SetVisible(false);
			this.background = PanelTools.FindChild(this.Root, "Background");
			this.m_loading = PanelTools.FindChild(this.Root, "Sprite");
		}

		protected override void onShow()
		{
			if (!this.isInit)
			{
				return;
			}
			this.m_prevTime = Time.unscaledTime;
			this.m_loading.SetActive(false);
			base.mDepthCount = 0;
			Singleton<GameUIManager>.me.SetTopPanelDepth(this.Root, 10);
		}

		public override void update()
		{
			if (Singleton<BattleClient.BattleClient>.me.hasInit)
			{
				this.background.SetActive(false);
			}
			else
			{
				this.background.SetActive(true);
				// Uses unscaled time, so timeScale changes don't delay it; the sprite appears once
				// more than one second has passed since onShow.
				if (Time.unscaledTime - this.m_prevTime > 1f && !this.m_loading.activeSelf)
				{
					this.m_loading.SetActive(true);
				}
			}
		}
	}
}
