/*
 * Drives a battle role's legacy Unity Animation component. OnUpdate first advances and prunes the
 * queued RolePlayAnimationNew entries. Only when none of them is controlling does it choose the
 * default state: run, stop everything under Lifting or Stagger, or idle or debuff once nothing is
 * playing. onEvent plays the death and behit clips and changes clip speeds. After a model change
 * it re-reads mAnimation, because the component belongs to the model object. The other helpers
 * check that a clip exists before playing it and return 0 for lengths or times they cannot read.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleInterface;
namespace BattleClient
{
    public class UpdateRoleAnimation
    {
        public ClientRole m_curRole;
        /// <summary>
        /// Clips queued by AddAnim; each is updated from OnUpdate while the role is alive and
        /// dropped once IsEnd reports true.
        /// </summary>
        List<RolePlayAnimationNew> m_listRolePlayAnims = new List<RolePlayAnimationNew>();

        //-------------------------------------------
        //代替 UnityEngine.Animation mAnimation = null;
        //新建一个代替的原因是为了解决多个Animation的并存问题，
        //因为ClientRole上的m_curAnim一直在painting，并不会主动与模型上的animation联系，
        //所以才建了另外一个变量，用于当前角色播放的动画的冲突问题的解决方法
        UnityEngine.Animation mAnimation = null;
        bool isMoving = false;
        //-------------------------------------------
        public UpdateRoleAnimation(ClientRole role)
        {
            m_curRole = role;
            Init();
        }
        
        void Start()
        {

        }
        public void Init()
        {
            // mAnimation stays null when realmodel has no Animation component; most helpers below
            // test for that.
            mAnimation = m_curRole.realmodel.GetComponent<UnityEngine.Animation>();
            m_listRolePlayAnims.Clear();
        }
        #region 外部接口        
        /// <summary>
        /// Returns false as soon as any queued clip reports IsControlling, which keeps OnUpdate
        /// from overriding it with run, stop or idle; an empty queue returns true.
        /// </summary>
        bool CanControlRolesAnimation()
        {
            for (int i = 0; i < m_listRolePlayAnims.Count; i++)
            {
                RolePlayAnimationNew anim = m_listRolePlayAnims[i];
                if (anim.IsControlling())
                {
                    return false;
                }
            }
            return true;
        }

        void ClearRolePalyAnimation()
        {
        }
        public void OnUpdate()
        {
            // Dead roles get no default animation at all, so a death clip started from onEvent is
            // left to play.
            if (!m_curRole.isAlive)
            {
                return;
            }
            // Queued clips are advanced and finished ones removed before the control check, so a
            // clip that ends this frame no longer blocks the default state.
            OnUpdateRolePlayAnims();
            //--------------------------------
            bool bCanControl = CanControlRolesAnimation();
            if (bCanControl)
            {
                if (isMoving)
                {
                    CrossFade("run", 0.3f);
                }
                else if (m_curRole.HasBuffOfType(BattleInterface.BuffStatusType.Lifting) ||
                    m_curRole.HasBuffOfType(BattleInterface.BuffStatusType.Stagger))
                {
                    //晕眩或者击退时停止所有动画
                    StopAll();
                }
                else if (!mAnimation.isPlaying)
                {
                    // The default clip only starts when nothing is playing, so a one-shot clip
                    // such as behit runs to its end before idle or debuff fades back in.
                    string strPlayAnim = "idle";
                    // Any one of these five buffs replaces idle with the debuff clip.
                    bool bHasSpecialBuff = (
                        m_curRole.HasBuffOfType(BuffStatusType.Shufu)
                        || m_curRole.HasBuffOfType(BuffStatusType.JinGu)
                        || m_curRole.HasBuffOfType(BuffStatusType.Frozen)
                        || m_curRole.HasBuffOfType(BuffStatusType.DingShen)
                        || m_curRole.HasBuffOfType(BuffStatusType.ShiHua));
                    if (bHasSpecialBuff)
                    {
                        strPlayAnim = "debuff";
                    }
                    CrossFade(strPlayAnim, 0.3f);
                }
            }
        }

        #endregion

        #region 重载事件处理

        public void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoleDeath)
            {
                // Roles with a death skill skip the generic death clip; otherwise death fades in
                // over 0.1 seconds instead of the usual 0.3.
                if (!m_curRole.isHaveDeathSkill)
                {
                    CrossFade("death",0.1f);
                }                
            }
            else if (evt.eventType == BattleEventType.RoleModelChanged)
            {
                // The old component belonged to the replaced model, so it is fetched again from
                // the new realmodel before anything else plays.
                mAnimation = m_curRole.realmodel.GetComponent<UnityEngine.Animation>();
                if (m_curRole.HasBuffOfType(BattleInterface.BuffStatusType.BianShenQiShi))
                {
                    // A fade length of 0 switches to spell03 without blending.
                    CrossFade("spell03", 0f);
                }
            }
            else if (evt.eventType == BattleEventType.RoleBeDamage)
            {
                //-------------------------
                //判断播放玩家本身死亡后还未播完的动画
                //-------------------------
                if (m_curRole.CanPlayHitAnimation)
                {
                    // Stopping everything first means a behit already in progress restarts from
                    // its beginning instead of blending with the previous clip.
                    StopAll();
                    AnimPlay("behit");
                }
            }
            else if (evt.eventType == BattleEventType.RoleAnimationSpeedChange)
            {
                BattleEvent_RoleAnimationSpeed speedEvt = evt as BattleEvent_RoleAnimationSpeed;
                if (m_curRole.CanPlayHitAnimation)
                {
                    // The component is re-read here as well, so the speed lands on the current
                    // model's clip; an unknown clip name is ignored.
                    mAnimation = m_curRole.realmodel.GetComponent<UnityEngine.Animation>();
                    if (null != mAnimation[speedEvt.aniName])
                    {
                        mAnimation[speedEvt.aniName].speed = speedEvt.aniSpeed;
                    }
                }
            }
        }
        #endregion
        public float GetAnimLength(string strAnim)
        {
            // Returns 0 when there is no component or no such clip; only the missing-clip case
            // logs a warning.
            float fLength = 0f;
            if (mAnimation != null)
            {
                AnimationState animState = mAnimation[strAnim];
                if (animState != null)
                {
                    fLength = animState.length;
                }
                else
                {
					Debug.LogWarning("Warning GetAnimLength:" + strAnim );
                }
            }
            return fLength;
        }
        public float GetCurPlayAnimLength(string strAnim)
        {
            // Despite the name, this returns how far the clip has played (its time), and 0 when
            // that clip is not currently playing.
            float fCurTime = 0f;
            if (mAnimation != null && mAnimation.IsPlaying(strAnim))
            {
                fCurTime = mAnimation[strAnim].time;
            }
            return fCurTime;
        }
        /// <summary>
        /// How long to wait before the next action: what is left of deathskill, or what is left of
        /// the first half of behit.
        /// </summary>
        public float GetDelayTimeFromPlayAnim()
        {
            float fDelayTime = 0f;

            if (mAnimation != null)
            {
                //死亡判定
                string strDeath = "deathskill";
                string strBeHit = "behit";
                // deathskill takes precedence over behit; for example, a length of 2.0 at time 0.5
                // gives a delay of 1.5.
                if (mAnimation.IsPlaying(strDeath))
                {
                    fDelayTime = GetAnimLength(strDeath) - GetCurPlayAnimLength(strDeath);
                }
                else if (mAnimation.IsPlaying(strBeHit))
                {
                    float fBeHitCurTime = GetCurPlayAnimLength(strBeHit);
                    float fBeHitLength = GetAnimLength(strBeHit);
                    // Example: a behit of length 1.0 at time 0.2 waits 0.3; at time 0.6 the
                    // halfway point has passed and the delay stays 0.
                    if (fBeHitCurTime < fBeHitLength * 0.5f)
                    {
                        fDelayTime = fBeHitLength * 0.5f - fBeHitCurTime;
                    }
                }
            }
            return fDelayTime;
        }
        public void CrossFade(string strAnim, float fFadeLength = 0.3f)
        {
            if (IsExistAnim(strAnim))
            {
                // idle and run are requested repeatedly from OnUpdate, so they are kept out of the
                // log.
                if (strAnim != "idle" && strAnim != "run")
                {
                    Debuger.Log("UpdateRoleAnimation.CrossFade:" +
                        "roleIndex(" + m_curRole.roleIndex +
                        "),strAnim(" + strAnim +
                        "),fFadeLength(" + fFadeLength + ")_" +
                        Time.time);
                }
                mAnimation.CrossFade(strAnim, fFadeLength);
            }
        }
        public void AnimPlay(string strAnim)
        {
            // A missing clip or component makes this a no-op.
            if (IsExistAnim(strAnim))
            {
                mAnimation.Play(strAnim);
            }
        }

        public void StopAll()
        {
            if (mAnimation != null)
            {
                mAnimation.Stop();
            }
        }
        public void StopAnim(string strAnim)
        {
            if (mAnimation != null)
            {
                mAnimation.Stop(strAnim);
            }
        }
        public bool IsExistAnim(string strAnim)
        {
            if (mAnimation != null && mAnimation[strAnim] != null)
            {
                return true;
            }
            return false;
        }
        public void AddAnim(string strAnim, float fDuation, float fDelay)
        {
            // Duration and delay are handled by RolePlayAnimationNew; this class only updates the
            // entry and removes it once it ends.
            RolePlayAnimationNew anim = new RolePlayAnimationNew(m_curRole, strAnim, fDuation, fDelay);
            m_listRolePlayAnims.Add(anim);
        }

        void OnUpdateRolePlayAnims()
        {
            for (int i = 0; i < m_listRolePlayAnims.Count; i++)
            {
                m_listRolePlayAnims[i].OnUpdate();
            }
            int iCount = m_listRolePlayAnims.Count;
            // Removal walks from the end, so deleting an entry does not shift the ones still to be
            // visited.
            for (int i = iCount - 1; i >= 0; i--)
            {
                RolePlayAnimationNew anim = m_listRolePlayAnims[i];
                if (anim.IsEnd())
                {
                    m_listRolePlayAnims.Remove(anim);
                }
            }
        }

        public void PlayLoopAnim(string strAnim)
        {
            // The clip restarts only when nothing is playing or a different clip is, so calling
            // this every frame keeps a loop running without rewinding it.
            if (!mAnimation.isPlaying || !mAnimation.IsPlaying(strAnim))
            {
                AnimPlay(strAnim);
            }
        }
        public void PlayOnceAnim(string strAnim)
        {
            //仙界第一战首先播放受击动画，桂花仙子死亡动画
            if (m_curRole.IsAttackFlySkill() || m_curRole.isHaveDeathSkill)
            {
                // For these roles the clip is stopped and played again at once, so it always
                // starts from its first frame with no blending.
                StopAnim(strAnim);
                AnimPlay(strAnim);
            }
            else
            {
                if (IsExistAnim(strAnim))
                {
                    // Rewinding to 0 before the cross-fade makes the clip replay from the start
                    // even if it was already playing, while still blending from the previous clip.
                    mAnimation[strAnim].time = 0;
                    CrossFade(strAnim, 0.3f);
                }
            }
        }
    }
}
