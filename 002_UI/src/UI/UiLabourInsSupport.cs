/*
 * Lets the player buy assist for the current labour instance, one or ten times, and shows the
 * current assist percent. Each button checks the assist cap, stores the count in times and opens a
 * tip dialog with SendMSG as its callback. SendMSG checks diamonds against the cost and sends the
 * request. When the reply arrives, CallBack refreshes this label and the assist list on the
 * instance description panel.
 */
using Common;
using DataMgr;
using UnityEngine;
using UI;
using Net;
using System.Collections.Generic;
using Client.Data;
using Net.Data;

namespace UI
{
    public class UiLabourInsSupport : PanelBase
    {
        /// <summary>
        /// 界面id
        /// </summary>
        const PanelID id = PanelID.LabourInsSupport;

        /// <summary>
        /// 当前助力 文本字段
        /// </summary>
        private UILabel nAddEffect;
        /// <summary>
        /// 单次助力 作用 文本字段
        /// </summary>
        private UILabel oneTimeEffect;
        /// <summary>
        /// 10次助力 作用 文本字段
        /// </summary>
        private UILabel tenTimesEffect;

        /// <summary>
        /// Shared between the click handlers and SendMSG: it must be set before the dialog calls
        /// SendMSG, and it selects both the cost and the count sent.
        /// </summary>
        private int times;

        /// <summary>
        /// 返回界面游戏资源名称
        /// </summary>
        public override string GetResPath()
        {
            return "UiLabourInstanceSupport.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsSupport;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            PanelTools.Find<UIButton>(Root, "ZhuLiYiCi/Button").onClick.Add(new EventDelegate(OnOneTimeClick));
            PanelTools.Find<UIButton>(Root, "ZhuLiShiCi/Button").onClick.Add(new EventDelegate(OnTenTimeClick));
            nAddEffect = PanelTools.Find<UILabel>(Root, "DangQianZhuli");
            SetVisible(false);

        }

        protected override void onShow()
        {
            base.onShow();
            UpdateUI();
        }

        private void UpdateUI()
        {
            // The text is the localized prefix plus the assist value and a percent sign, so a
            // value of 20 shows the prefix followed by 20%.
            nAddEffect.text = Singleton<StringManager>.me.GetById(StringIndex.Name848)+ DataManager.getLabourData().mInsChapterData.InstanceData.Assist + "%";
        }

        private void OnOneTimeClick()
        {
            // A single assist is refused only when assist is exactly 30.
            if (DataManager.getLabourData().mInsChapterData.InstanceData.Assist == 30)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name968), ErrorID.Def); 
                return;
            }
            
            times = 1;
            PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name849), ErrorID.Def, SendMSG,null, true);
            
        }
        private void SendMSG()
        {
            int cost = 0;
            // One assist costs 50 diamonds and any other count, here ten, costs 500; with too few
            // diamonds a tip is shown and nothing is sent.
            if(times == 1)
            {
                cost = 50;
            }else
            {
                cost = 500;
            }
            if (UserData.me.player.Diamond < cost)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), ErrorID.Def); 
                return;
            }
            DataManager.getLabourData().SendLabourAssist(CallBack, DataManager.getLabourData().mOpenId - 300, times);
        }
        private void OnTenTimeClick()
        {
            // Ten assists are refused once assist is above 20, so a value of 20 still allows them.
            if (DataManager.getLabourData().mInsChapterData.InstanceData.Assist > 20)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name969), ErrorID.Def); 
                return;
            }
            
            times = 10;
            PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name850), ErrorID.Def, SendMSG, null, true);
        }

        void CallBack(List<MsgData> data)
        {
            UpdateUI();
            // Also refreshes the assist list on the instance description panel, so both views show
            // the new value.
            PanelManage.me.GetPanel<UiLabourInsDesc>(PanelID.LabourInsDesc).UpdateZhuLiList();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
