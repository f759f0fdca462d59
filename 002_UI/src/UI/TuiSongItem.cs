/*
 * Binds one unlock-table row to a list item. The constructor fills the level, name and icon
 * widgets and wires a click that opens the open-system panel and shows the same row there.
 */
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Tables.TBSystemUnlock 
    /// </summary>
    public class TuiSongItem
    {
        public UITexture Icon;

        public UILabel name;

        public UILabel needLevel;

        public SystemUnlockData mData;

        public TuiSongItem(SystemUnlockData data,GameObject item)
        {
            Icon = PanelTools.Find<UITexture>(item, "Icon");
            name = PanelTools.Find<UILabel>(item, "SystemName");
            needLevel = PanelTools.Find<UILabel>(item, "Label");
            mData = data;
            // Level text is the row's NeedLevel followed by localized string Name455, the same
            // format UiOpenSystemPanel.UpdateUi uses.
            needLevel.text = data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name455);
            name.text = data.Note;
            // The texture is loaded from Resources by the row's PushIcon name under UiBigPic/Word.
            Icon.mainTexture = Resources.Load<Texture>("UiBigPic/Word/" + data.PushIcon);
            UIEventListener.Get(item).onClick = OnItemClick;
        }

        private void OnItemClick(GameObject go)
        {
            // The panel is switched to first, and only then fetched and filled with this item's
            // row.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.OpenSystemPanel);
            PanelManage.me.GetPanel<UiOpenSystemPanel>(PanelID.OpenSystemPanel).UpdateUi(mData);
        }
    }
}
