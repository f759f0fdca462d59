/*
 * Runs the new-player tutorial: one shared GuideManager keeps a step counter and a UIGuidePanel
 * fetched on first need. Each entry point checks its conditions, points the panel at a target
 * GameObject and passes a callback that performs the real button action when the player taps.
 * StartGuide drives the main chain: it accepts a step only when the caller's GuideType equals
 * stepCount, advances the counter before running the step, and rolls it back when the step's
 * conditions are not met. Side guides use one-time flags from Utils or their own small step
 * counters. SendToSeverSave uploads progress, and ReGuideMain maps a saved counter back to a step
 * that can be resumed.
 */
using System;
using Torlero;
using Client.Data;
using System.Collections.Generic;
using Net;
using BattleClient;
using System.Timers;
using BattleInterface;
using DataMgr;
using UI;
using UnityEngine;

/// <summary>
/// Singleton&lt;GuideManager&gt; supplies the one shared instance. Code here also reaches itself
/// through Singleton&lt;GuideManager&gt;.me, so every guide method reads and writes the same
/// fields.
/// </summary>
public class GuideManager : Singleton<GuideManager>
{
    /// <summary>
    /// Set to true by StartGuide each time it accepts a main-guide step.
    /// </summary>
    public bool m_isGuideStating;
    /// <summary>
    /// Index of the next main-guide step. StartGuide only runs a GuideType whose integer value
    /// equals it, and increments it before running the step. Several steps overwrite it to skip
    /// ahead, for example to 50, 58 or 63. Its current value is what SendToSeverSave uploads as the
    /// sequeue parameter, and ReGuideMain rewrites it when resuming.
    /// </summary>
    public int stepCount;
    /// <summary>
    /// Step that StartGuide last accepted, copied from stepCount before the increment. The jump
    /// branches in steps 37, 45, 46 and 63 set it to the jump target instead, and ReGuideMain sets
    /// it to 20 in one branch.
    /// </summary>
    public int m_curStep;

    /// <summary>
    /// Overlay panel that draws the highlight, pointer and tip text. Most entry points fetch it
    /// from PanelManage on first need. NickChangeFinish, callCardFinish, callCardFinish2,
    /// callCardBack, CardBackGuide, HeroListBackGuide, FirstChapterInto and ActivityTextTips use it
    /// without fetching, so one of the fetching methods must have run first.
    /// </summary>
    private UI.UIGuidePanel guidePanel;
    private GuideType2 type2;

    /// <summary>
    /// Guard for StartBattleGuide. It is set when a battle guide starts, and cleared either by
    /// onBattleDialog3 after the tap or by the delayed close scheduled in onBattleDialog2.
    /// </summary>
    private bool hasGuideShown;
    

    /// <summary>
    /// Callback, tip texts and target object saved by StartBattleGuide so that the chained
    /// callbacks onBattleDialog1 to onBattleDialog3 can reach them. Each accepted StartBattleGuide
    /// call overwrites all three.
    /// </summary>
    private System.Action mBattleCb;
    private string[] mTips;
    private GameObject mGo;
    
    /// <summary>
    /// Instance ids that the main guide compares with the player's cleared instances (UserData
    /// Instances) and with GameData.Ins.currentInsanceId. A step that requires an id to be absent
    /// runs while that id is current but not yet recorded as cleared. A step that requires it
    /// present runs once it is recorded while still current.
    /// </summary>
    private int instanceId2 = 10102;
    private int instanceId3 = 10103;
    private int instanceId4 = 10104;
    private int instanceId5 = 10105;
    private int instanceId6 = 10106;
    private int instanceId8 = 10108;
    private int instanceId2_1 = 10201;
    public int instanceId2_2 = 10202;
    private int instanceId2_8 = 10208;
    private int instanceId2_10 = 10210;
    private int instanceId3_10 = 10310;

    /// <summary>
    /// Guides outside the forced step chain, keyed by GuideNotForced. Init adds the only entry,
    /// Guide16, and GetGuideNotForced returns null for any key not added.
    /// </summary>
    private Dictionary<GuideNotForced, GuideBase> m_mapGuideNotForcedMgr = new Dictionary<GuideNotForced, GuideBase>();
    

    /// <summary>
    /// Must run once before ReGuideMain, which dereferences the Guide16 entry without a null check.
    /// A second call would throw ArgumentException, because Dictionary.Add rejects the existing
    /// Guide16 key.
    /// </summary>
    public void Init()
    {
        Debuger.Log("GuideManager.Init:");
        this.m_mapGuideNotForcedMgr.Add(GuideNotForced.Guide16, new GuideCallFirstDiamondNoSpend(GuideNotForced.Guide16));
    }
    public void HidePanel()
    {
    }

