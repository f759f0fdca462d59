/*
 * Small popup showing one sign-in reward, whose sprite, name, count and id are read from the main
 * activity data each time it is shown. Quality is looked up in the item table by that id and falls
 * back to 1 when there is no row, so currency-style rewards get the lowest frame. Closing only
 * hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using DataMgr;


namespace UI
{
    /// <summary>
    /// 签到奖励
    /// </summary>
    public class UISignReward : PanelBase
    {
        const PanelID id = PanelID.SignReward;

        //检验奖励
        UISprite pIcon;
        UILabel pNameLabel;
        UILabel pNumLabel;
        UISprite Di;
        UISprite kuang;
        public UISignReward()
            : base()
        {

        }

        public override string GetResPath() { return "UiSignReward.prefab"; }
        /// <summary>
        /// 获取id
        /// </summary>
        /// <returns></returns>
        public override PanelID GetPanelID() { return PanelID.SignReward; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="prefabs">对应GetResPath 要加载的资源数组。</param>
        protected override void Initimp(List<GameObject> prefabs)
        {

            m_clostBtn = PanelTools.FindChild(Root, "Button");//按钮

            pIcon = PanelTools.Find<UISprite>(Root, "Icon/ItemIcon");
            pNameLabel = PanelTools.Find<UILabel>(Root, "Icon/NameLabel");
            pNumLabel = PanelTools.Find<UILabel>(Root, "Icon/Label");
            Di = PanelTools.Find<UISprite>(Root, "Icon/Di");
            kuang = PanelTools.Find<UISprite>(Root, "Icon/bg");
            SetVisible(false);

        }

        protected override void onShow()
        {
            base.onShow();
            //检验奖励类型
            pIcon.spriteName = DataMgr.DataManager.getMainActivityData().rewardspriteName;
            pNameLabel.text = DataMgr.DataManager.getMainActivityData().rewardname;
            pNumLabel.text = DataMgr.DataManager.getMainActivityData().rewardcount.ToString();
            int quality = 1;
            ItemData item = Table<ItemData>.me.GetById(DataMgr.DataManager.getMainActivityData().id);
            if (item != null)
            {
                quality = item.Quality;
            }
            // Quality starts at 1, so the background index is quality - 1; the fallback of 1
            // selects index 0.
            Di.spriteName = GameData.m_BgQuality[quality - 1];
            kuang.spriteName = "itemquality/pinzhi_000" + quality;
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            // Only hides the popup, without calling the base close handling.
            SetVisible(false);
        }
    }
}
