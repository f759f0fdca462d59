/*
 * Wires the four guild front-screen buttons to panel switches and keeps three red points in step
 * with LabourData's checks; the instance button has no red point. CheckRedPoint runs on every show
 * and is public, so it can also be called while the panel stays open.
 */
using System.Collections.Generic;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild's front screen: buttons to the hall (members, worship and management), the
    /// guild skills, the treasure box and the guild instance, each with a red point while it has
    /// something to do.
    /// </summary>
    public class UiLabourMainNewPanel : PanelBase
    {
        const PanelID id = PanelID.LabourMainNew;

        GameObject mHallRed;
        GameObject mSkillRed;
        GameObject mTreasureRed;

        public override string GetResPath()
        {
            return "UiLabourMainNew.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMainNew;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            // Buttons are found by their object names in the prefab; each click replaces the
            // visible panel with the matching guild panel.
            UIEventListener.Get(PanelTools.Find(Root, "DaTing")).onClick = OnHallClick;
            UIEventListener.Get(PanelTools.Find(Root, "KeJi")).onClick = OnSkillClick;
            UIEventListener.Get(PanelTools.Find(Root, "BaoXiang")).onClick = OnTreasureClick;
            UIEventListener.Get(PanelTools.Find(Root, "FuBen")).onClick = OnInstanceClick;
            mHallRed = PanelTools.Find(Root, "DaTing/RedPoint");
            mSkillRed = PanelTools.Find(Root, "KeJi/RedPoint");
            mTreasureRed = PanelTools.Find(Root, "BaoXiang/RedPoint");
        }

        protected override void onShow()
        {
            base.onShow();
            CheckRedPoint();
        }

        public void CheckRedPoint()
        {
            // The red-point fields are only assigned in Initimp; with isInit false the method
            // returns before touching them.
            if (!isInit)
            {
                return;
            }
            // Each point simply mirrors its LabourData check, shown when true and hidden when
            // false.
            mHallRed.SetActive(DataManager.getLabourData().CheckRedPointForDaTing());
            mSkillRed.SetActive(DataManager.getLabourData().CheckKeJiRedPoint());
            mTreasureRed.SetActive(DataManager.getLabourData().CheckTreamsureRedPoint());
        }

        void OnHallClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourPanel);
        }

        void OnSkillClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourSkillPanel);
        }

        void OnTreasureClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourTreasurePanel);
        }

        void OnInstanceClick(GameObject go)
        {
            // OpenLabourinstance is called before the switch, so it runs ahead of the instance
            // panel's own show.
            DataManager.getLabourData().OpenLabourinstance();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsMainPanel);
        }
    }
}