    #region 战斗引导
    /// <summary>
    /// 战斗引导
    /// </summary>
    /// <param name="type">哪个部分的引导</param>
    /// <param name="go">箭头或者延申光标位置的gameobjecth</param>
    /// <param name="cb">回调</param>
    /// <param name="tips">引导提示语言</param>
    public bool StartBattleGuide(GuideType2 type, GameObject go, Action cb = null, string[] tips = null)
    {
        // Pauses the battle, shows up to two tip dialogs, then highlights go, and returns true.
        // While a battle guide is already showing it returns false and does nothing else. The
        // chain continues through onBattleDialog1, onBattleDialog2 and onBattleDialog3, which read
        // the fields stored below.
        Debuger.LogWarning("StartBattleGuide:type(" + type + ")");
        // The panel reference is cached after the first fetch and reused by every later call.
        if (guidePanel == null)
            guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
        // Checked after the fetch but before the fields are stored, so a rejected call leaves the
        // running guide's tips, target and callback untouched.
        if (hasGuideShown)
            return false;
        this.mTips = tips;
        this.mGo = go;
        this.mBattleCb = cb;

        // The battle is paused before any dialog appears. Nothing in the dialog chain resumes it,
        // so resuming is left to the caller's cb.
        BattlePlayPause battlePause = BattlePlayPause.Pause;
        Singleton<BattleClient.BattleClient>.me.SetPlayPause(battlePause);
        guidePanel.SetVisible(false);

        hasGuideShown = true;
        guidePanel.SetVisible(true);
        Game.Ins.StopAllCoroutines();
        // The tip count selects the path. With no tips the code goes straight to the highlight in
        // onBattleDialog2. With one tip it shows tips[0], and onBattleDialog1 then jumps to the
        // highlight. With two or more it shows tips[0] and then tips[1] before the highlight; for
        // example, tips of length 3 shows only the first two, since no code reads tips[2].
        if (tips == null || tips.Length == 0)
        {
            this.onBattleDialog2();
        }
        else if (tips.Length == 1)
        {
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, onBattleDialog1, false, false, tips[0]);
        }
        else
        {
            // Same call as the single-tip branch. The split between one and several tips is made
            // later, in onBattleDialog1, by reading mTips.Length.
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, onBattleDialog1, false, false, tips[0]);
        }
        return true;
    }

    /// <summary>
    /// Runs when the first tip is dismissed. mTips is non-null here, because this callback is only
    /// registered when tips has at least one entry.
    /// </summary>
    private void onBattleDialog1()
    {
        if (this.mTips.Length == 1)
        {
            this.onBattleDialog2();
        }
        else
        {
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, onBattleDialog2, false, false, mTips[1]);
        }
    }

    /// <summary>
    /// Highlights mGo with onBattleDialog3 as the tap handler, and also schedules a close after a
    /// delay of 5 through InvokeFun. That timed close hides the panel and clears hasGuideShown, but
    /// does not run mBattleCb.
    /// </summary>
    private void onBattleDialog2()
    {
        Game.Ins.InvokeFun(delegate()
        {
            guidePanel.SetVisible(false);
            this.hasGuideShown = false;
        }, 5);
        guidePanel.updatePosAlpha(uiPositionTranslate1(this.mGo), this.mGo, onBattleDialog3, string.Empty);
    }

    /// <summary>
    /// Tap handler for the highlighted target. It hides the panel, clears the guard so another
    /// battle guide may start, then runs the stored callback if one was given.
    /// </summary>
    private void onBattleDialog3()
    {
        guidePanel.SetVisible(false);
        this.hasGuideShown = false;
        if (this.mBattleCb != null)
        {
            this.mBattleCb();
        }
    }

    #endregion

    #region 第一个战斗引导
    /// <summary>
    /// 战斗引导3  悬浮按钮
    /// </summary>
    public void CheckBattleGuide3()
    {
        // Outside the one instance id compared here, it marks guide flag 15 done and uploads
        // progress, so StartBattleGuide3, which checks the same flag, will not show afterwards.
        // Inside that instance nothing changes.
        if (GameData.Ins.currentInsanceId != 10301 && !Utils.getGuideValue(15))
        {
            Utils.setGuideValue(15);
            SendToSeverSave();
        }
    }

    /// <summary>
    /// One-time floating-button hint keyed on flag 15. It returns false when the flag is set or the
    /// panel is already visible; otherwise it pauses the battle, highlights go and returns true.
    /// The flag is written only inside the tap handler, so it stays unset until the player taps the
    /// target.
    /// </summary>
    public bool StartBattleGuide3(GameObject go, Action cb = null, Action cb2 = null)
    {
        if (!Utils.getGuideValue(15))
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            if (guidePanel.IsVisible())
                return false;
            // The pause comes before the panel is shown, so the battle does not advance while the
            // hint is up.
            Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Pause);
            guidePanel.SetVisible(true);
            guidePanel.updatePosAlpha(uiPositionTranslate1(go), go, delegate()
            {
                Utils.setGuideValue(15);
                this.SendToSeverSave();
                guidePanel.SetVisible(false);
                if (cb != null)
                    cb();
                // The battle resumes only after the flag is saved, the panel is hidden and cb has
                // run.
                Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
            }, Singleton<StringManager>.me.GetById(StringIndex.Name617));
            // Passes a fixed offset to AdjsutTipsAndRolePosition. StartBattleGuide4 and
            // StartBattleGuide5 use the same offset.
            guidePanel.AdjsutTipsAndRolePosition(new Vector2(-62, 51f), false);
            guidePanel.IsSendSave = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 第一个战力增长的提示
    /// </summary>
    public bool StartBattleGuide4(GameObject go, string prompt, Action cb = null)
    {
        // Unlike the other battle hints, this one has no one-time flag. It shows on every call
        // unless the panel is already visible, in which case it returns false.
        if (guidePanel == null)
            guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
        if (guidePanel.IsVisible())
            return false;
        Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Pause);
        guidePanel.SetVisible(true);
        guidePanel.updatePosAlpha(uiPositionTranslate1(go), go, delegate()
        {
            guidePanel.SetVisible(false);
            if (cb != null)
                cb();
            // The battle resumes after cb, so cb runs while the battle is still paused.
            Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
        }, prompt);
        guidePanel.AdjsutTipsAndRolePosition(new Vector2(-62, 51f), false);
        guidePanel.IsSendSave = true;
        return true;
    }
    /// <summary>
    /// 战斗结束后的提示
    /// </summary>
    public bool StartBattleGuide5(GameObject go, string prompt, Action cb = null)
    {
        // One-time hint keyed on flag 17, shown as a text dialog at Vector3.zero with no target
        // object. It returns false only when the panel is already visible. When flag 17 is already
        // set it shows nothing and still returns true.
        if (!Utils.getGuideValue(17))
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            if (guidePanel.IsVisible())
                return false;
            Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Pause);
            guidePanel.SetVisible(true);
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, delegate()
            {
                guidePanel.SetVisible(false);
                if (cb != null)
                    cb();
                Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                // Flag 17 is written inside the dismiss handler, after the battle resumes, so it
                // is recorded only once the dialog has been closed.
                Utils.setGuideValue(17);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
            }, false, false, prompt);
            guidePanel.AdjsutTipsAndRolePosition(new Vector2(-62, 51f), false);
            guidePanel.IsSendSave = true;
        }
        return true;
    }

    public bool StartBattleFail(GameObject go, string prompt, Action cb = null)
    {
        // One-time hint on the battle-fail screen, keyed on flag 25. It returns false while the
        // instance id checked below is missing from the player's cleared instances. Otherwise it
        // calls BtnClcik(true) on the fail panel at once; after a 0.5 delay it calls
        // BtnClcik(false) and highlights go. It returns true in every other case, including when
        // the flag is already set.
        if (!Utils.getGuideValue(25))
        {
            if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(10110))
            {
                return false;
            }
            PanelManage.me.GetPanel<UIBattleFail>(PanelID.BattleFailPanel).BtnClcik(true);
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            // The highlight is deferred by 0.5 through InvokeFun, so the method returns before the
            // panel is shown. The delegate captures go, prompt and cb for use when it runs.
            Game.Ins.InvokeFun(delegate()
            {
                guidePanel.SetVisible(true);
                PanelManage.me.GetPanel<UIBattleFail>(PanelID.BattleFailPanel).BtnClcik(false);
                guidePanel.updatePosAlpha(uiPositionTranslate1(go), go, delegate()
                {
                    if (cb != null)
                        cb();
                    // The flag is recorded after cb has run, inside the tap handler.
                    Utils.setGuideValue(25);
                    this.SendToSeverSave();
                }, prompt);

                guidePanel.IsSendSave = true;
            }, 0.5f);

        }
        return true;
    }
    /// <summary>
    /// 战力增长
    /// </summary>
    public bool StartBattleGuide6(GameObject go, string prompt, Action cb = null)
    {
        // One-time hint keyed on flag 23. It does not check whether the panel is already visible,
        // so it proceeds even when another guide holds the panel. It returns true whether or not
        // anything was shown.
        if (!Utils.getGuideValue(23))
        {
                if (guidePanel == null)
                    guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
                Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Pause);
                guidePanel.SetVisible(true);
                guidePanel.updatePosAlpha(uiPositionTranslate1(go), go, delegate()
                {
                    // Here the battle resumes before cb runs, the reverse of the order in
                    // StartBattleGuide3 and StartBattleGuide4.
                    Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                    if (cb != null)
                        cb();
                    Utils.setGuideValue(23);
                    SendToSeverSave();
                    guidePanel.Hide();
                }, prompt);
                guidePanel.IsSendSave = true;
        }
        return true;
    }
    /// <summary>
    /// 提示加速
    /// </summary>
    public bool StartBattleGuide7(GameObject go, string prompt, Action cb = null)
    {
        // One-time hint keyed on flag 24, handled by the tap handler below.
        if (!Utils.getGuideValue(24))
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Pause);
            guidePanel.SetVisible(true);
            guidePanel.updatePosAlpha(uiPositionTranslate1(go), go, delegate()
            {
                // When IsOpenBattleAccelerateTriple returns 0, only cb runs: the battle stays
                // paused, flag 24 stays unset and the panel is not hidden. Any other value resumes
                // the battle, runs cb, records the flag, uploads and hides the panel.
                if (PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).IsOpenBattleAccelerateTriple() == 0)
                {
                    if (cb != null)
                        cb();

                } else
                {
                    Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                    if (cb != null)
                        cb();
                    Utils.setGuideValue(24);
                    SendToSeverSave();
                    guidePanel.Hide();
                }
            }, prompt);
            guidePanel.IsSendSave = true;
        }
          return true;
    }

    #endregion

    #region 第一次战斗结束后回到主界面和进入假战斗引导

    /// <summary>
    /// Return callback given to StartBattle for the fake battle started in OnStory0Finish. It logs
    /// analytics event "5" and hands over to OnFakeBattleSubtitleOver.
    /// </summary>
    private void OnFalseBattleBackClient(BattleResultData result)
    {
        LxPluginAnalytics.getInstance().logEvent("5");//第一章1回合战斗开始
        OnFakeBattleSubtitleOver();
    }

    
    /// <summary>
    /// Leaves the fake battle by hiding every panel and switching to the main scene and main panel.
    /// onLoadComplete is registered as the scene-load callback before the switch starts, so it is
    /// in place when loading finishes. Progress is then uploaded and analytics event "6" logged.
    /// </summary>
    private void OnFakeBattleSubtitleOver()
    {
        PanelManage.me.HideAll();
        Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName, true);
        Singleton<GuideManager>.me.SendToSeverSave();
        LxPluginAnalytics.getInstance().logEvent("6");//第一章一回合战斗结束
    }

    /// <summary>
    /// Clears the scene-load callback first, so later scene loads do not run this guide again. It
    /// then shows the first post-battle dialog; dismissing it calls onMainBefore.
    /// </summary>
    public void onLoadComplete()
    {
        Game.Ins.m_SceneLoadCompleteAct = null;
        if (guidePanel == null)
            guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
        guidePanel.SetVisible(true);
        guidePanel.updatePosAlphaGuid(Vector3.zero, null, onMainBefore, false, false,
                                        Singleton<StringManager>.me.GetById(StringIndex.Name618));
    }

    /// <summary>
    /// Shows the next dialog with no close callback, and switches only the panel, not the scene, to
    /// LoginSelectRolePanel. This ends the chain that runs from StartGuide step 0 through the
    /// Story1 dialog, OnStory0Finish, the fake battle, OnFalseBattleBackClient,
    /// OnFakeBattleSubtitleOver and onLoadComplete.
    /// </summary>
    private void onMainBefore()
    {
        guidePanel.updatePosAlphaGuid(Vector3.zero, null, null, false, false,
                                        Singleton<StringManager>.me.GetById(StringIndex.Name619));
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LoginSelectRolePanel, null, true);
        
    }

    private void LoadBattleSceneOver()
    {
        PanelManage.me.HideAll();
    }

    /// <summary>
    /// Completion callback handed to Story1.BeginDialog by StartGuide step 0. It builds a
    /// BattleStartData of type BattleType_FakeBattle and starts it, with OnFalseBattleBackClient as
    /// the return handler.
    /// </summary>
    public void OnStory0Finish()
    {
        BattleStartData battleStartData = new BattleStartData();
        battleStartData.battleType = BattleType.BattleType_FakeBattle;
        BattleManageController.Instance.StartBattle(battleStartData, OnFalseBattleBackClient);
    }
    #endregion

    #region 修改名字的对话

    /// <summary>
    /// Shows a dialog and runs mbackAction when it is dismissed. It uses guidePanel without
    /// fetching it, so an earlier guide call must have fetched it.
    /// </summary>
    public void NickChangeFinish(Action mbackAction)
    {
        guidePanel.updatePosAlphaGuid(Vector3.zero, null, mbackAction, false, false,
                                      Singleton<StringManager>.me.GetById(StringIndex.Name620));
    }
    
    #endregion
    #region 主界面系统引导
    /// <summary>
    /// Main tutorial step runner. It returns false at once unless curNeedDoStep, cast to int,
    /// equals stepCount. An accepted call records m_curStep, advances stepCount and runs the case
    /// for the accepted step. Most cases highlight one button and, on tap, hide the panel and call
    /// that panel's handler (OnShowCall, StartBattle and so on). It returns true when the step ran,
    /// including steps that only upload or jump ahead, and false when it was rejected or deferred.
    /// </summary>
    public bool StartGuide(GuideType curNeedDoStep, Action mbackAction = null, GameObject go = null)
    {
        // Example: with stepCount 5, only a GuideType whose value is 5 passes. Values 4 or 6
        // return false and leave all state unchanged.
        if ((int)curNeedDoStep != stepCount)
        {
            return false;
        }

        Debuger.LogWarning("StartGuide:curNeedDoStep(" + curNeedDoStep + "),stepCount(" + (GuideType)stepCount + ")");
        m_curStep = stepCount;
        m_isGuideStating = true;
        if (guidePanel == null)
            guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
        // Incremented before the switch, so the case label is stepCount - 1. Any StartGuide call
        // made from a step or its tap handler (steps 37, 44, 45, 46) is therefore matched against
        // the following step. Cases whose conditions fail decrement the counter again, so the same
        // step can be retried later.
        stepCount++;
        switch (stepCount - 1)
        {
            case 0:
                // Step 0 plays the opening story; its completion starts the fake battle in
                // OnStory0Finish.
                SingletonMonoBehaviour<Story1>.me.BeginDialog(OnStory0Finish);
                break;
            case 1:
                // Step 1 highlights the main panel's call button, and the tap opens the call
                // screen through OnShowCall. The sound channel is stopped as this step starts.
                guidePanel.SetVisible(true);
                UiMain _main = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_main.m_callBtn), _main.m_callBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    _main.OnShowCall(null);
                }
                , Singleton<StringManager>.me.GetById(StringIndex.Name621));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-16, 6), false);
                SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Sound);
                break;
            case 2:
                guidePanel.SetVisible(true);
                // Steps 2 and 3 highlight the coin call button and then the diamond call button on
                // the call-hero panel. callCardBack checks for stepCount 4, the value right after
                // step 3 is accepted.
                UiCallHero _call = PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_call.m_callCoinBtn), _call.m_callCoinBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    _call.OnButtonJinBiZhaoHuan(null);
                }
                , Singleton<StringManager>.me.GetById(StringIndex.Name372));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-286, 50), true);
                break;
            case 3:
                guidePanel.SetVisible(true);
                UiCallHero _callDiamond = PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_callDiamond.m_calldiamondBtn), _callDiamond.m_calldiamondBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    _callDiamond.OnButtonZuanShiZhaoHuan(null);
                }
                , Singleton<StringManager>.me.GetById(StringIndex.Name373));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-27, 59), false);
                break;
            case 4:
                guidePanel.SetVisible(true);
                UiMain _mainInstance = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_mainInstance.m_instanceBtn), _mainInstance.m_instanceBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    _mainInstance.OnShowInstance(null);
                }
                , Singleton<StringManager>.me.GetById(StringIndex.Name374));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(201, 4), false);
                break;
            case 5:
                guidePanel.SetVisible(true);
                UIInstance _instance = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_instance.m_passItem), _instance.m_passItem, delegate()
                {
                    guidePanel.SetVisible(false);
                    // Step 5's tap enters the instance through the item it highlights. Step 6 then
                    // starts it from the description panel's battle button.
                    _instance.IntoInstance(_instance.m_passItem);
                }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-350, 26), true);
                guidePanel.HideEffect();
                break;
            case 6:
                guidePanel.SetVisible(true);
                UiInstanceDesc _instanceDesc = PanelManage.me.GetPanel<UiInstanceDesc>(PanelID.InstanceDescPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_instanceDesc.m_battleStartBtn), _instanceDesc.m_battleStartBtn,delegate()
                {
                    guidePanel.SetVisible(false);
                    _instanceDesc.NextClick(null);
                }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(40, 94), false);
                break;
            case 7:
                guidePanel.SetVisible(true);
                UIGrid1Instance _instanceGrid = PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                // Steps 7 and 8 fetch grid cards by the ids passed to GetGuideItem and simulate a
                // click on each. Step 9 then triggers the grid battle through the close button.
                GameObject _goitem1 = _instanceGrid.GetGuideItem(1035);
                guidePanel.updatePosAlpha(uiPositionTranslate(_goitem1), _goitem1, delegate()
                {
                    guidePanel.SetVisible(false);
                    _instanceGrid.GuideClickGridCard(_goitem1);
                }
                , Singleton<StringManager>.me.GetById(StringIndex.Name377));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-207, 143), true);
                break;
            case 8:
                guidePanel.SetVisible(true);
                UIGrid1Instance _instanceGrid1 = PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                GameObject _goitem2 = _instanceGrid1.GetGuideItem(1001);
                guidePanel.updatePosAlpha(uiPositionTranslate(_goitem2), _goitem2, delegate()
                {
                    guidePanel.SetVisible(false);
                    _instanceGrid1.GuideClickGridCard(_goitem2);
                }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-207, 143), true);
                break;
            case 9:
                guidePanel.SetVisible(true);
                UIGrid1Instance _instanceGridBattle = PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_instanceGridBattle.m_close_Btn),
                    _instanceGridBattle.m_close_Btn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _instanceGridBattle.OnBattleHandle(null);
                    }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-9, -78), false);
                break;
            case 10:
                guidePanel.SetVisible(true);
                // Step 10 highlights the team-check panel's battle button; the tap calls
                // StartBattle with a null argument.
                UiCheckTeam _instanceRealGridBattle = PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck);
                guidePanel.updatePosAlpha(uiPositionTranslate(_instanceRealGridBattle.m_battle_Btn),
                    _instanceRealGridBattle.m_battle_Btn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _instanceRealGridBattle.StartBattle(null);
                    }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-26, -80), false);
                break;
            case 11:
                guidePanel.SetVisible(true);
                UiWin _battleWin = PanelManage.me.GetPanel<UiWin>(PanelID.BattleWinPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_battleWin.btnNext),
                    _battleWin.btnNext, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _battleWin.OnNextClick(null);
                    }
                , string.Empty);
                // Step 11 uploads progress while the win panel's next button is highlighted,
                // before the player taps.
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(197, 52), false);
                break;
            case 12:
                // Steps 12 to 18 share one gate: instanceId2 must be the current instance and not
                // yet recorded as cleared. If the gate fails, the increment is undone and false is
                // returned, so the same step is tried again on a later call. For example,
                // stepCount 13 on entry becomes 14, the gate fails, and it goes back to 13.
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    // The dialog steps 12 to 16 close through backFun, which hides the panel and
                    // calls GuideUpdate on the team-check panel.
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, false,
                                                       Singleton<StringManager>.me.GetById(StringIndex.Name622));
                    // Among the main steps, HideEffect is called only in steps 5, 12, 17, 28, 45
                    // and 62.
                    guidePanel.HideEffect();
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 13:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, false,
                                                  Singleton<StringManager>.me.GetById(StringIndex.Name623));
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 14:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    // Steps 14 and 15 turn the team-check panel's ShowKeZhiSprite off and then on
                    // again. Step 15 also shows an element through ShowDuiWeiGongJi, which step 16
                    // hides.
                    PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck).ShowKeZhiSprite(false);
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, true,
                                                  Singleton<StringManager>.me.GetById(StringIndex.Name624));
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 15:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck).ShowKeZhiSprite(true);
                    guidePanel.ShowDuiWeiGongJi();
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, false,
                                                  Singleton<StringManager>.me.GetById(StringIndex.Name625));
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 16:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    guidePanel.HideDuiWeiGongJi();
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, false,
                                                  Singleton<StringManager>.me.GetById(StringIndex.Name386));
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 17:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    UiCheckTeam _gridLineup1 = PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck);
                    // Step 17 draws a pointer from UpGridCard[1] to UpGridCard[2], and the tap
                    // starts the battle. UpGridCard must hold at least three entries here.
                    guidePanel.updateFromeGotoGo(uiPositionTranslate(_gridLineup1.UpGridCard[1]), _gridLineup1.UpGridCard[1],
                        uiPositionTranslate(_gridLineup1.UpGridCard[2]), _gridLineup1.UpGridCard[2]
                        , delegate()
                        {
                            guidePanel.SetVisible(false);
                            _gridLineup1.StartBattle(null);
                        }
                    , string.Empty);
                    guidePanel.HideEffect();
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 18:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    UiCheckTeam _instanceRealGridBattleSecond = PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_instanceRealGridBattleSecond.m_battle_Btn),
                        _instanceRealGridBattleSecond.m_battle_Btn, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _instanceRealGridBattleSecond.StartBattle(null);
                        }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name626));
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 19:
                // Steps 19 and 20 invert the first half of the gate: instanceId2 must now be
                // recorded as cleared while still being the current instance.
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    UiWin _winBack1 = PanelManage.me.GetPanel<UiWin>(PanelID.BattleWinPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_winBack1.btnNext),
                        _winBack1.btnNext, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _winBack1.OnNextClick(null);
                        }
                    , string.Empty);
                    guidePanel.IsSendSave = true;
                    SendToSeverSave();
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 20:
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2)&&GameData.Ins.currentInsanceId==instanceId2)
                {
                    guidePanel.SetVisible(true);
                    UIQuickMenu _quick3 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_quick3.mMenuBtn),
                        _quick3.mMenuBtn, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _quick3.OnMenuClick(null);
                        }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name630));
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 21:
                guidePanel.SetVisible(true);
                UIQuickMenu _quick2 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(_quick2.mMenuCardBtn),
                    _quick2.mMenuCardBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        // Stores hero id 1001 in UiListHeroData before the card menu opens. Step
                        // 22 then highlights the hero with that id in the hero list.
                        Singleton<UiListHeroData>.me.FromGuideId = 1001;
                        _quick2.OnMenuCardClick(null);
                    }
                , string.Empty);

                break;
            case 22:
                guidePanel.SetVisible(true);
                UiListhero _heroList1 = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                // GetAppointHero must find hero 1001. A null result would make uiPositionTranslate
                // aim at Vector3.one.
                GameObject _guideItem = _heroList1.GetAppointHero(1001);
                guidePanel.updatePosAlpha(uiPositionTranslate(_guideItem)
                   , _guideItem, delegate()
                   {
                       guidePanel.SetVisible(false);
                       _heroList1.HeroClick(_guideItem);
                   }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-192, -36), true);
                break;
            case 23:
                guidePanel.SetVisible(true);
                UiCard _cardSkill = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_cardSkill.uiCardTab.cardSkill)
                   , _cardSkill.uiCardTab.cardSkill, delegate()
                   {
                       guidePanel.SetVisible(false);
                       // Step 23 switches the card panel to its skill tab. Steps 24 and 25 then
                       // click the object returned by the skill view's guideGetGameObj.
                       _cardSkill.uiCardTab.OnTabClick(_cardSkill.uiCardTab.cardSkill);
                   }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-8, -3), false);
                break;
            case 24:
                guidePanel.SetVisible(true);
                UiCard _cardSkil2 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_cardSkil2.uiCardSkill.guideGetGameObj())
                    , _cardSkil2.uiCardSkill.guideGetGameObj()
                    , delegate()
                    {
                        guidePanel.SetVisible(false);
                        _cardSkil2.uiCardSkill.GuideClick();
                    }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(111, 180), false);
                break;
            case 25:
                // If the main panel is already showing, the step is abandoned without undoing the
                // increment. It uploads and returns false with stepCount left at 26, so step 25 is
                // skipped. Steps 40, 41 and 49 use the same pattern.
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    SendToSeverSave();
                    return false;
                }
                guidePanel.SetVisible(true);
                UiCard _cardSkill3 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_cardSkill3.uiCardSkill.guideGetGameObj())
                    , _cardSkill3.uiCardSkill.guideGetGameObj()
                    , delegate()
                    {
                        guidePanel.SetVisible(false);
                        _cardSkill3.uiCardSkill.GuideClick();
                    }
                , string.Empty);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                break;
            case 26:
                guidePanel.SetVisible(true);
                UiCard panelCard = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                // Steps 26 and 27, like steps 35, 36, 56 and 57 later, close the card panel and
                // then the hero list through their guide-specific close methods.
                guidePanel.updatePosAlpha(uiPositionTranslate(panelCard.m_backBtn)
                    , panelCard.m_backBtn
                    , delegate()
                    {
                        guidePanel.SetVisible(false);
                        panelCard.closeViewByGuide();
                    }
                , string.Empty);
                break;
            case 27:
                guidePanel.SetVisible(true);
                UiListhero panelHeroList = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelHeroList.m_guideCloseBtn)
                    , panelHeroList.m_guideCloseBtn
                    , delegate()
                    {
                        guidePanel.SetVisible(false);
                        panelHeroList.CloseViewByGuide();
                    }
                , string.Empty);
                break;
            case 28:
                // Step 28 draws the pointer the other way, from UpGridCard[2] to UpGridCard[1],
                // gated on instanceId3.
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId3)&&GameData.Ins.currentInsanceId==instanceId3)
                {
                    guidePanel.SetVisible(true);
                    UiCheckTeam _gridLineup3 = PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck);
                    guidePanel.updateFromeGotoGo(uiPositionTranslate(_gridLineup3.UpGridCard[2]), _gridLineup3.UpGridCard[2],
                        uiPositionTranslate(_gridLineup3.UpGridCard[1]), _gridLineup3.UpGridCard[1]
                        , delegate()
                        {
                            guidePanel.SetVisible(false);
                            _gridLineup3.StartBattle(null);
                        }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name389));
                    guidePanel.HideEffect();
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 29:
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId3)&&GameData.Ins.currentInsanceId==instanceId3)
                {
                    //需要下面两级判定战斗结束。战斗结束后就是第30步
                    stepCount = 30;
                    guidePanel.SetVisible(true);
                    UiCheckTeam _instanceRealGridBattle3 = PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_instanceRealGridBattle3.m_battle_Btn),
                        _instanceRealGridBattle3.m_battle_Btn, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _instanceRealGridBattle3.StartBattle(null);
                        }
                    , string.Empty);
                    SendToSeverSave();
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 30:
                // Step 30 requires instanceId3 to be recorded as cleared and still current.
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId3)&&GameData.Ins.currentInsanceId==instanceId3)
                {
                    guidePanel.SetVisible(true);
                    UIQuickMenu _quick = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_quick.mMenuBtn),
                        _quick.mMenuBtn, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _quick.OnMenuClick(null);
                        }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name635));
                    SendToSeverSave();
                 }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 31:
                guidePanel.SetVisible(true);
                UIQuickMenu _quick1 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(_quick1.mMenuCardBtn),
                    _quick1.mMenuCardBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        // Stores hero id 1001 again before the card menu opens, so that step 32
                        // can highlight the same hero.
                        Singleton<UiListHeroData>.me.FromGuideId = 1001;
                        _quick1.OnMenuCardClick(null);
                    }
                , string.Empty);

                break;
            case 32:
                guidePanel.SetVisible(true);
                UiListhero _heroList = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                GameObject _guideItem1 = _heroList.GetAppointHero(1001);
                guidePanel.updatePosAlpha(uiPositionTranslate(_guideItem1)
                   , _guideItem1, delegate()
                   {
                       guidePanel.SetVisible(false);
                       _heroList.HeroClick(_guideItem1);
                   }
                , string.Empty);
                break;
            case 33:
                guidePanel.SetVisible(true);
                UiCard _cardQuality = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                // Steps 33 and 54 press the quality upgrade button on tap. backCardFun then hides
                // the panel and calls updateGuide on the card panel.
                guidePanel.updatePosAlpha(uiPositionTranslate(_cardQuality.m_cardQualityPanel.mJinJieButton)
                   , _cardQuality.m_cardQualityPanel.mJinJieButton, delegate()
                   {
                       guidePanel.SetVisible(false);
                       _cardQuality.m_cardQualityPanel.OnSureUpgradeHandle(null);
                       backCardFun();
                   }
                , string.Empty);
                break;
            case 34:
                guidePanel.SetVisible(true);
                UiCard panelCardSkill = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                // Steps 34 and 55 show a text dialog on the card panel; dismissing it calls
                // updateGuide on that panel.
                guidePanel.updatePosAlphaGuid(Vector3.zero, null, delegate()
                {
                    guidePanel.SetVisible(false);
                    panelCardSkill.updateGuide();
                }
                , false, false, Singleton<StringManager>.me.GetById(StringIndex.Name636));
                SendToSeverSave();
                break;
            case 35:
                guidePanel.SetVisible(true);
                UiCard panelCard1 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelCard1.m_backBtn)
                    , panelCard1.m_backBtn
                    , delegate()
                    {
                        guidePanel.SetVisible(false);
                        panelCard1.closeViewByGuide();
                    }
                , string.Empty);
                break;
            case 36:
                guidePanel.SetVisible(true);
                UiListhero panelHeroList1 = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelHeroList1.m_guideCloseBtn)
                    , panelHeroList1.m_guideCloseBtn
                    , delegate()
                    {
                        guidePanel.SetVisible(false);
                        panelHeroList1.CloseViewByGuide();
                    }
                , string.Empty);
                break;
            case 37:
                // Once instanceId4 is cleared and current, step 37 has four outcomes. Owning card
                // 1010 jumps to step 50. A visible main panel re-highlights the instance button
                // and puts stepCount back to 37, so this step repeats. An existing quest 10001
                // jumps to 42. Otherwise the quick-menu button is highlighted and the chain
                // continues at 38.
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId4)&&GameData.Ins.currentInsanceId==instanceId4)
                {
                    if (Singleton<UiCardData>.me.IsHaveCard(1010))
                    {
                        // Both stepCount and m_curStep move to 50 and the jump is uploaded; false
                        // tells the caller no guide is on screen.
                        stepCount = 50;
                        m_curStep = stepCount;
                        SendToSeverSave();
                        return false;
                    }
                    if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                    {
                        guidePanel.SetVisible(true);
                        UiMain _mainInstance1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                        guidePanel.updatePosAlpha(uiPositionTranslate(_mainInstance1.m_instanceBtn), _mainInstance1.m_instanceBtn, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _mainInstance1.OnShowInstance(null);
                        }
                        , null);
                        guidePanel.AdjsutTipsAndRolePosition(new Vector2(201, 4), false);
                        // After the increment stepCount is 38; setting it to 37 undoes that, so
                        // the next call with this GuideType runs step 37 again.
                        stepCount = 37;
                        guidePanel.IsSendSave = true;
                        return false;
                    }

                    if (Singleton<FinishQuest>.me.IsHaveQuest(10001) == true)
                    {
                        // Jump to 42. When the quick menu is on screen, StartGuide is re-entered
                        // with GuideType.QuickMenuHero2, which runs only if that type's value
                        // equals the new stepCount.
                        stepCount = 42;
                        m_curStep = stepCount;
                        if (PanelManage.me.IsVisiblePanelById(PanelID.QuickMenu))
                            StartGuide(GuideType.QuickMenuHero2);
                        SendToSeverSave();
                        return false;
                    }

                    guidePanel.SetVisible(true);
                    UIQuickMenu _quick = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_quick.mMenuBtn),
                        _quick.mMenuBtn, delegate()
                        {
                            guidePanel.SetVisible(false);
                            _quick.OnMenuClick(null);
                        }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name631));
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 38:
                guidePanel.SetVisible(true);
                UIQuickMenu _quick5 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(_quick5.mMenuTaskBtn),
                    _quick5.mMenuTaskBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _quick5.OnMenuTaskClick(null);
                    }
                , string.Empty);
                guidePanel.IsSendSave = true;
                break;
            case 39:
                guidePanel.SetVisible(true);
                UiTask _task = PanelManage.me.GetPanel<UiTask>(PanelID.TaskPanel);
                // Step 39 finds the task item for quest 10001. It must be non-null, since the tap
                // handler calls GetComponent<TaskItemdata> on it to run onToFiniSh.
                GameObject _goItem1 = _task.getFixTaskItem(10001);
                guidePanel.updatePosAlpha(uiPositionTranslate(_goItem1), _goItem1,
                    delegate()
                    {
                        guidePanel.SetVisible(false);
                        _goItem1.GetComponent<TaskItemdata>().onToFiniSh(null);
                    }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(198, 131), true);
                break;
            case 40:
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    SendToSeverSave();
                    return false;
                }
                guidePanel.SetVisible(true);
                UIMailReward _taskConfirm = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
                // Step 40 closes the mail reward panel through its background click object.
                guidePanel.updatePosAlpha(uiPositionTranslate(_taskConfirm.m_objBgClick), _taskConfirm.m_objBgClick,
                    delegate()
                    {
                        guidePanel.SetVisible(false);
                        _taskConfirm.OnPressCloseHandle(null);
                    }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(198, 131), true);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                break;
            case 41:
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    SendToSeverSave();
                    return false;
                }
                guidePanel.SetVisible(true);
                UiTask _taskClose = PanelManage.me.GetPanel<UiTask>(PanelID.TaskPanel);
                // Step 41 highlights and then closes the task panel through its guide close
                // button.
                guidePanel.updatePosAlpha(uiPositionTranslate(_taskClose.m_closeBtnGuide), _taskClose.m_closeBtnGuide,
                    delegate()
                    {
                        guidePanel.SetVisible(false);
                        _taskClose.CloseViewByGuide();
                    }
                , Singleton<StringManager>.me.GetById(StringIndex.Name632));
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                break;
            case 42:
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    guidePanel.SetVisible(true);
                    UiMain _mainInstance1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_mainInstance1.m_instanceBtn), _mainInstance1.m_instanceBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _mainInstance1.OnShowInstance(null);
                    }
                        , null);
                    guidePanel.AdjsutTipsAndRolePosition(new Vector2(201, 4), false);
                    // Same rollback as in step 37: stepCount goes from 43 back to 42, so this step
                    // repeats from the main panel.
                    stepCount = 42;
                    guidePanel.IsSendSave = true;
                    return false;
                }
                guidePanel.SetVisible(true);
                UIQuickMenu _quick6 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(_quick6.mMenuBtn),
                    _quick6.mMenuBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _quick6.OnMenuClick(null);
                    }
                , string.Empty);
                guidePanel.IsSendSave = true;
                break;
            case 43:
                guidePanel.SetVisible(true);
                UIQuickMenu _quick7 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(_quick7.mMenuCardBtn),
                    _quick7.mMenuCardBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _quick7.OnMenuCardClick(null);
                    }
                , string.Empty);
                guidePanel.IsSendSave = true;
                break;
            case 44:
                guidePanel.SetVisible(true);
                UiListhero _hero3 = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_hero3.m_guideItem), _hero3.m_guideItem,
                    delegate()
                    {
                        guidePanel.SetVisible(false);
                        // Step 44's tap opens the highlighted hero, then calls
                        // StartGuide(GuideType.HeroCall2Talk). That call proceeds only if the type
                        // equals stepCount at tap time.
                        _hero3.OnClickHandle(_hero3.m_guideItem.GetComponent<HeroCard>().CardId, null, true);
                        StartGuide(GuideType.HeroCall2Talk);
                    }
                , string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-77, 185), true);
                break;
            case 45:
                // Steps 45 and 46 bail out when the main panel is visible. They jump to 47, record
                // it in m_curStep and try StartGuide(GuideType.HeroLevel1) before returning false.
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    stepCount = 47;
                    m_curStep = stepCount;
                    StartGuide(GuideType.HeroLevel1);
                    return false;
                }
                guidePanel.SetVisible(true);
                // Dismissing this dialog runs BackCallNaMei, which hides the panel and requests
                // GuideType.HeroCall2Talk1.
                guidePanel.updatePosAlphaGuid(Vector3.zero, null, BackCallNaMei, false, false,
                        Singleton<StringManager>.me.GetById(StringIndex.Name612));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-77, 185), true);
                guidePanel.HideEffect();
                SendToSeverSave();
                guidePanel.IsSendSave = true;
                break;
            case 46:
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    stepCount = 47;
                    m_curStep = stepCount;
                    StartGuide(GuideType.HeroLevel1);
                    return false;
                }
                guidePanel.SetVisible(true);
                UiAccquireTalk talkPanel = PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel);
                guidePanel.updatePosAlphaGuid(uiPositionTranslate(talkPanel.BackBtn), talkPanel.BackBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    // Hero id 1010 is stored for the hero list. If the list is already open, its
                    // guide is triggered at once and the id is reset to 0; otherwise 1010 stays
                    // stored.
                    Singleton<UiListHeroData>.me.FromGuideId = 1010;
                    
                    UiListhero list = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                    if (list.IsVisible())
                    {
                        list.TriggerListGuide(Singleton<UiListHeroData>.me.FromGuideId);
                        Singleton<UiListHeroData>.me.FromGuideId = 0;
                    }
                    talkPanel.ClosePanel();
                }
                    , false, false, Singleton<StringManager>.me.GetById(StringIndex.Name633));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-77, 185), true);
                SendToSeverSave();
                guidePanel.IsSendSave = true;
                break;
            case 47:
                // Step 47 first closes the talk panel if it is still open, then highlights hero
                // 1010 in the hero list.
                UiAccquireTalk talkPanel1 = PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel);
                if (talkPanel1.IsVisible())
                {
                    talkPanel1.ClosePanel();
                }
                guidePanel.SetVisible(true);
                UiListhero _heroNew = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                GameObject m_GuideItem1 = _heroNew.GetAppointHero(1010);
                guidePanel.updatePosAlpha(uiPositionTranslate(m_GuideItem1), m_GuideItem1,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _heroNew.HeroClick(m_GuideItem1);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name616));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-77, 185), true);
                guidePanel.IsSendSave = true;
                break;
            case 48:
                guidePanel.SetVisible(true);
                // Steps 48 and 49 both aim at btnUpgradLevel on the card panel's uiCardMain.
                UiCardMain uicard = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardMain;
                guidePanel.updatePosAlpha(uiPositionTranslate(uicard.btnUpgradLevel.gameObject), uicard.btnUpgradLevel.gameObject,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         // Step 48 presses level-up through BackUpCardLevel, which also refreshes
                         // the card panel's guide.
                         BackUpCardLevel(uicard);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name615));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-77, 185), true);
                break;
            case 49:
                if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) == true)
                {
                    SendToSeverSave();
                    return false;
                }
                guidePanel.SetVisible(true);
                UiCardMain uicard1 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardMain;
                guidePanel.updatePosAlpha(uiPositionTranslate(uicard1.btnUpgradLevel.gameObject),
                    uicard1.btnUpgradLevel.gameObject,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         // Step 49 calls the level-up handler directly and does not refresh the
                         // card guide, unlike step 48.
                         uicard1.OnButtonUpgradeLevelClick(null);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name613));
                SendToSeverSave();
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-77, 185), true);
                break;
            case 50:
                // Step 50 runs while instanceId5 is current and not yet cleared. If card 1010 is
                // already in GameData.Ins.m_gridTempArr, the step is only uploaded and counted as
                // done. Otherwise that card's grid item is highlighted, and progress is uploaded
                // once it is tapped.
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId5) && GameData.Ins.currentInsanceId == instanceId5)
                {
                    int guideId = 1010;
                    if (IsExsitCardIDFromGrid(guideId))
                    {
                        SendToSeverSave(); //直接放过第50步的引导
                    }
                    else
                    {
                        guidePanel.SetVisible(true);
                        UIGrid1Instance panelGrid1Instance =
                            PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                        GameObject objGuideItem = panelGrid1Instance.GetGuideItem(guideId);
                        guidePanel.updatePosAlpha(uiPositionTranslate(objGuideItem), objGuideItem, delegate ()
                       {
                           guidePanel.SetVisible(false);
                           panelGrid1Instance.GuideClickGridCard(objGuideItem);
                           SendToSeverSave();
                       }, Singleton<StringManager>.me.GetById(StringIndex.Name634));
                    }
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 51:
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId6) && GameData.Ins.currentInsanceId == instanceId6)
                {
                    int iCardId = 1035;
                    // Step 51: when card 1035 has Quality 1 or lower, the quick menu is
                    // highlighted; any higher quality jumps to step 58. For example, Quality 2
                    // sets stepCount to 58 and returns true with no highlight. Both outcomes
                    // upload. GetSingleCard must find card 1035, since .card is read without a
                    // check.
                    if (Singleton<CardList>.me.GetSingleCard(iCardId).card.Quality <= 1)
                    {
                        guidePanel.SetVisible(true);
                        UIQuickMenu _quick = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                        guidePanel.updatePosAlpha(uiPositionTranslate(_quick.mMenuBtn),
                            _quick.mMenuBtn, delegate ()
                           {
                               guidePanel.SetVisible(false);
                               _quick.OnMenuClick(null);
                           }
                        , Singleton<StringManager>.me.GetById(StringIndex.Name635));
                    }
                    else
                    {
                        stepCount = 58;
                    }
                    guidePanel.IsSendSave = true;
                    SendToSeverSave();
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 52:
                guidePanel.SetVisible(true);
                UIQuickMenu panelQuick = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelQuick.mMenuCardBtn),
                    panelQuick.mMenuCardBtn, delegate ()
                   {
                       guidePanel.SetVisible(false);
                       // Steps 52 and 59 store hero id 1035 before opening the card menu, and
                       // steps 53 and 60 highlight that hero.
                       Singleton<UiListHeroData>.me.FromGuideId = 1035;
                       panelQuick.OnMenuCardClick(null);
                   }
                , string.Empty);
                break;
            case 53:
                guidePanel.SetVisible(true);
                UiListhero _heroList3 = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                GameObject _guideItem3 = _heroList3.GetAppointHero(1035);
                guidePanel.updatePosAlpha(uiPositionTranslate(_guideItem3)
                   , _guideItem3, delegate ()
                  {
                      guidePanel.SetVisible(false);
                      _heroList3.HeroClick(_guideItem3);
                  }
                , string.Empty);
                break;
            case 54:
                guidePanel.SetVisible(true);
                UiCard _cardQuality3 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_cardQuality3.m_cardQualityPanel.mJinJieButton)
                   , _cardQuality3.m_cardQualityPanel.mJinJieButton, delegate ()
                  {
                      guidePanel.SetVisible(false);
                      _cardQuality3.m_cardQualityPanel.OnSureUpgradeHandle(null);
                      backCardFun();
                  }
                , string.Empty);
                break;
            case 55:
                guidePanel.SetVisible(true);
                UiCard panelCardSkill1 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlphaGuid(Vector3.zero, null, delegate ()
                {
                    guidePanel.SetVisible(false);
                    panelCardSkill1.updateGuide();
                }
                , false, false, Singleton<StringManager>.me.GetById(StringIndex.Name637));
                SendToSeverSave();
                break;
            case 56:
                guidePanel.SetVisible(true);
                UiCard panelCard2 = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelCard2.m_backBtn)
                    , panelCard2.m_backBtn
                    , delegate ()
                    {
                        guidePanel.SetVisible(false);
                        panelCard2.closeViewByGuide();
                    }
                , string.Empty);
                break;
            case 57:
                guidePanel.SetVisible(true);
                UiListhero panelHeroList2 = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelHeroList2.m_guideCloseBtn)
                    , panelHeroList2.m_guideCloseBtn
                    , delegate ()
                    {
                        guidePanel.SetVisible(false);
                        panelHeroList2.CloseViewByGuide();
                    }
                , string.Empty);
                break;
            case 58:
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId8) && GameData.Ins.currentInsanceId == instanceId8)
                {
                    // Step 58 shows the star-upgrade path only when item 1035 is in the bag and
                    // card 1035 is at Star 1. Otherwise stepCount jumps to 63 and is uploaded, and
                    // true is still returned.
                    if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(1035) && Singleton<CardList>.me.GetSingleCard(1035).card.Star == 1)
                    {
                        guidePanel.SetVisible(true);
                        UIQuickMenu _quick = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                        guidePanel.updatePosAlpha(uiPositionTranslate(_quick.mMenuBtn),
                            _quick.mMenuBtn, delegate ()
                           {
                               guidePanel.SetVisible(false);
                               _quick.OnMenuClick(null);
                           }
                        , Singleton<StringManager>.me.GetById(StringIndex.Name893));
                        guidePanel.IsSendSave = true;
                        SendToSeverSave();
                    }
                    else
                    {
                        stepCount = 63;
                        SendToSeverSave();//直接skip
                    }
                }
                else
                {
                    stepCount--;
                    return false;
                }

                break;
            case 59:
                guidePanel.SetVisible(true);
                UIQuickMenu panelQuick1 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                guidePanel.updatePosAlpha(uiPositionTranslate(panelQuick1.mMenuCardBtn),
                    panelQuick1.mMenuCardBtn, delegate ()
                   {
                       guidePanel.SetVisible(false);
                       Singleton<UiListHeroData>.me.FromGuideId = 1035;
                       panelQuick1.OnMenuCardClick(null);
                   }
                , string.Empty);
                break;
            case 60:
                guidePanel.SetVisible(true);
                UiListhero _heroList31 = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                GameObject _guideItem31 = _heroList31.GetAppointHero(1035);
                guidePanel.updatePosAlpha(uiPositionTranslate(_guideItem31)
                   , _guideItem31, delegate ()
                  {
                      guidePanel.SetVisible(false);
                      _heroList31.HeroClick(_guideItem31);
                  }
                , string.Empty);
                break;
            case 61:
                guidePanel.SetVisible(true);
                UiCard _cardStar = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                // Step 61 presses the star-upgrade button. Step 62 then shows the closing dialog
                // through backFunHide and uploads.
                guidePanel.updatePosAlpha(uiPositionTranslate(_cardStar.uiCardMain.btnUpgradStar.gameObject), _cardStar.uiCardMain.btnUpgradStar.gameObject,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _cardStar.uiCardMain.OnButtonUpgradeStarClick(null);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name428));
                guidePanel.IsSendSave = true;
                break;
            case 62:
                guidePanel.SetVisible(true);
                guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFunHide, false, false,
                                              Singleton<StringManager>.me.GetById(StringIndex.Name894));
                guidePanel.HideEffect();
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                break;
            case 63:
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2_10) && GameData.Ins.currentInsanceId == instanceId2_10)
                {
                    // When the god data reports a level-up, the chain jumps to step 66 and returns
                    // true, unlike the jumps in steps 37, 45 and 46, which return false.
                    if (DataManager.getGodData().IsHaveLevelup())
                    {
                        stepCount = 66;
                        m_curStep = stepCount;
                        SendToSeverSave();
                        return true;//直接跳到GodAnimatLvUp处
                    }
                    else
                    {
                        guidePanel.SetVisible(true);
                        UIInstance _instance8 = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
                        // Otherwise step 63 highlights the instance panel's back button.
                        guidePanel.updatePosAlpha(uiPositionTranslate(_instance8.m_backBtn), _instance8.m_backBtn, delegate ()
                        {
                            guidePanel.SetVisible(false);
                            _instance8.BackButtonClick(null);
                        }, Singleton<StringManager>.me.GetById(StringIndex.Name640));
                    }
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;
            case 64:
                guidePanel.SetVisible(true);
                UiMain _mainGodAnimal = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_mainGodAnimal.m_GodBtn), _mainGodAnimal.m_GodBtn, delegate ()
                {
                    guidePanel.SetVisible(false);
                    // Steps 64 and 65 open the god panel from the main screen and then press its
                    // activation button.
                    _mainGodAnimal.OnShowGodAnimation(null);
                }
                        , string.Empty);
                guidePanel.IsSendSave = true;
                break;
            case 65:
                guidePanel.SetVisible(true);
                UiNewGodPanel _god = PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_god.m_activationBtn.gameObject), _god.m_activationBtn.gameObject,
                delegate ()
                {
                    guidePanel.SetVisible(false);
                    _god.OnActivationHandle(null);
                }, Singleton<StringManager>.me.GetById(StringIndex.Name641));
                guidePanel.IsSendSave = true;
                break;
            case 66:
                // Step 66 saves the current grid selection array to local storage under
                // GridInstancePutongLast, then highlights the grid panel's god tab.
                Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridInstancePutongLast, GameData.Ins.m_gridTempArr);
                guidePanel.SetVisible(true);
                UIGrid1Instance _gridTab = PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_gridTab.m_godTab), _gridTab.m_godTab, delegate ()
                {
                    guidePanel.SetVisible(false);
                    _gridTab.OnTabClick(_gridTab.m_godTab);
                   
                }, Singleton<StringManager>.me.GetById(StringIndex.Name642));
                break;
            case 67:
                guidePanel.SetVisible(true);
                UIGrid1Instance _gridClick = PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                // Steps 67 and 68 click the grid panel's m_itemGo, then trigger the grid battle
                // through its close button, as steps 7 to 9 did.
                guidePanel.updatePosAlpha(uiPositionTranslate(_gridClick.m_itemGo), _gridClick.m_itemGo, delegate ()
                {
                    guidePanel.SetVisible(false);
                    _gridClick.GuideClickGridCard(_gridClick.m_itemGo);
                    
                }, string.Empty);
                break;
            case 68:
                guidePanel.SetVisible(true);
                UIGrid1Instance _gridBattle = PanelManage.me.GetPanel<UIGrid1Instance>(PanelID.GridInstancePanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_gridBattle.m_close_Btn), _gridBattle.m_close_Btn, delegate ()
                {
                    guidePanel.SetVisible(false);
                    _gridBattle.OnBattleHandle(null);
                    
                }, string.Empty);
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(0, 35), false);
                break;
            case 69:
                // Step 69 requires instanceId3_10 to be cleared and current, and highlights the
                // instance panel's JingYingBtn.
                if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId3_10) && GameData.Ins.currentInsanceId == instanceId3_10)
                {
                    guidePanel.SetVisible(true);
                    UIInstance _instance8 = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_instance8.JingYingBtn), _instance8.JingYingBtn, delegate ()
                    {
                        guidePanel.SetVisible(false);
                        _instance8.TriggerInstaceClick(_instance8.JingYingBtn);
                    }, Singleton<StringManager>.me.GetById(StringIndex.Name643));
                }
                else
                {
                    stepCount--;
                    return false;
                }
                break;

            case 70:
                // Step 70 only uploads. After it stepCount is 71, and any later accepted value
                // reaches default, which still advances the counter and returns true.
                SendToSeverSave();
                break;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// 十连召唤的引导
    /// </summary>
    public void callCardFinish()
    {
        // Highlights the confirm button on the call reward panel; the tap calls OnButtonQueDing.
        // It neither fetches guidePanel nor checks stepCount, so the caller decides when it
        // applies.
        Debuger.Log("--------------------------------- callCardFinish");
        guidePanel.SetVisible(true);
        UiCallReward _callReward = PanelManage.me.GetPanel<UiCallReward>(PanelID.CallRewardPanel);
        guidePanel.updatePosAlpha(uiPositionTranslate(_callReward.m_okBtn), _callReward.m_okBtn,
            delegate()
            {
                guidePanel.SetVisible(false);
                _callReward.OnButtonQueDing(null);
            }
        , string.Empty);
        guidePanel.AdjsutTipsAndRolePosition(new Vector2(-171, -58), false);
    }
    /// <summary>
    /// Performs the same highlight and tap handling as callCardFinish, under a separate entry
    /// point.
    /// </summary>
    public void callCardFinish2()
    {   
        Debuger.Log("--------------------------------- callCardFinish2");
        guidePanel.SetVisible(true);
        UiCallReward _callRewardDiamond = PanelManage.me.GetPanel<UiCallReward>(PanelID.CallRewardPanel);
        guidePanel.updatePosAlpha(uiPositionTranslate(_callRewardDiamond.m_okBtn), _callRewardDiamond.m_okBtn,
            delegate()
            {
                guidePanel.SetVisible(false);
                _callRewardDiamond.OnButtonQueDing(null);
            }
        , string.Empty);
        guidePanel.AdjsutTipsAndRolePosition(new Vector2(-171, -58), false);
    }
    public void callCardBack()
    {
        Debuger.Log("--------------------------------- callCardBack");
        // Acts only when stepCount is 4, the value right after step 3 has been accepted. It
        // highlights the call panel's back button and closes that panel on tap.
        if (stepCount == 4)
        {
            guidePanel.SetVisible(true);
            UiCallHero _callBack = PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_callBack.m_backBtn), _callBack.m_backBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _callBack.onCloseBack();

            }
            , Singleton<StringManager>.me.GetById(StringIndex.Name644));
        }
    }
    /// <summary>
    /// 英雄列表的名将引导
    /// </summary>
    public void CardBackGuide()
    {
        // Shown only while stepCount is 20 and flag 13 is unset. The flag is written and uploaded
        // as soon as the highlight appears, not on tap, so the hint shows once even if the player
        // never taps. ReGuideMain can also set flag 13, which suppresses this hint.
        if (stepCount == 20 && !Utils.getGuideValue(13))
        {
            guidePanel.SetVisible(true);
            UiCard _card = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_card.m_backBtn), _card.m_backBtn, delegate() {
                guidePanel.SetVisible(false);
                _card.closeViewByGuide();
            }
            , string.Empty);
            Utils.setGuideValue(13);
            guidePanel.IsSendSave = true;
            SendToSeverSave();

            guidePanel.IsAutoHideSelf = true;
        }
    }
    public void HeroListBackGuide()
    {
        // Same pattern as CardBackGuide, for the hero list's guide close button and keyed on flag
        // 14.
        if (stepCount == 20 && !Utils.getGuideValue(14))
        {
            guidePanel.SetVisible(true);
            UiListhero _callBack = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_callBack.m_guideCloseBtn), _callBack.m_guideCloseBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _callBack.CloseViewByGuide();

            }
            , string.Empty);
            Utils.setGuideValue(14);
            guidePanel.IsSendSave = true;
            SendToSeverSave();

            guidePanel.IsAutoHideSelf = true;
        }
    }

    /// <summary>
    /// V8.1.xml圣物
    /// </summary>
    public bool EquipOnGuide()
    {
        // Entry to the equipment guide, keyed on flag 11 and on CheckIsCanEquipOn. The tap on the
        // main hero button sets equipStep to 0, which arms StartEquipGuide. Returns true only when
        // the highlight was shown.
        if (!Utils.getGuideValue(11))
        {
            if (Singleton<UiCardData>.me.CheckIsCanEquipOn())
            {
                if (guidePanel == null)
                    guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
                guidePanel.SetVisible(true);
                UiMain _callBack = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_callBack.m_heroBtn), _callBack.m_heroBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    _callBack.OnMenuClickHandle(_callBack.m_heroBtn);
                    equipStep = 0;

                }
                , Singleton<StringManager>.me.GetById(StringIndex.Name645));
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Progress of the equipment sub-guide: -1 means idle, 0 means armed by EquipOnGuide, and 1 to
    /// 5 are the shown stages.
    /// </summary>
    private int equipStep = -1;
    /// <summary>
    /// Advances equipStep by one per call and shows that stage. From -1 the increment gives 0,
    /// which hits default, resets to -1 and returns false; from 0 it shows stage 1. After stage 5
    /// the next call gets 6 and also resets. Once flag 11 is set, the switch is skipped and the
    /// method returns true without showing anything.
    /// </summary>
    public bool StartEquipGuide()
    {
        if (!Utils.getGuideValue(11))
        {
            equipStep++;
            switch (equipStep)
            {
                case 1:
                    guidePanel.SetVisible(true);
                    UiListhero _heroList = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                    // Stage 1 highlights the first card in CardList.cards, so that list must not
                    // be empty.
                    GameObject _guideItem1 = _heroList.GetAppointHero(Singleton<CardList>.me.cards[0].card.Id);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_guideItem1)
                       , _guideItem1, delegate()
                       {
                           guidePanel.SetVisible(false);
                           _heroList.HeroClick(_guideItem1);
                       }
                    , string.Empty);
                    guidePanel.IsSendSave = true;
                    break;
                case 2:
                    guidePanel.SetVisible(true);
                    UiCard _cardSkill = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_cardSkill.uiCardTab.cardEquip)
                       , _cardSkill.uiCardTab.cardEquip, delegate()
                       {
                           guidePanel.SetVisible(false);
                           // Sets the equipment view's show type to 0 before switching to the
                           // equipment tab.
                           PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardEquip.SetShowType(0);
                           _cardSkill.uiCardTab.OnTabClick(_cardSkill.uiCardTab.cardEquip);
                       }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name646));
                    guidePanel.IsSendSave = true;
                    guidePanel.AdjsutTipsAndRolePosition(new Vector2(-8, -3), false);
                    break;
                case 3:
                    guidePanel.SetVisible(true);
                    UiCard _cardEquip = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_cardEquip.uiCardEquip.m_guideItem)
                        , _cardEquip.uiCardEquip.m_guideItem, delegate()
                       {
                           guidePanel.SetVisible(false);
                           _cardEquip.uiCardEquip.m_guideItem.GetComponent<uiEquipBagItem>().OnEquipClick();
                       }
                    , string.Empty);
                    guidePanel.IsSendSave = true;
                    break;
                case 4:
                    guidePanel.SetVisible(true);
                    UiCard _cardEquipOn = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_cardEquipOn.uiCardEquipChange.mEquipBackBtn)
                        , _cardEquipOn.uiCardEquipChange.mEquipBackBtn, delegate()
                       {
                           guidePanel.SetVisible(false);
                           _cardEquipOn.uiCardEquipChange.OnChangeEquipBtnClick(null);
                           // Stage 4 advances itself: after the change-equip click it calls
                           // StartEquipGuide, which moves straight on to stage 5.
                           StartEquipGuide();
                       }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name647));
                    guidePanel.IsSendSave = true;
                    break;
                case 5:
                    guidePanel.SetVisible(true);
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, false,
                                                  Singleton<StringManager>.me.GetById(StringIndex.Name648));
                    // Stage 5 writes flag 11 and uploads when the final dialog is shown; the
                    // dialog closes through backFun.
                    Utils.setGuideValue(11);
                    guidePanel.HideEffect();
                    guidePanel.IsSendSave = true;
                    SendToSeverSave();
                    break;
                default:
                    equipStep = -1;
                    return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Marks the equipment guide done and uploads; does nothing when flag 11 is already set.
    /// </summary>
    public void SendEquipGuide()
    {
        if (!Utils.getGuideValue(11))
        {
            Utils.setGuideValue(11);
            SendToSeverSave();
        }
    }

    /// <summary>
    /// Progress of the star-upgrade sub-guide, on the same scheme as equipStep: upStarGuide sets it
    /// to 0, and upStarGuideProgress advances it through 1 to 5.
    /// </summary>
    private int upStarStep = -1;
    /// <summary>
    /// Starts the star-upgrade sub-guide only when instanceId2_8 is cleared and current, card 1035
    /// is at Star 1 and flag 26 is unset.
    /// </summary>
    public bool upStarGuide()
    {
        // && evaluates left to right, so GetSingleCard(1035).card is read only after both instance
        // checks pass.
        if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2_8) && GameData.Ins.currentInsanceId == instanceId2_8 && Singleton<CardList>.me.GetSingleCard(1035).card.Star == 1 && !Utils.getGuideValue(26))
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            guidePanel.SetVisible(true);
            upStarStep = 0;
            // Closing this dialog runs backUpstarFunHide, which calls upStarGuideProgress and so
            // shows stage 1.
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, backUpstarFunHide, false, false, Singleton<StringManager>.me.GetById(StringIndex.Name893));
            guidePanel.IsSendSave = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Resume helper for steps 58 to 61, used by ReGuideMain. If instanceId8 is not cleared, it
    /// sets stepCount to 58 and returns false. With at least 20 of item 1035 and card 1035 at Star
    /// 1, it sets stepCount to 60 and highlights the hero button: 25 items gives 60, while 10 items
    /// falls through. Any other case sets stepCount to 63 and returns false.
    /// </summary>
    public bool upstarGuideRepeat()
    {
        if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId8))
        {
            stepCount = 58;
            return false;
        }
        // ContainsKey is checked first and && short-circuits, so the bag indexer is only read for
        // a key that exists.
        if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(1035) && Singleton<UserData>.me.player.Bag.Item[1035] >= 20 && Singleton<CardList>.me.GetSingleCard(1035).card.Star == 1)
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            guidePanel.SetVisible(true);
            stepCount = 60;
            UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_heroBtn), _main1.m_heroBtn,
                 delegate()
                 {
                     guidePanel.SetVisible(false);
                     Singleton<UiListHeroData>.me.FromGuideId = 1035;
                     _main1.OnMenuClickHandle(_main1.m_heroBtn);
                 }
            , Singleton<StringManager>.me.GetById(StringIndex.Name893));
        // This line is still inside the if block despite its indentation.
        guidePanel.IsSendSave = true;
        return true;
        }
        stepCount = 63;
        return false;
    }

    /// <summary>
    /// Advances upStarStep by one per call. Stages 1 to 3 walk through the quick menu, the card
    /// menu (storing hero 1035) and that hero. Stage 4 highlights the star-upgrade button, and
    /// stage 5 shows the final dialog, writes flag 26 and uploads. Values outside 1 to 5 reset to
    /// -1 and return false; with flag 26 set it returns true without showing anything.
    /// </summary>
    public bool upStarGuideProgress()
    {
        if (!Utils.getGuideValue(26))
        {
            upStarStep++;
            switch (upStarStep)
            {
                case 1:
                    guidePanel.SetVisible(true);
                    UIQuickMenu _quick = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_quick.mMenuBtn),
                        _quick.mMenuBtn, delegate ()
                       {
                           guidePanel.SetVisible(false);
                           _quick.OnMenuClick(null);
                       }
                    , string.Empty);
                    guidePanel.IsSendSave = true;
                    break;
                case 2:
                    guidePanel.SetVisible(true);
                    UIQuickMenu _quick1 = PanelManage.me.GetPanel<UIQuickMenu>(PanelID.QuickMenu);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_quick1.mMenuCardBtn),
                        _quick1.mMenuCardBtn, delegate ()
                       {
                           guidePanel.SetVisible(false);
                           Singleton<UiListHeroData>.me.FromGuideId = 1035;
                           _quick1.OnMenuCardClick(null);
                       }
                    , string.Empty);
                    guidePanel.IsSendSave = true;
                    break;
                case 3:
                    guidePanel.SetVisible(true);
                    UiListhero _heroList = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
                    GameObject _guideItem1 = _heroList.GetAppointHero(1035);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_guideItem1)
                       , _guideItem1, delegate ()
                      {
                          guidePanel.SetVisible(false);
                          _heroList.HeroClick(_guideItem1);
                      }
                    , string.Empty);
                    guidePanel.IsSendSave = true;
                    break;
                case 4:
                    guidePanel.SetVisible(true);
                    UiCard _cardStar = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_cardStar.uiCardMain.btnUpgradStar.gameObject), _cardStar.uiCardMain.btnUpgradStar.gameObject,
                         delegate()
                         {
                             guidePanel.SetVisible(false);
                             _cardStar.uiCardMain.OnButtonUpgradeStarClick(null);
                         }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name428));
                    guidePanel.IsSendSave = true;
                    guidePanel.AdjsutTipsAndRolePosition(new Vector2(-58, 80), true);
                    break;
                case 5:
                    guidePanel.SetVisible(true);
                    guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFunHide, false, false, Singleton<StringManager>.me.GetById(StringIndex.Name894));
                    Utils.setGuideValue(26);
                    guidePanel.HideEffect();
                    guidePanel.IsSendSave = true;
                    SendToSeverSave();
                    break;
                default:
                    upStarStep = -1;
                    return false;
            }
        }
        return true;
    }
    #endregion

    #region 限时活动开启指引

    /// <summary>
    /// Id of the activity whose three-stage guide is in progress, or -1 when none is.
    /// ActivityOpenGuide claims it, ActivityIntoGuide checks it and ActivityTextTips clears it.
    /// </summary>
    public int m_curCanOpenId = -1;
    /// <summary>
    /// Starts an activity guide only when no other is in progress, and returns false while a
    /// previous id is still held. The id selects the tip for the activity button: ids 0 to 8 have a
    /// text, and any other id still starts the guide with an empty tip.
    /// </summary>
    public bool ActivityOpenGuide(int id)
    {
        if (m_curCanOpenId == -1)
        {
            m_curCanOpenId = id;
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            guidePanel.SetVisible(true);
            UiMain _callBack = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            string tips = string.Empty;
            switch (m_curCanOpenId)
            {
                case 0:
                    //1充值
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name650);
                    break;
                case 1:
                    //2金币不足
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name651);
                    break;
                case 2:
                    //3限时群召唤
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name652);
                    break;
                case 3:
                    //4最强远征军
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name653);
                    break;
                case 4:
                    //5最强军悬赏令
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name654);
                    break;
                case 5:
                    //6限时礼包
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name655);
                    break;
                case 6:
                    //7充值返利
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name656);
                    break;
                case 7:
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name1067);
                    break;
                case 8:
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name1066);
                    break;
                default:
                    break;
            }

            guidePanel.updatePosAlpha(uiPositionTranslate(_callBack.m_ActivityBtn), _callBack.m_ActivityBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _callBack.OnActivityShow(null);
            }, tips);
            guidePanel.IsSendSave = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Second stage: while an id is held, highlights the activity screen's go button. It does not
    /// clear the id.
    /// </summary>
    public bool ActivityIntoGuide()
    {
        if (m_curCanOpenId != -1)
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            guidePanel.SetVisible(true);
            UiActivityMainScene _callBack = PanelManage.me.GetPanel<UiActivityMainScene>(PanelID.ActivityMainScenePanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_callBack.m_GotoBtn), _callBack.m_GotoBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _callBack.OnGotoHandle(null);
            }, string.Empty);
            guidePanel.IsSendSave = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Final stage: picks the closing text for the held id and shows it as a dialog that closes
    /// through backFun, which also calls GuideUpdate on the team-check panel. It then resets the id
    /// to -1, so ActivityOpenGuide can run again. For example, after ActivityOpenGuide(3) this
    /// shows the case 3 text and frees the slot.
    /// </summary>
    public void ActivityTextTips()
    {
        if (m_curCanOpenId != -1)
        {
            guidePanel.SetVisible(true);
            string tips = string.Empty;
            switch (m_curCanOpenId)
            {
                case 0:
                    //7充值
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name657);
                    break;
                case 1:
                    //8金币不足
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name658);
                    break;
                case 2:
                    //9限时群召唤
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name659);
                    break;
                case 3:
                    //10最强远征军
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name660);
                    break;
                case 4:
                    //11最强军悬赏令
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name661);
                    break;
                case 5:
                    //12限时礼包
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name662);
                    break;
                case 6:
                    //13充值返利
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name663);
                    break;
                case 7:
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name1069);
                    break;
                case 8:
                    tips = Singleton<StringManager>.me.GetById(StringIndex.Name1068);
                    break;
                default:
                    break;
            }
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFun, false, false,
                                              tips);
            guidePanel.HideEffect();
            guidePanel.IsSendSave = true;
            m_curCanOpenId = -1;
        }
    }
    #endregion
    #region 恢复引导
    /// <summary>
    /// Restores the main guide by mapping the saved stepCount to a step that can be reached from
    /// the main screen, highlighting that step's entry button where needed. It returns true when it
    /// set up a resume. When no range matches, it falls back to the Guide16 non-forced guide.
    /// </summary>
    public bool ReGuideMain()
    {
        if (guidePanel == null)
            guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
        // Saved steps 2 and 3 both re-highlight the main panel's call button without changing
        // stepCount.
        if (stepCount == 2)
        {
            guidePanel.SetVisible(true);
            UiMain _main = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_main.m_callBtn), _main.m_callBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _main.OnShowCall(null);
            }
            , Singleton<StringManager>.me.GetById(StringIndex.Name422));
            guidePanel.IsSendSave = true;
            guidePanel.AdjsutTipsAndRolePosition(new Vector2(-16, 6), false);
            return true;
        }
        if (stepCount == 3)
        {
            guidePanel.SetVisible(true);
            UiMain _main = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_main.m_callBtn), _main.m_callBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _main.OnShowCall(null);
            }
            , Singleton<StringManager>.me.GetById(StringIndex.Name422));
            guidePanel.IsSendSave = true;
            guidePanel.AdjsutTipsAndRolePosition(new Vector2(-16, 6), false);
            return true;
        }
        // Any value from 5 to 10 restarts the grid-instance part at 5. The grid selection is
        // cleared to seven zeros in memory and in local storage, then the instance button is
        // highlighted.
        if (stepCount == 5 ||stepCount==6||stepCount==7||stepCount==8||stepCount==9||stepCount==10)
        {
            stepCount = 5;
            GameData.Ins.m_gridTempArr = new int[] { 0, 0, 0, 0, 0, 0, 0 };
            Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridInstancePutongLast, GameData.Ins.m_gridTempArr);

            guidePanel.SetVisible(true);
            UiMain _mainInstance = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_mainInstance.m_instanceBtn), _mainInstance.m_instanceBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _mainInstance.OnShowInstance(null);
            }
                    , Singleton<StringManager>.me.GetById(StringIndex.Name423));
            guidePanel.IsSendSave = true;
            guidePanel.AdjsutTipsAndRolePosition(new Vector2(201, 4), false);
            return true;
        }
        if (stepCount == 20 || stepCount == 21 || stepCount == 22 || stepCount == 23 || stepCount == 24)
        {
            // Saved values 20 to 24 resume at 22 from the hero button, but only once instanceId2
            // is cleared; otherwise the checks below continue.
            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2))
            {
                stepCount = 22;
                guidePanel.SetVisible(true);
                UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_heroBtn), _main1.m_heroBtn,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _main1.OnMenuClickHandle(_main1.m_heroBtn);
                     }
                , string.Empty);
                return true;
            }
        }
        // This range and 34 to 36 further down only move the counter (25 to 27 become 28, 34 to 36
        // become 37) and return true without showing anything.
        if (stepCount == 25 || stepCount == 26 || stepCount == 27)
        {
            stepCount = 28;
            return true;
        }
        if (stepCount == 29)
        {
            // 29 becomes 28 but does not return, so the later checks run with 28. None of them
            // match it, so control reaches the Guide16 fallback.
            stepCount = 28;

        }
        if (stepCount == 30 || stepCount == 31 || stepCount == 32 || stepCount == 33)
        {
            // Saved 30 to 33 with instanceId3 cleared. If no quality step-up is available, the
            // current instance is set to instanceId3, which step 30's gate compares against;
            // stepCount becomes 30 and the instance button is highlighted. Otherwise the counter
            // moves back to 20, with flag 13 set and uploaded. Both paths return true.
            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId3))
            {
                if (!Singleton<UiCardData>.me.IsHaveQualityStepup())
                {
                    GameData.Ins.currentInsanceId = instanceId3;


                    stepCount = 30;
                    guidePanel.SetVisible(true);
                    UiMain _mainInstance = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_mainInstance.m_instanceBtn), _mainInstance.m_instanceBtn, delegate()
                    {
                        guidePanel.SetVisible(false);
                        _mainInstance.OnShowInstance(null);
                    }, string.Empty);
                    guidePanel.IsSendSave = true;
                }
                else
                {
                    stepCount = 20;
                    m_curStep = stepCount;
                    Utils.setGuideValue(13);
                    SendToSeverSave();
                }
                return true;
            }
        }
        if (stepCount == 34 || stepCount == 35 || stepCount == 36)
        {
            stepCount = 37;
            return true;
        }
        if (stepCount == 37 || stepCount == 38 || stepCount == 39)
        {
            // Saved 37 to 39 with instanceId4 cleared. Owning card 1010 jumps to 50 and returns
            // false. Having quest 10001 sets 42 and falls through; 42 then matches the next block,
            // which with the quest present sets 44 and highlights the hero button. Otherwise the
            // counter becomes 39 and the task button is highlighted.
            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId4))
            {
                if (Singleton<UiCardData>.me.IsHaveCard(1010))
                {
                    stepCount = 50;
                    SendToSeverSave();
                    return false;
                }
                if (Singleton<FinishQuest>.me.IsHaveQuest(10001))
                {
                    stepCount = 42;
                    SendToSeverSave();
                }
                else
                {
                    stepCount = 39;
                    guidePanel.SetVisible(true);
                    UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                    guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_TaskBtn), _main1.m_TaskBtn,
                         delegate()
                         {
                             guidePanel.SetVisible(false);
                             _main1.OnMenuClickHandle(_main1.m_TaskBtn);
                         }
                    , string.Empty);
                    return true;
                }
            }
        }
        if (stepCount == 40 || stepCount == 41 || stepCount == 42 || stepCount == 43 || stepCount == 44)
        {
            // Saved 40 to 44 resume at 44 from the hero button when quest 10001 exists. Without it
            // they fall back to 39 at the task button.
            if (Singleton<FinishQuest>.me.IsHaveQuest(10001))
            {
                stepCount = 44;
                guidePanel.SetVisible(true);
                UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_heroBtn), _main1.m_heroBtn,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _main1.OnMenuClickHandle(_main1.m_heroBtn);
                     }
                , string.Empty);
            }
            else
            {
                stepCount = 39;
                guidePanel.SetVisible(true);
                UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_TaskBtn), _main1.m_TaskBtn,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _main1.OnMenuClickHandle(_main1.m_TaskBtn);
                     }
                , string.Empty);
            }
            return true;
        }
        if (stepCount == 45 || stepCount == 46 || stepCount == 47)
        {
            // Saved 45 to 47 resume at 47; the tap stores hero id 1010 in UiListHeroData before
            // the hero menu opens.
            stepCount = 47;
            guidePanel.SetVisible(true);
            UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_heroBtn), _main1.m_heroBtn,
                 delegate()
                 {
                     guidePanel.SetVisible(false);
                     Singleton<UiListHeroData>.me.FromGuideId = 1010;
                     _main1.OnMenuClickHandle(_main1.m_heroBtn);
                 }
            , string.Empty);
            return true;
        }
        if (stepCount == 52 || stepCount == 53 || stepCount == 54)
        {
            int iCardID = 1035;
            // Saved 52 to 54: when card 1035 has Quality 1 or lower, the guide resumes at 53 from
            // the hero button. Otherwise stepCount becomes 58 and execution falls into the 58 to
            // 61 block below, which calls upstarGuideRepeat.
            if (Singleton<CardList>.me.GetSingleCard(iCardID).card.Quality <= 1)
            {
                stepCount = 53;
                guidePanel.SetVisible(true);
                UiMain _main1 = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_main1.m_heroBtn), _main1.m_heroBtn,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         Singleton<UiListHeroData>.me.FromGuideId = iCardID;
                         _main1.OnMenuClickHandle(_main1.m_heroBtn);
                     }
                , string.Empty);
                return true;
            }
            else
            {
                stepCount = 58;
            }
        }
        // 55 to 57 move to 58 and return at once, so upstarGuideRepeat is not consulted on this
        // call.
        if (stepCount == 55 || stepCount == 56 || stepCount == 57)
        {
            stepCount = 58;
            return true;
        }
        if (stepCount == 58 || stepCount == 59 || stepCount == 60 || stepCount == 61)
        {
            // upstarGuideRepeat may itself rewrite stepCount to 58, 60 or 63; only a true result
            // ends the method here.
            if (upstarGuideRepeat())
                return true;

        }
        // Fallback: the non-forced Guide16 runs if its condition holds. GetGuideNotForced returns
        // null until Init has added Guide16, so Init must have run.
        GuideBase guide16 = Singleton<GuideManager>.me.GetGuideNotForced(GuideNotForced.Guide16);
        if (guide16.IsFitCondition())
        {
            guide16.ProcessGuide();
            return true;
        }
        return false;
    }
    #endregion

    #region 通用方法和变量

    /// <summary>
    /// Close handler of step 45's dialog. It hides the panel and requests GuideType.HeroCall2Talk1,
    /// which StartGuide accepts only if it equals stepCount at that moment.
    /// </summary>
    private void BackCallNaMei()
    {
        guidePanel.SetVisible(false);
        StartGuide(GuideType.HeroCall2Talk1);
    }
    /// <summary>
    /// Returns the world point the guide aims at: the object's transform position or, when a
    /// BoxCollider is attached, the collider's center mapped through localToWorldMatrix. Example:
    /// an object at (2,0,0) with scale 2 and collider center (0.5,0,0) gives (3,0,0). A null object
    /// returns Vector3.one instead of throwing.
    /// </summary>
    public Vector3 uiPositionTranslate(GameObject go)
    {
        if (go == null)
            return Vector3.one;
        Vector3 vec = go.transform.position;

        BoxCollider bc = go.GetComponent<BoxCollider>();
        if (bc != null)
        {
            vec = go.transform.localToWorldMatrix.MultiplyPoint(bc.center);
        }
        return vec;
    }
    /// <summary>
    /// Same computation as uiPositionTranslate but without the null check. The battle-guide methods
    /// call it, so their go must not be null.
    /// </summary>
    private Vector3 uiPositionTranslate1(GameObject go)
    {
        Vector3 vec = go.transform.position;
        BoxCollider bc = go.GetComponent<BoxCollider>();
        if (bc != null)
        {
            vec = go.transform.localToWorldMatrix.MultiplyPoint(bc.center);
        }
        return vec;
    }
    /// <summary>
    /// Uploads guide progress with the quest/guide request. It sends stepCount as it stands at the
    /// moment of the call, which is why the jump branches assign the counter before calling this.
    /// The player's Guide Separate, OpenFunc and ClickFunc values go with it, and the reply is
    /// handled by onGuideHandler.
    /// </summary>
    public void SendToSeverSave()
    {
        Debuger.Log("SendToSeverSave"
            + Singleton<UserData>.me.player.Guide.ClickFunc);
        MsgCallBackHandler handler = onGuideHandler;
        SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("quest/guide", handler, false, new UrlParam[]
        {
            UrlParam.GenParams("sequeue", stepCount),
            UrlParam.GenParams("separate", Singleton<UserData>.me.player.Guide.Separate),
            UrlParam.GenParams("openfunc", Singleton<UserData>.me.player.Guide.OpenFunc),
            UrlParam.GenParams("clickfunc", Singleton<UserData>.me.player.Guide.ClickFunc)
        });
    }
    /// <summary>
    /// Once instanceId8 is among the cleared instances, each reply reports an af_guidefinish
    /// AppsFlyer event. The event carries stepCount as read when the reply arrives, which can
    /// differ from the value that was sent.
    /// </summary>
    private void onGuideHandler(List<MsgData> data)
    {
        if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId8))
        {
            Game.Ins.AppsFlyerTrack("af_guidefinish", null, stepCount.ToString());
        }
    }
    public bool MainInstance()
    {
        Debuger.Log("--------------------------------- MainInstance");
        // One-time instance-button hint keyed on flag 1, shown once the main chain is past step
        // 41: stepCount 42 or more shows it, 41 does not. The flag is written and uploaded when
        // the hint is shown.
        if (stepCount > 41 && !Utils.getGuideValue(1))//限制一次
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            guidePanel.SetVisible(true);
            UiMain _mainInstance = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_mainInstance.m_instanceBtn), _mainInstance.m_instanceBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _mainInstance.OnShowInstance(null);
            }
                                , null);
            Utils.setGuideValue(1);
            guidePanel.IsSendSave = true;
            SendToSeverSave();
            return true;
        }
        return false;
    }
    /// <summary>
    /// V8.0.xml 卡牌品阶未达到最大品阶将出现,点击进行引导
    /// </summary>
    public bool FirstUpgradeQuality()
    {
        // One-time quality-upgrade hint keyed on flag 2. It shows only when CheckHeroJinJie
        // approves the card currently held by UiCardData, and the flag is written and uploaded at
        // show time.
        Debuger.Log("--------------------------------- FirstUpgradeQuality");
        if (!Utils.getGuideValue(2))//限制一次
        {
            if (Singleton<UiCardData>.me.CheckHeroJinJie(Singleton<UiCardData>.me.card))
            {
                if (guidePanel == null)
                    guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
                guidePanel.SetVisible(true);
                UiCard _card = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_card.uiCardMain.btnUpgradUp.gameObject), _card.uiCardMain.btnUpgradUp.gameObject,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _card.uiCardMain.OnButtonUpgradeUpClick(null);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name427));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-58, 10), true);
                Utils.setGuideValue(2);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// V8.0.xml 有卡牌满足进阶条件将出现,点击进行引导
    /// </summary>
    public bool FirstUpgradeStar()
    {
        // Same pattern as FirstUpgradeQuality, for the star-upgrade button; keyed on flag 3 and
        // CheckHeroShengXing.
        Debuger.Log("--------------------------------- FirstUpgradeStar");
        if (!Utils.getGuideValue(3))//限制一次
        {
            if (Singleton<UiCardData>.me.CheckHeroShengXing(Singleton<UiCardData>.me.card ))
            {
                if (guidePanel == null)
                    guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
                guidePanel.SetVisible(true);
                UiCard _card = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_card.uiCardMain.btnUpgradStar.gameObject), _card.uiCardMain.btnUpgradStar.gameObject,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _card.uiCardMain.OnButtonUpgradeStarClick(null);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name428));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-58, 80), true);
                Utils.setGuideValue(3);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One-time god-panel activation hint keyed on flag 4, shown only while the god data's
    /// CheckRedPoint returns true.
    /// </summary>
    public bool FirstGodAnimal()
    {
        Debuger.Log("--------------------------------- FirstGodAnimal");
        if (!Utils.getGuideValue(4))//限制一次
        {
            if (DataManager.getGodData().CheckRedPoint())
            {
                if (guidePanel == null)
                    guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
                guidePanel.SetVisible(true);
                UiNewGodPanel _god = PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_god.m_activationBtn.gameObject), _god.m_activationBtn.gameObject,
                     delegate()
                     {
                         guidePanel.SetVisible(false);
                         _god.OnActivationHandle(null);
                     }
                , Singleton<StringManager>.me.GetById(StringIndex.Name429));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-100, 70), true);
                Utils.setGuideValue(4);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One-time hint on the instance panel's back button, keyed on flag 5 with no other condition.
    /// IsAutoHideSelf is set, and the flag is written before the player taps.
    /// </summary>
    public bool FirstGodAnimalTaskBack()
    {
        Debuger.Log("--------------------------------- FirstGodAnimal");
        if (!Utils.getGuideValue(5))//限制一次
        {
            if (guidePanel == null)
                guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
            guidePanel.SetVisible(true);
            UIInstance _instanceBack = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
            guidePanel.updatePosAlpha(uiPositionTranslate(_instanceBack.m_backBtn), _instanceBack.m_backBtn, delegate()
            {
                guidePanel.SetVisible(false);
                _instanceBack.BackButtonClick(null);
            }
                                , Singleton<StringManager>.me.GetById(StringIndex.Name430));
            guidePanel.AdjsutTipsAndRolePosition(new Vector2(-23, 132), true);
            guidePanel.IsAutoHideSelf = true;
            Utils.setGuideValue(5);
            guidePanel.IsSendSave = true;
            SendToSeverSave();
            return true;
        }
        return false;
    }
    /// <summary>
    /// One-time hint on the main panel's god button, keyed on flag 6. It shows only once the player
    /// has 20 or more cleared instances: with 19 it returns false and leaves the flag unset.
    /// </summary>
    public bool FirstGodAnimalTask()
    {
        Debuger.Log("--------------------------------- FirstGodAnimal");
        if (Singleton<UserData>.me.player.Instance.Instances.Count >= 20)
        {
            if (!Utils.getGuideValue(6))//限制一次
            {
                if (guidePanel == null)
                    guidePanel = PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel);
                guidePanel.SetVisible(true);
                UiMain _mainTask = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
                guidePanel.updatePosAlpha(uiPositionTranslate(_mainTask.m_GodBtn), _mainTask.m_GodBtn, delegate()
                {
                    guidePanel.SetVisible(false);
                    _mainTask.OnShowGodAnimation(null);
                }
                                    , Singleton<StringManager>.me.GetById(StringIndex.Name431));
                guidePanel.AdjsutTipsAndRolePosition(new Vector2(-278, -5), true);
                guidePanel.IsAutoHideSelf = true;
                Utils.setGuideValue(6);
                guidePanel.IsSendSave = true;
                SendToSeverSave();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One-time dialog on entering chapter 1 before instanceId2_1 is cleared, keyed on flag 12. It
    /// uses guidePanel without fetching it.
    /// </summary>
    public void FirstChapterInto(int curChapter)
    {
        if (!Utils.getGuideValue(12)&&!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId2_1)&&curChapter==1)
        {
            guidePanel.SetVisible(true);
            guidePanel.updatePosAlphaGuid(Vector3.zero, null, backFunHide, false, false,
                                          Singleton<StringManager>.me.GetById(StringIndex.Name649));
            Utils.setGuideValue(12);
            guidePanel.IsSendSave = true;
            SendToSeverSave();
        }
    }

    /// <summary>
    /// 关闭方法
    /// </summary>
    private void backFun()
    {
        // Shared dialog close handler: hides the panel and calls GuideUpdate on the team-check
        // panel. Main steps 12 to 16, equipment stage 5 and ActivityTextTips all close through it.
        guidePanel.SetVisible(false);
        PanelManage.me.GetPanel<UiCheckTeam>(PanelID.GridEnemyCheck).GuideUpdate();
    }

    /// <summary>
    /// Close handler that only hides the panel, used by step 62, upStarGuideProgress stage 5 and
    /// FirstChapterInto.
    /// </summary>
    private void backFunHide()
    {
        guidePanel.SetVisible(false);
    }

    /// <summary>
    /// 进阶关闭
    /// </summary>
    private void backQualityFun()
    {
        // Hides the panel and calls OnGuideHandle on the hero list panel.
        guidePanel.SetVisible(false);
        PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel).OnGuideHandle();
    }

    /// <summary>
    /// 卡牌界面引导
    /// </summary>
    private void backCardFun()
    {
        // Hides the panel and calls updateGuide on the card panel; used after the quality-upgrade
        // taps in steps 33 and 54.
        guidePanel.SetVisible(false);
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).updateGuide();
    }

    /// <summary>
    /// 英雄升级关闭
    /// </summary>
    /// <param name="cardpanel"></param>
    private void BackUpCardLevel(UiCardMain cardpanel)
    {
        // Presses the level-up button, then refreshes the card panel's guide. Unlike backCardFun
        // it does not hide the panel, because step 48's tap handler has already done so.
        cardpanel.OnButtonUpgradeLevelClick(null);
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).updateGuide();
    }

    #region 英雄升星引导
    /// <summary>
    /// 英雄升星隐藏之后的引导
    /// </summary>
    private void backUpstarFunHide()
    {
        // Closes upStarGuide's dialog and advances the star-upgrade sub-guide to its next stage.
        guidePanel.SetVisible(false);
        upStarGuideProgress();
    }
    #endregion

    #region 16步引导的相关方法

    /// <summary>
    /// 第十六步的关闭方法
    /// </summary>
    private void CallFirstDiamondNoSpendCallCardBack()
    {
        // Hides the panel and switches only the panel, not the scene, to ChooseHeroPanel.
        guidePanel.SetVisible(false);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChooseHeroPanel, null, true);
    }

    #endregion
    #region 新手16步召唤之后的引导7步

    /// <summary>
    /// Looks up a non-forced guide; returns null for any key that Init did not register.
    /// </summary>
    public GuideBase GetGuideNotForced(GuideNotForced eGuide)
    {
        if (m_mapGuideNotForcedMgr.ContainsKey(eGuide))
        {
            return m_mapGuideNotForcedMgr[eGuide];
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Linear search of GameData.Ins.m_gridTempArr for a card id; step 50 uses it to skip its
    /// highlight when card 1010 is already placed. The array must be non-null. After ReGuideMain
    /// clears it to zeros, any non-zero id returns false.
    /// </summary>
    private bool IsExsitCardIDFromGrid(int iCardId)
    {
        int[] gridcards = GameData.Ins.m_gridTempArr;
        for (int i = 0; i < gridcards.Length; i++)
        {
            if (gridcards[i] == iCardId)
                return true;
        }
        return false;
    }
    #endregion
}
