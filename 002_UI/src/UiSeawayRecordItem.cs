/*
 * Fills one row of a seaway battle log. UpdateUI stores the log and click callback and decides
 * whether any reward in Content is positive. It picks the text and win/lose mark through one of
 * three methods for BattlePlace 1, 2 and 3, shows elapsed time in the largest fitting unit, and
 * rebuilds reward icons when there are rewards. The replay button passes the log's PvpCache to the
 * callback. It is hidden for place 1 and for attacker wins with an empty target nick.
 */
using UnityEngine;
using Client.Data;
using SLG;
using UI;

public class UiSeawayRecordItem : MonoBehaviour
{
    /// <summary>
    /// Receives the replay data of the row's log when the replay button is clicked.
    /// </summary>
    public delegate void OnClickDelegate(BattleClient.PVPServerBattleData pvpData);

    public GameObject HuiFangBtn;
    public GameObject[] WinOrLose = new GameObject[2];
    public UILabel xinxi;
    public GameObject ShouYi;
    public GameObject wupin;
    public UILabel time;
    public GameObject Item;
    public UILabel shouyiLab;
    /// <summary>
    /// This is the spacing between reward icons: each icon sits at (index - 1) * 50 along x.
    /// </summary>
    private Vector3 pos = new Vector3(50, 0, 0);
    private bool isShowContent;
    public OnClickDelegate OnClick = null;
    /// <summary>
    /// Replaced on every UpdateUI call and read by OnClickHandle.
    /// </summary>
    private Net.Data.SeawayLog currentLog = null;

    public void UpdateUI(Net.Data.SeawayLog log, OnClickDelegate clickhandle)
    {
        currentLog = log;
        OnClick = clickhandle;
        // Assigning onClick replaces the handler from an earlier call, so a reused row keeps a
        // single callback.
        UIEventListener.Get(HuiFangBtn).onClick = OnClickHandle;
        HuiFangBtn.SetActive(true);
        // The flag is reset first, then set if any Content entry is above zero. Zeros or negatives
        // alone keep the reward area hidden.
        isShowContent = false;
        if (log.Content != null)
        {
            for (int i = 0; i < log.Content.Length; i++)
            {
                if (log.Content[i] > 0)
                {
                    isShowContent = true;
                }
            }
        }
        // Any other BattlePlace leaves xinxi, shouyiLab and the win/lose marks unchanged.
        switch (log.BattlePlace)
        {
            case 1:
                HuiFangBtn.SetActive(false);
                IslandRobBoat(log);
                break;
            case 2:
                IslandDefeng(log);
                break;
            case 3:
                WarRecord(log);
                break;
            default:
                break;
        }
        //时间显示处理
        var cha = Singleton<ServerTime>.me.serverTime - log.Time;
        if (cha < 60)
        {
            time.text = cha + Singleton<StringManager>.me.GetById(StringIndex.Name548);
        }
        else if (cha < 60 * 60) //一小时内
        {
            int i = (int)(cha / 60);
            time.text = i + Singleton<StringManager>.me.GetById(StringIndex.Name549);
        }
        else if (cha < 60 * 60 * 24) //一天内
        {
            int i = (int)(cha / 3600);
            time.text = i + Singleton<StringManager>.me.GetById(StringIndex.Name550);
        }
        else if (cha < 60 * 60 * 24 * 30) //30内
        {
            int i = (int)(cha / (3600 * 24));
            time.text = i + Singleton<StringManager>.me.GetById(StringIndex.Name551);
        }
        else
        {
            time.text = Singleton<StringManager>.me.GetById(StringIndex.Name552);
        }

        //设置战斗收益，物品
        ShouYi.SetActive(false);
        // The reward area stays hidden for a null Content or when no entry is positive.
        if (log.Content == null)
            return;
        if (isShowContent)
        {
            AddItem(log.Content);
            ShouYi.SetActive(true);
        }
    }

    void OnClickHandle(GameObject go)
    {
        // Passes the replay data of the log from the latest UpdateUI call.
        OnClick(currentLog.PvpCache);
    }

