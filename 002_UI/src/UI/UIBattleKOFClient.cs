/*
 * Drives the KOF battle panel: HP and MP bars, three portraits per side, up to five buff icons per
 * side, a two-digit step counter, and timed banners. OnEventKOFRoundOverStart stores which sides
 * add or sub, then calls SetKO, which shows either a KO or a timeout/draw banner and returns its
 * display time. The update method polls the TimePoints: KO ends in the winner banner; winner,
 * timeout and draw end in the transition; the transition ends by restoring the content and
 * starting the next round. InitBattleKOF must run first, since it fills the portrait lists.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleClient;
using BattleInterface;
using System;

namespace UI
{
public class UIBattleKOFClient : PanelBase
{
        const PanelID id = PanelID.BattleKOFPanel;

        /// <summary>
        /// Banner display times in seconds; the matching TimePoint is reset with these when each
        /// banner is shown.
        /// </summary>
        float fKOTime = 2.001f;
        float fChaoShiTime = 3.0f;
        float fPingJuTime = 3.0f;
        float fRoundTime = 2.25f;
        float fGuoChangTime = 3.0f;
        float fWinTime = 2.25f;

        GameObject pContentObj;

        UISprite pShiWeiSp;
        UISprite pGeWeiSp;


        UISlider leftHpSl;
        UISlider rightHpSl;

        UISlider leftHpSlDi;
        UISlider rightHpSlDi;

        UISlider leftMpSl;
        UISlider rightMpSl;
        GameObject leftMpEffect;
        GameObject rightMpEffect;

        GameObject pChaoShi;
        GameObject pPingJu;

        GameObject pRound;
        UISprite pRoundNum;

        GameObject pKO;

        GameObject pGuoChang;

        GameObject pleftWin;
        GameObject prightWin;
        /// <summary>
        /// Round-end flags; they are written only in OnEventKOFRoundOverStart and read by SetKO,
        /// SetWin and SetIconAndKuang.
        /// </summary>
        bool isleftAdd = false;
        bool isrightAdd = false;
        bool isOver = false;
        bool m_bIsLeftSub = false;
        bool m_bIsRightSub = false;

        TimePoint timeKO = new TimePoint();
        TimePoint timeChaoShi = new TimePoint();
        TimePoint timePingJu = new TimePoint();
        TimePoint timeRound = new TimePoint();
        TimePoint timeGuoChang = new TimePoint();

        TimePoint timeWin = new TimePoint();

        UISprite[] leftIcons = new UISprite[3];
        UISprite[] rightIcons = new UISprite[3];

        UISprite[] leftKuangs = new UISprite[3];
        UISprite[] rightKuangs = new UISprite[3];

        GameObject[] leftChas = new GameObject[3];
        GameObject[] rightChas = new GameObject[3];


        UISprite[] leftBuffSprites = new UISprite[5];
        UISprite[] rightBuffSprites = new UISprite[5];

        /// <summary>
        /// Role lists filled in InitIconAndKuang; the first three entries fill the portrait slots.
        /// </summary>
        List<ClientRole> m_listLeftRoledatas = new List<ClientRole>();
        List<ClientRole> m_listRightRoledatas = new List<ClientRole>();

        GameObject pPauseObj;
        BattleClient.BattlePlayPause currentPlayPause;
        GameObject pauseBattle;

        
        bool hasShowFirst = false;

        public Action SingleKOFBack;

	    /// <summary>
	    /// Scratch list reused by RefreshBuff to skip repeated icons; it is cleared on each call.
	    /// </summary>
	    List<string> buffIconList = new List<string>();

        public override string GetResPath()
        {
					return "UiKOFBattle.prefab";
        }
		
        public override PanelID GetPanelID()
        {
            return PanelID.BattleKOFPanelClient;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            pContentObj = PanelTools.Find(this.Root, "Content");

            pShiWeiSp = PanelTools.Find<UISprite>(this.Root, "Content/HuiHeShu/ShiWei");
            pGeWeiSp = PanelTools.Find<UISprite>(this.Root, "Content/HuiHeShu/GeWei");

            leftHpSl = PanelTools.Find<UISlider>(this.Root, "Content/AnchorTopLeft/GongFang/HpContent");
            rightHpSl = PanelTools.Find<UISlider>(this.Root, "Content/AnchorTopRight/ShouFang/HpContent");

            leftHpSlDi = PanelTools.Find<UISlider>(this.Root, "Content/AnchorTopLeft/GongFang/HpContentDi");
            rightHpSlDi = PanelTools.Find<UISlider>(this.Root, "Content/AnchorTopRight/ShouFang/HpContentDi");

            leftMpSl = PanelTools.Find<UISlider>(this.Root, "Content/AnchorTopLeft/GongFang/MpContent");
            rightMpSl = PanelTools.Find<UISlider>(this.Root, "Content/AnchorTopRight/ShouFang/MpContent");
            leftMpEffect = PanelTools.Find(this.Root, "Content/AnchorTopLeft/GongFang/MpContent/MpEffect");
            rightMpEffect = PanelTools.Find(this.Root, "Content/AnchorTopRight/ShouFang/MpContent/MpEffect");

            pChaoShi = PanelTools.Find(this.Root, "Content/UiKOFBattle_ChaoShi_Animator");
            pPingJu = PanelTools.Find(this.Root, "Content/UiKOFBattle_PingJu_Animator");

            pRound = PanelTools.Find(this.Root, "Content/UiKOFBattle_Round_Animator");
            pRoundNum = PanelTools.Find<UISprite>(this.Root, "Content/UiKOFBattle_Round_Animator/Round/Num");
            
            pKO = PanelTools.Find(this.Root, "Content/UiKOFBattle_KO_Animator");

            pGuoChang = PanelTools.Find(this.Root, "UiKOFBattle_GuoChang_Animator");

            pleftWin = PanelTools.Find(this.Root, "Content/AnchorTopLeft/GongFang/UiKOFBattle_Winner_Animator_Left");
            prightWin = PanelTools.Find(this.Root, "Content/AnchorTopRight/ShouFang/UiKOFBattle_Winner_Animator_Right");
            
            // Hierarchy slots are named 1 to 3, while the arrays use 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                leftIcons[i] = PanelTools.Find<UISprite>(this.Root, "Content/AnchorTopLeft/GongFang/TouXiang/" + (i + 1) + "/Icon");
                rightIcons[i] = PanelTools.Find<UISprite>(this.Root, "Content/AnchorTopRight/ShouFang/TouXiang/" + (i + 1) + "/Icon");

                leftKuangs[i] = PanelTools.Find<UISprite>(this.Root, "Content/AnchorTopLeft/GongFang/TouXiang/" + (i + 1) + "/Kuang");
                rightKuangs[i] = PanelTools.Find<UISprite>(this.Root, "Content/AnchorTopRight/ShouFang/TouXiang/" + (i + 1) + "/Kuang");

                leftChas[i] = PanelTools.Find(this.Root, "Content/AnchorTopLeft/GongFang/TouXiang/" + (i + 1) + "/Cha");
                rightChas[i] = PanelTools.Find(this.Root, "Content/AnchorTopRight/ShouFang/TouXiang/" + (i + 1) + "/Cha");
            }

            pauseBattle = PanelTools.FindChild(this.Root, "UiBattlePause");

            pPauseObj = PanelTools.FindChild(this.Root, "ZhanTing");
            UIEventListener.Get(PanelTools.Find(this.Root, "ZhanTing")).onClick = OnButtonPause;
            for (int i = 0; i < 5; i++)
            {
                leftBuffSprites[i] = PanelTools.Find<UISprite>(this.Root, "Content/AnchorTopLeft/GongFang/Buff/buff" + i);
                rightBuffSprites[i] = PanelTools.Find<UISprite>(this.Root, "Content/AnchorTopRight/ShouFang/Buff/buff" + i);
            }

            // Every animated banner plays at half speed; each is hidden when its TimePoint fires
            // in update, not when its clip ends.
            pRound.GetComponent<Animator>().speed = 0.5f;
            pKO.GetComponent<Animator>().speed = 0.5f;
            pGuoChang.GetComponent<Animator>().speed = 0.5f;
            pleftWin.GetComponent<Animator>().speed = 0.5f;
            prightWin.GetComponent<Animator>().speed = 0.5f;
            pChaoShi.GetComponent<Animator>().speed = 0.5f;
            pPingJu.GetComponent<Animator>().speed = 0.5f;

            pPauseObj.SetActive(false);

        this.SetVisible(false);
    }

    private void OnButtonPause(GameObject go)
    {
        // The pause button ends the battle with the BattleSkip result instead of pausing.
        BattleClient.BattleManageController.Instance.EndBattle(BattleClient.BattleResultType.BattleSkip);
    }



    protected override void onShow()
    {
        base.onShow();
        leftMpEffect.SetActive(false);
        rightMpEffect.SetActive(false);
        pauseBattle.gameObject.SetActive(false);
    }
    public override void update()
    {
        base.update();

        // Checked in this order each frame. KO end calls KOBack and starts the winner banner;
        // winner, timeout and draw ends each start the transition; the transition end sets up the
        // next round.
        if (timeKO.Try())
        {
            pKO.SetActive(false);
            Singleton<BattleClient.BattleClient>.me.KOBack(isleftAdd, isrightAdd);
            SetWin();
        }
        if (timeChaoShi.Try())
        {
            pChaoShi.SetActive(false);

            SetGuoChangShow();
        }
        if (timePingJu.Try())
        {
            pPingJu.SetActive(false);

            SetGuoChangShow();
        }
        if (timeRound.Try())
        {
            pRound.SetActive(false);
        }
        if (timeWin.Try())
        {
            pleftWin.SetActive(false);
            prightWin.SetActive(false);
            SetGuoChangShow();
        }
        if (timeGuoChang.Try())
        {
            pGuoChang.SetActive(false);

            pContentObj.SetActive(true);

            // Each new round restarts the step counter display at 10.
            SetStepCount(10);
            
            SetRoundStart(Singleton<BattleClient.BattleClient>.me.m_iKOFRound);

            Singleton<BattleClient.BattleClient>.me.ProcessKOFRoundDatas();
            // Portraits are rotated after ProcessKOFRoundDatas, using the flags from the last
            // round end.
            SetIconAndKuang();
        }
    }

    
    /// <summary>
    /// Resets every display for a new battle and rebuilds the role lists, which later calls index
    /// into.
    /// </summary>
    public void InitBattleKOF(BattleClient.BattleData battledata)
    {
        ResetHpAndMp();
        InitIconAndKuang(battledata);
        SetStepCount(10);
        pChaoShi.SetActive(false);
        pPingJu.SetActive(false);
        pRound.SetActive(false);
        pKO.SetActive(false);
        pleftWin.SetActive(false);
        prightWin.SetActive(false);
        ResetBuffsShow();

        pContentObj.SetActive(true);

        pGuoChang.SetActive(false);
        SingleKOFBack = null;
        // Allows the round-1 banner to show once more in this battle.
        hasShowFirst = false;
    }



    public void SetGuoChangShow()
    {
        // Hides the main content while the transition plays; the transition's end in update turns
        // it back on.
        pContentObj.SetActive(false);
        pGuoChang.SetActive(true);
        timeGuoChang.Reset(fGuoChangTime);
    }
    public void SetRoundStart(int index)
    {
        // Round 1 plays sound and banner only the first time per battle; later calls with 1 return
        // early.
        if (index == 1)
        {
            if (!hasShowFirst)
            {
                hasShowFirst = true;
            }
            else
            {
                return;
            }
        }

        SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui_kof/k_round" + index, AudioManager.ChannelName.KOF, false, false);

        pRound.SetActive(true);
        timeRound.Reset(fRoundTime);
        // Index 3 gives "Audios/ui_kof/k_round3" and sprite "KOF/HuiHe03"; the "0" is fixed, so 10
        // would give "KOF/HuiHe010".
        pRoundNum.spriteName = "KOF/HuiHe0" + index;
    }


    private void OnFinishHandle()
    {
        prightWin.SetActive(false);
        pleftWin.SetActive(false);
        pKO.SetActive(false);
        pChaoShi.SetActive(false);
        pRound.SetActive(false);
    }

    public void SetIconAndKuang()
    {
        // Moves the front role to the back: [A, B, C] becomes [B, C, A]. Remove takes the first
        // occurrence, which is index 0. Each list needs at least three entries or the slot loop
        // throws.
        if (isleftAdd || (!isleftAdd && isOver))
        {
            ClientRole lastRole = m_listLeftRoledatas[0];
            m_listLeftRoledatas.Remove(lastRole);
            m_listLeftRoledatas.Add(lastRole);

            for (int i = 0; i < 3; i++)
            {
                RoleData data = m_listLeftRoledatas[i].data;
                leftIcons[i].spriteName = data.Icon;

                // Pads quality to four digits: quality 7 gives "cardquality/kapaipinzhi_0007", and
                // 12 gives "cardquality/kapaipinzhi_0012".
                string kuangname = data.Quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";

                leftKuangs[i].spriteName = kuangname + data.Quality;

                // The Cha overlay marks roles that have died.
                if (m_listLeftRoledatas[i].hasDeath)
                {
                    leftChas[i].SetActive(true);
                }
                else
                {
                    leftChas[i].SetActive(false);
                }
            }
        }
        if (isrightAdd || (!isrightAdd && isOver))
        {
            ClientRole lastRole = m_listRightRoledatas[0];
            m_listRightRoledatas.Remove(lastRole);
            m_listRightRoledatas.Add(lastRole);

            for (int i = 0; i < 3; i++)
            {
                RoleData data = m_listRightRoledatas[i].data;
                rightIcons[i].spriteName = data.Icon;

                string kuangname = data.Quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";

                rightKuangs[i].spriteName = kuangname + data.Quality;
                if (m_listRightRoledatas[i].hasDeath)
                {
                    rightChas[i].SetActive(true);
                }
                else
                {
                    rightChas[i].SetActive(false);
                }
            }
        }
    }

    public void ResetHpAndMp()
    {
        leftHpSl.value = 1;
        rightHpSl.value = 1;
        leftMpSl.value = 0;
        rightMpSl.value = 0;

        // The back sliders restart full as well, so no drain animation carries over from a
        // previous battle.
        leftHpSlDi.value = 1;
        rightHpSlDi.value = 1;
    }

    public void SetHpAndMp(BattleClient.ClientRole role)
    {
        // Camp index 0 is the left side; any other index updates the right.
        bool isLeft = role.camp.campIndex == 0;
        if (isLeft)
        {
            // Hp 300 of MaxHp 1200 gives 0.25. The front bar jumps there at once, while the back
            // bar is tweened to it. A MaxHp of 0 gives a float NaN or infinity rather than an
            // exception.
            float leftHp = (float)role.data.Hp / (float)role.data.MaxHp;
            leftHpSl.value = leftHp;

            TweenSliderValue.TweenToTargetValue(leftHpSlDi.gameObject, leftHp, 1);

            leftMpSl.value = (float)role.data.Mp / (float)role.data.MaxMp;
            // The full-MP effect shows only when Mp equals MaxMp exactly.
            if (leftMpSl.value == 1)
            {
                leftMpEffect.SetActive(true);
            }
            else
            {
                leftMpEffect.SetActive(false);
            }

        }
        else
        {
            float rightHp = (float)role.data.Hp / (float)role.data.MaxHp;
            rightHpSl.value = rightHp;

            TweenSliderValue.TweenToTargetValue(rightHpSlDi.gameObject, rightHp, 1);

            rightMpSl.value = (float)role.data.Mp / (float)role.data.MaxMp;
            if (rightMpSl.value == 1)
            {
                rightMpEffect.SetActive(true);
            }
            else
            {
                rightMpEffect.SetActive(false);
            }

        }
    }

    private void InitIconAndKuang(BattleClient.BattleData battledata)
    {
        m_listLeftRoledatas.Clear();
        m_listRightRoledatas.Clear();
        
        // Role slots 0 to 5 feed the left list and 9 to 14 the right; null slots are skipped, so
        // each list holds up to six roles in slot order.
        for (int i = 0; i < 6; i++)
        {
            int index = 9 + i;
            var li = Singleton<BattleClient.BattleClient>.me.roles[index];
            if (li != null)
            {
                m_listRightRoledatas.Add(li);
            }


            index = 0 + i;
            var lu = Singleton<BattleClient.BattleClient>.me.roles[index];
            if (lu != null)
            {
                m_listLeftRoledatas.Add(lu);
            }
        }

        Debuger.Log("m_listLeftRoledatas(" + m_listLeftRoledatas.Count + "),m_listRightRoledatas(" + m_listRightRoledatas.Count + ")");

        // Assumes each side has at least three roles; fewer makes the indexing throw.
        for (int i = 0; i < 3; i++)
        {
            RoleData data = m_listLeftRoledatas[i].data;
            leftIcons[i].spriteName = data.Icon;

            string kuangname = data.Quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";

            leftKuangs[i].spriteName = kuangname + data.Quality;

            leftChas[i].SetActive(false);

            RoleData rightdata = m_listRightRoledatas[i].data;
            rightIcons[i].spriteName = rightdata.Icon;

          string kuangname_right = rightdata.Quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";

            rightKuangs[i].spriteName = kuangname_right + rightdata.Quality;
            rightChas[i].SetActive(false);
        }
    }
    public void SetStepCount(int p)
    {
        // 10 shows "1" and "0"; any other value p shows "0" then p, so 7 shows "0" and "7". Only 0
        // to 10 render as two digits.
        if (p == 10)
        {
            pShiWeiSp.spriteName = "KOF/1";
            pGeWeiSp.spriteName = "KOF/0";
        }
        else
        {
            pShiWeiSp.spriteName = "KOF/0";
            pGeWeiSp.spriteName = "KOF/" + p;
        }
    }

    public void ResetBuffsShow()
    {
        // The left array's length also bounds the right array; both hold five sprites.
        for (int i = 0; i < leftBuffSprites.Length; i++)
        {
            leftBuffSprites[i].gameObject.SetActive(false);
            rightBuffSprites[i].gameObject.SetActive(false);
        }
    }
    public void SetBuff(BattleClient.ClientRole role)
    {
        // Stations below 8 use the left buff row; all others use the right.
        if ((int)role.statioin < 8)
        {
            RefreshBuff(role, leftBuffSprites);
        }
        else
        {
            RefreshBuff(role, rightBuffSprites);
        }
    }

    void RefreshBuff(  BattleClient.ClientRole role,UISprite[] sprites)
    {
        if (role == null)
        {
            return;
        }
        int index = 0;
        buffIconList.Clear();
        for (int i = 0; i < role.buffs.Count; i++)
        {
            // Only the first buff with a given icon gets a slot. Icons [a, a, b] fill slots 0 and
            // 1 with a and b, and slots 2 to 4 are hidden below.
            if (role.buffs[i] != null && role.buffs[i].data.Icon != null && buffIconList.Contains(role.buffs[i].data.Icon)==false)
            {
                sprites[index].gameObject.SetActive(true);

                // With the debug instance present, the slot is made visible but its atlas and
                // sprite are left unchanged.
                if (BattleClientDebug.GetInstance() == null)
                {
                    // Gallery "Icon2" uses the Icon2 atlas with a "Buff2/" prefix; anything else
                    // uses the Word2 atlas with "Icon2/Buff2/".
                    if (role.buffs[i].data.IconGallery.Equals("Icon2"))
                    {
                        sprites[index].atlas = Game.Ins.atlasIcon2;
                        sprites[index].spriteName = "Buff2/" + role.buffs[i].data.Icon;
                    }
                    else
                    {
                        sprites[index].atlas = Game.Ins.atlasWord2;
                        sprites[index].spriteName = "Icon2/Buff2/" + role.buffs[i].data.Icon;
                    }

                }
                buffIconList.Add(role.buffs[i].data.Icon);
                index++;
                if (index >= sprites.Length)
                {
                    break;
                }
            }
        }

        // When every slot is filled, nothing is left to hide.
        if (index != sprites.Length)
        {
            for (int i = index; i < sprites.Length; i++)
            {
                sprites[i].gameObject.SetActive(false);
            }
        }
    }

    public float SetKO()
    {
        float duration = 0;

        // This branch covers both sides adding, isOver, or both sides subbing. At round 10 or
        // later it shows the timeout banner with its sound; earlier rounds show the draw banner
        // with no sound.
        if ((isleftAdd && isrightAdd) || isOver ||
            (m_bIsLeftSub && m_bIsRightSub))
        {
            if (10 - Singleton<BattleClient.BattleClient>.me.round <= 0)
            {
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui_kof/k_timeover", AudioManager.ChannelName.KOF, false, false);
                pChaoShi.SetActive(true);
                timeChaoShi.Reset(fChaoShiTime);
                duration += fChaoShiTime;
            }
            else
            {
                pPingJu.SetActive(true);
                timePingJu.Reset(fPingJuTime);
                duration += fPingJuTime;


            }
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui_kof/k_ko", AudioManager.ChannelName.KOF, false, false);
            pKO.SetActive(true);
            timeKO.Reset(fKOTime);
            // The literal matches fKOTime plus fWinTime, since KO is followed by the winner
            // banner. KO totals 2.001 + 2.25 + 5.5 = 9.751 seconds; timeout and draw total 3 + 5.5
            // = 8.5.
            duration += 2.001f + 2.25f;

        }

        duration += 5.5f;

        return duration;
    }

    public void SetWin()
    {
        SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui_kof/k_winner", AudioManager.ChannelName.KOF, false, false);

        // When the left side adds, the right winner banner shows; otherwise the left one does.
        if (isleftAdd)
        {
            prightWin.SetActive(true);
        }
        else
        {
            pleftWin.SetActive(true);
        }
        timeWin.Reset(fWinTime);
    }

    public void onEvent(BattleEvent evt)
    {
    }

    public void OnEventKOFRoundOverStart(bool bIsLeftAdd,bool bIsRightAdd,bool bIsLeftSub,bool bIsRightSub,ref float fUIShowTime)
    {
        // The flags must be stored before SetKO, which reads them; its duration is returned to the
        // caller through the ref parameter.
        isleftAdd = bIsLeftAdd;
        isrightAdd = bIsRightAdd;
        m_bIsLeftSub = bIsLeftSub;
        m_bIsRightSub = bIsRightSub;
        fUIShowTime = SetKO();
        Debuger.LogWarning("OnEventKOFRoundOverStart:bIsLeftAdd(" + bIsLeftAdd + "),bIsRightAdd(" + bIsRightAdd + "),m_bIsLeftSub(" + m_bIsLeftSub + ")m_bIsRightSub("+m_bIsRightSub+"),fUIShowTime("+fUIShowTime+")");
    }


}
}
