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
        // The hero card is always the fixed table id 1037; the skill slots and description are not
        // filled here.
        mModel.UpdateUi(Singleton<Table<CardTableData>>.me.GetById(1037));
        
    }
}

/// <summary>
/// Plain helper, not a component: Init must run before UpdateUi, or the widget fields stay null.
/// </summary>
public class SkillItem
{
    private UISprite icon;
    private UILabel decs;
    private UILabel name;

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

    public void UpdateUi(PassiveSkillTableData data)
    {
        icon.spriteName = data.Icon;
        name.text = data.SkillName;
        decs.text = data.GetNewDesc();
    }
}
