using UnityEngine;

/// <summary>
/// One bond slot of the bond panel: the target's head in its quality frame, its name, the bonus
/// text, and a plus sign on a bond not formed yet (when showPlus).
/// </summary>
public class FriendItem
{
    GameObject mRoot;
    UISprite mKuang;
    UISprite mIcon;
    UILabel mName;
    UILabel mShuXing;
    GameObject mJiaHao;
    bool mShowPlus;

    public FriendItem(GameObject root, UISprite kuang, UISprite icon, UILabel name, UILabel shuXing, GameObject jiaHao, bool showPlus)
    {
        mRoot = root;
        mKuang = kuang;
        mIcon = icon;
        mName = name;
        mShuXing = shuXing;
        mJiaHao = jiaHao;
        mShowPlus = showPlus;
    }

    public void ShowItem(FriendShipItemData item)
    {
        mRoot.SetActive(true);
        // Card frames are named with the quality padded to four digits: 5 gives kapaipinzhi_0005.
        mKuang.spriteName = item.quality < 10 ? "cardquality/kapaipinzhi_000" + item.quality : "cardquality/kapaipinzhi_00" + item.quality;
        mIcon.spriteName = Utils.GetCard2DFigurelName(item.card.Id);
        mName.text = item.cardName;
        mShuXing.text = item.valueType + item.valueNow + "\n" + item.valueTypeNext;
        if (mJiaHao != null)
        {
            mJiaHao.SetActive(mShowPlus && !item.isJBRP);
        }
    }

    public void Hide()
    {
        mRoot.SetActive(false);
    }
}
