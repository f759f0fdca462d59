/*
 * The panel for rerolling a card's two pursuit skills, called talents here. Initimp caches each
 * slot's widgets in m_newTalentGos, wires the buttons and loads the diamond cost list. onShow
 * clears the lock choice and redraws everything. The refresh button sends "card/rollpursuit" with
 * the card id and the locked slot in index. The reply replaces the card's PursuitSkills, redraws
 * the slots and plays a one-second effect. index is the shared state: 0 means no slot is locked, 1
 * the first slot, 2 the second. It decides which lock icons show, what the next roll costs, and
 * what is sent.
 */
using System.Collections;
using System.Collections.Generic;
using Client.Data;
using Net;
using Net.Data;
using UnityEngine;
using Con = System.Convert;

namespace UI
{
    /// <summary>
    /// 天赋刷新面板
    /// </summary>
    public class SkillTalentRefresh : PanelBase
    {
      	const PanelID id = PanelID.SkillTalentRefreshPanel;
        /// <summary>
        /// Row is the slot (0 or 1). Columns are 0 name label, 1 description label, 2 icon sprite,
        /// 3 tick, 4 lock, 5 quality frame. The icon and frame share the TuBiao parent, which
        /// UpdateTalent shows or hides.
        /// </summary>
        GameObject[,] m_newTalentGos;

        GameObject mEffect;
        GameObject mEffectXiLianl;
        GameObject mEffectXiLian2;
        GameObject m_gRefreshBtn;
        GameObject m_gOpenRuleBtn;
        UILabel m_lCountLb;
        GameObject m_gDiamondCost;
        UILabel m_lDiamondClostLb;

        /// <summary>
        /// Indexed by today's roll count; from the tenth roll on, the last entry is reused.
        /// </summary>
        int[] m_costDiamonds;

        GameObject m_ruleGo;
        UiCardTalentModel m_cardModel;

        UILabel lbCardName;

        private BoxCollider m_colliderXiLian;
		
		int index; 
      
        public override string GetResPath()
        {
            return "UiCard/UiTalentConcise.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.SkillTalentRefreshPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mEffect = PanelTools.Find(Root, "UI_Effect_TianFuXiLian");
            mEffect.SetActive(false);

            m_gDiamondCost = PanelTools.FindChild(Root, "ZuanShiXiLian");
            m_lDiamondClostLb = PanelTools.FindChild<UILabel>(m_gDiamondCost, "ShuZhi");
            m_lCountLb = PanelTools.FindChild<UILabel>(Root, "MianFeiCiShu");
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            m_cardModel = PanelTools.FindChild<UiCardTalentModel>(Root, "UiCardModel");
            lbCardName = PanelTools.FindChild<UILabel>(Root, "Name");

            m_newTalentGos = new GameObject[2, 6];
            m_newTalentGos[0, 0] = PanelTools.Find(Root, "DangQianNew/Skill1/Name");
            m_newTalentGos[0, 1] = PanelTools.Find(Root, "DangQianNew/Skill1/MiaoShu");

            m_newTalentGos[0, 2] = PanelTools.Find(Root, "DangQianNew/Skill1/TuBiao/Icon");
            m_newTalentGos[0, 3] = PanelTools.Find(Root, "DangQianNew/Skill1/TuBiao/Button1/DuiGou");
            m_newTalentGos[0, 4] = PanelTools.Find(Root, "DangQianNew/Skill1/TuBiao/Suo");
            m_newTalentGos[0, 5] = PanelTools.Find(Root, "DangQianNew/Skill1/TuBiao/Kuang");

            m_newTalentGos[1, 0] = PanelTools.Find(Root, "DangQianNew/Skill2/Name");
            m_newTalentGos[1, 1] = PanelTools.Find(Root, "DangQianNew/Skill2/MiaoShu");

            m_newTalentGos[1, 2] = PanelTools.Find(Root, "DangQianNew/Skill2/TuBiao/Icon");
            m_newTalentGos[1, 3] = PanelTools.Find(Root, "DangQianNew/Skill2/TuBiao/Button2/DuiGou");
            m_newTalentGos[1, 4] = PanelTools.Find(Root, "DangQianNew/Skill2/TuBiao/Suo");
            m_newTalentGos[1, 5] = PanelTools.Find(Root, "DangQianNew/Skill2/TuBiao/Kuang");

            mEffectXiLianl = PanelTools.Find(Root, "UI_Effect_TianFuXiLian_BianKuang");
            mEffectXiLian2 = PanelTools.Find(Root, "UI_Effect_TianFuXiLian_BianKuang2");

            UIEventListener.Get(PanelTools.Find(Root, "DangQianNew/Skill1/TuBiao/Button1")).onClick = OnSuoClick;
            UIEventListener.Get(PanelTools.Find(Root, "DangQianNew/Skill2/TuBiao/Button2")).onClick = OnSuoClick;

            m_ruleGo = PanelTools.FindChild(Root, "UiTalentConciseRule");
            m_ruleGo.SetActive(false);
            UIEventListener.Get(PanelTools.FindChild(m_ruleGo, "ButtonClose")).onClick = onCloseRuleHandle;

            m_gRefreshBtn = PanelTools.FindChild(Root, "XiLianButton");
            UIEventListener.Get(m_gRefreshBtn).onClick = onRefreshHandle;

            m_gOpenRuleBtn = PanelTools.FindChild(Root, "GuiZeButton");
            UIEventListener.Get(m_gOpenRuleBtn).onClick = onOpenRuleHandle;

            m_colliderXiLian = m_gRefreshBtn.GetComponent< BoxCollider>();
            
            // The diamond cost list comes from row 12 of SystemRefreshCostData.
            m_costDiamonds = Table<SystemRefreshCostData>.me.GetById(12).NeedMoney;
            mEffectXiLianl.SetActive(false);
            mEffectXiLian2.SetActive(false);
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Clearing the lock on every show means a choice made before closing does not carry
            // over.
            index = 0;

            Common.GameUIManager.me.SetUIPanelDepth(m_ruleGo);
            m_cardModel.UpdateUi();
            UpdateTalent();
			SetName();//设置名字
            UPdateSuoShow();
            ResetXiLianButtion();
        }
		
