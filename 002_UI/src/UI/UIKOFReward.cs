/*
 * Shows the KOF reward panel. Each time it opens, it lists today's and this week's reward items as
 * bag item icons under two containers. It sets both headings to a name from the KOF data plus a
 * fixed string, and shows an item tooltip while an icon is held down. Both lists share
 * m_Rearditems, which ShowTodayReward clears, so it must run before ShowWeekReward.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client;
using Client.Data;
using DataMgr;
using EnumType;

namespace UI
{
    /// <summary>
    /// 奖励类
    /// </summary>
    public class UIKOFReward : PanelBase
    {
        const PanelID id = PanelID.KOFRewardPanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFReward.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFRewardPanel;
        }


        UILabel m_todayName;
        UILabel m_weekName;


        GameObject m_todayReward;
        GameObject m_weekReward;

        /// <summary>
        /// Icons of both reward lists; destroyed and cleared at the start of each ShowTodayReward.
        /// </summary>
        List<GameObject> m_Rearditems;

        UiItemTips tips;
        
        protected override void Initimp(List<GameObject> prefabs)
        {
            // The dark background node is stored as the panel's close button; OnCloseBtnClick here
            // only hides the panel.
            m_clostBtn = PanelTools.FindChild(Root,"HeiDi") as GameObject;
            m_todayReward = PanelTools.FindChild(Root, "JinRiReward") as GameObject;
            m_weekReward = PanelTools.FindChild(Root, "BenZhouReward") as GameObject;
            m_todayName = PanelTools.FindChild<UILabel>(Root,"JinRiJiangLi");
            m_weekName = PanelTools.FindChild<UILabel>(Root, "BenZhouJiangLi");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            ShowTodayReward();
            ShowWeekReward();

            m_todayName.text = DataManager.getKofData().mDposName + Singleton<StringManager>.me.GetById(StringIndex.Name789);
            m_weekName.text = DataManager.getKofData().mDposName + Singleton<StringManager>.me.GetById(StringIndex.Name790);
        }
        /// <summary>
        /// On the first show the list is created; later shows destroy the old icons first so they
        /// don't pile up.
        /// </summary>
        void ShowTodayReward()
        {
            if (m_Rearditems == null)
            {
                m_Rearditems = new List<GameObject>();
            }
            else
            {
                PanelTools.DestroyGameObject(m_Rearditems);
                m_Rearditems.Clear();
            }

            List<Item> itemList = DataManager.getKofData().GetTodayRewardData();
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject item = PanelTools.AddChild(m_todayReward, Game.Ins.mBagItemPrefab);
                m_Rearditems.Add(item);
                UIEventListener.Get(item).onPress = onPressTips;
                item.GetComponent<BagItem>().InitShow(itemList[i], true);
                // Lays the icons out 90 apart: i = 0, 1, 2 give x = -120, -30, 60, and i = 3 gives
                // -120 again, because x repeats every three items and y stays 0.
                item.transform.localPosition = new Vector3(-120 + (i % 3) * 90, 0, 0);
            }
        }

        /// <summary>
        /// Adds to the list that ShowTodayReward has just prepared, so it must be called after it.
        /// </summary>
        void ShowWeekReward()
        {
            List<Item> itemList = DataManager.getKofData().GetWeekRewardData();
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject item = PanelTools.AddChild(m_weekReward, Game.Ins.mBagItemPrefab);
                m_Rearditems.Add(item);
                UIEventListener.Get(item).onPress = onPressTips;
                item.GetComponent<BagItem>().InitShow(itemList[i], true);
                item.transform.localPosition = new Vector3(-120 + (i % 3) * 90, 0, 0);
            }
        }

        /// <summary>
        /// On press, shows the tooltip at the icon with offsets 0 and 40, along with the count the
        /// player owns (0 if the bag lacks the id). On release, hides it.
        /// </summary>
        void onPressTips(GameObject go, bool b)
        {
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                Item item = go.GetComponent<BagItem>().ItemData;
                int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.item.Id) ? Singleton<UserData>.me.player.Bag.Item[item.item.Id] : 0;
                string name = item.item.Name;
                if (item.item.Id == 100002)
                {
                    name = Singleton<StringManager>.me.GetById(StringIndex.Name577);
                }
                else if (item.item.Id == 100003)
                {
                    name = Singleton<StringManager>.me.GetById(StringIndex.Name579);
                }


                tips.Display(num, item.item, (GameObject)go, 0, 40);
            }
            else
            {
                tips.Hide();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="go"></param>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
