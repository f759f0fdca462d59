//上阵面板，主城海岛防守
using System;
using System.Collections.Generic;
using UnityEngine;

using DataMgr;
using Client.Data;

namespace UI
{
    /// <summary>
    /// Edits the island defence team: it swaps the Next button for a Save button, sends the edited
    /// array to the server and, once the reply arrives, hides itself.
    /// </summary>
    public class UIGrid1SeawayDefend : UIGridBase
    {
        const PanelID id = PanelID.GreatZhenRongGrid;

        public UIGrid1SeawayDefend()
        { }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GreatZhenRongGrid;
        }

        protected override void initCardList()
        {
            isShowTuiJian = false;
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);
            // The working array is a copy of DeIslandCards, so edits stay local until they are saved.
            GameData.Ins.m_gridTempArr = DataManager.getSeawayData().DeIslandCards.Clone() as int[];
        }

        protected override void SetYiJianShow()
        {
            SetObjShow(objYiJian, false);
        }

        protected override void InitNextBtnShow()
        {
            // The QueDingButton triggers OnBattleHandle, and only the Save button is visible.
            UIEventListener.Get(PanelTools.FindChild(Root, "QueDingButton")).onClick = OnBattleHandle;
            m_BtnNext.SetActive(false);
            m_BtnSave.SetActive(true);
        }

        protected override void OnClickCard(GameObject go, int id, bool isDead, bool isBattle)
        {
            UIGrid1Item item = go.GetComponent<UIGrid1Item>();
            if (item.IsHuSong)//守岛的卡牌在派出后，30分钟内无法再次派出
            {
                // Same cooldown check with a 1800-second window. For example, sailing 1000 s ago
                // leaves 800 s, so the click is refused with a tip.
                int num = Convert.ToInt32(1800 - (Singleton<ServerTime>.me.serverTime - DataManager.getSeawayData().myBoat.boat.SailTime));
                if (num > 0)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name756)+Utils.GetTimeDiffFormatStringChina(num) + Singleton<StringManager>.me.GetById(StringIndex.Name757), ErrorID.Def);
                    return;
                }
            }

            base.OnClickCard(go, id, isDead, isBattle);
        }

        protected override void Additem(Card pCard, int index)
        {
            GameObject item = PanelTools.AddChild(m_scrollGrid, m_prefab_0);
            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            item.transform.localPosition = new Vector3(60 + 110 * (index % 3), 50 - 122 * (index / 3));
            item.name = "UiGridItem_" + pCard.data.Id;
            item.AddComponent<UIDragScrollView>();
            UIGrid1Item item_1 = item.GetComponent<UIGrid1Item>();
            item_1.InitData(pCard, OnClickCard);
            item_1.SetCLickBattle(getIsExsit(pCard.data.Id));
            item_1.SetShow(pCard, isShowTuiJian, false, true);
            item_1.SetIsDeBoat(getIsDeBoat(pCard.card.Id));
            AllCreateItem[pCard.data.Id] = item;
        }

        protected override void ToNextPanel()
        {
            // Subscribes the reply handler before the request is sent, so it is in place when
            // MsgBackDo fires. Nothing here moves to the next panel directly.
            DataManager.getSeawayData().MsgBackDo += OnEmbattleHandle;
            DataManager.getSeawayData().SendSetIslandEmbattleMsg(Singleton<UserData>.me.player.User.Pid, GameData.Ins.m_gridTempArr);
        }

        void OnEmbattleHandle()
        {
            // On reply, sets the grid type, hides this panel through SwitchPanel, marks
            // GreatMyIsland as the panel for the seaway view to show and makes this panel
            // invisible.
            DataManager.getGridData().m_gridType = GridType.EscortLandDefend;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GreatZhenRongGrid, null, false);
            DataManager.getSeawayData().showPanelID = PanelID.GreatMyIsland;
            SetVisible(false);
        }

        bool getIsDeBoat(int cardid)
        {
            // A card counts as on the boat only while State is 1 and its id is among the first 7
            // entries of boatdefend.
            if (DataManager.getSeawayData().myBoat.boat.State !=1)
            {
                return false;
            }
            int[] arr = DataManager.getSeawayData().boatdefend;

            for (int i = 0; i < 7; i++)
            {
                if (arr[i] == cardid)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
