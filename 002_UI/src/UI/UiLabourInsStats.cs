/*
 * Shows a post-battle damage breakdown, with six slots for the own side and six for the enemy
 * side. Initimp attaches a StatItem to each slot and caches its widgets. Every onShow reads both
 * damage lists from the ranking data and passes them to UpdataUI. UpdataUI resolves each entry to
 * a card from the player's own lists, from the cached KOF target list or from the enemy team, then
 * fills the slot or hides it. StatItem does the widget work: sprites, level, damage text, damage
 * bar and star count.
 */
using Common;
using DataMgr;
using UnityEngine;
using UI;
using System.Collections.Generic;
using Client.Data;
using Net.Data;
using BattleClient;



namespace UI
{
    public class UiLabourInsStats : PanelBase
    {
        /// <summary>
        /// 界面id
        /// </summary>
        const PanelID id = PanelID.LabourInsBattleFinishStatsPanel;

        StatItem[] selfStatItems;
        StatItem[] targetStatItems;

        /// <summary>
        /// 返回界面游戏资源名称
        /// </summary>
        /// <returns></returns>
        public override string GetResPath()
        {
            return "UiLabourInstanceCount.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsBattleFinishStatsPanel;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {

            // Slot objects are named 1 to 6 under JiFang (own side) and DiFang (enemy side), so
            // both arrays must stay at six to match them.
            selfStatItems = new StatItem[6] ;
            targetStatItems = new StatItem[6] ;
            for (int i = 0; i < 6; i++)
            {
                selfStatItems[i] = PanelTools.Find(Root, "JiFang/" + (i + 1)).AddComponent<StatItem>();
                selfStatItems[i].InitStatItem();

                targetStatItems[i] = PanelTools.Find(Root, "DiFang/" + (i + 1)).AddComponent<StatItem>();
                targetStatItems[i].InitStatItem();
            }
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose"); 
            SetVisible(false);
        }


        protected override void onShow()
        {
            base.onShow();

            UpdataUI(selfStatItems, DataManager.getDamagePaiHangData().selfDamageStats,true);
            UpdataUI(targetStatItems,DataManager.getDamagePaiHangData().targetDamageStats,false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
           
        }
        /// <summary>
        /// Slots past the end of the data list are hidden, as are entries whose card can't be
        /// found, so a list of four leaves slots five and six off.
        /// </summary>
        private void UpdataUI(StatItem[] StatItems,List<StatItemData> statItemdata,bool isSelfCard)
        {
 
            for (int i = 0; i < StatItems.Length; i++)
            {
              
                if (i < statItemdata.Count)
                {
                    StatItems[i].gameObject.SetActive(true);
                    Client.Data.Card _card = null;
                    if (isSelfCard)
                    {

                        // For own cards, table Type 2 selects the god card list, and every other
                        // type comes from the normal card list.
                        if (Singleton<Table<CardTableData>>.me.GetById(statItemdata[i].cardId).Type == 2)
                        {
                            _card = Singleton<CardList>.me.GetSingleGodCard(statItemdata[i].cardId);
                        }
                        else
                        {
                            _card = Singleton<CardList>.me.GetSingleCard(statItemdata[i].cardId);
                        }
                    }
                    else
                    {
                        // In the KOF result scene the enemy card is rebuilt from the cached PvP
                        // target data, copying only table data, quality, level and star; if
                        // several targets share the id, the last match wins.
                        if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_KOF)
                        {
                            List<BattleServerCard> TargetCard = DataManager.getKofData().mKofReadyData.PvpCache.Target;
                            for (int j = 0; j < TargetCard.Count; j++)
                            {
                                if (statItemdata[i].cardId == TargetCard[j].Id)
                                {
                                    _card = new Client.Data.Card();
                                    _card.card = new Net.Data.Card();
                                    _card.data = Singleton<Table<CardTableData>>.me.GetById(TargetCard[j].Id);
                                    _card.card.Quality = TargetCard[j].Quality;
                                    _card.card.Level = TargetCard[j].Level;
                                    _card.card.Star = TargetCard[j].Star;
                                }
                            }
                        }
                        else
                        {
                            // Maps the role index to an enemy slot by removing 8, plus 9 for each
                            // earlier wave: role 10 in wave 1 gives 2, and role 19 in wave 2 also
                            // gives 2.
                            _card = DataManager.getCheckTeamData().GetEnermyCard(statItemdata[i].roleIndex - 8 -(BattleManageController.Instance.currentBattleData.waveCount -1)*9);
                        }
                    }
                     if (_card == null)
                    {
                        Debuger.Log("_card  dont have" + statItemdata[i].cardId);
                        StatItems[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        // The quality frame name is padded to four digits (quality 5 gives
                        // kapaipinzhi_0005, 12 gives kapaipinzhi_0012), and the bar is this damage
                        // over the first entry's damage, so 500 against 2000 gives 0.25.
                        StatItems[i].UpdateUi(_card.data.Id,_card.GetCard2DFigurelName(),
                        _card.card.Quality >= 10 ? "cardquality/kapaipinzhi_00" + _card.card.Quality : "cardquality/kapaipinzhi_000" + _card.card.Quality,
                        _card.card.Star,
                        _card.card.Level,
                        statItemdata[i].damage,
                        (float)statItemdata[i].damage / (float)statItemdata[0].damage);
                    }
               
                }
                else
                {
                    StatItems[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Holds one slot's widgets; InitStatItem must run before UpdateUi, since it looks up all of
    /// them, including six star objects named StarClone0 to StarClone5.
    /// </summary>
    public class StatItem : MonoBehaviour
    {
        private UISprite Icon;
        private UISprite Kuang;
        private UILabel Level;
        private UILabel Damage;
        private GameObject[] starObjs;
        private UISlider Shanghai;

        public void InitStatItem()
        {
            starObjs = new GameObject[6];
            for (int i = 0; i < starObjs.Length; i++)
            {
                starObjs[i] = PanelTools.Find(gameObject, "TouXiang/Stars/StarClone" + i);
            }

            Icon = PanelTools.Find<UISprite>(gameObject, "TouXiang/Icon");
            Kuang = PanelTools.Find<UISprite>(gameObject, "TouXiang/Kuang");
            Level = PanelTools.Find<UILabel>(gameObject, "TouXiang/Level/lvLbl");
            Damage = PanelTools.Find<UILabel>(gameObject, "ShangHai/Label");
            Shanghai = PanelTools.FindChild<UISlider>(gameObject, "ShangHai");
        }

        public void UpdateUi(int id, string iconName, string kuangName, int starCount, int level,int damage,float persent)
        {
            Icon.spriteName = iconName;
            Kuang.spriteName = kuangName;
            Level.text = level.ToString();
            Damage.text = damage.ToString();
            Shanghai.value = persent;
            // These three card ids always show no stars, whatever star count is passed.
            if(id == 100001 || id == 100002 ||id == 100003)
            {
                starCount = 0;
            }
            // Stars 0 to starCount-1 are shown and the rest hidden, so a count of 3 shows three of
            // the six, and any count above 6 shows all of them.
            for (int i = 0; i < starObjs.Length; i++)
            {
                if(i<starCount)
                {
                    starObjs[i].SetActive(true);
                }
                else
                {
                    starObjs[i].SetActive(false);
                }
            }
        }
    }
}
