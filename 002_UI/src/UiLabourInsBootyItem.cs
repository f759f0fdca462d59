/*
 * Draws one booty row. UpdateUI reads item id from the item table and shows how many of that item
 * the chapter's LootsTable holds and how many applicants wait at this row's index. It marks the
 * apply button when the player's own LootsOrder already points at this chapter and index. Pressing
 * the row shows the item tip. The apply button raises SendMsg with index unless the player has
 * already applied, and the detail button raises ShowXiangQing. The owner sets id and index and
 * subscribes to the events before calling UpdateUI.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using UI;

public delegate void ClickSendMsg(int index);
/// <summary>
/// 我要申请按钮
/// </summary>
public class UiLabourInsBootyItem : MonoBehaviour
{
    public UISprite mkuang;
    public UISprite mIcon;
    public UISprite mDi;
    public UILabel mName;
    public UILabel Des;
    public GameObject xiangXi;
    public GameObject shenqing;

    public UILabel btnShow;
	public UILabel btnShow1;

	public UIButton btn;
	public GameObject suiPian;
    /// <summary>
    /// Not serialized, so it is always set from code by the owner.
    /// </summary>
    [System.NonSerialized]
    public int id;

    public event ClickSendMsg SendMsg;
    public event ClickXiangQing ShowXiangQing;
    public int index;
    bool isShenQing;

    Item mItemData = new Item();
    void Start()
    {
        UIEventListener.Get(shenqing).onClick = OnShenQingClick;
        UIEventListener.Get(xiangXi).onClick = OnXiangQingClick;
        UIEventListener.Get(gameObject).onPress = OnPressHander;
    }

    public void UpdateUI()
    {
        // The default button state is restored on every call, so a reused row drops its earlier
        // applied mark.
        isShenQing = false;
        ItemData item = Table<ItemData>.me.GetById(id);
        // suiPian is shown only for Fragment items.
        suiPian.SetActive(item.ItemType == (int)Net.Data.ItemType.Fragment ? true : false);
        mIcon.spriteName = item.Icon;
        mkuang.spriteName = "itemquality/pinzhi_000" + (int)item.Quality;
        mDi.spriteName = GameData.m_BgQuality[item.Quality-1];
        mName.text = item.Name;
        int number = 0;
        int number2 = 0;
		if (DataManager.getLabourData().mInsChapterData.LootsTable.ContainsKey(id)) {
			number = DataManager.getLabourData().mInsChapterData.LootsTable[id];
		}
		if (DataManager.getLabourData().mInsChapterData.LootsOrderList.ContainsKey (index) && DataManager.getLabourData().mInsChapterData.LootsOrderList [index]!=null) {
			number2 = DataManager.getLabourData().mInsChapterData.LootsOrderList [index].Length;
		}

        mItemData.item = item;
        // The press tip receives a count of -1.
        mItemData.count = -1;

        btnShow.text = Singleton<StringManager>.me.GetById(StringIndex.Name834);
        btn.normalSprite = "Button13";
        // Joins the table count and the applicant count between table strings.
        Des.text = Singleton<StringManager>.me.GetById(StringIndex.Name835) + number + Singleton<StringManager>.me.GetById(StringIndex.Name836) + number2 + Singleton<StringManager>.me.GetById(StringIndex.Name837);
        btnShow1.text = DataManager.getLabourData().isHuiZhang ? Singleton<StringManager>.me.GetById(StringIndex.Name842) : Singleton<StringManager>.me.GetById(StringIndex.Name841);


        // With no LootsOrder, the button keeps the default text and sprite set above.
        if (UserData.me.player.Labour.InstanceData.LootsOrder==null)
        {
            return;
        }

		// The chapter is compared as mOpenId - 300, the same number the other panels send.
		if (UserData.me.player.Labour.InstanceData.LootsOrder.Chapter == DataManager.getLabourData().mOpenId - 300 && UserData.me.player.Labour.InstanceData.LootsOrder.Index == index)
        {
            btnShow.text = Singleton<StringManager>.me.GetById(StringIndex.Name838);
            btn.normalSprite = "Button12";

            isShenQing = true;
        }
    }

    void OnPressHander(GameObject go, bool b)
    {
        UI.UiItemTips mItemTips = UI.PanelManage.me.GetPanel<UI.UiItemTips>(UI.PanelID.ItemTips);
        if (b)
        {
            mItemTips.Display(mItemData.count, mItemData.item, go, 0, 40);
        }
        else
        {
            mItemTips.Hide();
        }

    }

    void OnShenQingClick(GameObject go)
    {
        // An existing application shows a tip and raises no event.
        if (isShenQing)
        {
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name855), ErrorID.Def);
            return;
        }

        if (SendMsg!=null)
        {
            SendMsg(index);
        }

    }

    void OnXiangQingClick(GameObject go)
    {
        if (ShowXiangQing!=null)
        {
            // Passes id first and index second.
            ShowXiangQing(id,index);
        }

    }
}
