/*
 * Script command that brings the attacker back to its home position after a skill. With no travel
 * time it snaps the model back through a RoleReset component. Otherwise it plays the "rollback"
 * clip during the move when the model has one, or else turns the model around, runs it back and
 * resets it. Every step is scheduled as a component or a queued animation that starts after the
 * parsed delay.
 */
using UnityEngine;
using BattleInterface;


namespace BattleClient
{
    // 恢复角色位置
    // --- 脚本格式 ---
    // = 类型名 延时 动画动时间(为0时为传送，否则为回归) 
    // --- 示例 ---
    // = ResetRole 1.0f      <- 传送
    // --- 示例 ---
    // = ResetRole 1.0f 1.0f  <- 回归
    class SkillExp_ResetRole : SkillExpParser
    {
        public float duation;

        public SkillExp_ResetRole() : base(SkillExpType.ResetRole) 
        { 
        }

        /// <summary>
        /// The third word is optional; when it is missing or fails to parse, TryParse leaves
        /// duation at 0, which selects the instant reset.
        /// </summary>
        public override void Parse(string[] words)
        {
            base.Parse(words);
            duation = 0.0f;
            if (words.Length > 2)
                float.TryParse(words[2], out duation);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            if (duation == 0)
            {
                RoleReset reset = skillProcessData.attacker.model.AddComponent<RoleReset>();
                reset.isMirror = skillProcessData.attacker.shouldMirror;
                reset.delay = delay;
                reset.isMirror = skillProcessData.attacker.shouldMirror;
                reset.scale = skillProcessData.attacker.data.ModelScale;
            }
            else if (HasRollbackAnimation(skillProcessData.attacker))
            {
                MoveBackWithRollback(skillProcessData.attacker);
            }
            else
            {
                MoveBackWithRun(skillProcessData.attacker);
            }
        }

        /// <summary>
        /// Looks for a clip named rollback on the rendered model's Animation component; a missing
        /// role, model or component counts as no clip.
        /// </summary>
        public bool HasRollbackAnimation(ClientRole r)
        {
            Animation anim;
            if (r != null && r.realmodel != null)
            {
                anim = r.realmodel.GetComponent<Animation>();
                if (anim != null && anim.GetClip("rollback") != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Schedules the run, a 180-degree turn, the reset and idle so they line up: with delay 1
        /// and duation 1.5, the run and turn start at 1 and the reset and idle at 2.5.
        /// </summary>
        public void MoveBackWithRun(ClientRole r)
        {
            RoleComeback comeback;
            RoleReset reset;
            RoleRotate rotate;

            comeback = r.model.AddComponent<RoleComeback>();
            comeback.isMirror = r.shouldMirror;
            comeback.delay = delay;
            comeback.isMirror = r.shouldMirror;
            comeback.scale = r.data.ModelScale;
            comeback.duation = duation;
            
            r.AddPlayAnim("run", duation, delay);

            rotate = r.model.AddComponent<RoleRotate>();
            rotate.role = r;
            rotate.delay = delay;

            rotate.angle = 180.0f;

            reset = r.model.AddComponent<RoleReset>();
            reset.isMirror = r.shouldMirror;
            reset.delay = delay + duation;
            reset.isMirror = r.shouldMirror;
            reset.scale = r.data.ModelScale;

            r.AddPlayAnim("idle", 0, delay + duation);
        }

        public void MoveBackWithRollback(ClientRole r)
        {
            RoleComeback comeback;

            comeback = r.model.AddComponent<RoleComeback>();
            comeback.isMirror = r.shouldMirror;
            comeback.delay = delay;
            comeback.isMirror = r.shouldMirror;
            comeback.scale = r.data.ModelScale;
            comeback.duation = duation;

            r.AddPlayAnim("rollback", duation, delay);
        }

        /// <summary>
        /// Includes the travel time, which stays 0 for an instant reset.
        /// </summary>
        public override float GetTotalDuation()
        {
            return delay + duation;
        }

    }
}
