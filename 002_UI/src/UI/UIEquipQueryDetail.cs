/*
 * Shows one equipment row, which the caller sets in mEquip before UpdataUI: icon, quality frame
 * and background, name in its quality colour, required level, type, description and property
 * figures. The icon, level and description come from the ItemData row with the same id. GetDesc
 * maps a property type to its localized name.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    public class UIEquipQueryDetail : PanelBase
    {
        private const PanelID id = PanelID.EquipQueryDetail;
        GameObject closeBtn;
        UISprite EquipIcon;
        UISprite EquipKuang;
        UILabel EquipName;
        UILabel EquipNeedLevel;
        UILabel EquipType;
        UILabel EquipDes;


        UILabel[] ShuXing = new UILabel[6];

        UISprite Di;

        /// <summary>
        /// Must be set before UpdataUI. UIEquipQueryItem sets it after showing the panel and before
        /// calling UpdataUI.
        /// </summary>
        public EquipmentData mEquip;

        #region PanelBase
        public override string GetResPath()
        {
            return "UiEquipQueryDetail.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.EquipQueryDetail;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            Di = PanelTools.Find<UISprite>(Root, "XinXi/Icon/Di");
            closeBtn = PanelTools.Find(Root, "CloseButton");
            UIEventListener.Get(closeBtn).onClick = OnCloseClick;
            EquipIcon = PanelTools.Find<UISprite>(Root, "XinXi/Icon/Tu");
            EquipKuang = PanelTools.Find<UISprite>(Root, "XinXi/Icon/Kuang");
            EquipName = PanelTools.Find<UILabel>(Root, "XinXi/Name");
            EquipNeedLevel = PanelTools.Find<UILabel>(Root, "XinXi/ChuanDaiDengJi");
            EquipType = PanelTools.Find<UILabel>(Root, "XinXi/LeiXing");
            EquipDes = PanelTools.Find<UILabel>(Root, "XinXi/MiaoShu");
            // Labels "ShuXing1" to "ShuXing6" go to indices 0 to 5.
            for (int i = 0; i < 6; i++)
            {
                ShuXing[i] = PanelTools.Find<UILabel>(Root, "XinXi/ShuXing/ShuXing" + (i + 1));
            }
            SetVisible(false);
        }

        #endregion

        public void UpdataUI()
        {
            // ItemData is looked up by the equipment id, so both tables share ids for a piece.
            ItemData mItem = Singleton<Table<ItemData>>.me.GetById(mEquip.Id);
            EquipIcon.spriteName = mItem.Icon;
            // Quality picks the frame sprite: quality 3 gives "itemquality/pinzhi_0003".
            EquipKuang.spriteName = "itemquality/pinzhi_000" + mEquip.Quality;
            EquipName.text = mEquip.Name;
            EquipName.color = DataMgr.DataManager.getEquipStrengthData().NameColor(mEquip.Quality);
            EquipNeedLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name247) + mItem.NeedLevel;
            EquipType.text = DataMgr.DataManager.getEquipStrengthData().GetEquipType(mEquip.Type);
            EquipDes.text = mItem.Desc;
            // m_BgQuality is indexed by quality minus one, so quality 1 takes its first entry.
            Di.spriteName = GameData.m_BgQuality[mEquip.Quality - 1];
            UpdataProperty();
        }

        void UpdataProperty()
        {
            // A throwaway Equip at level 1 with zero stars, so the figures shown are those of a
            // fresh piece of this row.
            Equip _equip = new Equip();
            _equip.equip = new Net.Data.Equip();
            _equip.EquipDatas = mEquip;
            _equip.equip.Level = 1;
            _equip.equip.Star = 0;
            // The first, third and fourth property labels are handed to the equip-strength data's
            // shared display routine.
            DataMgr.DataManager.getEquipStrengthData().UpdataPropertyShow(ShuXing[0], ShuXing[2], ShuXing[3], _equip, false);
        }

        void OnCloseClick(GameObject go)
        {
            SetVisible(false);
        }

        /// <summary>
        /// PT_NONE returns the literal "NULL", and a type that matches no case returns an empty
        /// string.
        /// </summary>
        public string GetDesc(int type)
        {
            string str = string.Empty;
            switch (type)
            {
                case (int)PropertyType.PT_NONE:
                    str = "NULL";
                    break;
                case (int)PropertyType.PT_Ap:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name109);
                    break;
                case (int)PropertyType.PT_Dpp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name110);
                    break;
                case (int)PropertyType.PT_Dmp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name111);
                    break;
                case (int)PropertyType.PT_Hp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name112);
                    break;
                case (int)PropertyType.PT_Sp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name113);
                    break;
                case (int)PropertyType.PT_Cp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name114);
                    break;
                case (int)PropertyType.PT_Dcp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name115);
                    break;
                case (int)PropertyType.PT_Im:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name116);
                    break;
                case (int)PropertyType.PT_Dfim:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name117);
                    break;
                case (int)PropertyType.PT_Rep:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name118);
                    break;
                case (int)PropertyType.PT_Rhp:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name119);
                    break;
                case (int)PropertyType.PT_RhpInBattle:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name120);
                    break;
                case (int)PropertyType.PT_AttackSpeed:
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name121);
                    break;
            }
            return str;
        }
    }
}
