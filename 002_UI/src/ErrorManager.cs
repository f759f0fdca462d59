/*
 * Turns a server Error into UI feedback by switching on its Id. Most ids show a common tip or
 * error box with the server's Desc text. A few ids also set a refresh flag, switch or hide panels,
 * or show nothing at all, and any id without a case falls to the default tip.
 */
using UnityEngine;
using UI;
using DataMgr;
using Net.Data;

public class ErrorManager : Singleton<ErrorManager>
{
    public System.Action BackFunc;


    public void ErrorDistributionHandler(Error error)
    {        
        switch (error.Id)
        {
            case (int)ErrorID.E_COM_UNLOGIN:
                // This tip carries E_TO_LOGIN as its action id instead of the Def used by plain
                // tips.
                PanelManage.me.ShowCommonTips_2(error.Desc, ErrorID.E_TO_LOGIN);
                break;

            case (int)ErrorID.CRUSADE_COST_POWER_FOR_BUY:
                PanelManage.me.ShowCommonTips(error.Desc, ErrorID.Def);
                // The arena refresh flag is set before switching to ArenaPanel, so it is already
                // set when the panel opens.
                GameData.Ins.m_isRefreshArenaTimes = true;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ArenaPanel, null, true);
                break;

            case (int)ErrorID.E_COM_JINBI_NOT_ENOUGH:
            case (int)ErrorID.E_COM_ZUANSHI_NOT_ENOUGH:
                // Gold and diamond shortages share one localized string instead of the server
                // text, with E_TO_COINHAND as the action.
                PanelManage.me.ShowCommonTips_3(StringManager.me.GetById(StringIndex.Name368),
                ErrorID.E_TO_COINHAND, null, null, true);
                break;

            case (int)ErrorID.SEAWAY_ISLAND_GET_ISLAND_ERROE:
                // Acts only when the seaway model names GreatMyIsland as its shown panel and that
                // panel is visible. The panel is then switched out and hidden, and a new island
                // request is sent.
                if (DataMgr.DataManager.getSeawayData().showPanelID == PanelID.GreatMyIsland)
                {
                    if (PanelManage.me.IsVisiblePanelById(PanelID.GreatMyIsland))
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GreatMyIsland, null, false);
                        PanelManage.me.getPanelById(PanelID.GreatMyIsland).SetVisible(false);
                        DataMgr.DataManager.getSeawayData().SendGetIslandChanged();
                    }
                }
                break;
            case (int)ErrorID.SEAWAY_GET_ROUTE_OWNER_STATE_ERROR:
                // Tells the route panel that the player's boat state is now 0.
                PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).OnMyBoatStateChanged(0);
                break;

           // No feedback is shown for this id.
           case (int)ErrorID.COMBO_SHANGXIAN:
                break;
            case (int)ErrorID.E_INS_TIMES_NOT_ENOUGH:
                PanelManage.me.GetPanel<UiLabourTreasure>(PanelID.LabourTreasurePanel).SetFangdaJingFalse();
                PanelManage.me.ShowCommonTips(error.Desc, ErrorID.Def);
                break;
            case (int)ErrorID.CANT_SELL:
                // These four ids use the error box with false, not the tip used by the default
                // case.
                PanelManage.me.ShowCommonError(error.Desc, false, ErrorID.Def);
                break;
            case (int)ErrorID.E_SELL_MATERIAL:
                PanelManage.me.ShowCommonError(error.Desc, false, ErrorID.Def);
                break;
            case (int)ErrorID.E_HERO_EQUIT_ON:
                PanelManage.me.ShowCommonError(error.Desc, false, ErrorID.Def);
                break;
            case (int)ErrorID.E_HERO_SOLIDIER_ON_TEAM:
                PanelManage.me.ShowCommonError(error.Desc, false, ErrorID.Def);
                break;
           default:
                PanelManage.me.ShowCommonTips(error.Desc, ErrorID.Def);
                break;
        }
    }
}
