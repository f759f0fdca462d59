/*
 * Shows one stack of pieces toward a merge, with its quality frame, its count against the amount
 * needed and two buttons. The merge button gets a handler only when the count reaches item.Value;
 * it sends equip/merge. The merge reply refreshes the card data and the card panel's right side,
 * then shows each new equipment in the finish panel. The other button opens the gain panel for the
 * same item id.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using Common;
using UI;

public class UiEquipPicecsItem : MonoBehaviour
{
    public UISprite kuang;
    public UISprite icon;
    
    public UILabel Name;
    public GameObject hechengBtn;
    public GameObject huoquBtn;
    public UILabel number;
    public UISprite Di;
    public Client.Data.Item mItem;
    public UIButton hecheng;

	private void Awake()
	{
        // huoquBtn must be assigned before Awake runs. The merge handler is set in UpdateItem
        // instead, because it depends on the count.
        UIEventListener.Get(huoquBtn).onClick = OnHuoQuClick;    
	}

    public void UpdateItem(Client.Data.Item item)
    {
        mItem = item;
        // For example, Quality 3 gives "itemquality/pinzhi_0003" as the frame and
        // "itemquality/pinzhi_bg02" as the background; Quality 1 uses "itemquality/pinzhi_bg".
        kuang.spriteName = "itemquality/pinzhi_000" + item.item.Quality;
        icon.spriteName = item.item.Icon;
        if (item.item.Quality == 1)
        {
            Di.spriteName = "itemquality/pinzhi_bg";
        }
        else
        {
            Di.spriteName = "itemquality/pinzhi_bg0" + (item.item.Quality - 1);
        }
        Name.text = item.item.Name;
        number.text = item.count + "/" + item.item.Value;
        // With count 3 and Value 10 the label reads "3/10" in red, and the merge handler is
        // removed so a click does nothing.
        if (item.count < item.item.Value)
        {
            hecheng.normalSprite = "Button10";
            number.color = Color.red;
            UIEventListener.Get(hechengBtn).onClick = null;
        }
        else
        {
            hecheng.normalSprite = "Button18";
            UIEventListener.Get(hechengBtn).onClick = OnHeChengClick;
            number.color = Color.green;
        }
        PanelManage.me.ChangePrebText(gameObject);
    }

    void OnHuoQuClick(GameObject go)
    {
        UIHeroGain panel = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        // The gain panel's source, mode and item id are set before switching to it.
        DataManager.getGainData().SetType(PanelFromType.Card, UiCardData.Tab.EquipArea, UI.PanelID.Null);
        panel.m_GainTypeNum = 1;
        panel.m_GainItemId = mItem.item.Id;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
    }

    void OnHeChengClick(GameObject go)
    {
        HttpMgr.me.SendMsg("equip/merge", ResolveCallBack, false, UrlParam.GenParams("id", mItem.item.Id));
    }

    void ResolveCallBack(List<MsgData> data)
    {
        UiCardData.me.UpdateCard();
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdataRightUI();

        UIEquipResolveFinish hechengPanel = PanelManage.me.GetPanel<UIEquipResolveFinish>(PanelID.EquipResolveFinish);

        for (int i = 0; i < data.Count; i++)
        {
            // Only messages with id 45 are read as NewEquip; each one switches to the finish panel
            // and shows its equip there.
            if (data[i].MsgId == 45)
            {
                NewEquip msg = MsgJson.JsonDeserializeObject<NewEquip>(data[i].Data);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipResolveFinish);
                hechengPanel.HeChengUpdate(msg.Equip);
            }
        }
    }
}
