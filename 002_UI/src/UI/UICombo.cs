/*
 * Panel that lists combo entries and shows the selected entry's three parts and its description.
 * onShow sets depths and hands the combo table to OptimizeScroll, which calls OnItemBack for each
 * item it lays out; the item at index 0 becomes the first selection. Each selection goes through
 * InitCtrl, which fills three CtrlItem slots whose clicks all return to onCtrlClick. mCurrentGo
 * tracks the selected list item so the previous one can be deselected.
 */
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using Net;
using UnityEngine;

namespace UI
{
    public class UICombo : PanelBase
    {
        private const PanelID id = PanelID.ComboPanel;

        private OptimizeScroll mOptimizeScroll;
       
        private GameObject  ItemPrefab;

        private UIScrollView ScrollView;
        private UIScrollView mTextScroll;


        /// <summary>
        /// Loaded in InitList; index 0 seeds the first selection.
        /// </summary>
        private List<ComboData> mTableCombo;

        private ComboItem mCbItem;

        private ComboItem mCurrentGo;

        private CtrlItem ACtrl;
        private CtrlItem BCtrl;
        private CtrlItem CCtrl;

        private UILabel mComboName;
        private UILabel mComboDesc;
        private string mDesc;

        public override string GetResPath()
        {
            return "UIBag.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ComboPanel;
        }



        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;

            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            // The list item template is the second prefab passed in.
            ItemPrefab = prefabs[1];
            ScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView").GetComponent<UIScrollView>();
            mTextScroll = PanelTools.Find(Root, "ScrollViewText/ScrollView").GetComponent<UIScrollView>();
            mOptimizeScroll = PanelTools.Find<OptimizeScroll>(Root, "ScrollViewBody/ScrollView/Grid");

            mComboDesc = PanelTools.Find<UILabel>(Root, "ScrollViewText/ScrollView/NeiRong");
            mComboName = PanelTools.Find<UILabel>(Root, "ZuHe/ZuHeMingZi");

            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(ScrollView.gameObject);
			mDepthCount++;
			Singleton<GameUIManager>.me.SetUIPanelDepth(mTextScroll.gameObject);
            InitList();
        }

        private void InitList()
        {
            mTableCombo = DataManager.getComboData().GetComboList();
            mOptimizeScroll.SetData(OnItemBack, mTableCombo,ItemPrefab);
        }

        private void InitCtrl(ComboData data,bool b)
        {
            mComboName.text = data.Name;
            // CtrlItem components are added once on first use and reused; later selections only
            // replace their data.
            if (ACtrl == null)
            {
                ACtrl = PanelTools.Find(Root, "ZuHe/Item1").AddComponent<CtrlItem>();
                ACtrl.id = 1;
            }
            ACtrl.mComboData = data;

            if (BCtrl == null)
            {
                BCtrl = PanelTools.Find(Root, "ZuHe/Item2").AddComponent<CtrlItem>();
                BCtrl.id = 2;
            }
            BCtrl.mComboData = data;

            if (CCtrl == null)
            {
                CCtrl = PanelTools.Find(Root, "ZuHe/Item3").AddComponent<CtrlItem>();
                CCtrl.id = 3;
            }
            CCtrl.mComboData = data;
            HideArrow();
            // Slots A and B show the text before the full-width colon in their descriptions.
            ACtrl.SetIcon(data.AIcon, comboName(data.ADesc));
            BCtrl.SetIcon(data.BIcon, comboName(data.BDesc));

            ACtrl.mClickEvent = onCtrlClick;
            BCtrl.mClickEvent = onCtrlClick;
            CCtrl.mClickEvent = onCtrlClick;

            // For an open combo, slot C gets its real icon and its description is shown at once by
            // calling the click handler directly. The arrow is set afterwards, because onCtrlClick
            // hides all arrows first.
            if (b)
            {
                CCtrl.SetIcon(data.CIcon, data.Name);
                mComboDesc.text = string.Empty;
                CCtrl.mClickEvent(3, data);
                CCtrl.SetArrowState(true);
            }
            else
            {
                // Closed combos get icon 0 and the locked text.
                CCtrl.SetIcon("0", data.Name);
                mComboDesc.text = Singleton<StringManager>.me.GetById(StringIndex.Name125);
            }
        }

        private string comboName(string des)
        {
            // The description must contain the full-width colon; otherwise IndexOf returns -1 and
            // Substring(0, -1) throws ArgumentOutOfRangeException.
            int index = des.IndexOf('：');
            return des.Substring(0, index);
        }

        private void onCtrlClick(int id,ComboData data)
        {
            // Arrows are cleared first, and CtrlItem shows the clicked slot's arrow after this
            // returns.
            HideArrow();
			mTextScroll.ResetPosition();

            if (id == 1)
            {
                // Literal backslash-n sequences from the data become line breaks; slots 1 and 2
                // add their card description on a new line.
                mDesc = data.ADesc.Replace("\\n", "\n");
                mDesc = mDesc + "\n" + data.ACardDesc.Replace("\\n", "\n");
                mComboDesc.text = mDesc;
            }
            else if(id == 2)
            {
                mDesc = data.BDesc.Replace("\\n", "\n");
                mDesc = mDesc + "\n" + data.BCardDesc.Replace("\\n", "\n");
                mComboDesc.text = mDesc;
            }
            else if(id == 3)
            {
                // Slot 3 shows the combo description only when data.IsOpen is true.
                if (data.IsOpen)
                {
                    mDesc = data.CDesc.Replace("\\n", "\n");
                    mComboDesc.text = mDesc;
                }
                else
                {
                    mComboDesc.text = Singleton<StringManager>.me.GetById(StringIndex.Name125);
                }
                
            }

            Debuger.Log(id);
        }

        private void HideArrow()
        {
            ACtrl.SetArrowState(false);
            BCtrl.SetArrowState(false);
            CCtrl.SetArrowState(false);
        }

        private void OnItemBack(GameObject go, int index, object obj)
        {
            // Items are reused by the scroll, so ComboItem and the drag component are added only
            // the first time.
            mCbItem = go.GetComponent<ComboItem>();
            if (mCbItem == null)
            {
                mCbItem = go.AddComponent<ComboItem>();
                go.AddComponent<UIDragScrollView>();
            }

            mCbItem.m_comboData = obj as ComboData;
            mCbItem.initView(mCbItem.m_comboData);
            UIEventListener.Get(go).onClick = onClickList;
            // Index 0 is selected and shown in the detail area each time it is laid out.
            if (index == 0)
            {
                mCurrentGo = mCbItem;
                mCbItem.SetState(true);
                InitCtrl(mTableCombo[0],mCbItem.m_IsOpen);
            }
            Debuger.Log(index);
        }

        private void onClickList(GameObject go)
        {
            mCbItem = go.GetComponent<ComboItem>();
            // Deselects the previous item before marking the clicked one.
            if (mCurrentGo != null)
            {
                mCurrentGo.SetState(false);
            }

            mCurrentGo = mCbItem;
            mCbItem.SetState(true);
            InitCtrl(mCbItem.m_comboData,mCbItem.m_IsOpen);
            Debuger.Log(go);
        }

        protected override void onHide()
        {
            base.onHide();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
