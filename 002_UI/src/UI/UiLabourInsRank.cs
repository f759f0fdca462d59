/*
 * Shows the labour chapter damage ranking under two tabs; the DanCiRank tab reads
 * OnceDamageTopData and the LeiJiRank tab reads DamageTopData. Either way the pid and damage pairs
 * are copied into the shared mDamageData list on the labour data and sorted with
 * CompareByLabourInsDamage. The list then goes to OptimizeScroll, whose Init callback fills each
 * row from the same list by index. Showing the panel always starts on the DanCiRank data, and tab
 * clicks pick the data by object name.
 */
using DataMgr;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UiLabourInsRank : PanelBase
    {
        const PanelID id = PanelID.LabourInsRank;

        private GameObject mRankItem;

        LabourRankTabItem danCI;
        LabourRankTabItem leiJi;
        private UIScrollView _view;
        GameObject grid;
        OptimizeScroll mScroll;

        public override string GetResPath()
        {
            return "UiLabourInstanceRank.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsRank;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            _view = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            grid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            mScroll = grid.GetComponent<OptimizeScroll>();
            mRankItem = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");

            danCI = new LabourRankTabItem();
            danCI.Init(PanelTools.Find(Root, "DanCiRank"),OnTabClick);
            leiJi = new LabourRankTabItem();
            leiJi.Init(PanelTools.Find(Root, "LeiJiRank"), OnTabClick);

            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Common.GameUIManager.me.SetUIPanelDepth(_view.gameObject);
            UpdateScroll(true);
        }

        void UpdateScroll(bool b)
        {
            if (b)
            {
                UpdateOneShangHai();
            }
            else
            {
                UpdateAddShangHai();
            }

            UpdateTab(b);
        }

        void UpdateOneShangHai()
        {
            // mDamageData and maxDamage live on the shared labour data, so both are reset before
            // refilling. With no entries, maxDamage stays 0.
            DataManager.getLabourData().mDamageData.Clear(); 
            DataManager.getLabourData().maxDamage = 0;
            foreach (KeyValuePair<long, long> kv in (DataManager.getLabourData().mInsChapterData.InstanceData).OnceDamageTopData)
            {
                KeyValuePair<long, long> item = kv;
                Debuger.Log(item.Key);
                DamageData data = new DamageData();
                data.damage = item.Value;
                data.Pid = item.Key;
                DataManager.getLabourData().mDamageData.Add(data);
            }

            DataManager.getLabourData().mDamageData.Sort(Utils.CompareByLabourInsDamage);
            if (DataManager.getLabourData().mDamageData.Count>0)
            {
                // maxDamage takes the damage of the first entry after sorting.
                DataManager.getLabourData().maxDamage = DataManager.getLabourData().mDamageData[0].damage;
            }
            mScroll.SetData(Init,DataManager.getLabourData().mDamageData,mRankItem);
            // repositionNow and ResetPosition come after SetData so that the grid lays out the new
            // rows and the view goes back to its start.
            grid.GetComponent<UIGrid>().repositionNow = true;
            _view.ResetPosition();
        }

        private void Init(GameObject go,int index,object obj)
        {
            var item = go.GetComponent<UiLabourInsRankItem>();
            // The rank shown is index + 1, so the first sorted entry is rank 1. Rows read
            // mDamageData directly, so the list must not change while rows are being filled.
            item.UpdateUi(DataManager.getLabourData().mDamageData[index], index+1);
        }


        void UpdateAddShangHai()
        {
            DataManager.getLabourData().maxDamage = 0;
            DataManager.getLabourData().mDamageData.Clear();
            foreach (KeyValuePair<long, long> kv in (DataManager.getLabourData().mInsChapterData.InstanceData).DamageTopData)
            {
                KeyValuePair<long, long> item = kv;
                DamageData data = new DamageData();
                data.damage = item.Value;
                data.Pid = item.Key;
                DataManager.getLabourData().mDamageData.Add(data);
            }

            DataManager.getLabourData().mDamageData.Sort(Utils.CompareByLabourInsDamage);
            if (DataManager.getLabourData().mDamageData.Count > 0)
            {
                DataManager.getLabourData().maxDamage = DataManager.getLabourData().mDamageData[0].damage;
            }
            mScroll.SetData(Init, DataManager.getLabourData().mDamageData, mRankItem);
            grid.GetComponent<UIGrid>().repositionNow = true;
            _view.ResetPosition();
        }

        void UpdateTab(bool b)
        {
            // The two tabs get opposite flags, so exactly one receives true.
            danCI.UpdateTab(b);
            leiJi.UpdateTab(!b);
        }

        private void OnTabClick(GameObject go)
        {
            // Tabs are told apart by a substring of the clicked object's name; a name containing
            // neither substring does nothing.
            if (go.name.Contains("DanCiRank"))
            {
                UpdateScroll(true);
            }

            if (go.name.Contains("LeiJiRank"))
            {
                UpdateScroll(false);
            }
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            // Closing only hides the panel instead of running the base close handling.
            SetVisible(false);
        }
    }
}
