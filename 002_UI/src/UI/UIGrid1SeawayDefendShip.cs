/*
 * Lets the player choose the ship's defence lineup, built on UIGridBase. initCardList copies the
 * seaway boatdefend array into the shared GameData.Ins.m_gridTempArr, and every card click edits
 * that array: slots 0–5 take ordinary cards and slot 6 takes a type‑2 card. ToNextPanel sends the
 * array to the server and closes the panel when SeawayData's MsgBackDo callback fires. Clicking a
 * card flagged IsShouDao opens a confirmation dialog instead. On confirm, SendZhaoHuiMessage
 * places that card, removes it from DeIslandCards and sends the updated island list.
 */
using UnityEngine;
using UI;
using System.Collections.Generic;
using DataMgr;
using Client.Data;
using Client;
using SLG;
using System;


namespace UI
{
    /// <summary>
    /// 布防界面
    /// </summary>
    public class UIGrid1SeawayDefendShip : UIGridBase
    {
        private const PanelID id = PanelID.GreatMyBoatDefend;
        /// <summary>
        /// Label on the confirm button; its text is set from the string table in Initimp.
        /// </summary>
        private UILabel queding;
        /// <summary>
        /// The last clicked card id and item are kept here because SendZhaoHuiMessage runs later,
        /// from the dialog callback, and has no other way to know which card was chosen.
        /// </summary>
        private int clickid;
        private UIGrid1Item clickgo;

        public UIGrid1SeawayDefendShip()
        {
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GreatMyBoatDefend;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            base.Initimp(prefabs);
            queding = PanelTools.Find<UILabel>(Root, "QueDingButton/QueDing");
            queding.text = Singleton<StringManager>.me.GetById(StringIndex.Name764);
        }

        protected override void OnCloseBtnClick(UnityEngine.GameObject go)
        {
            // Closing hides this panel, clears the back‑jump state and then shows the GreatLuXian
            // panel.
            this.SetVisible(false);
            Game.Ins.BackJumpInitNull();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLuXian, null, true);
        }


        protected override void initCardList()
        {
            isShowTuiJian = false;
            // Both lists are new List copies, so sorting pListAllCards does not reorder the
            // CardList singleton's own card list.
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(new Comparison<Client.Data.Card>(Utils.CompareByHeroCards));
            // The temp array is a copy of boatdefend; saving (ToNextPanel) stores it.
            GameData.Ins.m_gridTempArr = DataManager.getSeawayData().boatdefend.Clone() as int[];
        }

        protected override void SetYiJianShow()
        {
            SetObjShow(objYiJian, false);
        }

        protected override void InitNextBtnShow()
        {
            // The confirm button is wired to the base OnBattleHandle, and Save is shown in place
            // of Next.
            UIEventListener.Get(PanelTools.FindChild(Root,"QueDingButton")).onClick = OnBattleHandle;
            m_BtnNext.SetActive(false);
            m_BtnSave.SetActive(true);
        }

