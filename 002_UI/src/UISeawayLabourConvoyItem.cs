/*
 * Fills one row of the guard list. InitShow copies a SeawayGuard into the labels and icon and
 * stores its PID. StateString picks the status text and shows the request button only in state 0.
 * A click sends an invite for the stored PID and attaches ClosePanel to MsgBackDo first.
 */
using UnityEngine;
using Client.Data;
using Net.Data;
using DataMgr;
using UI;

public class UISeawayLabourConvoyItem : MonoBehaviour
{
    /// view
    public long Pid;
    public UILabel nameLab;
    public UILabel todayTimes;
    public UILabel winTimes;
    public UILabel chengonglvLab;
    public UILabel stateLab;
    public UILabel levelLab;
    public UILabel fpLab;
    public UISprite icon;
    public GameObject ShenQingBtn;

    void Start()
    {
        UIEventListener.Get(ShenQingBtn).onClick = ShenQingClick;
    }
    public void InitShow(SeawayGuard newGuard)
    {
        Pid = newGuard.PID;
        nameLab.text = newGuard.Nick;
        levelLab.text = newGuard.TeamLevel.ToString();
        // A HeadPort of 10000000 or more is read as a card table id, so 10000123 gives id 123 and
        // its Foster2DFigure. Smaller values drop their first two characters after "C00", so 1234
        // gives "C0034".
        if (newGuard.HeadPort / 10000000 > 0)
        {
            icon.spriteName = Singleton<Table<CardTableData>>.me.GetById(newGuard.HeadPort % 10000000).Foster2DFigure;
        }
        else
        {
            icon.spriteName = "C00" + newGuard.HeadPort.ToString().Substring(2);
        }
        winTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name542) + newGuard.WinTimes;
        stateLab.text = StateString(newGuard.State, newGuard.Target);
        todayTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name543) + newGuard.DailyGuard + "/5";
        // Zero wins shows 0% even with no battles at all, which also avoids dividing by zero. Zero
        // losses with some wins shows 100%. Otherwise 3 wins and 1 loss give 0.75, formatted with
        // "0" as 75%.
        if (newGuard.WinTimes == 0)
        {
            Debuger.Log(newGuard.Nick + "----------------------------WinTimes==0---------------------------");
            chengonglvLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name544) + "0%";
        }
        else if (newGuard.LoseTimes == 0)
        {
            Debuger.Log(newGuard.Nick + "----------------------------LoseTimes==0---------------------------");
            chengonglvLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name544) + "100%";
        }
        else
        {
            Debuger.Log(newGuard.Nick + "---------------------------" + newGuard.WinTimes + "/" + newGuard.LoseTimes + "/" + (float)newGuard.WinTimes / (float)(newGuard.WinTimes + newGuard.LoseTimes)) ;
            float n = (float)newGuard.WinTimes / (float)(newGuard.WinTimes + newGuard.LoseTimes);
            chengonglvLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name544) + (n * 100).ToString("0") + "%";
        }
        fpLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name152) + newGuard.FP;
    }
    /// <summary>
    /// Types other than 0, 1 and 2 return an empty string and leave the button as it was. State 1
    /// places target between two strings.
    /// </summary>
    string StateString(int type, string target = null)
    {
        string s = string.Empty;
        switch (type)
        {
            case 0:
                s = Singleton<StringManager>.me.GetById(StringIndex.Name545);
                ShenQingBtn.SetActive(true);
                break;
            case 1:
                s = Singleton<StringManager>.me.GetById(StringIndex.Name546) + target + Singleton<StringManager>.me.GetById(StringIndex.Name774);
                ShenQingBtn.SetActive(false);
                break;
            case 2:
                s = Singleton<StringManager>.me.GetById(StringIndex.Name547);
                ShenQingBtn.SetActive(false);
                break;
        }
        return s;
    }
    void ShenQingClick(GameObject go)
    {
        // ClosePanel is attached before the request is sent. Pid is the value stored by the last
        // InitShow.
        DataManager.getSeawayData().MsgBackDo += ClosePanel;
        DataManager.getSeawayData().SendInviteGuardMsg(Pid);
    }
    void ClosePanel()
    {
        // Hides the list panel both through SwitchPanel and directly with SetVisible(false).
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.GreatLabourConvoy, null, false);
        UI.PanelManage.me.getPanelById(UI.PanelID.GreatLabourConvoy).SetVisible(false);
    }
}
