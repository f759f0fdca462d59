/*
 * Fills one arena battle-log row from a server log entry and wires its play button. The
 * constructor does all the work: it shows the opponent's level, head sprite and name, the time
 * since the battle, the rank change with a direction arrow, and a win or loss badge. It keeps only
 * the entry's cached battle data, and the play handler passes that data to the supplied callback
 * when "Bofang" is clicked. The share child is hidden when the row is built.
 */
using UnityEngine;
using BattleHost;
using BattleClient;
using UI;
using Client.Data;
using DataMgr;

public class ArenaLogItem
{

    public delegate void OnClickDelegate(PVPServerBattleData pvpData);
    public OnClickDelegate OnClick;

    private PVPServerBattleData mPvpData;

    public ArenaLogItem(GameObject go, OnClickDelegate onClick, Net.Data.ArenaLogItem pvpData, GameObject mNumberItem)
    {
        OnClick = onClick;
        // Only PvpCache outlives the constructor, because it is what the click handler hands to
        // OnClick; every other field of pvpData is read just once here.
        mPvpData = pvpData.PvpCache;
        UIEventListener.Get(UI.PanelTools.FindChild(go, "Bofang")).onClick = OnClickHandle;

        GameObject shareObj = UI.PanelTools.FindChild(go, "FenXiang");
        shareObj.SetActive(false);
        UIEventListener.Get(shareObj).onClick = OnShareClickHandle;

        UI.PanelTools.Find<UILabel>(go, "DengJi/DengJi").text = pvpData.TargetLevel.ToString();
        // Head id 1000 combined with sex 0 gets a fixed sprite name; every other combination is
        // resolved through UserData.GetHeadPort.
        if (pvpData.TargetHead == 1000 && pvpData.TargetSex == 0)
            UI.PanelTools.Find<UISprite>(go, "TouXiangXinXi/TouXiang").spriteName = "C0000_nv";
        else
            UI.PanelTools.Find<UISprite>(go, "TouXiangXinXi/TouXiang").spriteName = Singleton<UserData>.me.GetHeadPort(pvpData.TargetHead);
        UI.PanelTools.Find<UILabel>(go, "DengJi/MingZi").text = pvpData.TargetNick;
        // Elapsed time is server time minus battle time, formatted and split on ':'. The first
        // field is treated as hours. Under 24 it is shown as is with Name351; otherwise it is
        // divided by 24, so "50:10:05" gives 50 / 24 = 2 followed by Name352.
        string tS = Utils.GetTimeDiffFormatString(Singleton<ServerTime>.me.serverTime - pvpData.Time);
        string[] time = tS.Split(new char[] { ':' });
        if (int.Parse(time[0]) > 0)
        {
            if (int.Parse(time[0]) < 24)
            {
                UI.PanelTools.Find<UILabel>(go, "ShiJian").text = time[0] + Singleton<StringManager>.me.GetById(StringIndex.Name351);
            }
            else
            {
                UI.PanelTools.Find<UILabel>(go, "ShiJian").text = (int.Parse(time[0]) / 24) + Singleton<StringManager>.me.GetById(StringIndex.Name352);
            }
        }
        else if (int.Parse(time[1]) > 0)
        {
            UI.PanelTools.Find<UILabel>(go, "ShiJian").text = (int.Parse(time[1])) + Singleton<StringManager>.me.GetById(StringIndex.Name353);
        }
        else if (int.Parse(time[2]) >= 0)
        {
            UI.PanelTools.Find<UILabel>(go, "ShiJian").text = (int.Parse(time[2])) + Singleton<StringManager>.me.GetById(StringIndex.Name354);
        }

        var diffPos = UI.PanelTools.FindChild<UILabel>(go, "MingCi");
        // The label shows only the size of the rank change, so -3 and 3 both read "3" and zero
        // leaves it blank. The direction comes from the arrows set further down.
        if (pvpData.DiffPos < 0)
        {
            var diffPosInt = System.Math.Abs(pvpData.DiffPos);
            diffPos.text = diffPosInt.ToString();
        }

        else
        {
            if (pvpData.DiffPos > 0)
            {
                diffPos.text = pvpData.DiffPos.ToString();
            }
            else
            {
                diffPos.text = string.Empty;
            }
        }

        GameObject shengGo = UI.PanelTools.Find(go, "ShengFu/Sheng");
        shengGo.SetActive(false);
        GameObject fuGo = UI.PanelTools.Find(go, "ShengFu/Fu");
        fuGo.SetActive(false);
        // Both badges start hidden and exactly one is switched on. The code reads IsWin as the
        // attacker's result, so when the local player defended, IsWin shows Fu and a loss shows
        // Sheng.
        if (pvpData.IsAttacker)
        {
            if (pvpData.IsWin)
            {
                shengGo.SetActive(true);
            }
            else
            {
                fuGo.SetActive(true);
            }
        }
        else
        {
            if (pvpData.IsWin)
            {
                fuGo.SetActive(true);
            }
            else
            {
                shengGo.SetActive(true);
            }
        }

        // A positive DiffPos shows honeJianTou, a negative one shows lvJianTou, and zero hides
        // both arrows.
        if (pvpData.DiffPos > 0)
        {
            UI.PanelTools.Find(go, "lvJianTou").SetActive(false);
            UI.PanelTools.Find(go, "honeJianTou").SetActive(true);
        }
        else if (pvpData.DiffPos < 0)
        {
            UI.PanelTools.Find(go, "lvJianTou").SetActive(true);
            UI.PanelTools.Find(go, "honeJianTou").SetActive(false);
        }
        else
        {
            UI.PanelTools.Find(go, "lvJianTou").SetActive(false);
            UI.PanelTools.Find(go, "honeJianTou").SetActive(false);
        }
    }

    /// <summary>
    /// The clicked GameObject is ignored; the callback always receives the battle data cached in
    /// the constructor.
    /// </summary>
    private void OnClickHandle(GameObject go)
    {
        OnClick(mPvpData);
    }

    private void OnShareClickHandle(GameObject go)
    {
    }
}
