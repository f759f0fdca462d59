/*
 * Shows the worship coin income and how much of the daily allowance has been used. UpdateUi fills
 * both labels, taking the allowance from the VipData row whose level matches the player's VIP
 * level. The claim button reads the coin label back: above zero it sends the take request and
 * hides, otherwise it shows a tip.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using DataMgr;

namespace UI
{
    public class UiLabourWorship : PanelBase
    {
        private UILabel CoinLabel;
        private UILabel RemainCount;        
        const PanelID id = PanelID.LabourWorshipPanel;

        public override string GetResPath()
        {
            return "UiLabourWorshipMain.prefab";
        }
        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            CoinLabel = PanelTools.FindChild<UILabel>(Root, "JinBIShuLiang");
            RemainCount = PanelTools.Find<UILabel>(Root, "Bg/WenZi 4");
            m_clostBtn = PanelTools.FindChild(Root, "CloseBtn");
            UIEventListener.Get(PanelTools.FindChild(Root, "LingQuButton")).onClick = OnGetWorshipReward;
            SetVisible(false);
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
        }

        void OnGetWorshipReward(GameObject go)
        {
            // The decision uses the text UpdateUi last wrote to the label, so UpdateUi must run
            // before the button is usable.
            if (int.Parse(CoinLabel.text) > 0)
            {
                DataManager.getLabourData().GetTakeWorshipCoin();
                SetVisible(false);
            }
            else
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name60), 2);
            }
        }
        public void UpdateUi(int _remain, int _income)
        {
            int total = 0;
            // Every row is checked; if several rows match the VIP level the last one wins, and if
            // none match the total stays 0.
            for (int i = 0; i < Table<VipData>.me.GetAllData().Count; i++)
            {
                var dt = Table<VipData>.me.GetAllData()[i] as VipData;
                if (dt.Level == Client.Data.UserData.me.player.Vip)
                {
                    total = Table<VipData>.me.datas[i].Labour;
                }
            }
            // Shows used/total, e.g. total 5 and _remain 2 give "3/5".
            RemainCount.text = total - _remain + "/" + total;
            CoinLabel.text = _income.ToString();
        }
    }
}
