/*
 * Item tooltip panel with two Display overloads that fill the same widgets. One overload builds
 * every value from an ItemData row and adds an equipment stat summary; the other takes values
 * already resolved. Both hide the level, price and amount for item types 10000 and 10001, hide
 * only the amount for type 101, and show the fragment marker for type 9. Both then place the panel
 * at the anchor object's screen position plus an x/y pixel offset. UpPanelDepth can raise the
 * panel further after it is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.Data;
using DataMgr;

namespace UI
{
    public class UiItemTips : PanelBase
    {
        private const PanelID id = PanelID.ItemTips;
        private UILabel Amount;
        private UILabel NeedLevel;
        private UILabel Desc;
        private UILabel Title;
        private UILabel Price;
        private UILabel ItemType;
        private UISprite Icon;
        private UISprite Kuang;
        private UISprite Di;
        private GameObject suiPian;
        /// <summary>
        /// Rebuilt from the item description at the start of each ItemData Display, so equipment
        /// text from an earlier call does not pile up.
        /// </summary>
        private string descStr;

        public override string GetResPath()
        {
            return "UiItemTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ItemTips;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            suiPian = PanelTools.Find(Root, "DaoJu/SuiPian");
            Amount = PanelTools.Find<UILabel>(Root, "YongYouShuLiang");
            NeedLevel = PanelTools.Find<UILabel>(Root, "XuQiuDengJi");
            Desc = PanelTools.Find<UILabel>(Root, "MiaoShu");
            Title = PanelTools.Find<UILabel>(Root, "MingCheng");
            Price = PanelTools.Find<UILabel>(Root, "ChuShouJiaGe/JiaGe");
            Icon = PanelTools.Find<UISprite>(Root, "DaoJu/Tu");
            Kuang = PanelTools.Find<UISprite>(Root, "DaoJu/Kuang");
            Di = PanelTools.Find<UISprite>(Root, "DaoJu/Di");
            ItemType = PanelTools.FindChild<UILabel>(Root, "LeiXing");
            SetVisible(false);
        }

        protected override void onShow()
        {
            if (isInit)
            {
                mDepthCount = 0;
                // Runs only after Initimp has finished. The depth counter is cleared before the
                // panel is placed on top with offset 0.
                Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 0);
            }
        }

        public void Display(int amount,ItemData _data, GameObject go, int x = 0,int y = 0)
        {
            descStr = _data.Desc;

            // Types 10000 and 10001 hide the level, the whole price row and the amount. Every
            // other type shows the level and price.
            if (_data.ItemType==10000 ||_data.ItemType ==10001 )//升级材料
            {
                NeedLevel.gameObject.SetActive(false);
                // Hides the price label's parent, so the price caption goes away together with the
                // number.
                Price.transform.parent.gameObject.SetActive(false);
                Amount.gameObject.SetActive(false);
            }
            else
            {
                NeedLevel.gameObject.SetActive(true);
                Price.transform.parent.gameObject.SetActive(true);
                if (_data.ItemType== 101)//装备
                {
                    Amount.gameObject.SetActive(false);
                    EquipmentData _Edata = Singleton<Table<EquipmentData>>.me.GetById(_data.Id);
                    // Adds the base attribute at level 1 and at level 70. The level 70 value is
                    // the base plus 69 growth steps, so base 100 with growth 5 gives 100 + 345 =
                    // 445. This is skipped when the equipment table has no row for the item id.
                    if (_Edata!=null)
                    {
                        //装备属性最大值：Lv.70
                        descStr = descStr + "\n"+Singleton<StringManager>.me.GetById(StringIndex.Name988)+"\n[96E650]" + DataManager.getEquipStrengthData().ConvertAttTypeToChinese(_Edata.BaseAttrProperty, _Edata.BaseAttrValue) + "\n(Lv.70" + DataManager.getEquipStrengthData().ConvertAttTypeToChinese(_Edata.BaseAttrProperty, (_Edata.BaseAttrValue + 69 * _Edata.BaseAttrGrowth))+")[-]";
                    }
                }
                else
                {
                    Amount.gameObject.SetActive(true);
                    // The amount appears in parentheses, between two localized strings.
                    Amount.text = string.Format("({0}{1}{2})", Singleton<StringManager>.me.GetById(StringIndex.Name44), amount, Singleton<StringManager>.me.GetById(StringIndex.Name43));
                }
                NeedLevel.text = string.Format("{0}{1}", Singleton<StringManager>.me.GetById(StringIndex.Name179), _data.NeedLevel);
                Price.text = _data.SellCoin.ToString();
            }
            Icon.spriteName = _data.Icon;
            Kuang.spriteName = "itemquality/pinzhi_000" + _data.Quality;
            // Follows the same quality rule as the frame: quality 1 gets the plain background and
            // quality 3 gets "pinzhi_bg02".
            if(_data.Quality == 1)
            {
                Di.spriteName = "itemquality/pinzhi_bg";
            }
            else
            {
                Di.spriteName = "itemquality/pinzhi_bg0"+(_data.Quality-1);
            }
            // The text is a localized prefix plus the description found by casting the item type
            // to ENUM_ITEMTYPE.
            ItemType.text = Singleton<StringManager>.me.GetById(StringIndex.Name180) + GameData.Ins.GetDesc((ENUM_ITEMTYPE)_data.ItemType);

            suiPian.SetActive(_data.ItemType == 9 ? true : false);
            Desc.text = descStr;
            Title.text = _data.Name;

            // The offsets are screen pixels, added after the anchor is projected through the
            // current UI camera. With x = 0 and y = 0 the panel sits at the anchor's own position.
            Vector3 temp = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
            temp.x += x;
            temp.y += y;
            Root.transform.position = UICamera.currentCamera.ScreenToWorldPoint(temp);
            SetVisible(true);
        }

        /// <summary>
        /// Takes values that are already resolved. Unlike the ItemData overload, it adds no
        /// equipment stat text for type 101 and shows desc exactly as given.
        /// </summary>
        public void Display(int amount, string title,int level, string desc, int price, string iconStr, int itemtype, GameObject go, int quality, int x =0 , int y = 0)
        {
            if (itemtype == 10000 || itemtype==10001)//升级材料
            {
                NeedLevel.gameObject.SetActive(false);
                Price.transform.parent.gameObject.SetActive(false);
                Amount.gameObject.SetActive(false);
            }
            else
            {
                NeedLevel.gameObject.SetActive(true);
                Price.transform.parent.gameObject.SetActive(true);
                if (itemtype == 101)//装备
                {
                    Amount.gameObject.SetActive(false);
                }
                else
                {
                    Amount.gameObject.SetActive(true);
                    Amount.text = string.Format("({0}{1}{2})", Singleton<StringManager>.me.GetById(StringIndex.Name44), amount, Singleton<StringManager>.me.GetById(StringIndex.Name43));
                }
                NeedLevel.text = string.Format("{0}{1}", Singleton<StringManager>.me.GetById(StringIndex.Name179), level);
                Price.text = price.ToString();
            }
            Icon.spriteName = iconStr;
            Kuang.spriteName = "itemquality/pinzhi_000" + quality;
            if (quality == 1)
            {
                Di.spriteName = "itemquality/pinzhi_bg";
            }
            else
            {
                Di.spriteName = "itemquality/pinzhi_bg0" + (quality - 1);
            }
            ItemType.text = Singleton<StringManager>.me.GetById(StringIndex.Name180) + GameData.Ins.GetDesc((ENUM_ITEMTYPE)itemtype);

            suiPian.SetActive(itemtype == 9 ? true : false);
            Desc.text = desc;
            Title.text = title;

            Vector3 temp = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
            temp.x += x;
            temp.y += y;
            Root.transform.position = UICamera.currentCamera.ScreenToWorldPoint(temp);
            SetVisible(true);
        }

        /// <summary>
        /// Adds 3 on each call, so repeated calls keep stacking. Nothing in this class lowers the
        /// depth again.
        /// </summary>
        public void UpPanelDepth()
        {
            Root.GetComponent<UIPanel>().depth += 3;
        }
    }
}
