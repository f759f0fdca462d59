/*
 * Fills an equipment tooltip from the equipment held in mEquip. Initimp caches the icon, frame,
 * background, text labels, six property labels and six star objects, then hides the panel.
 * UpdataUI writes the equipment's table data, strengthen level, team level and star count into
 * those widgets. It then passes three of the property labels to the strengthen data helper.
 * Callers must assign mEquip before calling UpdataUI, because every value is read from it.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using Common;
using DataMgr;

namespace UI
{
    public class UiEquipTips : PanelBase
    {
        private const PanelID id = PanelID.EquipTips;
        private UISprite EquipIcon;
        private UISprite EquipKuang;
        private UILabel EquipName;
        private UILabel EquipNeedLevel;
        private UILabel EquipType;
        private UILabel EquipDes;
        private UILabel levelLab;
        private UISprite Di;
        /// <summary>
        /// Both arrays hold six entries that Initimp fills by index. Property paths are numbered
        /// from one (ShuXing1 to ShuXing6) and star paths from zero (StarClone0 to StarClone5).
        /// </summary>
        private UILabel[] ShuXing = new UILabel[6];
        private GameObject[] Stars = new GameObject[6];

        /// <summary>
        /// Must be set before UpdataUI. It supplies the table data, the item id, the strengthen
        /// level and the star value.
        /// </summary>
        public Equip mEquip;

        public override string GetResPath()
        {
            return "UiEquipTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EquipTips;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            EquipIcon = PanelTools.Find<UISprite>(Root, "XinXi/Icon/Tu");
            EquipKuang = PanelTools.Find<UISprite>(Root, "XinXi/Icon/Kuang");
            EquipName = PanelTools.Find<UILabel>(Root, "XinXi/Name");
            EquipNeedLevel = PanelTools.Find<UILabel>(Root, "XinXi/ChuanDaiDengJi");
            EquipType = PanelTools.Find<UILabel>(Root, "XinXi/LeiXing");
            EquipDes = PanelTools.Find<UILabel>(Root, "XinXi/MiaoShu");
            levelLab = PanelTools.Find<UILabel>(Root, "XinXi/Icon/Label");
            Di = PanelTools.Find<UISprite>(Root, "XinXi/Icon/Di");
            for (int i = 0; i < 6; i++)
            {
                ShuXing[i] = PanelTools.Find<UILabel>(Root, "XinXi/ShuXing/ShuXing" + (i + 1));
                Stars[i] = PanelTools.Find(Root, "Stars/StarClone" + i);
            }
           SetVisible(false);
        }
        public void UpdataUI()
        {
            EquipmentData data = mEquip.EquipDatas;
            ItemData idata = Singleton<Table<ItemData>>.me.GetById(mEquip.item.Id);
            EquipIcon.spriteName = idata.Icon;
            // The frame name adds the quality to a fixed prefix, so quality 3 gives
            // "itemquality/pinzhi_0003".
            EquipKuang.spriteName = "itemquality/pinzhi_000" + data.Quality;
            EquipName.text = data.Name;
            levelLab.text = "+"+mEquip.equip.Level;
            EquipName.color = DataManager.getEquipStrengthData().NameColor(data.Quality);
            EquipNeedLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name246) + mEquip.equip.Level+"/"+ Singleton<Client.Data.UserData>.me.player.TeamLevel;//需要创建者战队等级
            EquipType.text = DataManager.getEquipStrengthData().GetEquipType(data.Type);
            EquipDes.text = idata.Desc;

            // Integer division means the star field counts in tens. A value of 35 lights three
            // stars, and any value of 60 or more lights all six.
            int starlevel = mEquip.equip.Star/10;

            // Quality 1 uses the plain background. Higher qualities use the number one below, so
            // quality 4 gives "pinzhi_bg03".
            if(data.Quality == 1)
            {
                Di.spriteName = "itemquality/pinzhi_bg";
            }
            else
            {
                Di.spriteName = "itemquality/pinzhi_bg0" + (data.Quality-1);
            }
            for(int i = 0;i < 6; i++)
            {
                if(i < starlevel)
                {
                    Stars[i].SetActive(true);
                }else
                {
                    Stars[i].SetActive(false);
                }
            }
            UpdataPropertyShow();
        }

        /// <summary>
        /// Only the first, third and fourth property labels are passed to the helper. The second,
        /// fifth and sixth labels are not touched here.
        /// </summary>
        private void UpdataPropertyShow()
        {
            DataManager.getEquipStrengthData().UpdataPropertyShow(ShuXing[0], ShuXing[2], ShuXing[3], mEquip, true);
        }
    }
}
