/*
 * Drives one row of the hero list used to spend a per-hero tower buff: Init binds the row's
 * widgets and click handler, UpdateShow fills them from a Card and the tower state, and a click
 * sends the purchase. The HP and MP bars come from Tower.CardsInfo when the hero has an entry
 * there. Otherwise the row shows full HP and the card's initial energy, and in both cases any
 * bought MP from CardsBuffMp is added. OnChoseClick reads the buff chosen earlier from the QCT
 * data and refuses when the relevant bar is already near full. MsgBack writes the server's result
 * back into the Tower state and calls backDo with null so the owner can refresh.
 */
using Client.Data;
using Net;
using Net.Data;
using SLG;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    // 前层塔 英雄选择Item
    public class QCTHeroListItem
    {
        private UIGrid1Item item;
        private UISlider hp;
        private UISlider mp;
        private UILabel name;
        private UISprite icon;
        Client.Data.Card data;
        public Action<GameObject> backDo;
        private UIDragScrollView dragView;
        GameObject obj;
        /// <summary>
        /// Blocks repeated purchase requests: cleared when a request is sent and set again only by
        /// the next UpdateShow.
        /// </summary>
        bool IsCanClick = true;

        public QCTHeroListItem()
        {

        }

        public void DesThis()
        {
            GameObject.Destroy(obj);
        }

        public void Init(GameObject go ,Action<GameObject> backDo)
        {
            obj = go;
            this.backDo = backDo;
            item = PanelTools.Find<UIGrid1Item>(go, "UiGrid1Item");
            hp = PanelTools.Find<UISlider>(go, "UiHeadItemGird/Hp");
            mp = PanelTools.Find<UISlider>(go, "UiHeadItemGird/MP");
            name = PanelTools.Find<UILabel>(go, "Name");
            dragView = go.GetComponent<UIDragScrollView>();
            UIEventListener.Get(PanelTools.Find(go, "XuanZeiButton")).onClick = OnChoseClick;
        }

        /// <summary>
        /// Resets the click guard and redraws the row; _enable decides whether dragging this row
        /// scrolls the list.
        /// </summary>
        public void UpdateShow(Client.Data.Card card, bool _enable)
        {
            IsCanClick = true;
            dragView.enabled = _enable;
            data = card;
            item.ResetForDrag(false);
            item.SetShow(card, false, false, false);
            name.text = card.data.CardName;
            Tower towerData = UserData.me.player.Tower;
            if (towerData.CardsInfo != null)
            {
                if (towerData.CardsInfo.ContainsKey(card.data.Id))
                {
                    // Stored HP as a fraction of the card's FinalHp, e.g. 600 of 1200 gives 0.5.
                    hp.value = (float)towerData.CardsInfo[card.data.Id].Hp / (float)card.data.FinalHp;
                    int extMp = 0;
                    if (towerData.CardsBuffMp != null)
                    {
                        extMp = towerData.CardsBuffMp.ContainsKey(card.card.Id) ? towerData.CardsBuffMp[card.card.Id] : 0;
                    }
                    // Energy plus bought MP scaled so 1000 fills the bar, e.g. 700 + 100 gives
                    // 0.8.
                    mp.value = (float)(towerData.CardsInfo[card.data.Id].Mp + extMp) / 1000;
                }
                else
                {
                    // A hero with no stored entry is shown at full HP and its starting energy.
                    hp.value = 1;
                    int extMp = 0;
                    if (towerData.CardsBuffMp != null)
                    {
                        extMp = towerData.CardsBuffMp.ContainsKey(card.card.Id) ? towerData.CardsBuffMp[card.card.Id] : 0;
                    }
                    mp.value = (data.data.FinalInitEnergy + extMp) / 1000f;
                }
            }
            else
            {
                hp.value = 1;
                int extMp = 0;
                if (towerData.CardsBuffMp != null)
                {
                    extMp = towerData.CardsBuffMp.ContainsKey(card.card.Id) ? towerData.CardsBuffMp[card.card.Id] : 0;
                }
                mp.value = (data.data.FinalInitEnergy + extMp) / 1000f;
            }
        }

        private void OnChoseClick(GameObject go)
        {
            if (!IsCanClick)
            {
                return;
            }

            // When the selected buff's Property is 14 the MP bar is checked, otherwise the HP bar;
            // a value of 0.98 or more counts as full and the purchase is refused with a tip.
            if (DataMgr.DataManager.getQCTdata().buffdata.Property == 14)
            {
                if (mp.value >= 0.98f)
                {
                    PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1017), ErrorID.Def);
                    return;
                }
            }
            else
            {
                if (hp.value >= 0.98f)
                {
                    PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1018), ErrorID.Def);
                    return;
                }
            }
            // Set before sending so clicks made while the request is pending are ignored.
            IsCanClick = false;
            HttpMgr.me.SendMsg("tower/bugbuff", MsgBack, false, UrlParam.GenParams("id", DataMgr.DataManager.getQCTdata().buffdata.Id), UrlParam.GenParams("cardid", data.card.Id));

        }

        private void MsgBack(List<MsgData> datas)
        {
            Tower towerData = UserData.me.player.Tower;
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].MsgId == (int)Net.MSGID.TowerBuyBuff)
                {
                    TowerBuff msg = MsgJson.JsonDeserializeObject<TowerBuff>(datas[i].Data);
                    // Heroes already tracked in CardsInfo take the whole returned CardInfo; others
                    // only get the returned BuffMp recorded, replacing any earlier value.
                    if (towerData.CardsInfo != null && towerData.CardsInfo.ContainsKey(data.data.Id))
                    {
                        towerData.CardsInfo[data.data.Id] = msg.CardInfo;
                    }
                    else
                    {
                        if (towerData.CardsBuffMp == null)
                        {
                            towerData.CardsBuffMp = new Dictionary<int, int>();
                        }
                        if (towerData.CardsBuffMp.ContainsKey(data.data.Id))
                        {
                            towerData.CardsBuffMp[data.data.Id] = msg.BuffMp;
                        }
                        else
                        {
                            towerData.CardsBuffMp.Add(data.data.Id, msg.BuffMp);
                        }
                    }
                }
            }
            // Called with null after every response, whether or not it held a TowerBuyBuff
            // message.
            backDo(null);
        }
    }
}
