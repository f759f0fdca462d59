/*
 * Detail popup for a system unlock row. Initimp finds the icon and three labels, hides the panel
 * and stores the HeiDi child as m_clostBtn. TuiSongItem later calls UpdateUi with a row to fill
 * the widgets, and OnCloseBtnClick hides the panel again.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Net.Data;
using DataMgr;

namespace UI
{
    public class UiOpenSystemPanel : PanelBase
    {
        const PanelID id = PanelID.OpenSystemPanel;
        UITexture systemIcon;
        UILabel systemName;
        UILabel systemDesc;
        UILabel systemNeedLevel;
        public override PanelID GetPanelID()
        {
            return PanelID.OpenSystemPanel;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            systemIcon = PanelTools.Find<UITexture>(Root, "TuBiao");
            systemName = PanelTools.Find<UILabel>(Root, "Name");
            systemDesc = PanelTools.Find<UILabel>(Root, "MiaoShu1");
            systemNeedLevel = PanelTools.Find<UILabel>(Root, "MiaoShu");
            SetVisible(false);
            // OnCloseBtnClick only hides, so the last row's text and icon stay on the widgets
            // until the next UpdateUi.
            m_clostBtn = PanelTools.Find(Root, "HeiDi");
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
        }

        public void UpdateUi(SystemUnlockData data)
        {
            systemName.text = data.Note;
            systemDesc.text = data.PushDesc;
            // Same format as the list item: the required level followed by localized string
            // Name455.
            systemNeedLevel.text = data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name455);
            // Loads the texture from Resources by the row's PushIcon name under UiBigPic/Word.
            systemIcon.mainTexture = Resources.Load<Texture>("UiBigPic/Word/" + data.PushIcon);
        }
    }
}
