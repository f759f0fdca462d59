using Client.Data;
using UI;

/// <summary>
/// Leads a player who has not yet made a paid diamond call (OneTime.FirstPayRollDone) to it: on
/// the main screen the hand points at the call button, on the call screen at the diamond call
/// button. The guide counts as shown once it has pointed at the diamond call.
/// </summary>
public class GuideCallFirstDiamondNoSpend : GuideBase
{
    public GuideCallFirstDiamondNoSpend(GuideNotForced eGuide)
        : base(eGuide)
    {
    }

    public override bool IsFitCondition()
    {
        if (IsShown())
        {
            return false;
        }
        Net.Data.OneTime oneTime = Singleton<UserData>.me.player.OneTime;
        if (oneTime == null || oneTime.FirstPayRollDone)
        {
            return false;
        }
        return PanelManage.me.IsVisiblePanelById(PanelID.CallHeroPanel) || PanelManage.me.IsVisiblePanelById(PanelID.MainPanel);
    }

    public override void ProcessGuide()
    {
        UIGuidePanel guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
        GuideManager guide = Singleton<GuideManager>.me;
        guidePanel.SetVisible(true);
        if (PanelManage.me.IsVisiblePanelById(PanelID.CallHeroPanel))
        {
            UiCallHero call = PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel);
            guidePanel.updatePosAlpha(guide.uiPositionTranslate(call.m_calldiamondBtn), call.m_calldiamondBtn, delegate()
            {
                guidePanel.SetVisible(false);
                call.OnButtonZuanShiZhaoHuan(null);
            }
            , Singleton<StringManager>.me.GetById(StringIndex.Name373));
            guidePanel.IsSendSave = true;
            SetShown();
        }
        else
        {
            UiMain main = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(guide.uiPositionTranslate(main.m_callBtn), main.m_callBtn, delegate()
            {
                guidePanel.SetVisible(false);
                main.OnShowCall(null);
            }
            , Singleton<StringManager>.me.GetById(StringIndex.Name621));
        }
    }
}
