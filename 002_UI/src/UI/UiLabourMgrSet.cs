/*
 * Edits the guild's join rule and minimum team level, and can disband the guild. The values are
 * reloaded from the player's Labour record on each show and kept in mRequireValue and the input
 * while being edited. They are sent only when the confirm button is pressed.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild's entry settings: the join rule (Labour.Require 0, 1 or 2, as JoinGonghuiStyle reads
    /// it) and the lowest team level (Labour.LvlLimit), sent with the guild's icon (labour/baseset);
    /// and disbanding the guild (labour/del).
    /// </summary>
    public class UiLabourMgrSet : PanelBase
    {
        const PanelID id = PanelID.LabourMgrSetPanel;

        UILabel mRequire;
        UIInput mLevelInput;
        /// <summary>
        /// The join rule being edited, 0 to 2; it differs from Labour.Require until the settings
        /// are sent, and an unsent edit is dropped on the next show.
        /// </summary>
        int mRequireValue;

        public override string GetResPath()
        {
            return "";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrSetPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            mRequire = PanelTools.Find<UILabel>(Root, "ShenQing/Label");
            mLevelInput = PanelTools.Find<UIInput>(Root, "DengJi/Input");
            UIEventListener.Get(PanelTools.Find(Root, "ShenQing")).onClick = OnRequireClick;
            UIEventListener.Get(PanelTools.Find(Root, "Button")).onClick = OnSureClick;
            UIEventListener.Get(PanelTools.Find(Root, "ButtonDel")).onClick = OnDelClick;
        }

        protected override void onShow()
        {
            base.onShow();
            mRequireValue = UserData.me.player.Labour.Require;
            mRequire.text = mRequireValue.ToString();
            mLevelInput.value = UserData.me.player.Labour.LvlLimit.ToString();
        }

        void OnRequireClick(GameObject go)
        {
            // Cycles 0, 1, 2 and back to 0, so the value always stays within 0 to 2.
            mRequireValue = (mRequireValue + 1) % 3;
            mRequire.text = mRequireValue.ToString();
        }

        void OnSureClick(GameObject go)
        {
            int level;
            // Input that is not a whole number, such as empty text or "abc", falls back to the
            // current LvlLimit instead of being sent.
            if (!int.TryParse(mLevelInput.value, out level))
            {
                level = UserData.me.player.Labour.LvlLimit;
            }
            SetVisible(false);
            // The current Labour.Icon is sent unchanged, since labour/baseset carries the icon
            // together with the entry settings.
            DataManager.getLabourData().GetLabourSet(UserData.me.player.Labour.Icon, mRequireValue, level);
        }

        void OnDelClick(GameObject go)
        {
            SetVisible(false);
            DataManager.getLabourData().GetLabourDel();
        }
    }
}