		/// <summary>
		/// Colours the card name by quality band: 0–1 silver, 2–3 green, 4–6 blue, 7–10 purple.
		/// Anything else, including 11 and above or a negative value, falls through to gold. For
		/// example, quality 5 is blue.
		/// </summary>
		void SetName()
		{
			lbCardName.text = Singleton<UiCardData>.me.card.data.CardName + Singleton<UiCardData>.me.JinjieNum();
            if (Singleton<UiCardData>.me.card.card.Quality >= 0 && Singleton<UiCardData>.me.card.card.Quality < 2)
            {
                lbCardName.gradientTop = new Color(227f / 255f, 230f / 255f, 235f / 255f, 1f);
                lbCardName.gradientBottom = new Color(163f / 255f, 169f / 255f, 178f / 255f, 1f);
                lbCardName.effectColor = new Color(65f / 255f, 65f / 255f, 65f / 255f, 1f);
            }
            else if (Singleton<UiCardData>.me.card.card.Quality >= 2 && Singleton<UiCardData>.me.card.card.Quality < 4)
            {
                lbCardName.gradientTop = new Color(26f / 255f, 224f / 255f, 32f / 255f, 1f);
                lbCardName.gradientBottom = new Color(5f / 255f, 165f / 255f, 28f / 255f, 1f);
                lbCardName.effectColor = new Color(4f / 255f, 72f / 255f, 11f / 255f, 1f);
            }
            else if (Singleton<UiCardData>.me.card.card.Quality >= 4 && Singleton<UiCardData>.me.card.card.Quality < 7)
            {
                lbCardName.gradientTop = new Color(86f / 255f, 188f / 255f, 1f, 1f);
                lbCardName.gradientBottom = new Color(10f / 255f, 99f / 255f, 198f / 255f, 1f);
                lbCardName.effectColor = new Color(4f / 255f, 40f / 255f, 69f / 255f, 1f);
            }
            else if (Singleton<UiCardData>.me.card.card.Quality >= 7 && Singleton<UiCardData>.me.card.card.Quality < 11)
            {
                lbCardName.gradientTop = new Color(247f / 255f, 105f / 255f, 232f / 255f, 1f);
                lbCardName.gradientBottom = new Color(183f / 255f, 37f / 255f, 170f / 255f, 1f);
                lbCardName.effectColor = new Color(45f / 255f, 0f, 0f, 1f);
            }
            else {
                lbCardName.gradientTop = new Color(1f, 228f / 255f, 3f / 255f, 1f);
                lbCardName.gradientBottom = new Color(1f, 134f / 255f, 15f / 255f, 1f);
                lbCardName.effectColor = new Color(77f / 255f, 47f / 255f, 5f / 255f, 1f);
            }
		} 

