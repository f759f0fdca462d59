/*
 * Fills the hero introduction tab and defines SkillItem, which binds one skill slot's icon, name
 * and description. UpdateUi creates a fresh SkillItem per slot, calls Init to find its widgets,
 * then passes it an active or a passive skill record.
 */
using Client.Data;
using Common;
using UI;
using UnityEngine;

/// <summary>
/// 战力比拼 神将介绍
/// </summary>
public class  UiZhanLiHeroJieShao : UiCommon
{
    public UiCardModel mModel;
    public GameObject skill1;
    public GameObject skill2;
    public GameObject skill3;
    public GameObject skill4;
    public UILabel decs;
  

    public override void UpdateUi()
    {
        // The hero card is always the fixed table id 1037: its model, description and skills, the
        // slots in the hero gallery's order (big, small, the two passives; an empty passive stays
        // blank).
        CardTableData card = Singleton<Table<CardTableData>>.me.GetById(1037);
        mModel.UpdateUi(card);
        decs.text = card.Desc;
        // Slots and ids pair up by position, so both arrays must list the skills in the same
        // order.
        GameObject[] slots = { skill1, skill2, skill3, skill4 };
        int[] ids = { card.BigSkill, card.SmallSkill, card.PassSkill1, card.PassSkill2 };
        for (int i = 0; i < slots.Length; i++)
        {
            SkillItem item = new SkillItem();
            item.Init(slots[i]);
            // Indexes 0 and 1 look up SkillTableData, indexes 2 and 3 PassiveSkillTableData.
            if (i < 2)
                item.UpdateUi(Singleton<Table<SkillTableData>>.me.GetById(ids[i]));
            else if (ids[i] != 0)
                item.UpdateUi(Singleton<Table<PassiveSkillTableData>>.me.GetById(ids[i]));
        }
    }
}

public class SkillItem
{
    private UISprite icon;
    private UILabel decs;
    private UILabel name;

    /// <summary>
    /// Init must run before either UpdateUi overload, which write to the widgets found under the
    /// slot's Sprite child.
    /// </summary>
    public void Init(GameObject obj)
    {
        icon = PanelTools.Find<UISprite>(obj, "Sprite/Icon");
        decs = PanelTools.Find<UILabel>(obj, "Sprite/MiaoShu");
        name = PanelTools.Find<UILabel>(obj, "Sprite/SkName");
    }

    public void UpdateUi(SkillTableData data)
    {
        icon.spriteName = data.Icon;
        name.text = data.SkillName;
        decs.text = data.GetNewDesc();
    }

    /// <summary>
    /// Fills the same three widgets as the active overload, from a passive skill record.
    /// </summary>
    public void UpdateUi(PassiveSkillTableData data)
    {
        icon.spriteName = data.Icon;
        name.text = data.SkillName;
        decs.text = data.GetNewDesc();
    }
}
