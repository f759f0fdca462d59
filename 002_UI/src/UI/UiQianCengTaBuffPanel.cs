/*
 * Shows the tower buff shop: three buttons, one per star-cost tier, and the player's remaining
 * stars, taken as OneceGetStar minus ConsumStar. On each show, the panel closes at once when the
 * QCT data reports it should close; otherwise it fills the buttons from Tower.Buff. Closing first
 * asks for confirmation when IsOverBuyBuffPanel is true. It then sends tower/buffcancel and, on
 * reply, turns the panel state off and returns to the main tower panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using Net.Data;
using SLG;

namespace UI
{
    //前层塔 buff 选择
    public class UiQianCengTaBuffPanel : PanelBase
    {
        const PanelID id = PanelID.QianCengTaBuffPanel;

        private UILabel leftStars;
        /// <summary>
        /// One QCTBuffItem per tier, bound to the children Button1 to Button3 in Initimp.
        /// </summary>
        private QCTBuffItem[] buffBtns = new QCTBuffItem[3];

        public override PanelID GetPanelID()
        {
            return PanelID.QianCengTaBuffPanel;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            UIEventListener.Get(PanelTools.Find(Root, "Button")).onClick = OnOverClick;
            SetVisible(false);
            leftStars = PanelTools.Find<UILabel>(Root, "ShuoMing");
            for (int i = 0; i < 3; i++)
            {
                buffBtns[i] = new QCTBuffItem();
                buffBtns[i].Init(PanelTools.Find(Root, "Button" + (i + 1)), this);
            }
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateShow();
        }

        public void UpdateShow()
        {
            if (DataMgr.DataManager.getQCTdata().IsCloseBuffPanel())
            {
                OnOverClick(null);
                return;
            }
            Tower towerData = Client.Data.UserData.me.player.Tower;
            leftStars.text = (towerData.OneceGetStar - towerData.ConsumStar).ToString();
            
            if (towerData.Buff == null)
            {
                return;
            }
            foreach (var pair in towerData.Buff)
            {
                QCTBuffData buffData = Singleton<Table<QCTBuffData>>.me.GetById(pair.Key);
                // The tier is chosen by cost: 3 stars go to the first button, 15 to the second,
                // any other cost to the third; two buffs of one tier share a button and the later
                // one wins.
                if (buffData.NeedStar == 3)
                {
                    buffBtns[0].Show(buffData, pair.Value);
                }
                else if (buffData.NeedStar == 15)
                {
                    buffBtns[1].Show(buffData, pair.Value);
                }
                else
                {
                    buffBtns[2].Show(buffData, pair.Value);
                }
            }
        }

        /// <summary>
        /// Refreshes the star count and closes the panel once the QCT data reports that it should
        /// close.
        /// </summary>
        public void CheckIsClose()
        {
            Tower towerData = Client.Data.UserData.me.player.Tower;
            leftStars.text = (towerData.OneceGetStar - towerData.ConsumStar).ToString();
            if (DataMgr.DataManager.getQCTdata().IsCloseBuffPanel())
            {
                OnOverClick(null);
                return;
            }
        }

        private void OnOverClick(GameObject go)
        {
            if (DataMgr.DataManager.getQCTdata().IsOverBuyBuffPanel())
            {//退出首先判断是否购买过一次性社保 buff
                PanelManage.me.ShowCommonTips_3(StringManager.me.GetById(StringIndex.Name1016), ErrorID.Def, OverPanel);
                return;
            }
            OverPanel();
        }

        private void OverPanel()
        {
            HttpMgr.me.SendMsg("tower/buffcancel", BackDo);
        }

        private void BackDo(List<Net.MsgData> data)
        {
            DataMgr.DataManager.getQCTdata().UpdatePanelState(false);
            SetVisible(false);
            Game.Ins.BackJumpInitNull();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QianCengTaPanel, null, true);
        }
    }
}