        /// <summary>
        /// For each of the two slots, a talent id of 0 means the slot is empty: its labels are
        /// cleared and its icon group is hidden. Talent quality 1, 2 and 3 set green, blue and
        /// purple name colours and frames. Any other quality leaves the slot's previous colour and
        /// frame in place. The cost display is refreshed at the end.
        /// </summary>
        void UpdateTalent()
        {

            for (int j = 0; j < 2; j++)
            {
                if (Singleton<UiCardData>.me.card.card.PursuitSkills[j] != 0)
                {
                    PursuitSkillData skillData = Table<PursuitSkillData>.me.GetById(Singleton<UiCardData>.me.card.card.PursuitSkills[j]);
                    m_newTalentGos[j, 0].GetComponent<UILabel>().text = skillData.SkillName;
                    m_newTalentGos[j, 1].GetComponent<UILabel>().text = skillData.Desc;
                    m_newTalentGos[j, 2].transform.parent.gameObject.SetActive(true);
                    m_newTalentGos[j, 2].GetComponent<UISprite>().spriteName = skillData.SkillIcon.ToString();
                    if (skillData.SkillQuality == 1)
                    {
                        m_newTalentGos[j, 0].GetComponent<UILabel>().color = new Color(26f / 255f, 224f / 255f, 32f / 255f, 1f);
                        m_newTalentGos[j, 5].GetComponent<UISprite>().spriteName = "itemquality/pinzhi_0002";
                    }
                    else if (skillData.SkillQuality == 2)
                    {
                        m_newTalentGos[j, 0].GetComponent<UILabel>().color = new Color(86f / 255f, 188f / 255f, 1f, 1f);
                        m_newTalentGos[j, 5].GetComponent<UISprite>().spriteName = "itemquality/pinzhi_0003";
                    }
                    else if (skillData.SkillQuality == 3)
                    {
                        m_newTalentGos[j, 0].GetComponent<UILabel>().color = new Color(247f / 255f, 105f / 255f, 232f / 255f, 1f);
                        m_newTalentGos[j, 5].GetComponent<UISprite>().spriteName = "itemquality/pinzhi_0004";
                    }
                }

                else
                {
                    m_newTalentGos[j, 0].GetComponent<UILabel>().text = string.Empty;
                    m_newTalentGos[j, 1].GetComponent<UILabel>().text = string.Empty;
                    m_newTalentGos[j, 2].transform.parent.gameObject.SetActive(false);
                }
            }

            UpdateRemainTimes();
        }

