/*
 * Drives a card model view: Init finds the name label and the model and hides the label.
 * SetGodData stores the card data and resets the model's showable states. UpdateUi sets the label
 * text and switches the model by name.
 */
using Client.Data;
using DataMgr;
using System.Collections.Generic;
using UnityEngine;

namespace UI {
	public class GodModel : UiCommon {
        private CardTableData godData;

		private UILabel godName;

		private UIGodModel godModel;

		public GodModel() {
		}

		public override void Init() {
			base.Init();
            this.godName = PanelTools.FindChild<UILabel>(this.gameObject, "MingCheng");
            this.godModel = PanelTools.Find<UIGodModel>(base.gameObject, "UiCardModel");
            this.godName.gameObject.SetActive(false);
		}

        public void SetGodData(CardTableData _godata)
        { 
            this.godData = _godata;
            // A new dictionary on each call drops states left from earlier data; both entries
            // start at 0.
            this.godModel.m_canShowState = new Dictionary<string, int>();
            this.godModel.m_canShowState.Add("spell02", 0);
            this.godModel.m_canShowState.Add("idle02", 0);
        }

        public void UpdateUi(string CardName, string ModelName)
        {
            this.godName.text = CardName;
            this.godModel.SwitchModel(ModelName);
        }

	}
}