    /// <summary>
    /// 海岛抢船
    /// </summary>
    /// <param name="log"></param>
    void IslandRobBoat(Net.Data.SeawayLog log)
    {
        // Only the attacker win and defender loss cases set shouyiLab here.
        if (log.IsWin)
        {
            setWin(0);
            if (log.IsAttacker)
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name553) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name775);
                shouyiLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name554);
            }
            else
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name509) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name776);
            }

        }
        else
        {
            setWin(1);
            if (log.IsAttacker)
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name553) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name777);
            }
            else
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name509) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name778);
                shouyiLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name556);
            }

        }
    }
    /// <summary>
    /// 战争记录
    /// </summary>
    /// <param name="log"></param>
    void WarRecord(Net.Data.SeawayLog log)
    {
        if (log.IsWin)
        {
            setWin(0);
            if (log.IsAttacker)
            {

                // An attacker win with an empty TargetNick hides the replay button and uses fixed
                // text with no level or nick.
                if (log.TargetNick == string.Empty)
                {
                    HuiFangBtn.SetActive(false);
                    xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name560);
                }
                else
                {
                    xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name559) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name561);
                }


            }
            else
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name557) + log.TargetLevel + log.TargetNick
                   + Singleton<StringManager>.me.GetById(StringIndex.Name562);
            }

        }
        else
        {
            setWin(1);
            if (log.IsAttacker)
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name558) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name563);
            }
            else
            {
                // A defender loss reads isShowContent, so UpdateUI must compute it before calling
                // this method, as it does.
                if (isShowContent)
                {
                    xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name557) + log.TargetLevel + log.TargetNick
                   + Singleton<StringManager>.me.GetById(StringIndex.Name779);
                    shouyiLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name554);
                }
                else
                {
                    xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name557) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name565);
                }

            }

        }
    }
    /// <summary>
    /// 海岛防守
    /// </summary>
    /// <param name="log"></param>
    void IslandDefeng(Net.Data.SeawayLog log)
    {
        if (log.IsWin)
        {
            setWin(0);
            if (log.IsAttacker)
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name558) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name566);
                shouyiLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name555);
            }
            else
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name557) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name567);
            }

        }
        else
        {
            setWin(1);
            if (log.IsAttacker)
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name558) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name568);
            }
            else
            {
                xinxi.text = Singleton<StringManager>.me.GetById(StringIndex.Name557) + log.TargetLevel + log.TargetNick
                    + Singleton<StringManager>.me.GetById(StringIndex.Name569);
                shouyiLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name556);
            }

        }
    }

    /// <summary>
    /// 设置胜负
    /// </summary>
    /// <param name="type">0 win 1 lose</param>
    void setWin(int type)
    {
        // Index 0 is the win mark and 1 the lose mark; any other type hides both.
        for (int i = 0; i < 2; i++)
        {
            if (type == i)
            {
                WinOrLose[i].SetActive(true);
            }
            else
            {
                WinOrLose[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 加载战利品
    /// </summary>
    /// <param name="gifts">[0]铜钱[1]金币[2]航海币</param>
    void AddItem(int[] gifts)
    {
        UI.PanelTools.DestroyGameObject(wupin);
        // index counts the icons created so far and sets their position. For gifts {0, 50, 30, 0},
        // i = 1 adds an icon at x 0 and i = 2 adds one at x 50. Only entries 0..3 can create an
        // icon, and zero entries are skipped.
        int index = 0;
        for (int i = 0; i < gifts.Length; i++)
        {
            Client.Data.Item data = null;
            if (i == 3 && gifts[i] != 0)
            {
                data = Utils.CreateClientItem(gifts[i], 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578)
                    , "ZuanShi01", 10001, true);
                index++;
            }

            if (i == 1 && gifts[i] != 0)
            {
                data = Utils.CreateClientItem(gifts[i], 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577)
                    , "JinBi01", 10000, true);
                index++;
            }

            if (i == 0 && gifts[i] != 0)
            {
                data = Utils.CreateClientItem(gifts[i], 100005, Singleton<StringManager>.me.GetById(StringIndex.Name580), "100001"
                    , 10000, true);
                index++;
            }

            if (i == 2 && gifts[i] != 0)
            {
                data = Utils.CreateClientItem(gifts[i], 100007, Singleton<StringManager>.me.GetById(StringIndex.Name583)
                    , "HangHaiBi01", 10000, true);
                index++;
            }

            if (data != null)
            {
                BagItem equity = PanelTools.AddChild(wupin, Item).GetComponent<BagItem>();
                data.ShowName = false;
                equity.gameObject.transform.localScale = Vector3.one * 0.5f;
                // The first icon sits at the origin, the second at (50, 0, 0), and the third at
                // (100, 0, 0).
                equity.gameObject.transform.localPosition = Vector3.zero + ((index - 1) * pos);
                equity.InitShow(data, true);
            }
        }


    }
}
