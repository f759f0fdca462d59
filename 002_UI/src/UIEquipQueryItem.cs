/*
 * One cell of the equipment list. UpdataItem draws mEquipData, the query button opens the detail
 * panel for it, and the icon opens the gain panel for its item.
 */
using UnityEngine;
using Client.Data;
using UI;

public class UIEquipQueryItem : MonoBehaviour
{
    public UISprite EquipIcon;
    public UISprite Equipkuang;
    public UISprite Di;
    public UILabel EquipName;
    public GameObject TuBiao;
    public GameObject ChaXunBtn;


    public EquipmentData mEquipData;
    ItemData _item;

    void Start()
    { 
        UIEventListener.Get(TuBiao).onClick = OnTuBiaoClick;
        UIEventListener.Get(ChaXunBtn).onClick = OnChaXunBtnClick;
    }

    public void UpdataItem()
    {
        // Without an ItemData row, the icon and _item keep whatever they held before.
        if (Table<ItemData>.me.GetById(mEquipData.Id) != null)
        {
            _item = Table<ItemData>.me.GetById(mEquipData.Id);
            EquipIcon.spriteName = _item.Icon;
        }
        Equipkuang.spriteName = "itemquality/pinzhi_000" + mEquipData.Quality;
        if (mEquipData.Quality == 1)
        {
            Di.spriteName = "itemquality/pinzhi_bg"; 
        }
        else
        {
            // Quality above 1 appends quality minus one: quality 4 gives
            // "itemquality/pinzhi_bg03".
            Di.spriteName = "itemquality/pinzhi_bg0" + (mEquipData.Quality - 1);
        }
        EquipName.text = mEquipData.Name;
    }
    
    private void OnChaXunBtnClick(GameObject go)
    {
        PanelManage.me.GetPanel<UIEquipQueryDetail>(PanelID.EquipQueryDetail).SetVisible(true);
        // mEquip is set before UpdataUI, which reads it.
        PanelManage.me.GetPanel<UIEquipQueryDetail>(PanelID.EquipQueryDetail).mEquip = mEquipData;
        PanelManage.me.GetPanel<UIEquipQueryDetail>(PanelID.EquipQueryDetail).UpdataUI();
    }

    private void OnTuBiaoClick(GameObject go)
    {
        UIHeroGain uiget = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        uiget.m_GainTypeNum = 1;
        // _item comes from the last UpdataItem.
        uiget.m_GainItemId = _item.Id;
        // Records where the gain panel was opened from before switching to it.
        DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, UiCardData.Tab.EquipArea, PanelID.EquipQuery);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel, null, true);
    }
}
