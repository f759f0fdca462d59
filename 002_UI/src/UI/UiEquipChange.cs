/*
 * Lets the player pick a piece for one equipment slot of the card open on the card screen, then
 * asks the server to put it in that slot. onShow clears the selection and rebuilds the right-hand
 * list from the bag. A row click fills the left-hand details through UpdateUi and sets
 * m_CurrentType. m_CurrentType chooses the button text and what onClickHandle does: 0 when the
 * slot is empty, 1 when the chosen piece is already in the slot, 2 when the slot holds a different
 * piece. Every request goes through SenMsgEquipOn, and its reply refreshes the card data before
 * the card panel redraws from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using DataMgr;
using Net;
using Common;

namespace UI
{
    public class UiEquipChange : PanelBase
    {
        const PanelID id = PanelID.EquipChangePanel;

        UISprite pEquipTuBiao;
        UILabel pEquipName;
        UILabel pEquipLevel;
        UILabel pEquipChuanDaiLevel;
        UILabel pEquipTuBiaoLevel;
        UILabel pEquipJieShao;
        UILabel pZhuangBeiKaPai;
        /// <summary>
        /// Bound in Initimp to ShuXing2 through ShuXing5 under ShuXing1.
        /// </summary>
        UILabel[] pEquipAddAttr = new UILabel[4];

        /// <summary>
        /// Builds one row from m_EquipItem for each entry of pChangeEquips and calls back with the
        /// row and its index.
        /// </summary>
        OptimizeScroll myScroll;
        UILabel pBtnLabel;

        /// <summary>
        /// Read in onShow and onClickHandle, so it must be set before the panel is shown; row
        /// clicks change it afterwards.
        /// </summary>
        public int m_CurrentType = 0;
        //左侧显示的装备类型
        public int m_CurretnEquipType = 0;
        /// <summary>
        /// Rows of the right-hand list, cleared and sorted again on each show; the row callback
        /// reads it by index, so its order must match what was passed to SetData.
        /// </summary>
        List<Equip> pChangeEquips = new List<Equip>();
        /// <summary>
        /// The piece shown on the left and sent by the button. onShow sets it to null, and in mode
        /// 0 it stays null until a row is clicked, so the button does nothing before then.
        /// </summary>
        Equip m_CurrentEquip;
        GameObject m_EquipItem;
        GameObject pGrid;
        public UIScrollView ScrollView;
        /// <summary>
        /// The row whose selection tag is on, so that the next click can turn that tag off.
        /// </summary>
        GameObject PrevClickEquipObj;
        public override string GetResPath()
        {
            return "UiEquipChange.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EquipChangePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs[1] is the row template that UpdateRightEquipItem hands to myScroll.
            m_EquipItem = prefabs[1];
            pEquipTuBiao = PanelTools.Find<UISprite>(Root, "TuBiao/TuBiao");
            pEquipName = PanelTools.FindChild<UILabel>(Root, "MingCheng");
            pEquipLevel = PanelTools.FindChild<UILabel>(Root, "DengJi");
            pEquipChuanDaiLevel = PanelTools.FindChild<UILabel>(Root, "chuandaiDengji");
            pEquipTuBiaoLevel = PanelTools.Find<UILabel>(Root, "TuBiao/DengJi");
            pEquipJieShao = PanelTools.FindChild<UILabel>(Root, "JieShao");
            pZhuangBeiKaPai = PanelTools.FindChild<UILabel>(Root, "ZhuangBeiKaPai");

            myScroll = PanelTools.Find<OptimizeScroll>(Root, "ScrollViewBody/ScrollView/Grid");

            for (int i = 0; i < 4; i++)
            {
                // i runs from 0 to 3, so the paths are ShuXing2 through ShuXing5.
                pEquipAddAttr[i] = PanelTools.Find<UILabel>(Root, "ShuXing1/ShuXing" + (i + 2));
            }
            pBtnLabel = PanelTools.Find<UILabel>(Root, "GengHuanButton/Label");

            UIEventListener.Get(PanelTools.FindChild(Root, "GengHuanButton")).onClick = onClickHandle;
            pGrid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            ScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView").GetComponent<UIScrollView>();
            UIEventListener.Get(PanelTools.FindChild(Root, "CloseButton")).onClick = onBack;
            // The panel stays hidden until it is shown with a mode already set.
            SetVisible(false);
        }

        void onBack(GameObject go)
        {
            // Clears the selection on the card panel before this panel hides.
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).ResetSelectObj();
            SetVisible(false);
        }

        void onClickHandle(GameObject go)
        {
            switch (m_CurrentType)
            {
                case 0:
                case 2:
                    // No piece has been chosen since the last show, so there is nothing to send.
                    if (m_CurrentEquip == null)
                    {
                        break;
                    }
                    // Level gate. For example, NeedLevel 30 on a level 25 card shows a tip with 30
                    // between two string-table texts and sends nothing.
                    if (m_CurrentEquip.item.NeedLevel > UiCardData.me.card.card.Level)
                    {
                        PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name248)
                                                     + m_CurrentEquip.item.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name20), ErrorID.Def);
                    }
                    else
                    {
                        // The piece is worn by a card, so the player is asked first; the request
                        // goes out in OnOkHandle when the prompt's close event fires.
                        if (m_CurrentEquip.equip.CardId != 0)
                        {
                            PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name249),
                                                               ErrorID.Def);
                            // NGUI draws panels with a higher depth on top, so the prompt's depth
                            // is raised by 5 after it is shown.
                            PanelManage.me.getPanelById(PanelID.PromptPanel2).Root.GetComponent<UIPanel>().depth += 5;
                            ObserverEvent.AddEventListener(SLG.eEventType.PormoptCloseMsg,OnOkHandle);
                        }
                        else
                        {
                            SetVisible(false);
                            SenMsgEquipOn(m_CurrentEquip.equip.Id);
                        }
                    }
       
                    break;
                case 1:
                    // The chosen piece is the one already in the slot, so equipid 0 is sent
                    // instead of a piece id.
                    SetVisible(false);
                    SenMsgEquipOn(0);
                    break;
                default:
                    break;
            }
        }

        void OnOkHandle(ObserverEventArgs args)
        {
            // The listener is removed by event type before sending, so a later prompt close does
            // not send again. m_CurrentEquip must still hold the piece that was chosen when the
            // prompt opened.
            ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
            SetVisible(false);
            SenMsgEquipOn(m_CurrentEquip.equip.Id);
        }

        void SenMsgEquipOn(long equipid)
        {
            // Sends the card id, the slot number EquipPos from the strength data and the piece id.
            // For example, piece Id 5 for slot 2 gives addr=2 and equipid=5; the reply goes to
            // OnEquiOnBack.
            HttpMgr.me.SendMsg("equip/on", OnEquiOnBack, false, 
                                UrlParam.GenParams("cardid",UiCardData.me.card.card.Id),
                                UrlParam.GenParams("addr", DataManager.getEquipStrengthData().EquipPos),
                                UrlParam.GenParams("equipid",equipid));
        }

        void OnEquiOnBack(List<MsgData> data)
        {
            // The reply contents are not read. The guide, the EquipRefresh event and the card data
            // refresh all run before the card panel redraws.
            Singleton<GuideManager>.me.SendEquipGuide();
            SLG.GlobalEventSet.FireEvent(SLG.eEventType.EquipRefresh, null);
            UiCardData.me.UpdateCard();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);

        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Common.GameUIManager.me.SetUIPanelDepth(ScrollView.gameObject);
            UpdateBtnType(m_CurrentType);
            // The selection is cleared before the list is rebuilt. In mode 0 the left side keeps
            // whatever it last showed.
            m_CurrentEquip = null;
            UpdateRightEquipItem();
            switch (m_CurrentType)
            {
                case 0:
                    
                    break;
                case 1:
                    // In modes 1 and 2 the strength data's m_CurrentEquip is shown and, through
                    // UpdateUi, becomes the piece the button sends.
                    UpdateUi(DataManager.getEquipStrengthData().m_CurrentEquip);   
                    break;
                case 2:
                    UpdateUi(DataManager.getEquipStrengthData().m_CurrentEquip);
                    break;
                default:
                    break;
            }
            
        }

        void UpdateBtnType(int BtnType)
        {
            // Modes 0, 1 and 2 map to three string-table texts; any other value leaves the label
            // unchanged.
            switch (BtnType)
            {
                case 0:
                    pBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name250);
                    break;
                case 1:
                    pBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name251);
                    break;
                case 2:
                    pBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name252);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every field is read from clickEquip, so it must not be null. For example, an equip Level
        /// of 3 shows "+3" on the icon.
        /// </summary>
        public void UpdateUi(Equip clickEquip = null)
        {
            m_CurrentEquip = clickEquip;
            pEquipTuBiao.spriteName = clickEquip.item.Icon;
            pEquipName.text = clickEquip.item.Name;
            pEquipJieShao.text = clickEquip.item.Desc;
            pEquipLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name253) + clickEquip.equip.Level;
            pEquipChuanDaiLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name254) + clickEquip.item.NeedLevel;
            pEquipTuBiaoLevel.text = "+" + clickEquip.equip.Level;
            if (m_CurrentEquip.equip.CardId != 0)
            {
                // A non-zero CardId is looked up in the card table to show the name of the card
                // wearing the piece.
                pZhuangBeiKaPai.text = Singleton<StringManager>.me.GetById(StringIndex.Name255) + Singleton<Table<CardTableData>>.me.GetById(m_CurrentEquip.equip.CardId).CardName;
            }
            else
            {
                pZhuangBeiKaPai.text = string.Empty;
            }
        }

        string ConvertAttTypeToChinese(byte baseType)
        {
            string chineseN = String.Empty;
            // Codes 0x01 through 0x0d map in order to thirteen string-table entries; any other
            // code returns an empty string.
            switch (baseType)
            {
                case 0x01:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name109);
                    break;
                case 0x02:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name110);
                    break;
                case 0x03:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name111);
                    break;
                case 0x04:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name112);
                    break;
                case 0x05:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name113);
                    break;
                case 0x06:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name114);
                    break;
                case 0x07:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name115);
                    break;
                case 0x08:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name116);
                    break;
                case 0x09:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name117);
                    break;
                case 0x0a:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name118);
                    break;
                case 0x0b:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name119);
                    break;
                case 0x0c:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name120);
                    break;
                case 0x0d:
                    chineseN = Singleton<StringManager>.me.GetById(StringIndex.Name121);
                    break;
                default:
                    break;
            }
            return chineseN;
        }

        void UpdateRightEquipItem()
        {
            // The bag's pieces of this slot's type, as the card screen's equipment list has them.
            pChangeEquips.Clear();
            pChangeEquips.AddRange(UiCardData.me.PosEquipList(DataManager.getEquipStrengthData().EquipPos, UiCardData.me.card, true));
            // Sorted before SetData so that each row index points at the sorted entry.
            pChangeEquips.Sort(Utils.CompareTheEquipChange);
            myScroll.SetData<Equip>((item, index, obj) =>
            {
                uiEquipBagItem itemData = item.GetComponent<uiEquipBagItem>();

                // Mode 0 only turns on the first row's tag; it does not set m_CurrentEquip.
                if (m_CurrentType == 0 && index == 0)
                {
                    PrevClickEquipObj = item;
                    PrevClickEquipObj.GetComponent<uiEquipBagItem>().SetSelectTagStateInChange(true);
                }
                else if (m_CurrentType == 1 && pChangeEquips[index].equip.CardId == UiCardData.me.card.card.Id)
                {
                    // Mode 1 turns on the tag of the row worn by this card.
                    PrevClickEquipObj = item;
                    PrevClickEquipObj.GetComponent<uiEquipBagItem>().SetSelectTagStateInChange(true);
                }
                else
                {
                    itemData.SetSelectTagStateInChange(false);
                }

                itemData.UpdateEquipBagItemUi(pChangeEquips[index]);

                // Rows the card's level reaches become choices and are flagged when any card wears
                // them. The other rows get onClickCantEquipItem.
                if (pChangeEquips[index].item.NeedLevel <= UiCardData.me.card.card.Level)
                {
                    if (pChangeEquips[index].equip.CardId != 0)
                    {
                        itemData.SetHadEquip(true);
                    }
                    else
                    {
                        itemData.SetHadEquip(false);
                    }
                    itemData.SetIsCanEquip(true);
                    UIEventListener.Get(item).onClick = onClickEquipItem;
                }
                else
                {
                    itemData.SetIsCanEquip(false);
                    UIEventListener.Get(item).onClick = onClickCantEquipItem;
                }

            }, pChangeEquips, m_EquipItem);

            // Rows changed, so the grid lays itself out again and the scroll view returns to its
            // start.
            pGrid.GetComponent<UIGrid>().repositionNow = true;
            ScrollView.GetComponent<UIScrollView>().ResetPosition();
        }

        void onClickCantEquipItem(GameObject go) 
        {
            // Shows the piece but never sets mode 1, so the button takes the equip path, where the
            // level check shows the tip instead of sending. equips is read at EquipPos - 1: slot 1
            // reads index 0.
            UpdateUi(go.GetComponent<uiEquipBagItem>().equipItem);
            if(UiCardData.me.mainPanel.equips[DataManager.getEquipStrengthData().EquipPos - 1] == null)
            {
                m_CurrentType = 0;        
            }
            else
            {
                m_CurrentType = 2;
            }
            // Rows are compared by name, so the tag is cleared only when a different row was
            // selected before.
            if(null != PrevClickEquipObj && PrevClickEquipObj.name != go.name)
            {
                PrevClickEquipObj.GetComponent<uiEquipBagItem>().SetSelectTagStateInChange(false);
            }
            PrevClickEquipObj = go;
            go.GetComponent<uiEquipBagItem>().SetSelectTagStateInChange(true);
            UpdateBtnType(m_CurrentType);
        }

        void onClickEquipItem(GameObject go)
        {
            // UpdateUi runs first because the mode check reads m_CurrentEquip. An empty slot gives
            // 0, the same Id as the clicked piece gives 1, and any other piece gives 2.
            UpdateUi(go.GetComponent<uiEquipBagItem>().equipItem);
            if (UiCardData.me.mainPanel.equips[DataManager.getEquipStrengthData().EquipPos - 1] == null)
            {
                m_CurrentType = 0;
            }
            else if (UiCardData.me.mainPanel.equips[DataManager.getEquipStrengthData().EquipPos - 1].equip.Id == m_CurrentEquip.equip.Id)
            {
                m_CurrentType = 1;
            }
            else
            {
                m_CurrentType = 2;
            }
            if(null != PrevClickEquipObj && PrevClickEquipObj.name != go.name)
            {
                PrevClickEquipObj.GetComponent<uiEquipBagItem>().SetSelectTagStateInChange(false);
            }
            PrevClickEquipObj = go;
            go.GetComponent<uiEquipBagItem>().SetSelectTagStateInChange(true);
            UpdateBtnType(m_CurrentType);
        }
    }
}