        protected override void OnClickCard(UnityEngine.GameObject go, int id, bool isDead, bool isBattle)
        {
            // The same click either adds the card to the lineup or, if the card is already placed,
            // removes it.
            UIGrid1Item item = go.GetComponent<UIGrid1Item>();
            clickid = item.Card.card.Id;
            clickgo = item;
            int[] tempEmbattle = null;
            tempEmbattle = GameData.Ins.m_gridTempArr;
            if (!(item.IsBattle))
            {
                if (item.IsShouDao == true)
                {
                    // A card flagged IsShouDao is not placed directly. The dialog's confirm
                    // callback, SendZhaoHuiMessage, does the placement together with the island
                    // update.
                    PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name763), ErrorID.Def, SendZhaoHuiMessage, null, true);
                    return;
                }
                // A type‑2 card always goes into slot 6 and replaces whatever was there. Every
                // item is deselected first, so only the new one shows as selected.
                if (2 == item.Card.data.Type)
                {
                    foreach (KeyValuePair<int, GameObject> temp1 in AllCreateItem)
                    {
                        temp1.Value.GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }
                    item.Type = item.Card.data.Type;
                    tempEmbattle[6] = item.Card.card.Id;
                    item.SetCLickBattle(true);
                    this.UpdateInstanceUpGridHero();
                    return;
                }
                // Only slots 0–5 are counted, so the type‑2 card in slot 6 does not count toward
                // the limit.
                int count = 0;
                for (int i = 0; i < 6; ++i)
                {
                    if (tempEmbattle[i] != 0)
                    {
                        count++;
                    }
                }
                // The limit is five cards even though there are six slots. For example,
                // {12,0,34,56,78,90,x} counts 5 and is rejected while slot 1 is still free.
                if (count >= 5)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name155), 2);
                    return;
                }
                for (int i = 0; i < 6; ++i)
                {
                    // A slot counts as empty when its stored id resolves to no card. The card goes
                    // into the first such slot and the loop stops.
                    Card temp1 = Singleton<CardList>.me.GetSingleCard(tempEmbattle[i]);
                    if ((null == temp1))
                    {

                        temp1 = item.Card;
                        item.Type = item.Card.data.Type;
                        tempEmbattle[i] = temp1.card.Id;
                        item.SetCLickBattle(true);
                        this.UpdateInstanceUpGridHero();
                        break;
                    }
                }
            }
            else
            {
                //点击移除
                int cardDataID = 0;
                SLG.EventArgs tempArgs = null;
                cardDataID = item.Card.data.Id;
                tempArgs = new SLG.EventArgs(cardDataID);
                tempArgs.m_type = item.Card.data.Type;
                // Removal looks through the seven upper‑grid slots for the one showing this card,
                // clears it and zeroes the temp array entry at that item's id index. The
                // GridDragDrop event then carries the card's data id and type.
                for (int i = 0; i < 7; ++i)
                {
                    if (null != this.UpGridCard[i].GetComponent<UIGrid1Item>().Card 
                        && this.UpGridCard[i].GetComponent<UIGrid1Item>().Card.card.Id == cardDataID)
                    {
                        this.UpGridCard[i].GetComponent<UIGrid1Item>().Card = null;
                        tempEmbattle[(this.UpGridCard[i].GetComponent<UIGrid1Item>().id)] = 0;
                        break;
                    }
                }

                GlobalEventSet.FireEvent(eEventType.GridDragDrop, tempArgs);
            }
        }

        protected override void Additem(Card pCard, int index)
        {
            GameObject temp0 = PanelTools.AddChild(this.m_scrollGrid, this.m_prefab_0);
            temp0.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
            // Items are laid out in three columns, 110 apart horizontally and 122 apart
            // vertically. For example, index 4 gives x = 60 + 110·1 = 170 and y = 50 − 122·1 =
            // −72.
            temp0.transform.localPosition = new Vector3((60 + 110 * (index % 3)), (50 - (122 * (index / 3))), 0f);
            temp0.name = "UiGridItem_" + pCard.data.Id;
            temp0.AddComponent<UIDragScrollView>();
            UIGrid1Item temp1 = temp0.GetComponent<UIGrid1Item>();
            temp1.InitData(pCard, OnClickCard);
            temp1.SetCLickBattle(this.getIsExsit(pCard.data.Id));
            temp1.SetShow(pCard, this.isShowTuiJian, false, true);
            temp1.SetIsDeIsland(getIsDeIsland(pCard.card.Id));
            // This dictionary is keyed by data id and is what the type‑2 branches loop over to
            // clear every selection.
            AllCreateItem[pCard.data.Id] = temp0;
        }

        protected override void ToNextPanel()
        {
            // ClosePanel is subscribed to run when the server reply arrives. Each call adds
            // another subscription, and nothing in this class removes it.
            DataManager.getSeawayData().MsgBackDo += new Client.Data.SeawayData.MsgBackHandle(ClosePanel);
            // This assigns the same array reference, so boatdefend and m_gridTempArr share one
            // array from here on.
            DataManager.getSeawayData().boatdefend = GameData.Ins.m_gridTempArr;
            DataManager.getSeawayData().SendSelfGuardMsg(GameData.Ins.m_gridTempArr);
        }

        private void ClosePanel()
        {
            // The panel is hidden through the panel switcher first and then marked invisible.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, GetPanelID());
            SetVisible(false);
       }
        //判断此武将是否被登岛
        private bool getIsDeIsland(int cardid)
        {
            // Cards are reported as on the island only in EscortShipDefend mode. The check scans
            // the first seven entries of DeIslandCards, and every other mode returns false.
            if (DataManager.getGridData().m_gridType == GridType.EscortShipDefend)
            {
                int[] cardids = DataManager.getSeawayData().DeIslandCards;
                for (int i = 0; i < 7; i++)
                {
                    if (cardids[i] == cardid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void SendZhaoHuiMessage()
        {
            // The recall goes ahead only when deislandNum is above 1. Otherwise the player just
            // gets the Name762 tip.
            if (DataManager.getSeawayData().deislandNum > 1)
            {
                int[] tempEmbattle = null;
                tempEmbattle = GameData.Ins.m_gridTempArr;
                // The count is taken before branching but is used only in the non‑type‑2 path.
                int count = 0;
                for (int i = 0; i < 6; ++i)
                {
                    if (tempEmbattle[i] != 0)
                    {
                        count++;
                    }
                }
                // Placement follows the same rules as OnClickCard, with one addition: the item's
                // island flag is cleared as well.
                if (2 == clickgo.Card.data.Type)
                {
                    foreach (KeyValuePair<int, GameObject> temp1 in AllCreateItem)
                    {
                        temp1.Value.GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }
                    clickgo.Type = clickgo.Card.data.Type;
                    tempEmbattle[6] = clickgo.Card.card.Id;
                    clickgo.SetCLickBattle(true);
                    clickgo.SetIsDeIsland(false);
                    this.UpdateInstanceUpGridHero();
                }
                else
                {
                    if (count >= 5)
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name155), 2);
                        // Returning here when the lineup is full also skips the island‑list update
                        // and the message below.
                        return;
                    }
                    for (int i = 0; i < 6; ++i)
                    {
                        Card temp1 = Singleton<CardList>.me.GetSingleCard(tempEmbattle[i]);
                        if (null == temp1)
                        {
                            temp1 = clickgo.Card;
                            clickgo.Type = clickgo.Card.data.Type;
                            tempEmbattle[i] = temp1.card.Id;
                            clickgo.SetCLickBattle(true);
                            clickgo.SetIsDeIsland(false);
                            this.UpdateInstanceUpGridHero();
                            break;
                        }
                    }
                }
                // Every DeIslandCards entry equal to the clicked id is zeroed. The whole array is
                // then sent along with the player's Pid.
                for (int i = 0; i < 7; ++i)
                {
                    if (DataManager.getSeawayData().DeIslandCards[i] == clickid)
                    {
                        DataManager.getSeawayData().DeIslandCards[i] = 0;
                    }
                }
                DataManager.getSeawayData().SendSetIslandEmbattleMsg(Singleton<UserData>.me.player.User.Pid, DataManager.getSeawayData().DeIslandCards);
            }
            else
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name762), ErrorID.Def);
            }
        }
    }
}
