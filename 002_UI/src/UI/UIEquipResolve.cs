using System.Collections.Generic;
using Client.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The equipment breakdown screen: how many pieces are picked for breakdown (resolve data)
    /// and the coin a normal breakdown of them gives; the breakdown button opens the confirmation
    /// (EquipResolveInfo) once something is picked. Res redraws it after a breakdown has emptied
    /// the picks.
    /// </summary>
    public class UIEquipResolve : PanelBase
    {
        const PanelID id = PanelID.EquipResolve;

        UILabel mCountLabel;
        UILabel mCoinLabel;

        public override string GetResPath()
        {
            return "UiEquipResolve.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EquipResolve;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            mCountLabel = PanelTools.Find<UILabel>(Root, "XinXi/ShuLiang");
            mCoinLabel = PanelTools.Find<UILabel>(Root, "XinXi/JinQian");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonFenJie")).onClick = OnResolveClick;
        }

        protected override void onShow()
        {
            base.onShow();
            Res();
        }

        public void Res()
        {
            UIEquipResolveData data = DataMgr.DataManager.getEquipResolveData();
            mCountLabel.text = (data.greenEquip.Count + data.blueEquip.Count + data.resolveEquipList.Count).ToString();
            mCoinLabel.text = data.ResolveCoin(0).ToString();
        }

        void OnResolveClick(GameObject go)
        {
            UIEquipResolveData data = DataMgr.DataManager.getEquipResolveData();
            if (data.greenEquip.Count + data.blueEquip.Count + data.resolveEquipList.Count == 0)
            {
                return;
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipResolveInfo, null, true);
        }
    }
}
