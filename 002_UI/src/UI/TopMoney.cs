/*
 * Keeps the top bar's coin, diamond and vigour labels in step with the player's data every frame.
 * It replays short label tweens when the main UI data raises one-shot flags. It routes the plus
 * buttons to the exchange, vigour and VIP panels, gated by IsCanClick. Pressing the vigour area
 * shows the tips panel, and holding it keeps that panel up.
 */
using UnityEngine;
using Client.Data;
using UI;
using DataMgr;

namespace UI
{
    public class TopMoney : MonoBehaviour
    {
        private UILabel coinTxt;
        private UILabel diamondTxt;
        private UILabel vigourTxt;
		private UITweener _cointxt;
		private UITweener _vigourtxt;
		private UITweener _diamondtxt;

        private float mPressTime = 0;

        private bool  mPressState = false;

        void Start()
        {
            coinTxt = PanelTools.Find<UILabel>(gameObject, "CoinSprite/ShuZi");
            diamondTxt = PanelTools.Find<UILabel>(gameObject, "DiamoadSprite/ShuZi");
            vigourTxt = PanelTools.Find<UILabel>(gameObject, "VigourSprite/BgSprite/Label");
			// Update uses these tweeners with no null check, so each label object in the prefab
			// needs a UITweener.
			_cointxt = coinTxt.GetComponent<UITweener>();
			_vigourtxt = vigourTxt.GetComponent<UITweener>();
			_diamondtxt = diamondTxt.GetComponent<UITweener>();

            UIEventListener.Get(PanelTools.Find(gameObject, "VigourSprite/BgSprite")).onPress = onPressHandle;
            UIEventListener.Get(PanelTools.Find(gameObject, "CoinSprite/JiaSprite")).onClick = ShowDiamondtoCoin;
            UIEventListener.Get(PanelTools.Find(gameObject, "VigourSprite/JiaSprite")).onClick = ShowDiamondtoVigour;
            UIEventListener.Get(PanelTools.Find(gameObject, "DiamoadSprite/JiaSprite")).onClick = ShowDiamondChongzhi;
        }

        void Update()
        {
        	// The labels are rewritten every frame, not only when a value changes; vigour reads as
        	// "value/max", for example "35/120".
        	coinTxt.text = UserData.me.player.Coin.ToString();
            diamondTxt.text = UserData.me.player.Diamond.ToString();
			vigourTxt.text = UserData.me.player.Vigour.Value.ToString()+"/"+ UserData.me.player.Vigour.MaxValue;

			// IfCoinSure is consumed here: the coin and diamond tweens restart from the beginning,
			// and the flag is cleared so each set plays the animation once.
			if(DataManager.getUiMainData().IfCoinSure)
			{
				_cointxt.ResetToBeginning();
				_diamondtxt.ResetToBeginning();
				_cointxt.PlayForward();
				_diamondtxt.PlayForward();
				
				DataManager.getUiMainData().IfCoinSure = false;
			}
			if(DataManager.getUiMainData().IfVigourSure)
			{
				_vigourtxt.ResetToBeginning();
				_diamondtxt.ResetToBeginning();
				_vigourtxt.PlayForward();
				_diamondtxt.PlayForward();
				
				DataManager.getUiMainData().IfVigourSure = false;
			}

            // While the vigour area is held for more than 0.5 s, the tips panel is switched on
            // again whenever it is found hidden.
            if (mPressState)
            {
                if (Time.time - mPressTime > 0.5f)
                {
                    if (PanelManage.me.getPanelById(PanelID.TipsPanel).IsVisible() == false)
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TipsPanel);
                    }
                }
            }

        }

        void ShowDiamondChongzhi(GameObject go)
        {
            if (!IsCanClick()) return;
            // SetisInDetails gets true unless the clicked object's name contains "Vip"; for the
            // "JiaSprite" button wired in Start the name has no "Vip", so it gets true.
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(!go.name.Contains("Vip"));
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
        }

        void ShowDiamondtoCoin(GameObject go)
        {
            if (!IsCanClick()) return;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToCoin);
        }

        void ShowDiamondtoVigour(GameObject go)
        {
            if (!IsCanClick()) return;
            // Once the player has bought vigour 20 times, a tip string is shown instead of the
            // vigour panel.
            if (Singleton<UserData>.me.player.Vigour.BuyTimes >= 20)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById((int)StringIndex.Name274), 2);
                return;
            }
            GameData.Ins.ShowVigourPanel();
        }
        void onPressHandle(GameObject go, bool isPress)
        {
            mPressState = isPress;
            if (isPress)
            {
                // The tip anchor is the pressed object's position moved 0.3 units left; it is
                // stored before the tips panel switch that uses it.
                GameData.Ins.MousePressPos = go.transform.position - new Vector3(0.3f, 0, 0);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TipsPanel);
                mPressTime = Time.time;
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TipsPanel);
            }
            
        }


        /// <summary>
        /// Blocks clicks only when the card panel is visible and UiCardData has clicks turned off;
        /// in every other case clicks pass.
        /// </summary>
        private bool IsCanClick()
        {
            if(PanelManage.me.IsVisiblePanelById(PanelID.CardPanel) && !UiCardData.me.isCanClick)
            {
                return false;
            }
            return true;
        }


        
    }
}
