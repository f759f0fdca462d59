using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild icons ("icon/icon000" + (index + 1), one for each child of Icons): a player without a
    /// guild picks the icon of the guild to create (Labour.Icon, shown on the create page); the master
    /// of a guild changes its icon (labour/baseset with the guild's entry settings).
    /// </summary>
    public class UiLabourMgrIcon : PanelBase
    {
        const PanelID id = PanelID.LabourMgrIconPanel;

        public override string GetResPath()
        {
            return "";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrIconPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            Transform icons = PanelTools.Find(Root, "Icons").transform;
            for (int i = 0; i < icons.childCount; i++)
            {
                GameObject icon = icons.GetChild(i).gameObject;
                icon.GetComponent<UISprite>().spriteName = "icon/icon000" + (i + 1);
                int index = i;
                UIEventListener.Get(icon).onClick = delegate(GameObject go) { OnIconClick(index); };
            }
        }

        void OnIconClick(int index)
        {
            SetVisible(false);
            Net.Data.Labour labour = UserData.me.player.Labour;
            if (labour.Id == 0)
            {
                labour.Icon = index;
                PanelManage.me.GetPanel<UiLabourCreat>(PanelID.LabourCreatPanel).UpdateLabourIcon();
            }
            else
            {
                DataManager.getLabourData().GetLabourSet(index, labour.Require, labour.LvlLimit);
            }
        }
    }
}