        void UpdateRemainTimes()
        {
            // The first three rolls each day are free. From the third on, the cost is
            // m_costDiamonds[times], with 50 added when a slot is locked. For example, 4 rolls
            // with slot 1 locked costs m_costDiamonds[4] + 50.
            if (Singleton<UserData>.me.player.DailyTimes.RollPursuitSkillsTimes >= 3)
            {
                m_lCountLb.gameObject.SetActive(false);
                m_gDiamondCost.SetActive(true);

                if (Singleton<UserData>.me.player.DailyTimes.RollPursuitSkillsTimes >= 10)
                {
                    m_lDiamondClostLb.text = (m_costDiamonds[m_costDiamonds.Length - 1]+(index==0?0:50)).ToString();
                }
                else
                {
                    m_lDiamondClostLb.text = (m_costDiamonds[Singleton<UserData>.me.player.DailyTimes.RollPursuitSkillsTimes]+(index == 0 ? 0 : 50)).ToString();
                }
            }
            else
            {
                // During the free rolls, locking a slot swaps the free-count label for a flat cost
                // of 50.
                m_lCountLb.gameObject.SetActive(index == 0 ? true : false);
                m_gDiamondCost.SetActive(index == 0 ? false : true);
                if(index == 0)
                {
                    // Shows the free rolls left, for example 1 roll used gives the Name802 text
                    // followed by "2/3".
                    m_lCountLb.text = Singleton<StringManager>.me.GetById(StringIndex.Name802) + (3 - Singleton<UserData>.me.player.DailyTimes.RollPursuitSkillsTimes) + "/3";
                }
                else
                {
                    m_lDiamondClostLb.text = "50";
                }
               
            }
        }
        void onRefreshHandle(GameObject go)
        {
            // The button's collider is switched off to block repeat taps. It is turned back on by
            // the delayed ResetXiLianButtion below, whether or not a request went out.
            m_colliderXiLian.enabled = false;
            
            int _count=0;
            for (int j = 0; j < 2; j++)
            {

                if (Singleton<UiCardData>.me.card.card.PursuitSkills[j] != 0)
                {
                    PursuitSkillData skillData = Table<PursuitSkillData>.me.GetById(Singleton<UiCardData>.me.card.card.PursuitSkills[j]);
                    if (skillData.SkillQuality == 3)
                    {
                        _count++;
                    }
                } 
            }
            // No request is sent when both slots already hold quality-3 talents; an empty slot (id
            // 0) never counts toward the two.
            if(_count!=2)
            {
                // The lock slot number (0, 1 or 2) goes to the server as "lock".
                HttpMgr.me.SendMsg("card/rollpursuit", OnRoolChaseHandle, false, UrlParam.GenParams("id", Singleton<UiCardData>.me.card.card.Id),UrlParam.GenParams("lock",index));
            }else{
                  Debuger.LogWarning("onRefreshHandle:_count("+_count+")");
            }
            Game.Ins.InvokeFun(ResetXiLianButtion, 1);

        }
        /// <summary>
        /// Only one slot can be locked at a time. Tapping a slot's button locks it or unlocks it if
        /// it is already locked. Tapping it while the other slot is locked shows the Name900 tip
        /// and returns without changing index.
        /// </summary>
        void OnSuoClick(GameObject go)
        {
            if (go.name.Contains("1"))
            {
                if (index == 1)
                {
                    index = 0;
                }
                else if(index==0)
                {
                    index = 1;
                }
                else
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name900),2);
                    return;
                }
            }
            if (go.name.Contains("2"))
            {
                if (index == 2)
                {
                    index = 0;
                }
                else if (index == 0)
                {
                    index = 2;
                }
                else
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name900), 2);
                    return; 
                }
            }
            UPdateSuoShow();
        }

        void UPdateSuoShow()
        {
            // Both slots' ticks and lock icons are hidden first, then only row index - 1 is shown,
            // so at most one slot looks locked.
            m_newTalentGos[0, 3].SetActive(false);
            m_newTalentGos[0, 4].SetActive(false);
            m_newTalentGos[1, 3].SetActive(false);
            m_newTalentGos[1, 4].SetActive(false);

            if (index != 0)
            {
                m_newTalentGos[index - 1, 3].SetActive(true);
                m_newTalentGos[index - 1, 4].SetActive(true);
            }
            // The cost is redrawn too, because locking changes the price.
            UpdateRemainTimes();
        }
        void OnRoolChaseHandle(List<MsgData> allData) 
        { 
            // Only an ACK_PURSUIT_SKILLS message changes the card's talents. The slots are redrawn
            // and the effect plays even when the reply has no such message.
            for (int i = 0; i < allData.Count; i++) 
            { 
                var msgId = allData[i].MsgId; 
                if (msgId == Con.ToInt32(MsgId.ACK_PURSUIT_SKILLS))
                {
                    var data = MsgJson.JsonDeserializeObject<TalentRefresh>(allData[i].Data);
                    Singleton<UiCardData>.me.card.card.PursuitSkills = data.Values;
                }

            } 
            UpdateTalent();
            PlayEffect();
        }

        void PlayEffect()
        {
            mEffect.SetActive(true);
            // A slot's frame effect plays only when that slot is not locked. The second slot also
            // needs its TuBiao group active, meaning it holds a talent; the first slot has no such
            // check.
            if (!m_newTalentGos[0, 4].gameObject.activeSelf)
            {
                mEffectXiLianl.SetActive(true);
            }
            if (!m_newTalentGos[1, 4].gameObject.activeSelf && m_newTalentGos[1, 5].transform.parent.gameObject.activeSelf)
            {
                mEffectXiLian2.SetActive(true); 
            }

            // closeEffect hides the main effect and both frame effects after a one-second
            // WaitForSeconds.
            Game.Ins.StartCoroutine(closeEffect());
        }

        IEnumerator closeEffect()
        {
            yield return new WaitForSeconds(1);
            mEffect.SetActive(false);
            mEffectXiLianl.SetActive(false);
            mEffectXiLian2.SetActive(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            // Returns the card screen (hidden when this panel opened) on its skill tab.
            Singleton<UiCardData>.me.SetTab(UiCardData.Tab.SkillArea);
            base.OnCloseBtnClick(go);
            PanelManage.me.getPanelById(PanelID.CardPanel).SetVisible(true);
        }

        void onCloseRuleHandle(GameObject go)
        {
            m_ruleGo.SetActive(false);
        }

        void onOpenRuleHandle(GameObject go)
        {
            m_ruleGo.SetActive(true);
        }
        /// <summary>
        /// The delayed callback from onRefreshHandle, also run on show so the button starts out
        /// clickable.
        /// </summary>
        void ResetXiLianButtion()
        {
            m_colliderXiLian.enabled = true;
        }
    }
}
