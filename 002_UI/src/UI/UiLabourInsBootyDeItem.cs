/*
 * Shows the members who applied for one booty item and, when the labour data has isHuiZhang set,
 * lets the user pick one of them. UiLabourInsBootyDetail reads the item id and index from
 * DataManager.getLabourData().bootyData, draws the item, and builds one UiLabourInsBootyDeItem row
 * for each pid in LootsOrderList at that index. A row click raises FenPeiMsg, which the panel
 * turns into a SendLabourLootsDist request. Its reply callback redraws this panel and calls
 * UpdateItem on the UiLabourInsBooty panel. UpdateUI relies on bootyData being set before the
 * panel is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using Net.Data;
using Net;
using DataMgr;
using Common;


public delegate void ClickXiangQing(int index, int pid);
/// <summary>
/// 第二个界面，分配物品界面列表
/// </summary>
public class UiLabourInsBootyDeItem : MonoBehaviour
{
  
    public UISprite mKuang;
    public UISprite mIcon;
    public UILabel mName;
    public UILabel mLevel;
    public GameObject fenpei;

    /// <summary>
    /// Set by UpdateUI and sent unchanged when the fenpei button is clicked.
    /// </summary>
    public int pid;
    public bool isCanFenPei;
    public event ClickXiangQing FenPeiMsg;

    void Start()
    {
        UIEventListener.Get(fenpei).onClick = OnFenpeiClick;
    }

    /// <summary>
    /// When pid is not in Labour.Members, the sprites and labels keep whatever they showed before,
    /// and only pid and the fenpei button state change.
    /// </summary>
    public void UpdateUI(int pid)
    {
        this.pid = pid;
        if (UserData.me.player.Labour.Members.ContainsKey(pid))
        {
            LabourMember mem = UserData.me.player.Labour.Members[pid];

            mKuang.spriteName = UserData.me.GetFrameHead(mem.Frame);
            // HeadPort 1000 combined with Sex 0 uses a fixed sprite instead of the GetHeadPort
            // lookup.
            if (mem.HeadPort == 1000 && mem.Sex == 0)
            {
                mIcon.spriteName = "C0000_nv";
            }
            else
            {
                mIcon.spriteName = UserData.me.GetHeadPort(mem.HeadPort);
            }

            mName.text = mem.Nick;
            mLevel.text = "Lv." + mem.TeamLevel;        

        }

        // Visibility follows isHuiZhang, the same condition under which AddItem subscribes
        // SendFenpeiMsg to this row.
        if (DataManager.getLabourData().isHuiZhang)
        {
            fenpei.SetActive(true);
        }
        else
        {
            fenpei.SetActive(false);
        }
    }

    void OnFenpeiClick(GameObject go)
    {
        if (FenPeiMsg!=null)
        {
            // The first argument is always 0, and SendFenpeiMsg ignores it because it takes the
            // index from bootyData.
            FenPeiMsg(0, pid);
        }
    }
}

/// <summary>
/// 关于分配物品的界面
/// </summary>
namespace UI
{
    public class UiLabourInsBootyDetail : PanelBase
    {
        const PanelID id = PanelID.LabourInsBootyDetail;
       
        public override string GetResPath()
        {
            return "UiLabourInstanceBootyDetails.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsBootyDetail;
        }
        
        UILabel sqNum;
        UILabel itemName;
        UISprite mIcon;
        UISprite mKuang;
        UISprite mDi;

        GameObject mGrid;
        GameObject itemPre;

        protected override void Initimp(List<GameObject> prefabs)
        {
            // Rows are cloned from the second prefab, so the list must hold at least two entries.
            itemPre = prefabs[1];

            mGrid = PanelTools.Find(this.Root, "ScrollViewBody/ScrollView/Grid");
            sqNum = PanelTools.Find<UILabel>(this.Root, "ShenQingRenShu");

            itemName = PanelTools.Find<UILabel>(this.Root, "Name");
            mDi = PanelTools.Find<UISprite>(this.Root, "TuBiao/Di");
            mIcon = PanelTools.Find<UISprite>(this.Root, "TuBiao/Icon");
            mKuang = PanelTools.Find<UISprite>(this.Root, "TuBiao/Kuang");

            m_clostBtn = PanelTools.Find(Root, "ButtonClose");

            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // The grid's parent gets its depth before the rows are rebuilt in UpdateUI.
            GameUIManager.me.SetUIPanelDepth(mGrid.transform.parent.gameObject);
            UpdateUI();
        }

        public void UpdateUI()
        {
            LabourData.BootyDetailData mData = DataManager.getLabourData().bootyData;

            ItemData item = Table<ItemData>.me.GetById(mData.id);
            mIcon.spriteName = item.Icon;
            // Quality 3 gives "itemquality/pinzhi_0003". m_BgQuality is indexed by Quality - 1, so
            // Quality must be at least 1.
            mKuang.spriteName = "itemquality/pinzhi_000" + (int)item.Quality;
            mDi.spriteName = GameData.m_BgQuality[item.Quality - 1];
            itemName.text = item.Name;

            int ShenQingNumber = 0;


			// A missing key and a null entry both produce no rows and a count of 0.
			if (DataManager.getLabourData().mInsChapterData.LootsOrderList.ContainsKey(mData.index))
			{	
				if(DataManager.getLabourData().mInsChapterData.LootsOrderList[mData.index] != null) {
	                ShenQingNumber = DataManager.getLabourData().mInsChapterData.LootsOrderList[mData.index].Length;
	                AddItem(DataManager.getLabourData().mInsChapterData.LootsOrderList[mData.index]);
				}
				else {
					AddItem(null);
				}
			}
			else
			{
				AddItem(null);
			}
			 
            // The applicant count is placed between two table strings.
            sqNum.text = Singleton<StringManager>.me.GetById(StringIndex.Name839) + ShenQingNumber + Singleton<StringManager>.me.GetById(StringIndex.Name840);

        }

        private void AddItem(int[] pids)
        {
            // This runs before the null check, so it happens on every refresh, even when pids is
            // null.
            PanelTools.DestroyGameObject(mGrid);
            if (pids==null)
            {
                return;
            }
            for (int i = 0; i < pids.Length; i++)
            {
                GameObject go = PanelTools.AddChild(mGrid, itemPre);
                // Rows are placed by hand, 88 units apart: i = 0, 1, 2 gives y = -40, -128, -216.
                go.transform.localPosition = new Vector3(-1.8f, -40 - i * 88, 0);

                UiLabourInsBootyDeItem itemScript = go.GetComponent<UiLabourInsBootyDeItem>();
                itemScript.UpdateUI(pids[i]);
                if (DataManager.getLabourData().isHuiZhang)
                {
                    // Only this case wires a row click to a request, so for other users a row
                    // click does nothing.
                    itemScript.FenPeiMsg += SendFenpeiMsg;
                }
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        void SendFenpeiMsg(int index,int pid)
        {
            LabourData.BootyDetailData mData = DataManager.getLabourData().bootyData;
            // The chapter sent is mOpenId - 300 (mOpenId 305 sends 5). The row's index argument is
            // unused, and the booty index comes from bootyData.
            DataManager.getLabourData().SendLabourLootsDist(CallBack, DataManager.getLabourData().mOpenId - 300, mData.index, pid);
        }

        void CallBack(List<Net.MsgData> data)
        {
            // Redraws from the updated data first, then refreshes the booty list panel, which must
            // already exist in PanelManage.
            UpdateUI();
            UiLabourInsBooty UiBooty = PanelManage.me.GetPanel<UiLabourInsBooty>(PanelID.LabourInsBooty);
            UiBooty.UpdateItem();
        }
    }

}
