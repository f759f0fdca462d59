/*
 * Lets the player pick one of three payment channels and enter a code, then hands both to the VIP
 * data's PayForMOLD. Each option button sets the channel string, shows its own highlight frame
 * while hiding the other two, and swaps the tip text. Every show resets the choice to the first
 * option and puts a default text into the input label.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UiDuiHuanPanel : PanelBase
    {
        private const PanelID id = (PanelID)258;

        /// <summary>
        /// Holds one of "truemoney", "12call" or "dtachappy"; set by the option handlers and read
        /// on confirm.
        /// </summary>
        private string current_Type;

        private UILabel noLabel;
        private UnityEngine.GameObject xuanzhongTrue, xuanzhongOneTwo, xuanzhongDta;
        private UILabel labelTip;
    

        public UiDuiHuanPanel()
            : base()
        {
        }

        public override PanelID GetPanelID()
        {
            return PanelID.DuiHuan;
        }

        public override string GetResPath()
        {
            return ("UiDuiHuan");
        }

        protected override void Initimp(List<UnityEngine.GameObject> prefabs)
        {
            m_clostBtn = PanelTools.FindChild(Root, "QuXiaoButton");
            noLabel = PanelTools.Find<UILabel>(Root, "Input/Label");

            xuanzhongTrue = PanelTools.Find(Root, "DuiHuan1/XuanZhongKuang");
            xuanzhongOneTwo = PanelTools.Find(Root, "DuiHuan2/XuanZhongKuang");
            xuanzhongDta = PanelTools.Find(Root, "DuiHuan3/XuanZhongKuang");
    
      
            labelTip = PanelTools.FindChild<UILabel>(Root, "XuanZhong1");

            // The three option objects and the confirm button get click handlers; QuXiaoButton is
            // used as the close button.
            UIEventListener.Get(PanelTools.FindChild(Root,"DuiHuan1")).onClick = PayTruemoneyHandle;
            UIEventListener.Get(PanelTools.FindChild(Root,"DuiHuan2")).onClick = PayOnetwocallHandle;
            UIEventListener.Get(PanelTools.FindChild(Root,"DuiHuan3")).onClick = PayDtachappyHandle;
            UIEventListener.Get(PanelTools.FindChild(Root,"QueDingButton")).onClick = PayConfirmHandle;

            SetVisible(false);
        }


        private void PayTruemoneyHandle(UnityEngine.GameObject go)
        {
            current_Type = "truemoney";
            labelTip.text = Singleton<StringManager>.me.GetById((int)(StringIndex.Name984));
            xuanzhongTrue.SetActive(true);
            xuanzhongOneTwo.SetActive(false);
            xuanzhongDta.SetActive(false);
        }

        private void PayOnetwocallHandle(UnityEngine.GameObject go)
        {
            current_Type = "12call";
            labelTip.text = Singleton<StringManager>.me.GetById((int)(StringIndex.Name985));
            xuanzhongTrue.SetActive(false);
            xuanzhongOneTwo.SetActive(true);
            xuanzhongDta.SetActive(false);
        }

        private void PayDtachappyHandle(UnityEngine.GameObject go)
        {
            current_Type = "dtachappy";
            labelTip.text = Singleton<StringManager>.me.GetById((int)(StringIndex.Name986));
            xuanzhongTrue.SetActive(false);
            xuanzhongOneTwo.SetActive(false);
            xuanzhongDta.SetActive(true);
        }

        /// <summary>
        /// Sends the input text with leading and trailing space characters removed; other
        /// whitespace, such as tabs, is kept.
        /// </summary>
        private void PayConfirmHandle(UnityEngine.GameObject go)
        {
            DataMgr.DataManager.getVipData().PayForMOLD(current_Type, noLabel.text.Trim(' '));
        }

        protected override void onShow()
        {
            base.onShow();
            InitShow();
        }
        private void InitShow()
        {
            // The handler ignores its argument, so passing null simply selects the first option.
            PayTruemoneyHandle(null);
            noLabel.text = Singleton<StringManager>.me.GetById((int)(StringIndex.Name987));
        }


        /// <summary>
        /// Only hides the panel; the base close handling is not called.
        /// </summary>
        protected override void OnCloseBtnClick(UnityEngine.GameObject go)
        {
            SetVisible(false);
        }
    }
}
