/*
 * Fills one loot allocation log row from a LabourInstanceOrder. The item's icon, quality
 * background and frame come from the ItemData table, the name comes from the labour member with
 * the order's PID, the description depends on the PresidentOrder flag, and the time comes from
 * ReceiveTime.
 */
using System;
using Net;
using Net.Data;
using UnityEngine;
using Client.Data;
public class UiLabourInsAllotItem : MonoBehaviour
{
    public UILabel mName;
    public UISprite mIcon;
    public UISprite mDi;
    public UISprite mKuang;
    public UILabel mDes;
    public UILabel mTime;
    public GameObject pSuiPian;

    public void UpdateUI(LabourInstanceOrder data)
    {
        ItemData Item = Singleton<Table<ItemData>>.me.GetById(data.Item);
        mIcon.spriteName = Item.Icon;

        // ItemType 101 hides pSuiPian, and every other type shows it.
        if (Item.ItemType == 101) pSuiPian.SetActive(false);
        else pSuiPian.SetActive(true);
        // Quality is used 1-based: quality 1 gives m_BgQuality[0] and the frame
        // "itemquality/pinzhi_0001".
        mDi.spriteName = GameData.m_BgQuality[Item.Quality - 1];
        mKuang.spriteName = "itemquality/pinzhi_000" + Item.Quality;

        // If PID is not in Members, mName keeps whatever text it already had.
        if (Singleton<UserData>.me.player.Labour.Members.ContainsKey(data.PID))
        {
            mName.text = Singleton<UserData>.me.player.Labour.Members[data.PID].Nick;   
        }

        if (data.PresidentOrder)
        {
            mDes.text = Singleton<StringManager>.me.GetById(StringIndex.Name851);
        }
        else
        {
            mDes.text = Singleton<StringManager>.me.GetById(StringIndex.Name852);
        }

        System.DateTime time = Utils.GetTime(data.ReceiveTime.ToString());
        string s1 = string.Format("{0:HH:mm}", time);//格式：00:00

        string s2 = time.ToString(Singleton<StringManager>.me.GetById(StringIndex.Name860));//格式：2014年4月5日;

        // The date part comes first and the HH:mm time follows it directly, with no separator.
        mTime.text = s2 + s1;


    }
}
