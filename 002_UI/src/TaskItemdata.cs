/*
 * A task list row. init fills the name, icon, description and progress text, shows either the
 * finished mark or a go-to button, and lays the task's rewards out left to right under RewardGrid.
 * Clicking the row submits the quest through QuestData when IsFinished is 1 and shows a tip
 * otherwise. The go-to button forwards the task's GoId and GoArgs.
 */
using UnityEngine;
using Client.Data;
using UI;
using Net.Data;
using DataMgr;

public class TaskItemdata : UiCommon
{
    //---任务显示---------
    public UILabel TaskName;
    public UISprite TaskIcon;
    public GameObject TaskGet;
    public GameObject TaskFinish;
    public UILabel Taskprogress;
    public UILabel TaskDes;
    //---任务奖励---------
    public GameObject RewardItem;
    public GameObject RewardItem1;
    public GameObject RewardItem2;


    /// <summary>
    /// Not set by init; the caller must assign it, because onToFiniSh sends it when the quest is
    /// submitted.
    /// </summary>
    public int TaskId;
    [HideInInspector]
    public int IsFinished;  //0 未完成 1完成

    [HideInInspector]
    public TaskData mTaskData;

    GameObject m_highBg;
    /// <summary>
    /// X offset where SetReward places the next reward; init resets it to 10.
    /// </summary>
    int nWide;

    /// <summary>
    /// Besides itemData, this method reads mTaskData.QuestType, so mTaskData must be assigned
    /// before init is called.
    /// </summary>
    public void init(Client.Data.Quest itemData)
    {
        nWide = 10;
        TaskName.text = itemData.data.Name;
        TaskIcon.spriteName = "Icon/TaskIcon/" + itemData.data.Icon;
        TaskDes.text = itemData.data.Desc;
        Taskprogress.text = itemData.FinishProgress;

        TaskGet.SetActive(false);
        TaskFinish.SetActive(false);
        IsFinished = itemData.state;

        m_highBg = PanelTools.FindChild(this.gameObject, "HighBg");
        m_highBg.SetActive(false);

        UIEventListener.Get(this.gameObject).onClick = onToFiniSh;
        // A finished task clears the progress text and shows the finish mark and highlight. An
        // unfinished one shows the go-to button, which is wired to OnGetTaskHandle.
        if (IsFinished == 1)
        {
            Taskprogress.text = string.Empty;
            TaskFinish.SetActive(true);
            m_highBg.SetActive(true);
        }
        else
        {
            TaskGet.SetActive(true);
            UIEventListener.Get(TaskGet).onClick = OnGetTaskHandle;
        }

        // For these quest types the go-to button stays hidden even when the task is unfinished.
        if (mTaskData.QuestType == 1 || mTaskData.QuestType == 2 || mTaskData.QuestType == 15 || mTaskData.QuestType == 16 || mTaskData.QuestType == 21)
        {
            TaskGet.SetActive(false);
        }

        #region 奖励显示

        // Exp passes rewardType.diamond, which is 2, so it uses the RewardItem2 prefab and the
        // wider 80-unit spacing.
        if (itemData.data.Exp > 0)
            SetReward("100001", itemData.data.Exp, (int)rewardType.diamond);
        if (itemData.data.Coin > 0)
            SetReward("common22", itemData.data.Coin, 0, -1, Utils.UpdateCoinOrDiamondQuality(10000, itemData.data.Coin, 100002));
        if (itemData.data.Diamond > 0)
            SetReward("common20", itemData.data.Diamond, 0, -1, Utils.UpdateCoinOrDiamondQuality(10001, itemData.data.Diamond, 100001));
        if (itemData.data.ItemId1 > 0 )
        {
            var itemData1 = Singleton<Table<ItemData>>.me.GetById(itemData.data.ItemId1);
            SetReward(itemData1.Icon, itemData.data.ItemCount1, 1, itemData1.ItemType, itemData1.Quality);
        }
        if (itemData.data.ItemId2 > 0)
        {
            var itemData2 = Singleton<Table<ItemData>>.me.GetById(itemData.data.ItemId2);
            SetReward(itemData2.Icon, itemData.data.ItemCount2, 1, itemData2.ItemType, itemData2.Quality);
        }
        // Vigour passes rewardType.gold, which is 0, so it uses RewardItem with the default
        // quality of 1.
        if (itemData.data.Vigour > 0)
            SetReward("common3", itemData.data.Vigour, (int)rewardType.gold);
        #endregion
    }

    /// <summary>
    /// Only IsFinished == 1 submits TaskId; any other value shows the Name355 tip for 2.
    /// </summary>
    public void onToFiniSh(GameObject go)
    {
        if (IsFinished == 1)
        {
            DataManager.getQuestData().QuestFinish(TaskId);
        }
        else
        {
            GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name355),2);
        }
    }

    private void OnGetTaskHandle(GameObject go)
    {
        DataManager.getQuestData().GoTaskTarget(mTaskData.GoId, mTaskData.GoArgs);
    }

    /// <summary>
    /// Type 0 clones RewardItem, type 1 clones RewardItem1 and shows SuiPian when itemType is 9,
    /// and any other type clones RewardItem2. Types 0 and 1 also set the Kuang frame from quality.
    /// </summary>
    void SetReward(string icon, int num, int type = 0, int itemType = -1 , int quality=1)
    {
        GameObject reward;
        if(type==0)
        {
            reward = Instantiate(RewardItem) as GameObject;
            PanelTools.Find<UISprite>(reward, "Kuang").spriteName = "itemquality/pinzhi_000"+quality;
        }
        else if(type==1)
        {
            reward = Instantiate(RewardItem1) as GameObject;
            PanelTools.Find(reward, "SuiPian").SetActive((itemType == 9) ? true : false);
            PanelTools.Find<UISprite>(reward, "Kuang").spriteName = "itemquality/pinzhi_000" + quality;
        }
        else
            reward = Instantiate(RewardItem2) as GameObject;

        UISprite ulevel =  PanelTools.FindChild<UISprite>(reward, "Di");
        if (ulevel != null)
        {
           
            // Indexed by quality - 1, so quality must be at least 1 and within m_BgQuality's
            // length.
            ulevel.spriteName = GameData.m_BgQuality[quality-1];

        }
        reward.SetActive(true);
        GameObject rewardgrid = PanelTools.FindChild(this.gameObject, "RewardGrid");
        reward.transform.parent = rewardgrid.transform;
        reward.transform.localPosition = new Vector3(nWide, 0, 0);
        reward.transform.rotation = Quaternion.identity;
        reward.transform.localScale = Vector3.one;

       UISprite Icon = reward.GetComponent<UISprite>();
       UILabel Num = reward.GetComponentInChildren<UILabel>();
       Num.text = "X " + num;
       Icon.spriteName = icon;
        // Advances the offset by 62 plus the label width, or by 80 plus it for type 2. For
        // example, starting at 10, a type-0 reward with a 30-wide label puts the next reward at
        // 102.
        nWide += type==2?80+ Num.width : 62 + Num.width;
    }
    void OnDestroy()
    {
        Destroy(this);
    }

    /// <summary>
    /// The underlying values run from gold = 0 to tili = 4, and init passes them as SetReward's
    /// type argument.
    /// </summary>
    private enum rewardType
    {
        gold,
        exp,
        diamond,
        wupin,
        tili
    }
}
