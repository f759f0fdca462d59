/*
 * Shows three trial entries, ShiLian0 to ShiLian2, and enables them by the server's day of week.
 * An enabled entry records its index as mFirstIndex and opens the description panel. A disabled
 * one records its index as mTipShowIndex and opens the tips panel.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleClient;
using Client.Data;
using DataMgr;

namespace UI
{
    public class UiActivityMain : PanelBase
    {
        /// <summary>
        /// 活动试炼
        /// </summary>
        private const PanelID id = PanelID.ActivityPanel;

        public override string GetResPath()
        {
            return "UiActivityInstanceMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ActivityPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn=PanelTools.Find(Root,"Bg/AnchorTopLeft/ButtonBack");
            SetVisible(false);
        }

        private void OnClickHandle(GameObject go)
        {
            // The index is character 7 of the name, so "ShiLian2" gives 2.
            DataManager.getActivityData().mFirstIndex = int.Parse(go.name.Substring(7, 1));
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityDescPanel, null);
        }

        protected override void onShow()
        {
            base.onShow();

            System.DateTime day = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
            // DayOfWeek 0 is Sunday.
            int dayFormat = (int)day.DayOfWeek;
            for (int i = 0; i < 3; i++)
            {
            	GameObject obj = PanelTools.FindChild(Root,"ShiLian" + i);
                // Both handlers are removed before += so that repeated shows do not stack them.
                UIEventListener.Get(obj).onClick -= OnClickHandle;
                UIEventListener.Get(obj).onClick -= OnTipsClickHandle;
                // Sunday opens all three entries; otherwise entry i opens on days i+1 and i+4, so
                // Thursday (4) opens entry 0 and Saturday (6) opens entry 2. Negative remainders
                // in C# stay nonzero, so those entries stay closed.
                if (dayFormat == 0 || (dayFormat - i - 1) % 3 == 0)
                {
                    PanelTools.FindChild(obj,"Tu").GetComponent<UITexture>().shader = Game.Ins.NormalShader;
                    UIEventListener.Get(obj).onClick += OnClickHandle;
                }
                else
                {
                    PanelTools.FindChild(obj,"Tu").GetComponent<UITexture>().shader = Game.Ins.GreyShader;
                    UIEventListener.Get(obj).onClick += OnTipsClickHandle;
                }

            }
        }

        private void OnTipsClickHandle(GameObject go)
        {
            DataManager.getActivityData().mTipShowIndex = int.Parse(go.name.Substring(7, 1));
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityTipsPanel, null);
        }
    }
}
