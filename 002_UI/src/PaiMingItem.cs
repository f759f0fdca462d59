/*
 * Fills one row of the power ranking list from an EventFp entry and, on click, opens the tips
 * panel for that same entry. UpdateUi first hides every rank marker, then shows a medal object for
 * ranks 1 to 3 or one or two digit sprites for higher ranks, so a reused row never keeps an old
 * rank. The click handler sends whatever mData the last UpdateUi stored.
 */
using Client.Data;
using Common;
using UI;
using UnityEngine;
using Net.Data;

/// <summary>
/// 战力比拼 排名条目
/// </summary>
public class PaiMingItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel Fp;
    public UILabel level;
    public UISprite shiwei;
    public UISprite gewei;
    public GameObject first;
    public GameObject second;
    public GameObject thrid;
    public UISprite kuang;
    public int index;
    private EventFp mData;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnObjClick;
    }

    public void UpdateUi(EventFp data, int index)
    {
        mData = data;
        shiwei.gameObject.SetActive(false);
        gewei.gameObject.SetActive(false);
        first.SetActive(false);
        second.SetActive(false);
        thrid.SetActive(false);

        // The head id's first character is dropped and replaced by "C0": head 1005 gives "C0005".
        Icon.spriteName = "C0" + data.Player.Head.ToString().Substring(1);
        Name.text = data.Player.Nick;
        Fp.text = data.FP.ToString();
        kuang.spriteName = "Team/" + Singleton<Table<FrameTeamData>>.me.GetById(data.Player.Frame).FrameFigure;
        level.text = data.Player.TeamLevel.ToString();

        if (index == 1)
        {
            first.SetActive(true);
        }
        else if (index == 2)
        {
            second.SetActive(true);
        }
        else if (index == 3)
        {
            thrid.SetActive(true);
        }
        else if (index <= 9)
        {
            gewei.spriteName = "num/num_" + index;
            gewei.gameObject.SetActive(true);
        }
        else
        {
            // Two digit sprites: rank 27 shows num_2 in the tens place and num_7 in the ones
            // place.
            shiwei.gameObject.SetActive(true);
            gewei.gameObject.SetActive(true);
            shiwei.spriteName = "num/num_" + index / 10;
            gewei.spriteName = "num/num_" + index % 10;
        }
    }

    void OnObjClick(GameObject go)
    {
        // The panel is switched on before it is fetched and filled, so its Initimp references
        // exist when UpdateGridList runs.
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ZhanLiBiPinTips, null, true);
        PanelManage.me.GetPanel<UiZhanLiTips>(PanelID.ZhanLiBiPinTips).UpdateGridList(mData);
    }
}
