/*
 * Shows the quality-up view: every UiCardBagItem redraws itself, and either the upgrade area or
 * the top-quality area is shown based on the card's quality. The button sends card/upstep. Its
 * callback stores returned item counts in the player's bag, then refreshes card data and the card
 * panel and opens the star success panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using Net;
using UI;
#pragma warning disable 612,618
#pragma warning disable 0108
#pragma warning disable 0114
public class UiCardQuality :UiCommon
{
    public UiCardBagItem[] Items;
    public UITexture icon;
    public UILabel lbCardname;
    public UIButton btUpquality;
    public GameObject Upquality;
    public GameObject Topquality;
    public override void UpdateUi()
    {

        for (int i = 0; i < Items.Length; ++i)
        {
            Items[i].UpdateUi();
        }
        // Quality 14 or above counts as top. The portrait is then loaded from Resources under
        // Cards/ and the card name is shown instead of the upgrade area.
        if (UiCardData.me.card.card.Quality < 14)
        {
            Upquality.SetActive(true);
            Topquality.SetActive(false);
        }
        else
        {
            Upquality.SetActive(false);
            Topquality.SetActive(true);
            icon.mainTexture = Resources.Load("Cards/" + UiCardData.me.card.GetCard2DFigurelName()) as Texture2D;
            lbCardname.text = UiCardData.me.card.data.CardName;
        }
    }
    void Awake()
    {
        UIEventListener.Get(btUpquality.gameObject).onClick = UpqualityClick;
    }
    void UpqualityClick(GameObject go)
    {
        HttpMgr.me.SendMsg("card/upstep", UpqualityCallback, false, UrlParam.GenParams("id", UiCardData.me.card.card.Id));
    }
    void UpqualityCallback(List<Net.MsgData> allData)
    {
        foreach (var item in allData)
        {
            // A message with id 18 carries an item, and its Value is stored under its Id in the
            // bag's Item collection.
            if (item.MsgId == 18)
            {
                Net.Data.Item weixinData = MsgJson.JsonDeserializeObject<Net.Data.Item>(item.Data);
                UserData.me.player.Bag.Item[weixinData.Id] = weixinData.Value;
            }
            if (item.MsgId == 20)
            {

            }
        }
        // The card data is refreshed only after every returned message has been applied to the
        // bag.
        UiCardData.me.UpdateCard();
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.StarSuccessPanel, null, true);
    }

}
