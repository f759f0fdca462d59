/*
 * Skill research panel. Initimp fills three investment tiers from LabourSkillOpData rows 1 to 3
 * and wires each tier's button to SendUpSkillToServer with type 1, 2 or 3. A request goes to
 * "labour/upskill" only while GetDailyUpSkillTime is above 0, and it carries the current skill's
 * Type. The response handler writes the returned values into the player's Skills and SkillsExp for
 * that Type, replaces currentUpSkillData with the SkillLabourData row whose id is the returned
 * Value, and then redraws. currentUpSkillData must be set before the panel is shown.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;
using Client.Data;
using Net.Data;
namespace UI
{
    /// <summary>
    /// 技能升级
    /// </summary>
    class UILabourSkillUpPanel : PanelBase
    {
        private   const PanelID id = UI.PanelID.LabourSkillUpPanel;
        private UILabel labelTitle;

        private UISlider slValue;
        private UILabel labelValue;

        private UILabel labelTime;

        public override PanelID GetPanelID()
        {
            return UI.PanelID.LabourSkillUpPanel;
        }

        public override string GetResPath()
        {
            return "UiLabourResearch" + ".prefab";
        }
		
		protected override void Initimp (List<GameObject> prefabs)
        {
            labelTitle = PanelTools.Find<UILabel>(Root, "BeiJingZu/Title/Label");
            slValue = PanelTools.FindChild<UISlider>(Root, "Slider");
            labelValue = PanelTools.Find<UILabel>(Root, "Slider/Number");
            labelTime = PanelTools.FindChild<UILabel>(Root, "JuanXianCiShu");
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            //低级投入
            for (int i = 0; i < 3;  i++)
            {
                // The tiers are fixed at three and use table id i + 1, so tier 1 reads id 1 and
                // the node YanFa1.
                LabourSkillOpData lowData = Singleton<Table<LabourSkillOpData>>.me.GetById(i + 1);//获得低级技能投入数据
                PanelTools.Find<UISprite>(Root, "YanFa" + (i + 1) + "/Icon/ItemHead").spriteName = lowData.Icon;
                PanelTools.Find<UILabel>(Root, "YanFa" + (i + 1) + "/Icon/Number").text = lowData.NeedNumber.ToString();
                // Each description joins SkillStep, LabourCoin and LabourExp, each with its own
                // label string, into three lines.
                string value1 = lowData.SkillStep + Singleton<StringManager>.me.GetById(StringIndex.Name958);
                string value2 = "\n" + lowData.LabourCoin + Singleton<StringManager>.me.GetById(StringIndex.Name587);
                string value3 = "\n" + lowData.LabourExp + Singleton<StringManager>.me.GetById(StringIndex.Name959);
                PanelTools.Find<UILabel>(Root, "YanFa" + (i + 1) + "/MiaoShu").text = value1 + value2 + value3;
            }
            UIEventListener.Get(PanelTools.Find(Root, "YanFa1/Button")).onClick = lowUpSkillHandle;
            UIEventListener.Get(PanelTools.Find(Root, "YanFa2/Button")).onClick = midUpSkillHandle;
            UIEventListener.Get(PanelTools.Find(Root, "YanFa3/Button")).onClick = highUpSkillHandle;
            SetVisible(false);
        }

        /// <summary>
        /// 低级升级技能
        /// </summary>
        /// <param name="go"></param>
        private void lowUpSkillHandle(GameObject go)
        {
            SendUpSkillToServer(1);
        }
        /// <summary>
        /// 中级升级技能
        /// </summary>
        /// <param name="go"></param>
        private void midUpSkillHandle(GameObject go)
        {
            SendUpSkillToServer(2);
        }
        /// <summary>
        /// 高级升级级技能
        /// </summary>
        /// <param name="go"></param>
        private void highUpSkillHandle(GameObject go)
        {
            SendUpSkillToServer(3);
        }
        /// <summary>
        /// 发送数据请求升级技能
        /// </summary>
        /// <param name="type">1低级升级，2中级升级，3高级升级</param>
        private void SendUpSkillToServer(int type)
        {
            if (Singleton<UiLabourSkillData>.me.GetDailyUpSkillTime() <= 0)
            {
                // With 0 or fewer remaining, only a tip is shown and nothing is sent.
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name956), 2);//今日所有厂房都进入技能研发缓冲期，请先进入生产状态
                return;
            }
            // The skill parameter is the current skill's Type, and the response is handled in
            // OnUpgradekSkillHandle.
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("labour/upskill", OnUpgradekSkillHandle, false, new UrlParam[]
            {
                UrlParam.GenParams("skill", Singleton<UiLabourSkillData>.me.currentUpSkillData.Type),
                UrlParam.GenParams("type", type)
            });
        }

        /// <summary>
        /// 接受服务器信息处理方法
        /// </summary>
        /// <param name="jsonList">接受json数据</param>
        private void OnUpgradekSkillHandle(List<MsgData> jsonList)
        {
            for (int i = 0; i < jsonList.Count; i++)
            {
                // Only messages whose MsgId matches ACK_LABOUR_SKILL_UP are applied and others are
                // ignored, but UpdateUI runs afterwards in every case.
                if (jsonList[i].MsgId == System.Convert.ToInt32(MsgId.ACK_LABOUR_SKILL_UP))
                {
                    LabourSkillUp labourSkillUpObj = MsgJson.JsonDeserializeObject<LabourSkillUp>(jsonList[i].Data);
                    // Both dictionary writes are keyed by the Type of the current row, so they
                    // must happen before currentUpSkillData is replaced.
                    Singleton<UserData>.me.player.Labour.Skills[Singleton<UiLabourSkillData>.me.currentUpSkillData.Type] = labourSkillUpObj.Value;//更新技能等级
                    Singleton<UserData>.me.player.Labour.SkillsExp[Singleton<UiLabourSkillData>.me.currentUpSkillData.Type] = labourSkillUpObj.Value2;//更新技能经验
                    Singleton<UiLabourSkillData>.me.currentUpSkillData = Singleton<Table<SkillLabourData>>.me.GetById(labourSkillUpObj.Value);
                }
            }
            UpdateUI();
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateUI();
        }

        /// <summary>
        /// 更新UI显示
        /// </summary>
        private void UpdateUI()
        {
            labelTitle.text = Singleton<UiLabourSkillData>.me.currentUpSkillData.Name + "  Lv" + Singleton<UiLabourSkillData>.me.currentUpSkillData.Level;
            //当前技能数据
            int curValue = Singleton<UserData>.me.player.Labour.SkillsExp[Singleton<UiLabourSkillData>.me.currentUpSkillData.Type];
            //下一级技能数据
            int nextValue = Singleton<Table<SkillLabourData>>.me.GetById(Singleton<UiLabourSkillData>.me.currentUpSkillData.Id).Exp;

            // The fill is curValue divided by nextValue; for example, 30 / 120 gives 0.25. A
            // nextValue of 0 yields Infinity or NaN from the float division.
            slValue.value = (float)curValue / (float)nextValue;
            labelValue.text = curValue + "/" + nextValue;
            //更新今日技能研发缓冲区剩余次数
            labelTime.text = Singleton<UiLabourSkillData>.me.GetDailyUpSkillTime().ToString();
            
        }
    }
}
