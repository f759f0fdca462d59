/*
 * Page shown while the selected creature is not owned. UpdateGodTex loads the picture from
 * UiBigPic/GodAnimal/<card id>, the description, and a name line built from strings 318 and 319.
 * The get button checks the unlock state and the team level before leaving for the activity panel.
 */
using DataMgr;
using UnityEngine;
using UI;

public class UiWeiHuoDePanel : UiCommon
{

    public UITexture mGodTex;
    public UILabel godDecs;
	public UILabel m_godImgLabel;
    public GameObject goGet;
    public override void Init()
    {
        base.Init();
        UIEventListener.Get(goGet).onClick = OnGetClick;
    }
    public override void UpdateUi()
    {
    }
    public void UpdateGodTex(int card)
    {
        mGodTex.mainTexture = Resources.Load<Texture>("UiBigPic/GodAnimal/" + card);
        CardTableData _data = Singleton<Table<CardTableData>>.me.GetById(card);

        godDecs.text = _data.Desc;

        m_godImgLabel.text=Singleton<StringManager>.me.GetById((int)StringIndex.Name318)+"[B2EFD3]" + _data.CardName + "[-]" +
		Singleton<StringManager>.me.GetById((int)StringIndex.Name319); 

    }
    void OnGetClick(GameObject go)
    {
		// Only showGodId 100003 and 100002 map to instance ids 80201 and 80301; any other id keeps
		// i at 0 for the lookup below.
		int i = 0;
		if (Singleton<UI.SystemUnlockShowData>.me.CanOpen (UI.SystemUnlockType.GodInstanceOpen, true)) {
			if (DataMgr.DataManager.getGodData ().showGodId == 100003) {
				i = 80201;
			} else if (DataMgr.DataManager.getGodData ().showGodId == 100002) {
				i = 80301;
			}

			// Below the instance's NeedLevel, a tip is built from strings 73 and 335 around that
			// level, and nothing switches.
			if (Singleton<Client.Data.UserData> .me.player.TeamLevel < Singleton<Table<BattleClient.InstanceData>>.me.GetById (i).NeedLevel) {
				UI.PanelManage.me.ShowCommonTips (Singleton<StringManager>.me.GetById (73) + Singleton<Table<BattleClient.InstanceData>> .me.GetById (i).NeedLevel + Singleton<StringManager>.me.GetById (335), UI.ErrorID.Def);
				return;
			}
			// The god panel is hidden first, and then the game switches to the activity panel.
			UI.PanelManage.me.GetPanel<UI.UiNewGodPanel>(UI.PanelID.GodPanel).SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.ActivityGodAnimalPanel);
        }
    }
}
