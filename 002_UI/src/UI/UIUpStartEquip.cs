using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The equipment upgrade screen, holding two pages: strengthening (UiEquipStrength) and
    /// star raising (UiCommonEquipUpStar). Callers set mType before switching to it; on show the
    /// page of mType is shown and the other hidden.
    /// </summary>
    public class UIUpStartEquip : PanelBase
    {
        const PanelID id = PanelID.EquipUpStar;

        public UpEquipType mType = UpEquipType.Strength;

        UiEquipStrength mStrength;
        UiCommonEquipUpStar mUpStar;

        public override string GetResPath()
        {
            return "UiUpStartEquip.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EquipUpStar;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            mStrength = PanelTools.FindChild<UiEquipStrength>(Root, "UiEquipStrength");
            mUpStar = PanelTools.FindChild<UiCommonEquipUpStar>(Root, "UiCommonEquipUpStar");
        }

        protected override void onShow()
        {
            base.onShow();
            mStrength.SetVisible(mType == UpEquipType.Strength);
            mUpStar.SetVisible(mType == UpEquipType.UpStar);
        }
    }
}
