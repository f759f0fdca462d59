/*
 * Shows a card's final attributes and description in a scrollable panel. UpdateFriendShip is the
 * entry point: it collects equips from UiCardData.me.mainPanel, then has UserData recompute the
 * card's properties and power before writing each final stat to its label. UpdateUi has an empty
 * body, so the labels change only through UpdateFriendShip.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using DataMgr;
#pragma warning disable 612,618
#pragma warning disable 0108
#pragma warning disable 0114
public class UiCardProperty : UiCommon
{
    #region [带数值变化]属性
    public UILabel hp;
    float mHp;
    public UILabel attack;
    float mAttack;
    public UILabel physicalDefense;
    float mPhysicalDefense;
    public UILabel magicDefense;
    float mMagicDefense;
    public UILabel speed;
    float mSpeed;
    public UILabel crit;
    float mCrit;
    public UILabel critDefense;
    float mCritDef;
    public UILabel rating;
    float mRating;
    public UILabel dodge;
    public UILabel cs;
    public UILabel xl;
    public UILabel nl;
    float mDodge;

    //[UI无数值变化]属性
    public UILabel lbLoveParam;
    public UILabel lbCardDesc;
    int[] EquipArr = new int[13];
    List<Equip> cardEquip = new List<Equip>();
    Dictionary<int, int> map = new Dictionary<int, int>();
    public GameObject goLoveArea;
    public UIScrollView mScrollView;
    public GameObject jianTou;
    public UILabel lbDengJi;
    #endregion  

    public override void Init()
    {
        if (EquipArr != null)
        {

        }
    }
    void Awake()
    {
        // Awake returns without attaching a handler if onDragFinished already has one.
        if (mScrollView.onDragFinished != null)
        {
            return;
        }
        mScrollView.onDragFinished += delegate() {
            // The arrow hint is hidden once the scroll view has moved to y 70 or above.
            jianTou.SetActive(mScrollView.transform.localPosition.y >= 70 ? false : true);
        };
    }

    public override void UpdateUi()
    {
    }
    public override void Hide()
    {
        base.Hide();
    }

    public void UpdateFriendShip(Card card)
    {
        GetEquip();
        GetEquipSuit();
        // Passed by ref, so the labels below read whatever card the recompute leaves in the
        // variable.
        UserData.me.UpdateCardPropertyAndFP(ref card);
        lbDengJi.text = "." + card.card.Level.ToString();
        hp.text = card.data.FinalHp.ToString();
        attack.text = card.data.FinalAttack.ToString();
        physicalDefense.text = card.data.FinalPhysicalDefense.ToString();
        magicDefense.text = card.data.FinalMagicDefense.ToString();
        speed.text = card.data.FinalSpeed.ToString();
        // Crit values use two decimals and a percent sign; for example, 12.5 shows as 12.50%.
        crit.text = card.data.FinalCrit.ToString("0.00") + "%";
        critDefense.text = card.data.FinalCriteDefense.ToString("0.00") + "%";
        rating.text = card.data.FinalRate.ToString();
        dodge.text = card.data.FinalDodge.ToString();
        // A Feature of "0" means none. The [5AFF32] and [-] pair is NGUI colour markup, so the
        // feature text shows in that colour.
        lbCardDesc.text = card.data.Desc + "\n[5AFF32]" + (card.data.Feature.Equals("0") ? string.Empty : card.data.Feature) + "[-]";
        cs.text = card.data.FinalInitEnergy.ToString();
        nl.text = card.data.FinalBloodRecover.ToString();
        xl.text = card.data.FinalEnergyRecover.ToString();
    }

    public void GetEquip()
    {
        cardEquip.Clear();
        // Reads the first four equip slots and skips empty ones, so cardEquip ends up with 0 to 4
        // entries.
        for (int i = 0; i < 4; ++i)
        {
            if (UiCardData.me.mainPanel.equips[i] != null)
            {
                cardEquip.Add(UiCardData.me.mainPanel.equips[i]);
            }
        }
        EquipArr = new int[13]; 
    }
    void GetEquipSuit()
    {
        map.Clear();
        int length = 0;
        for (int i = 0; i < 6; i++)
        {
            length++;
        }
    }
}
