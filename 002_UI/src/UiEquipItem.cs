/*
 * One equipment slot on the card screen. SetEquip fills the icon, level, quality frame and up to
 * six stars from an Equip, or hides the item when given null. It also shows a lock when the
 * equipment system is not open. Awake creates a hidden strengthen effect under the slot, and
 * playEffect shows it for one second.
 */
using UnityEngine;
using System.Collections;
using Client.Data;
using UI;
public class UiEquipItem : MonoBehaviour {
    public UISprite spIcon;
    public GameObject pSelectObj;
    public UILabel strengthLevel;
    public UISprite equipKuang;
    public GameObject equipItem;
    public GameObject suo;
    public GameObject label;
    public GameObject effectXingXing;
    private GameObject texiao;
    public int index;
    public UITexture effect_kuang;
    private GameObject QiangHuaEffect2;
    /// <summary>
    /// Six star sprites; SetEquip indexes all six, so each entry must be assigned.
    /// </summary>
    public GameObject[] stars = new GameObject[6];

    public void Awake() {
        // 初始化强化特效.
        QiangHuaEffect2 = ResourcesPoolMgr.me.InstantiateObjectFromPathName(
            "UIPrefab/UiEquip2/", "Effect_EquipStrength_New", false);
        // The effect is parented to this slot and reset to local identity, so it sits on the slot
        // at the slot's scale.
        QiangHuaEffect2.transform.parent = this.transform;
        QiangHuaEffect2.transform.localPosition = Vector3.zero;
        QiangHuaEffect2.transform.localRotation = Quaternion.identity;
        QiangHuaEffect2.transform.localScale = Vector3.one;
        QiangHuaEffect2.SetActive(false);
    }
    public void SetIndex(int index) {
    }
    /// <summary>
    /// UiequipItem设置装备数据
    /// </summary>
    /// <param name="eq"></param>
    public void SetEquip(Equip eq) {
        // 锁.
        if (suo != null)
        {
            if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen, false))
            {
                suo.SetActive(true);
                label.SetActive(false);
            }
            else
            {
                suo.SetActive(false);
                label.SetActive(true);
            }
        }
        // The suit glow frame is hidden first and turned back on only for a non-null equip when
        // the four-piece flag is set.
        effect_kuang.gameObject.SetActive(false);
        if (eq != null)
        {
            // A star value of exactly 60, the six-star maximum, turns on the star effect.
            if (eq.equip.Star == 60)
            {
                effectXingXing.SetActive(true);
            }
            else
            {
                effectXingXing.SetActive(false);
            }
            equipItem.SetActive(true);
            spIcon.spriteName = eq.item.Icon;
            strengthLevel.text = "+" + eq.equip.Level.ToString();
            // Item quality is 1-based, so 1 is subtracted to index the background table; the frame
            // sprite name adds the quality directly.
            PanelTools.Find<UISprite>(gameObject, "EquipItem/Di").spriteName = GameData.m_BgQuality[eq.item.Quality - 1];
            equipKuang.spriteName = "itemquality/pinzhi_000" + eq.item.Quality;

            // Stored stars are ten times the shown count, so integer division gives the number
            // lit. For example, Star 35 gives 3 lit and 3 unlit.
            int starLevel = eq.equip.Star / 10;
            for (int i = 0; i < 6; i++)
            {
                if (i < starLevel)
                {
                    stars[i].GetComponent<UISprite>().spriteName = "FuBen/Xing03";
                }
                else
                {
                    stars[i].GetComponent<UISprite>().spriteName = "FuBen/Xing01";
                }
            }

            if (UiCardData.me.mainPanel.haveFourSuit)
            {
                effect_kuang.gameObject.SetActive(true);
                // The card panel applies its effect to this slot's frame, then the frame is tinted
                // by the equipment's quality colour.
                PanelManage.me.GetPanel<UI.UiCard>(PanelID.CardPanel).UpdateEffect
                    (true, effect_kuang);
                effect_kuang.color = GameData.Ins.GetColor(eq.EquipDatas.Quality);
            }



        }
        else
        {

            equipItem.SetActive(false);
        }
    }
    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="isRt"></param>
    public void SetSelectDis(bool isRt) {
        pSelectObj.SetActive(isRt);
    }
    // 播放强化特效.
    public IEnumerator playEffect()
    {
        QiangHuaEffect2.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        QiangHuaEffect2.SetActive(false);
    }
}
