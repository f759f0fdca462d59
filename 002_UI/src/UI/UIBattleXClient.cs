/*
 * Runs the in-battle HUD panel on the client. Initimp looks up every widget once from the loaded
 * prefab. onShow resets the visibility and guide hints for each battle, and onEvent takes battle
 * events from the BattleClient singleton and sends them to the role, boss and pet widgets. Role
 * icons are reached through dicRoleIcons, which maps a battle position to one of five icon slots
 * and is rebuilt by UpdateBattleXRolesIcon; the per-position setters do nothing for positions
 * missing from that map. Button handlers push speed, auto, pause and skip state to BattleClient,
 * and outside debug mode speed and auto are saved through PlayerPrefabManager. Debug mode means a
 * BattleClientDebug instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Client.Data;
using BattleClient;
using BattleInterface;
using DataMgr;

namespace UI
{
    //帝王战做的Client使用的界面
    public class UIBattleXClient : PanelBase
    {
        const PanelID id = PanelID.BattlePanelClient;

        /// <summary>
        /// Root of the main HUD content; ShowContent toggles it, and the instance 10101 guide in
        /// UpdateGuide only starts while it is active.
        /// </summary>
        GameObject pContent;
        /// <summary>
        /// Template taken from prefabs[1] and cloned by GetUIHp for each health bar under the
        /// battle's dynamic panel root.
        /// </summary>
        GameObject mHp;
        /// <summary>
        /// Template taken from prefabs[4] and cloned once per drop by ShowDropBoxItemAndMove.
        /// </summary>
        GameObject mDropItems;//掉落宝箱上抛的掉落物品
        /// <summary>
        /// Template taken from prefabs[6] and instantiated at most once into mAutoBattleTip by
        /// onDelayFun.
        /// </summary>
        GameObject mTipItem;//开局伊始，自动战斗按钮运动特效
        /// <summary>
        /// Instance of mTipItem, created on first need, placed over the auto button; clicking auto
        /// while it is visible hides it and records guide flag 18.
        /// </summary>
        GameObject mAutoBattleTip;
        public bool debugThis;
        /// <summary>
        /// Five icon slots filled from the right by UpdateBattleXRolesIcon; slot order is not
        /// battle position, so every lookup goes through dicRoleIcons.
        /// </summary>
        public UiBattle_RoleIconClient[] roleIcons;
        UISlider slBossHp;
        UILabel labelBossDamageWorld;
        UISprite spBossIcon;
        UISlider slBossHpWorld;
        UISprite spBossHpWorld;
        UISprite spBossHpWorldBg;
        /// <summary>
        /// Four colours cycled by SetBossHpForWorldBoss: the bar uses index % 4 and its background
        /// the next colour, so each 200000 of damage looks like a new layer.
        /// </summary>
        Color[] pBossHpColors;
        public GameObject btnAccelerate;
        GameObject btnAuto;
        GameObject btnJump;
        GameObject btnPause;
        GameObject btnContinue;
        GameObject btnQuit;
        GameObject btnWin;
        GameObject btnLose;
        GameObject pauseBattle;
        GameObject roleIconsObj;
        UISprite spAnimalIconForGuide;
        GameObject goAnimalEffectForGuide;
        Transform trsBoxTuBiao;
        Transform trsCoinTuBiao;
        Transform trsTreasure;
        UISprite spCoinTuBiao;
        UILabel labelBoxCount;
        UILabel labelCoinCount;
        /// <summary>
        /// Running box and coin totals shown on the treasure counters;
        /// InitBattleDataWhenBattleStart resets both to zero.
        /// </summary>
        int boxCount;
        int coinCount;
        /// <summary>
        /// Pet area controller added as a component in Initimp; every pet skill, energy and
        /// collecting call on this panel is passed on to it.
        /// </summary>
        UICardAnimalBattleClient animalBattleUI;
        public UILabel lbBattleWave;
        UILabel lbBattleRounds;
        public UILabel lbBattlesmallRounds;
        public UILabel lbBattleAnimalRound;
        public UISprite spriteAccelerate1;
        public UISprite spriteAccelerate2;
        public UISprite spriteAccelerate3;
        public UISprite spriteAuto;
        GameObject AutoEffect;
        public GameObject objAuto;
        GameObject objDanger;
        UILabel labelDanger;
        /// <summary>
        /// Current speed step; OnButtonAccelerate cycles it by adding one and taking the int value
        /// modulo 2 or 3, and IsOpenBattleAccelerateTriple returns its raw int.
        /// </summary>
        BattleAccelerate currentAccelerate;
        /// <summary>
        /// Local copy of the play/pause state; InitBattlePlayPause sets it from outside, and the
        /// pause and continue handlers push it to BattleClient.
        /// </summary>
        BattlePlayPause currentPlayPause;
        /// <summary>
        /// Set by the skip button for VIP 4 or higher; the skip is carried out only at the next
        /// StepOver event, and BattleStart clears any pending request.
        /// </summary>
        bool isSkipBattle;
        /// <summary>
        /// World boss damage summed since onShow reset it; onEvent subtracts each Hp change of
        /// roles at index 9 or above, so an Hp loss increases it.
        /// </summary>
        float damageHp;
        /// <summary>
        /// Random offsets drawn by ShowBossHpBarWorld, a colour index from 0 to 3 and a damage
        /// offset below 200000, so the world boss bar starts at a random fill and colour.
        /// </summary>
        int colorFirst;
        float bosshpFirst;
        /// <summary>
        /// Set in UpdateGuide when the instance 10301 pet energy condition is met while the panel
        /// is visible; the next StepOver reads it and runs BattleGuide3.
        /// </summary>
        bool isCanBattleGuide3;
        /// <summary>
        /// Maps a battle position (0 to 5) to its roleIcons slot; ClearRoleIcons empties it and
        /// AddRoleIcon fills it.
        /// </summary>
        Dictionary<int, int> dicRoleIcons = new Dictionary<int, int>();
        /// <summary>
        /// Round at which the pet counter became visible; SetBattleRound keeps updating it while
        /// the counter is hidden and counts down from it once the counter shows.
        /// </summary>
        int nAnimalStartRound = 1;
        /// <summary>
        /// Role data ids that already received the fake-battle big-skill guide, so each id is
        /// guided only once for this panel instance.
        /// </summary>
        List<int> guideBigSkillCardIds = new List<int>();

        /// <summary>
        /// Static sets keyed by role and checked only by key: a role found here already got the
        /// instance 10101 guide, and guideStructs2 does the same for 10102. Because they are
        /// static, entries persist across panel instances.
        /// </summary>
        public static Dictionary<ClientRole, GuideStruct> guideStructs = new Dictionary<ClientRole, GuideStruct>();
        public static Dictionary<ClientRole, GuideStruct> guideStructs2 = new Dictionary<ClientRole, GuideStruct>();

        public class GuideStruct
        {
            public float Mp;
        }

        #region 接口实现
        public override string GetResPath()
        {
            // Prefab name the panel framework loads for this panel.
            return "UIBattleClient.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.BattlePanelClient;
        }

        #endregion
        /// <summary>
        /// Called with the loaded prefabs. Indices 1, 4 and 6 are templates for health bars, drop
        /// items and the auto tip. It resolves every widget by path under Root, wires the button
        /// listeners and leaves the panel hidden until it is shown.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mHp = prefabs[1];
            mDropItems = prefabs[4];
            mTipItem = prefabs[6];
            // The order of this array fixes the colour cycle of the world boss bar;
            // SetBossHpForWorldBoss indexes it modulo 4, so it must keep four entries.
            pBossHpColors = new Color[]{new Color(0.79f,0.55f,0.10f),new Color(0.92f,0.02f,0.02f),new Color(0.1f,0.89f,0.03f),new Color(0.03f,0.64f,0.89f)};
            pContent = PanelTools.FindChild(Root, "Content");
            lbBattleWave = PanelTools.Find<UILabel>(Root, "Content/Waves/Label");
            lbBattleRounds = PanelTools.Find<UILabel>(Root, "Content/Rounds/Content/RoundsCount");
            lbBattleAnimalRound = PanelTools.Find<UILabel>(Root, "Content/AnimalContent/BottomRight/AnimalHead/Count");
            btnAuto = PanelTools.Find(Root, "Content/ButtonAuto");
            btnJump = PanelTools.Find(Root, "Content/TiaoGuo");
            btnPause = PanelTools.Find(Root, "Content/ZhanTing");
            btnContinue = PanelTools.Find(Root, "Content/UiBattlePause/JiXuButton");
            btnQuit = PanelTools.Find(Root, "Content/UiBattlePause/TuiChuButton");
            btnWin = PanelTools.Find(Root, "Content/UiBattlePause/Win");
            btnLose = PanelTools.Find(Root, "Content/UiBattlePause/Lose");
            slBossHp = PanelTools.Find<UISlider>(Root, "AnchorTopRight/BossHp");
            //Boss世界头像地方
            labelBossDamageWorld = PanelTools.Find<UILabel>(Root,"AnchorTopRight/DamageWorldLabel");
            spBossIcon = PanelTools.Find<UISprite>(Root,"AnchorTopRight/BossHpWorld");
            slBossHpWorld = PanelTools.Find<UISlider>(Root,"AnchorTopRight/BossHpWorld");
            spBossHpWorld = PanelTools.Find<UISprite>(Root, "AnchorTopRight/BossHpWorld/XueTiao");
            spBossHpWorldBg = PanelTools.Find<UISprite>(Root, "AnchorTopRight/BossHpWorld/XueTiaoBg");
            //战斗背景上的宝箱和金币
            btnAccelerate = PanelTools.Find(Root, "Content/ButtonAccelerate");
            spriteAccelerate1 = PanelTools.Find<UISprite>(Root, "Content/ButtonAccelerate/Content/x1");
            spriteAccelerate2 = PanelTools.Find<UISprite>(Root, "Content/ButtonAccelerate/Content/x2");
            spriteAccelerate3 = PanelTools.Find<UISprite>(Root, "Content/ButtonAccelerate/Content/x3");
            trsBoxTuBiao = PanelTools.Find<Transform>(Root, "Content/Treasure/Content/BaoXiang/TuBiao");
            trsCoinTuBiao = PanelTools.Find<Transform>(Root, "Content/Treasure/Content/JinBi/TuBiao");
            spCoinTuBiao = PanelTools.Find<UISprite>(Root,"Content/Treasure/Content/JinBi/TuBiao");
            trsTreasure = PanelTools.Find<Transform>(Root,"Content/Treasure");
            labelBoxCount = PanelTools.Find<UILabel>(Root,"Content/Treasure/Content/BaoXiang/ShuZi");
            labelCoinCount = PanelTools.Find<UILabel>(Root,"Content/Treasure/Content/JinBi/ShuZi");
            spriteAuto = PanelTools.Find<UISprite>(Root,"Content/ButtonAuto");
            AutoEffect = PanelTools.Find(Root, "Content/ButtonAuto/Effect");
            objAuto = PanelTools.Find(Root, "Content/ButtonAuto/Suo");
            // The pet area gets its controller component here at runtime rather than from the
            // prefab.
            animalBattleUI = PanelTools.Find(Root, "Content/AnimalContent").AddComponent<UICardAnimalBattleClient>();
            pauseBattle = PanelTools.Find(Root, "Content/UiBattlePause");

             
            // Exactly five slots, RoleIcon0 to RoleIcon4, are looked up; UpdateBattleXRolesIcon
            // relies on this with its posIndex < 5 check.
            roleIcons = new UiBattle_RoleIconClient[5];
            for (int i=0;i<5;i++){
                string str="Content/RoleIcons/Content/RoleIcon"+i;
                UiBattle_RoleIconClient icon = PanelTools.Find<UiBattle_RoleIconClient>(Root,str);
                roleIcons[i] = icon;
            }
            roleIconsObj = PanelTools.Find(Root, "Content/RoleIcons");
            spAnimalIconForGuide = PanelTools.Find<UISprite>(Root, "Content/AnimalLockForGuide");
            goAnimalEffectForGuide = PanelTools.Find(Root, "Content/AnimalEffectForGuide");
            objDanger = PanelTools.Find(Root, "Danger");
            labelDanger = PanelTools.Find<UILabel>(Root, "Danger/text");
            // Only these six buttons get listeners here; role icon clicks are wired in onShow, and
            // the win and lose objects are only hidden.
            UIEventListener.Get(btnAuto).onClick = OnButtonAuto;
            UIEventListener.Get(btnAccelerate).onClick = OnButtonAccelerate;
            UIEventListener.Get(btnJump).onClick = OnButtonJump;
            UIEventListener.Get(btnPause).onClick = OnButtonPause;
            UIEventListener.Get(btnContinue).onClick = OnButtonBattleJixu;
            UIEventListener.Get(btnQuit).onClick = OnButtonQuitBattle;
            // The pause popup starts with continue and quit visible and the win and lose markers
            // hidden.
            btnContinue.SetActive(true);
            btnQuit.SetActive(true);
            btnWin.SetActive(false);
            btnLose.SetActive(false);
            
            this.SetVisible(false);
        }

        /// <summary>
        /// Skipping requires VIP level 4 or higher, otherwise a tip string is shown. The click only
        /// sets a flag, and onEvent ends the battle at the next StepOver.
        /// </summary>
        private void OnButtonJump(GameObject go)
        {
            if (Singleton<UserData>.me.player.Vip >= 4)
            {
                isSkipBattle = true;
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name699), 2);
            }
        }

        public void ShowContent(bool isshow)
        { 
            // Hiding the content also blocks the instance 10101 guide, which requires pContent to
            // be active.
            pContent.SetActive(isshow); 
        }

        /// <summary>
        /// Returns null while the battle's dynamic panel root is unset; otherwise it clones mHp
        /// under that root and returns its UIHpBar, so callers must handle null.
        /// </summary>
        public UIHpBar GetUIHp()
        {
            Transform parent = BattleClientSystem.GetInstance.battleDynamicPanelRoot;
            if(parent == null)
                return null;
            return PanelTools.AddChild(parent.gameObject, mHp).GetComponent<UIHpBar>();
        }


        #region Interface Implement



        /// <summary>
        /// Runs on every show. It rewires icon clicks, picks the coin sprite, sets the pet round
        /// counter to 2, hides the pause popup and refreshes the pet UI. Outside debug mode it then
        /// sets guide hints and restores the saved auto setting, and in all modes it syncs HP/MP,
        /// the boss bar and the skip/pause buttons.
        /// </summary>
        protected override void onShow()
        { 
            base.onShow();
            foreach (var icon in roleIcons)
            {
                // Assigning onClick instead of adding to it means repeated shows replace the
                // handler rather than stacking it.
                UIEventListener.Get(icon.gameObject).onClick = OnButtonRoleIcon;
                icon.onShow();
            }
            // Worked example: in a Trian battle with instance id 70215, 70215 % 70000 = 215 and
            // integer 215 / 100 = 2, so common21 is used; id 70315 gives 3 and keeps common22.
            if (Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_Trian && ((DataManager.getInstaceDescData().curretInstanceId % 70000) / 100) == 2)
            {
                spCoinTuBiao.spriteName="common21";
            }
            else
            {
                spCoinTuBiao.spriteName="common22";
            }
            // The pet round counter starts at 2, and SetBattleRound counts it down to a floor of
            // 1.
            lbBattleAnimalRound.text = 2.ToString();
            pauseBattle.gameObject.SetActive(false);
            animalBattleUI.OnUIBattlePanelRefresh();
            
            #region 显示引导(立马更新)
            if (!IsBattleDebugMode())
            {
                // The animal lock hint shows only while the guide step is below 70 and instance
                // 10210 is not among the player's Instances; otherwise both the lock sprite and
                // its effect are hidden.
                if (Singleton<GuideManager>.me.m_curStep < 70 && !Singleton<UserData>.me.player.Instance.Instances.ContainsKey(10210))
                {
                    spAnimalIconForGuide.gameObject.SetActive(true);
                }
                else
                {
                    spAnimalIconForGuide.gameObject.SetActive(false);
                    goAnimalEffectForGuide.SetActive(false);
                }
                showGuide();
                var bc = Singleton<BattleClient.BattleClient>.me;
                // The saved auto preference is applied only when auto is clickable in this battle,
                // and the button sprite is refreshed to match it.
                if (bc.CanClickAuto)
                {
                    bc.IsAutoBattle = Singleton<PlayerPrefabManager>.me.GetFromLocalBoolNormal(PlayerPreName.BattleAuto, false);
                    ChangeAutoButtonSprite(bc.IsAutoBattle);
                }
            }
            #endregion
            // These calls run in debug mode too, after the guide block.
            UpdateAllRolesHpMp();
            CheckIsShowBossHp();
            CheckisShowJumpObj();
            if(!IsBattleDebugMode())
                UpdateGuideBegin();
        }

        private void CheckisShowJumpObj()
        {
            // Pause and skip are never shown together: LabourIns hides both, a non-replay battle
            // where IsHostCheckBattleType holds shows skip, and every other case shows pause.
            if (Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_LabourIns) //英雄战
            {
                btnPause.SetActive(false);
                btnJump.SetActive(false);
            }
            else
            {
                if (!Singleton<BattleClient.BattleClient>.me.replay && Singleton<BattleClient.BattleClient>.me.IsHostCheckBattleType())
                {
                    btnPause.SetActive(false);
                    btnJump.SetActive(true);
                }
                else
                {
                    btnPause.SetActive(true);
                    btnJump.SetActive(false);
                }
            }
        }

        private void CheckIsShowBossHp()
        {
            // World boss battles reset damageHp and show the layered world bar with the damage
            // label instead of the normal boss slider.
            if (Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_WorldBoss) //世界BOSS战
            {
                damageHp = 0;
                labelBossDamageWorld.gameObject.SetActive(true);
                ShowBossHpBarWorld(true);
                ShowBossHpBar(false);
            }
            else
            {
                slBossHpWorld.gameObject.SetActive(false);
                labelBossDamageWorld.gameObject.SetActive(false);
                // Outside world boss battles, the normal slider shows only when camp 1 has a
                // special boss.
                ClientRole role = Singleton<BattleClient.BattleClient>.me.camps[1].GetSpecialBoss();
                if (role != null)
                {
                    // The third argument switches SetBossHp to the scale with a 10% floor once the
                    // boss is below full HP, and uses the plain ratio at full HP.
                    SetBossHp(role.data.Hp, role.data.MaxHp, role.data.Hp != role.data.MaxHp);
                    ShowBossHpBar(true);
                    
                }
                else
                {
                    ShowBossHpBar(false);
                }
            }
        }

        /// <summary>
        /// Defers onDelayFun by 0.1 through Game.Ins.InvokeFun instead of running it inline.
        /// </summary>
        private void showGuide(){ Game.Ins.InvokeFun(onDelayFun, 0.1f);  }
        private void onDelayFun()
        {
            // The tip appears only when auto battle is unlocked and guide flag 18 is not yet set
            // in ClickFunc; OnButtonAuto sets that flag, so clicking auto through the tip stops it
            // for later battles.
            if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.AutoBattleOpen, false) && !Utils.getGuideCommonValue(18,Singleton<UserData>.me.player.Guide.ClickFunc))
            {
                // Arena battles never show the tip, and an existing one is hidden.
                if (Singleton<BattleClient.BattleClient>.me.battleType != BattleType.BattleType_Arena)
                {
                    if(mAutoBattleTip == null)
                        mAutoBattleTip = PanelTools.AddChild(btnAuto.transform.parent.gameObject, this.mTipItem);
                    mAutoBattleTip.transform.localPosition = btnAuto.transform.localPosition;
                    mAutoBattleTip.SetActive(true);
                }
                else if (null != mAutoBattleTip)
                {
                    mAutoBattleTip.SetActive(false);
                }
            }
        }

        #region role icon


        public void UpdateRoleIcons()
        {
            // Asks every slot, including hidden ones, to refresh its display from its current
            // role.
            foreach (UiBattle_RoleIconClient icon in roleIcons)
            {
                icon.onShow();
            }
        }

        public void UpdateRoleIconsInit()
        {
            // Same loop as UpdateRoleIcons but calls each slot's init-time refresh.
            foreach (UiBattle_RoleIconClient icon in roleIcons)
            {
                icon.onShowInit();
            }
        }

        /// <summary>
        /// Refreshes one role's widgets. Index 6 is treated as the pet: its Efb feeds the energy
        /// slider against a target of 6000, and the two pet skill buttons are enabled from
        /// CanUseBigSkill and CanAnimalUseSmallSkill. Card roles then update their icon HP/MP, and
        /// CardAnimal roles update the pet panel.
        /// </summary>
        private void UpdateOneRole(ClientRole role)
        {
            if (role == null)
            { 
                return;
            }
            if (role.roleIndex <= 6)
            {
                bool b = role.CanUseBigSkill();
                if (role.roleIndex == 6)
                {
                    // Efb is truncated to int; an Efb of 4500 moves the slider toward 4500 of 6000
                    // over an fTime of 1.
                    SetTargetEnergySliderValue((int)role.data.Efb,6000,1f);
                    this.ActiveBigSkillBtn(b);
                    this.ActiveSmallSkillBtn(role.CanAnimalUseSmallSkill());
                }
            }
            if (role.type == RoleType.Card)
            {
                // Ignored when roleIndex has no entry in dicRoleIcons, which holds only positions
                // 0 to 5.
                SetRoleHp(role.roleIndex, (int)role.data.Hp, (int)role.data.MaxHp);
                SetRoleMp(role.roleIndex, (int)role.data.Mp, (int)role.data.MaxMp, role.CanUseBigSkill());
            }
            else if (role.type == RoleType.CardAnimal)
            {
                animalBattleUI.UpdateSkillIcon(); //更新技能btn
                animalBattleUI.SetCardAnimalMPHPValue((int)role.data.Hp, (int)role.data.MaxHp, (int)role.data.Mp, (int)role.data.MaxMp);
            }
        }
        #endregion
        protected override void onHide()
        {
            base.onHide();
            // The auto tip is hidden on hide, but the instance is kept for the next show.
            if (null != mAutoBattleTip)
            {
                mAutoBattleTip.SetActive(false);
            }
        }
        /// <summary>
        /// Single dispatcher for battle events. The first if-chain handles step, round, property,
        /// damage, death, start and danger events. The buff checks form a second chain that is
        /// evaluated for every event.
        /// </summary>
        public void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleClient.BattleEventType.StepOver)
            {
                // Guide 3 and the skip both wait for a step boundary; the guide runs first, so
                // both can happen in the same StepOver.
                if (isCanBattleGuide3)
                {
                    BattleGuide3();
                }
                if (isSkipBattle)
                {
                    // Cleared before EndBattle is called, so a later StepOver does not request the
                    // skip again.
                    isSkipBattle = false;
                    BattleClient.BattleManageController.Instance.EndBattle(BattleResultType.BattleSkip);
                }
            }
            else if (evt.eventType == BattleClient.BattleEventType.RoundOver)
            {
                // Shows the value one past BattleClient.round; with round 3 an ordinary battle
                // reads 4/20.
                SetBattleRound(Singleton<BattleClient.BattleClient>.me.round+1);
            }
            else if (evt.eventType == BattleClient.BattleEventType.RolePropertyChanged)
            {
                // The guide check runs before the widget refresh, and both read the same role.data
                // values.
                BattleEvent_RolePropertyChanged rpc = evt as BattleEvent_RolePropertyChanged;
              
                UpdateGuide(rpc.role, false);
                UpdateOneRole(rpc.role);
                //专门为期望处理boss血量
                if (rpc.property == RoleProperty.Hp && rpc.role.isSpecialBoss)
                {
                    // Special boss ids 39991 and 39992 use the 10% floor, so their slider shows
                    // 0.1 even at 0 HP; other special bosses show the plain ratio.
                    SetBossHp((int)rpc.role.data.Hp, (int)rpc.role.data.MaxHp, rpc.role.data.Id == 39991 || rpc.role.data.Id == 39992);
                }
                else if (rpc.property == RoleProperty.Hp && Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_WorldBoss && rpc.role.roleIndex >= 9)
                {
                    damageHp -= rpc.deita;
                    SetBossHpForWorldBoss(damageHp);
                }
            }
            else if (evt.eventType == BattleClient.BattleEventType.RoleBeDamage)
            {
                BattleEvent_RoleBeDamage damage = evt as BattleEvent_RoleBeDamage;
                // Every guide branch in UpdateGuide requires bedamage to be false, so this call
                // changes nothing.
                UpdateGuide(damage.role, true);
            }
            else if (evt.eventType == BattleClient.BattleEventType.RoleDeath)
            {
                // All slots are refreshed before the dead role's own update, and RoleDeath then
                // passes its max HP and max MP to the icon.
                foreach (UiBattle_RoleIconClient icon in roleIcons)
                {
                    icon.onShow();
                }
                BattleEvent_Role role_evt = evt as BattleEvent_Role;
                UpdateOneRole(role_evt.role);
                RoleDeath(role_evt.role.roleIndex,(int) role_evt.role.data.MaxHp, (int)role_evt.role.data.MaxMp);
            }
            else if (evt.eventType == BattleClient.BattleEventType.BattleOver)
            {
                UpdateRoleIcons();
            }
            else if (evt.eventType == BattleClient.BattleEventType.BattleStart)
            {
                // Only positions 0 to 5 are refreshed at start, while UpdateAllRolesHpMp covers 0
                // to 8.
                for (int index = 0; index < 6; index++)
                {
                    ClientRole role = Singleton<BattleClient.BattleClient>.me.roles[index];
                    if (role != null)
                    {
                        UpdateOneRole(role);
                    }
                }
                isSkipBattle = false;
            }
            else if (evt.eventType == BattleClient.BattleEventType.ShowDanger)
            {
                BattleEvent_ShowDanger be_sd = evt as BattleEvent_ShowDanger;
                ShowDanger(be_sd.strTip);
            }

            if (evt.eventType == BattleClient.BattleEventType.RoleBuffAttached)
            {
                BattleEvent_RoleBuffAttached rba = evt as BattleEvent_RoleBuffAttached;
                if (rba != null && rba.buff.type == BuffStatusType.Silent) //可视化Buff的时候才会有可视化的表现，才需要通知buffcon更新
                {
                    UpdateOneRole(rba.role);
                }
            }
            else if (evt.eventType == BattleClient.BattleEventType.RoleBuffRemoved)
            {
                BattleEvent_RoleBuffRemoved rbr = evt as BattleEvent_RoleBuffRemoved;
                if (rbr != null && rbr.buff.type == BuffStatusType.Silent) //可视化Buff的时候才会有可视化的表现，才需要通知buffcon更新
                {
                    UpdateOneRole(rbr.role);
                }
            }
        }

        /// <summary>
        /// Reduced form of the property branch in onEvent: it updates only Card icons or the pet
        /// panel, with no guide, pet energy or boss handling, and ignores events that are not
        /// property changes.
        /// </summary>
        public void OnRolePropertyChanged(BattleEvent evt)
        {
            BattleEvent_RolePropertyChanged rpc = evt as BattleEvent_RolePropertyChanged;
            if (rpc != null)
            {
                if (rpc.role.type == RoleType.Card)
                {
                    SetRoleHp(rpc.role.roleIndex, (int)rpc.role.data.Hp, (int)rpc.role.data.MaxHp);
                    SetRoleMp(rpc.role.roleIndex, (int)rpc.role.data.Mp, (int)rpc.role.data.MaxMp,rpc.role.CanUseBigSkill());
                }
                else if (rpc.role.type == RoleType.CardAnimal)
                {
                    animalBattleUI.UpdateSkillIcon();//更新技能btn
                    animalBattleUI.SetCardAnimalMPHPValue((int)rpc.role.data.Hp, (int)rpc.role.data.MaxHp, (int)rpc.role.data.Mp, (int)rpc.role.data.MaxMp);
                }
            }
        }

        public void UpdateAllRolesHpMp()
        {
            // Does nothing until BattleClient.hasInit. Positions 0 to 8 are pushed, and
            // SetRoleHp/SetRoleMp drop any position without an icon.
            if (Singleton<BattleClient.BattleClient>.me.hasInit)
            {
                for (int index = 0; index < 9; index++)
                {
                    ClientRole role = Singleton<BattleClient.BattleClient>.me.roles[index];
                    if (role != null && role.data != null)
                    {
                        SetRoleHp(role.roleIndex, (int)role.data.Hp, (int)role.data.MaxHp);
                        SetRoleMp(role.roleIndex, (int)role.data.Mp, (int)role.data.MaxMp, role.CanUseBigSkill());
                    }
                }
            }
        }

        #endregion
        #region 按钮

        /// <summary>
        /// Order matters. First the unlock check (skipped in debug mode), then CanClickAuto, then
        /// dismissing the tip, which records guide flag 18 and saves to the server. Last comes
        /// toggling the state and sprite, which are saved only outside debug mode.
        /// </summary>
        private void OnButtonAuto(GameObject go)
        {
            if (!IsBattleDebugMode() && !Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.AutoBattleOpen, true))
            {
                return;
            }
            if (!Singleton<BattleClient.BattleClient>.me.CanClickAuto)
            {
                return;
            }
            if (mAutoBattleTip && mAutoBattleTip.activeSelf)
            { 
                mAutoBattleTip.SetActive(false); 
                Singleton<UserData>.me.player.Guide.ClickFunc = Utils.setGuideCommonValue(18, Singleton<UserData>.me.player.Guide.ClickFunc);
                Singleton<GuideManager>.me.SendToSeverSave();
            }
            Singleton<BattleClient.BattleClient>.me.IsAutoBattle = !Singleton<BattleClient.BattleClient>.me.IsAutoBattle;
            ChangeAutoButtonSprite(Singleton<BattleClient.BattleClient>.me.IsAutoBattle);
     
            if (!IsBattleDebugMode())
            {
                Singleton<PlayerPrefabManager>.me.SetToLocalBoolNomal(PlayerPreName.BattleAuto, Singleton<BattleClient.BattleClient>.me.IsAutoBattle);
            }
        }

        private void OnButtonQuitBattle(GameObject obj)
        {
            BattleManageController.Instance.EndBattle(BattleResultType.BattleBreak);
        }

        ///对外提供战斗速度上的访问接口
        public int IsOpenBattleAccelerateTriple()
        {
            // Returns the raw enum int; UpdateGuideBegin compares it with 2, which its comment
            // calls the triple-speed step.
            return (int)currentAccelerate;
        }

        /// <summary>
        /// Outside debug mode, speed changes are refused with a tip until instance 10105 is in the
        /// player's Instances or is the current instance. Players below team level 40 who are also
        /// below VIP 5 cycle through two steps, and all others, like debug mode, cycle through
        /// three. The new step is then drawn, sent to BattleClient and, outside debug mode, saved.
        /// </summary>
        public void OnButtonAccelerate(GameObject go)
        {
            Debuger.Log("Accelerate button is clicked");
            if (!IsBattleDebugMode())
            {
                if (
                    !Singleton<UserData>.me.player.Instance.Instances.ContainsKey(10105) &&
                    DataManager.getInstaceDescData().curretInstanceId != 10105)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name347), 2);
                    return;
                }
                else
                {
                    if (Singleton<UserData>.me.player.TeamLevel < 40 && Singleton<UserData>.me.player.Vip < 5)
                    {
                        // Example: from step 1 with two steps, (1+1) % 2 = 0 wraps back to the
                        // first step; with three steps, (1+1) % 3 = 2 advances.
                        currentAccelerate = (BattleAccelerate)(((int)(currentAccelerate + 1)) % 2);
                    }
                    else
                    {
                        currentAccelerate = (BattleAccelerate)(((int)(currentAccelerate + 1)) % 3);
                    }
                }
            }
            else
            {
                currentAccelerate = (BattleAccelerate)(((int)(currentAccelerate + 1)) % 3);
            }
            ChangeLabelAccelerate();
            Singleton<BattleClient.BattleClient>.me.SetAccelerate(currentAccelerate);
            if (!IsBattleDebugMode())
            {
                // Saved as int under BattleSpeed only outside debug mode.
                Singleton<PlayerPrefabManager>.me.SetToLocalInt(PlayerPreName.BattleSpeed, (int)currentAccelerate);
            }
        }

        /// <summary>
        /// Toggles the stored state but always opens the pause popup; OnButtonBattleJixu closes it
        /// and forces Play.
        /// </summary>
        private void OnButtonPause(GameObject go)
        {
            if (currentPlayPause == BattlePlayPause.Play)
            {
                currentPlayPause = BattlePlayPause.Pause;
            }
            else
            {
                currentPlayPause = BattlePlayPause.Play;
            }
            pauseBattle.gameObject.SetActive(true);
            Singleton<BattleClient.BattleClient>.me.SetPlayPause(currentPlayPause);
        }

        private void OnButtonBattleJixu(GameObject go)
        {
            currentPlayPause = BattlePlayPause.Play;
            pauseBattle.gameObject.SetActive(false);
            Singleton<BattleClient.BattleClient>.me.SetPlayPause(currentPlayPause);
        }

        #region init button state

        public void InitBattleAccelerateAndAuto(BattleAccelerate accelerate, bool isAuto)
        {
            // Updates only the panel's display and currentAccelerate; it does not call
            // BattleClient.SetAccelerate or change IsAutoBattle.
            currentAccelerate = accelerate;
            ChangeLabelAccelerate();
            ChangeAutoButtonSprite(isAuto);
        }

        public void InitBattleAccelerateAndAuto(int accelerate, bool isAuto)
        {
            InitBattleAccelerateAndAuto((BattleAccelerate)accelerate, isAuto);
        }

        public void InitBattlePlayPause(BattlePlayPause playpause)
        {
            // Sets only the local state, which the next pause click toggles from.
            this.currentPlayPause = playpause;
        }

        public void InitBattlePlayPause(int playpause)
        {
            InitBattlePlayPause((BattlePlayPause)playpause);
        }
        #endregion
        private void ChangeLabelAccelerate()
        {
            
            // Exactly one of the x1/x2/x3 sprites stays active; any other enum value leaves the
            // sprites as they were.
            if (currentAccelerate == BattleAccelerate.BattleAccelerate_First)
            {
                spriteAccelerate3.gameObject.SetActive(false);
                spriteAccelerate1.gameObject.SetActive(true);
                spriteAccelerate2.gameObject.SetActive(false);
            }
            else if (currentAccelerate == BattleAccelerate.BattleAccelerate_Double)
            {   
                spriteAccelerate3.gameObject.SetActive(false);
                spriteAccelerate1.gameObject.SetActive(false);
                spriteAccelerate2.gameObject.SetActive(true);
            }
            else if (currentAccelerate == BattleAccelerate.BattleAccelerate_Triple)
            {
                spriteAccelerate3.gameObject.SetActive(true);
                spriteAccelerate1.gameObject.SetActive(false);
                spriteAccelerate2.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Applied in three layers. First the sprite and effect follow isAuto. Replay or host-check
        /// battles then force the off look and show the Suo overlay, and outside debug mode a
        /// locked auto feature shows the overlay too. Later layers override earlier ones.
        /// </summary>
        private void ChangeAutoButtonSprite(bool isAuto)
        {
            if (isAuto == false)
            {
                AutoEffect.SetActive(false);
                spriteAuto.spriteName = "Battle/Battling/Battling0029";
            }
            else
            {
                AutoEffect.SetActive(true);
                spriteAuto.spriteName = "Battle/Battling/Battling0031";
            }

            if (Singleton<BattleClient.BattleClient>.me.replay ||Singleton<BattleClient.BattleClient>.me.IsHostCheckBattleType())
            {
                objAuto.SetActive(true);
                AutoEffect.SetActive(false);
                spriteAuto.spriteName = "Battle/Battling/Battling0029";
            }
            else
            {
                objAuto.SetActive(false);
            }
            if (!IsBattleDebugMode() && !Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.AutoBattleOpen,false))
            {
                objAuto.SetActive(true);
            }
        }

        public void ShowBoxAndCoin(bool isShow)
        {   
            // Toggles the whole treasure block with its box and coin counters.
            trsTreasure.gameObject.SetActive(isShow);
        }
        #endregion

        /// <summary>
        /// Ignored in host-check and fake battles. Otherwise it asks BattleClient.OnInput about the
        /// icon's battle position with argument 2 and fires the skill manually only when the input
        /// is accepted; ShowInDeque receives the result.
        /// </summary>
        private void OnButtonRoleIcon(GameObject go)
        {
            Debuger.Log("OnButtonRoleIcon:"+go.name);
            if (Singleton<BattleClient.BattleClient>.me.IsHostCheckBattleType())
                return;
            if (Singleton<BattleClient.BattleClient>.me.IsFakeBattle())
                return;
            UiBattle_RoleIconClient icon = go.GetComponent<UiBattle_RoleIconClient>();
            int index = icon.BattleRolePos;
            bool ret = Singleton<BattleClient.BattleClient>.me.OnInput(index, 2, false);
            if (ret)
            {
                Singleton<BattleClient.BattleClient>.me.ManualFireSkill(index, 2);
            }
            icon.ShowInDeque(ret);
        }

        #region RoleIcons
        void ClearRoleIcons()
        {
            Debuger.Log("ClearRoleIcons:"+roleIcons.Length);
            // Clears the position map before hiding slots, so per-position setters do nothing
            // until icons are added again.
            this.dicRoleIcons.Clear();
            //隐藏所有的图标
            foreach (UiBattle_RoleIconClient icon in roleIcons)
            {
                icon.gameObject.SetActive(false);
                icon.role = null;
            }
        }

        /// <summary>
        /// Rebuilds the icons from battleData positions 0 to 5, skips null entries and right-aligns
        /// them into the five slots. Example: 3 valid roles start at slot 5 - 3 = 2 and fill slots
        /// 2, 3 and 4; 6 valid roles clamp the start to 0, and the sixth, at posIndex 5, is
        /// dropped.
        /// </summary>
        public void UpdateBattleXRolesIcon(BattleData battleData)
        {
            this.ClearRoleIcons();

            List<UiBattle_RoleIconClient.RoleIconData> allValidRoles = new List<UiBattle_RoleIconClient.RoleIconData>();
            //遍历所有的角色，生成角色列表
            for (int index = 0; index < 6; index++)
            {
                RoleData role_Data = battleData.roles[index];
                if (role_Data == null)
                    continue;

                UiBattle_RoleIconClient.RoleIconData roleData = new UiBattle_RoleIconClient.RoleIconData();

                //这里加上表数据的RoleData属性中的Star(星级);
                roleData.starCount = Mathf.Max(role_Data.Start, 1);
                roleData.quality = Mathf.Max(role_Data.Quality, 1);
                roleData.battlePos = index;
                roleData.strIcon = role_Data.Icon;
                allValidRoles.Add(roleData);
            }
            int roleIndex = Mathf.Clamp(roleIcons.Length - allValidRoles.Count, 0, roleIcons.Length);
            //添加新的图标
            for (int index = 0; index < allValidRoles.Count; index++)
            {
                int posIndex = roleIndex + index;
                if (posIndex < 5)
                {
                    this.AddRoleIcon(allValidRoles[index], posIndex);
                }
            }
        }

        /// <summary>
        /// Each Node show one Role.
        /// </summary>
        private void AddRoleIcon(UiBattle_RoleIconClient.RoleIconData data, int pos)
        {
            // icon.role comes from BattleClient.roles at the same battle position, and the map
            // entry is written last; a second role at the same position would overwrite it.
            UiBattle_RoleIconClient icon = roleIcons[pos];
            icon.gameObject.SetActive(true);

            icon.Init();
            icon.SetQuality(data.quality);
            icon.SetRoleIcon(data.strIcon);
            icon.SetStars(data.starCount);
            icon.BattleRolePos = data.battlePos;
            icon.role = Singleton<BattleClient.BattleClient>.me.roles[data.battlePos];
            // A fresh icon starts with its ShowInDeque state off.
            icon.ShowInDeque(false);
            dicRoleIcons[data.battlePos] = pos;
        }
        #endregion

        #region BossHp
        public void ShowBossHpBar(bool isShow)
        {
            slBossHp.gameObject.SetActive(isShow);
        }

        public void ShowBossHpBarWorld(bool isShow)
        {
            // The colour and damage offsets are redrawn on every call, whatever isShow is, and the
            // bar is drawn at zero damage before being shown. The boss icon then comes from the
            // role at WorldBossIndex.
            colorFirst = UnityEngine.Random.Range(0,4);
            bosshpFirst = UnityEngine.Random.Range(0f,200000f);
            SetBossHpForWorldBoss(0);
            slBossHpWorld.gameObject.SetActive(isShow);
            //通过一个不存在的位置来加载头像
            spBossIcon.spriteName = Singleton<BattleClient.BattleClient>.me.roles[Singleton<BattleClient.BattleClient>.me.WorldBossIndex].data.Icon;
        }

        private void SetBossHp(float hp, float maxHp,bool isEexpedBoss)
        {
            // Example: hp 300 of 1000 gives 0.3, and with isEexpedBoss the slider shows 0.3 * 0.9
            // + 0.1 = 0.37.
            float value = 1.0f * hp/maxHp;
            if (isEexpedBoss)
            {
                //期望向，boss血量要保留最少的血量
                slBossHp.value = (value * 0.9f + 0.1f);
            }
            else
            {
                slBossHp.value = value;
            }
        }

        //对世界Boss的血量进行处理
        private void SetBossHpForWorldBoss(float fdamage)
        {
            // Worked example with bosshpFirst 50000, colorFirst 1 and fdamage 430000: the total is
            // 480000, 480000 % 200000 = 80000, so the fill is (200000 - 80000) / 200000 = 0.6. The
            // index is 2 + 1 = 3, giving bar colour 3 and background colour 0.
            float totalDamage = fdamage + bosshpFirst;//总的伤害值
            int baseValue = 200000;
            float value = (baseValue - (1.0f * totalDamage%baseValue))/baseValue;
            slBossHpWorld.value = value;
            int index = (int)(totalDamage / baseValue) + colorFirst;
            spBossHpWorld.color = pBossHpColors[index % 4];
            spBossHpWorldBg.color = pBossHpColors[(index + 1) % 4];
            // The label shows only the real damage, without the random offset.
            labelBossDamageWorld.text = Singleton<StringManager>.me.GetById(StringIndex.Name1051) + fdamage;
        }

        #endregion
        public void SetRoleHp(int battlePos, int hp, int maxHp)
        {
            // All four per-position setters below do nothing for a position that has no icon.
            if (dicRoleIcons.ContainsKey(battlePos))
            {
                int pos = dicRoleIcons[battlePos];
                UiBattle_RoleIconClient role = roleIcons[pos];
                role.SetHp(hp, maxHp);
            }
        }
        public void SetRoleMp(int battlePos, int mp, int maxMp, bool canShowMaxMp = false)
        {
            if (dicRoleIcons.ContainsKey(battlePos))
            {
                UiBattle_RoleIconClient role = roleIcons[dicRoleIcons[battlePos]];
                role.SetMp(mp, maxMp, canShowMaxMp);
            }
        }
        public void ShowInDequeLabel(int battlePos, bool isShow)
        {   
            if (dicRoleIcons.ContainsKey(battlePos))
            {
                int pos = dicRoleIcons[battlePos];
                UiBattle_RoleIconClient role = roleIcons[pos];
                role.ShowInDeque(isShow);
            }
        }

        public void RoleDeath(int battlePos,int maxHp,int maxMp)
        {
            if (dicRoleIcons.ContainsKey(battlePos))
            {
                int pos = dicRoleIcons[battlePos];
                UiBattle_RoleIconClient role = roleIcons[pos];
                role.RoleDeath(maxHp,maxMp);
            }
        }

        public void InitBattleDataWhenBattleStart()
        {
            // Resets the pet panel, leaves pet mode so the role icon row is visible again, and
            // zeroes the box and coin counters.
            animalBattleUI.InitCardAnimalBattle();
            ExitCardAnimalBattle();

            //init battle at train
            boxCount = 0;
            coinCount = 0;
            labelBoxCount.text = boxCount.ToString();
            labelCoinCount.text = coinCount.ToString();
        }

        public void SetBattleWave(string waveStr)
        {
            lbBattleWave.text = waveStr;
        }

        public void SetBattleRound(int round)
        {
            // The cap depends on battle type: 6 for LabourIns, 10 for Trian and WorldBoss, 20
            // otherwise; round 12 in a Trian battle shows 10/10.
            if (Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_LabourIns)
            {
                round = Mathf.Clamp(round, 0, 6);
                lbBattleRounds.text = round.ToString() + "/6";
            }
            else if (Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_Trian
                || Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_WorldBoss)
            {
                round = Mathf.Clamp(round, 0, 10);
                lbBattleRounds.text = round.ToString() + "/10";
            }
            else
            {
                round = Mathf.Clamp(round, 0, 20);
                lbBattleRounds.text = round.ToString() + "/20";
            }
            // While the pet counter is hidden, the start round follows the current round. Once it
            // is visible, nAnimalRound = clamp(2 - round + start, 1, 2); with start 4, round 4
            // gives 2, round 5 gives 1 and round 7 stays at 1.
            if (!lbBattleAnimalRound.gameObject.activeInHierarchy)
                nAnimalStartRound = round;
            else
            {
                Singleton<BattleClient.BattleClient>.me.nAnimalRound = Mathf.Clamp( 2-round+nAnimalStartRound,1,2);
                lbBattleAnimalRound.text = Singleton<BattleClient.BattleClient>.me.nAnimalRound.ToString();
            }
        }
        #region 宠物大招部分
        public void SetTargetEnergySliderValue(int current, int target, float fTime)
        {
            // Efb values from UpdateOneRole arrive here with a target of 6000.
            animalBattleUI.SetTargetEnergySliderValue(current, target, fTime);
        }

        //是否进入收集状态
        public void ReadyToCollecting(bool show)
        {
            animalBattleUI.ReadyToCollecting(show);
        }

        public void EnterCardAnimalBattle()
        {
            // Pet mode and the role icon row are shown one at a time: entering hides the row, and
            // ExitCardAnimalBattle shows it again.
            animalBattleUI.EnterCardAnimalBattle();
            roleIconsObj.SetActive(false);
        }

        public void ExitCardAnimalBattle()
        {
            animalBattleUI.ExitCardAnimalBattle();
            roleIconsObj.SetActive(true);
        }
        ///对外提供能量是否可以点击战斗
        public void ActiveBigSkillBtn(bool isActive)
        {
            animalBattleUI.ActiveBigSkill(isActive);
        }

        public void ActiveSmallSkillBtn(bool isActive)
        {
            animalBattleUI.ActiveSmallSkill(isActive);
        }

        #endregion

        void TestWin(GameObject obj)
        {
            Singleton<BattleClient.BattleClient>.me.TestSetGameState(true);
        }

        void TestLose(GameObject obj)
        {
            Singleton<BattleClient.BattleClient>.me.TestSetGameState(false);
        }

        // Battle bgui 
        // Treasure
        public void MoveDropBoxToTarget(Transform fromTransform, float fDuration = 1.0f, int coinCount = -1)
        {
            // Converts the source's world position to screen space with the battle camera and back
            // with the UI camera, so the effect starts over the object on the HUD.
            Vector3 fromPoint = BattleClient.BattleClientScene.GetInstance().GetBattleCamera().WorldToScreenPoint(fromTransform.position);
            Vector3 targetPoint = UICamera.currentCamera.ScreenToWorldPoint(fromPoint);
           // Pooled effect object parented to the root panel at unit scale; z is set to 0 before
           // it is positioned.
           GameObject nodeParent = Singleton<ObjectsPoolMgr>.me.CreateEffectObject("UIPrefab/Effect/UI_Effect/", "UI_Effect_wuti_diaoluo", false);
            nodeParent.SetActive(true);
            nodeParent.transform.parent = UIUtility.GetInstance().rootPanel.transform;
            nodeParent.transform.localScale = Vector3.one;
            targetPoint.z = 0;
            nodeParent.transform.position = targetPoint;

            // A coinCount of -1 means a box, which flies to the box icon; any other value targets
            // the coin icon and is passed on to TweenObj.
            Transform toTransform = trsBoxTuBiao;
            if (coinCount != -1)
            {
                toTransform = trsCoinTuBiao;
            }
            TweenObj(nodeParent, targetPoint, toTransform.position, fDuration, coinCount);
        }

        public void MoveEngryToTarget(Transform fromTransform, float fDuration = 1.0f, int coinCount = -1)
        {
        }

        void TweenObj(GameObject objBox, Vector3 targetPos, Vector3 toPos, float fDuration, int CoinCount = -1)
        {
            // Sets up a world-space TweenPosition and names the method sent to the object on
            // finish: TweenOverMoveBoxUI for boxes, or TweenOverUpdateCoinCount for coins, with
            // the amount stored on TweenOverDestroy.
            TweenPosition tp = Utils.getComponentSingleton<TweenPosition>(objBox);
            // Reset before reconfiguring, so a pooled object that tweened before starts again from
            // the beginning.
            tp.ResetToBeginning();
            TweenOverDestroy tod = Utils.getComponentSingleton<TweenOverDestroy>(objBox);
            tp.from = targetPos;
            tp.to = toPos;
            tp.worldSpace = true;
            tp.duration = fDuration;
            tp.eventReceiver = objBox;

            if (CoinCount == -1)
            {
                tp.callWhenFinished = "TweenOverMoveBoxUI";
            }
            else
            {
                tod.coinCount = CoinCount;
                tp.callWhenFinished = "TweenOverUpdateCoinCount";
            }
            tp.PlayForward();
        }
        #region 引导接口

        /// <summary>
        /// Runs only outside debug mode and after BattleClient.hasInit, and every branch requires
        /// bedamage to be false. It covers the full-Mp big-skill guides for instances 10101 and
        /// 10102, the pet energy guide for 10301, and the fake-battle guides.
        /// </summary>
        public void UpdateGuide(ClientRole r,bool bedamage){
            if(IsBattleDebugMode())
                return;
            if (Singleton<BattleClient.BattleClient>.me.hasInit)
            {
                //英雄1
                if (!bedamage && Singleton<GuideManager>.me.stepCount <= 12 && GameData.Ins.currentInsanceId == 10101 && !Singleton<BattleClient.BattleClient>.me.hasFinishGuide1 && r.roleIndex < 6 && r.data.MaxMp == r.data.Mp && pContent.activeSelf && !guideStructs.ContainsKey(r))
                {
                    // The guide callback clicks the same icon through OnButtonRoleIcon, resumes
                    // play and marks guide 1 finished. The role is added to guideStructs right
                    // away, so it is not guided again while the guide is open.
                    GameObject go = roleIcons[dicRoleIcons[r.roleIndex]].gameObject;
                    Singleton<GuideManager>.me.HidePanel();
                    Singleton<GuideManager>.me.StartBattleGuide(GuideType2.BattleFirst1, roleIcons[dicRoleIcons[r.roleIndex]].gameObject,
                         delegate
                         {
                             OnButtonRoleIcon(go);
                             Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                             Singleton<BattleClient.BattleClient>.me.hasFinishGuide1 = true;
                         },
                         new string[] { Singleton<StringManager>.me.GetById(StringIndex.Name696),
                        Singleton<StringManager>.me.GetById(StringIndex.Name697) });
                    guideStructs.Add(r, new GuideStruct());
                }
                //英雄2
                if (!bedamage && Singleton<GuideManager>.me.stepCount <= 19 && GameData.Ins.currentInsanceId == 10102 && !Singleton<BattleClient.BattleClient>.me.hasFinishGuide2 && r.roleIndex < 6 && r.data.MaxMp == r.data.Mp && !guideStructs2.ContainsKey(r))
                {
                    // Same flow for instance 10102, with a guide step limit of 19 and a single tip
                    // string; unlike the first guide, it does not require pContent to be active.
                    GameObject go = roleIcons[dicRoleIcons[r.roleIndex]].gameObject;
                    Singleton<GuideManager>.me.HidePanel();
                    Singleton<GuideManager>.me.StartBattleGuide(GuideType2.BattleFirst1, roleIcons[dicRoleIcons[r.roleIndex]].gameObject,
                         delegate
                         {
                             OnButtonRoleIcon(go);
                             Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                             Singleton<BattleClient.BattleClient>.me.hasFinishGuide2 = true;
                         },
                        new string[] { Singleton<StringManager>.me.GetById(StringIndex.Name698) });
                    guideStructs2.Add(r, new GuideStruct());
                }

                if (!bedamage)//英雄大招引导
                {
                    ClientRole rpet = Singleton<BattleClient.BattleClient>.me.roles[6];
                    // When the pet's Efb reaches 6000 in instance 10301, a visible panel defers
                    // guide 3 to the next StepOver, and a hidden panel sets guide value 15
                    // instead.
                    if (rpet != null && GameData.Ins.currentInsanceId == 10301 && rpet.data.Efb >= 6000)
                    {
                        if (this.IsVisible())
                        {
                            isCanBattleGuide3 = true;
                        }
                        else
                        {
                            Utils.setGuideValue(15);
                        }
                    }
                }
                #region 帝王 战引导
                if (!bedamage && Singleton<BattleClient.BattleClient>.me.battleType == BattleType.BattleType_FakeBattle)
                {   
                    // Each role data id is guided once per panel, and the dicRoleIcons check keeps
                    // out roles without an icon.
                    if (r.data.MaxMp == r.data.Mp && !guideBigSkillCardIds.Contains(r.data.Id) && r.roleIndex<6 && dicRoleIcons.ContainsKey(r.roleIndex))
                    {   //12级经典帝王战引导
                        guideBigSkillCardIds.Add(r.data.Id);
                        Debuger.Log("UpdateGuide:" + Singleton<BattleClient.BattleClient>.me.step);
                        //英雄大招引导
                        GameObject go = roleIcons[dicRoleIcons[r.roleIndex]].gameObject;
                        Singleton<GuideManager>.me.StartBattleGuide4(go,
                                Singleton<StringManager>.me.GetById(StringIndex.Name348), delegate
                                {
                                    OnButtonRoleIcon(go);
                                });
                    }

                    // Fires only when Efb equals exactly 6000; its callback presses the pet
                    // collecting button.
                    if (r.roleIndex == 6 && r.data.Efb == 6000)//宠物大招引导
                    {
                        Singleton<GuideManager>.me.StartBattleGuide4(animalBattleUI.btnCollecting, 
                            Singleton<StringManager>.me.GetById(StringIndex.Name349), delegate
                                {
                                    animalBattleUI.OnButtonCollecting(null);
                                });
                    }
                }
                #endregion

            }
        }
        //延迟出现首次大招引导
        private void BattleGuide3()
        {
            // The flag is cleared first, so each trigger starts the guide only once.
            isCanBattleGuide3 = false;
            Singleton<GuideManager>.me.StartBattleGuide3(animalBattleUI.btnCollecting, delegate
                {
                    animalBattleUI.OnButtonCollecting(null);
                }, delegate
                    {
                        Game.Ins.InvokeFun( delegate
                                {
                                }, 3.0f);
                    });
        }
        //开始战斗引导
        private void UpdateGuideBegin()
        {
            // Returns in debug mode. Instance 10105 guides the speed button after 0.1, and 10301
            // guides the pet collecting button when a pet is at position 6. Otherwise, players at
            // team level 40 or VIP 5 who have guide value 23 get the triple-speed guide.
            if (null != BattleClientDebug.GetInstance())
            {
                return;
            }
            if (GameData.Ins.currentInsanceId == 10105)
            {
                Game.Ins.InvokeFun(delegate
                    {
                        Singleton<GuideManager>.me.StartBattleGuide6(btnAccelerate, Singleton<StringManager>.me.GetById(StringIndex.Name690), delegate
                        {
                            Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                            OnButtonAccelerate(null);
                        });
                    }, 0.1f);
            }
            else if (GameData.Ins.currentInsanceId == 10301)
            {
                ClientRole rpet = Singleton<BattleClient.BattleClient>.me.roles[6];
                if (rpet != null)
                {
                    Singleton<GuideManager>.me.StartBattleGuide5(animalBattleUI.btnCollecting, Singleton<StringManager>.me.GetById(StringIndex.Name691), 
                        delegate
                        {
                            Singleton<BattleClient.BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
                        }
                        );
                }
            }
            else if ((Singleton<UserData>.me.player.TeamLevel >= 40 || Singleton<UserData>.me.player.Vip >= 5))
            {
                // If the speed is already at step 2, guide value 24 is set and saved, and no guide
                // is shown.
                if (Utils.getGuideValue(23))
                {
                    //有三倍速直接结束引导加倍
                    if (PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).IsOpenBattleAccelerateTriple() == 2)
                    {
                        Utils.setGuideValue(24);
                        Singleton<GuideManager>.me.SendToSeverSave();
                        return;
                    }
                    Game.Ins.InvokeFun(delegate
                        {
                            Singleton<GuideManager>.me.StartBattleGuide7(btnAccelerate, Singleton<StringManager>.me.GetById(StringIndex.Name700), 
                            delegate
                                {
                                    OnButtonAccelerate(null);
                                });
                        }, 0.1f);
                }
            }
        }
        #endregion

        public override void update()
        {

        }
        #region INTERFACE
        //respos 土堆上的坐标,toTrans 最终移动的坐标
        public void ShowDropBoxItemAndMove(Transform fromTransform,int itemId)
        {
            // Same camera conversion as MoveDropBoxToTarget; an item id missing from the table
            // produces nothing.
            Vector3 fromPoint = BattleClient.BattleClientScene.GetInstance().GetBattleCamera().WorldToScreenPoint(fromTransform.position);
            Vector3 targetPoint = UICamera.currentCamera.ScreenToWorldPoint(fromPoint);
            targetPoint.z = 0;
            ItemData itemD = Singleton<Table<ItemData>>.me.GetById(itemId);
            if (itemD != null)
            {
                GameObject go = PanelTools.AddChild(BattleClientSystem.GetInstance.battleDynamicPanelRoot.gameObject, mDropItems);
                go.GetComponent<UISprite>().spriteName = itemD.Icon;
                go.transform.position = targetPoint;
                Vector3 localPosition = go.transform.localPosition;
                // The tween start is raised 120 units in local space above the drop point, and the
                // item moves from there toward the box icon.
                localPosition.y = localPosition.y + 120f;
                UIDropItem item = go.GetComponent<UIDropItem>();
                item.targetTrs = trsBoxTuBiao.position;
                item.BeginItemTween(localPosition);
            }
        }

        public void AddBoxCount()
        {
            // Called once per box that arrives; the label is rewritten on each increment.
            boxCount++;
            labelBoxCount.text = boxCount.ToString();
        }

        public void AddCoinCount(int coinCount)
        {
            // The parameter has the same name as the field, so this. is needed to add to the
            // running total.
            this.coinCount += coinCount;
            labelCoinCount.text = this.coinCount.ToString();
        }

        public void ShowDanger(string str)
        {
            // Restarts every alpha tween under the danger node, including inactive ones, plus the
            // label's colour tween, then sets the text and shows the node. After 3 the colour
            // tween is disabled and after 4 the node is hidden; the timers run on Game.Ins, or on
            // BattleClientDebug in debug mode.
            TweenAlpha[] tas = objDanger.transform.GetComponentsInChildren<TweenAlpha>(true);
            TweenColor tweencolor = labelDanger.gameObject.GetComponent<TweenColor>();
            tweencolor.PlayForward();
            for (int tasIndex = 0; tasIndex < tas.Length; tasIndex++)
            {
                tas[tasIndex].ResetToBeginning();
                tas[tasIndex].PlayForward();
            }
            labelDanger.text = str;
            objDanger.SetActive(true);

            //任何调用InvokeFun的地方节点不能释放，如果释放会在下个战斗中讲会之前的回调          
            if (!this.IsBattleDebugMode())
            {   
                Game.Ins.InvokeFun(delegate
                {
                    tweencolor.enabled = false;
                }, 3.0f);
                Game.Ins.InvokeFun(delegate
                {
                    objDanger.SetActive(false);
                }, 4.0f);
            }
            else
            {
                BattleClientDebug.GetInstance().InvokeFun(delegate
                {
                    tweencolor.enabled = false;
                }, 3.0f);
                BattleClientDebug.GetInstance().InvokeFun(delegate
                {
                    objDanger.SetActive(false);
                }, 4.0f);
            }
            
        }

        private bool IsBattleDebugMode()
        {
            // Every debug-mode check in this panel goes through this presence test.
            if (null == BattleClient.BattleClientDebug.GetInstance())
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
