/*
 * Parses a melee-approach line and, after the delay, tweens the caster in a straight line to a
 * point the given distance short of the current target, on the caster's side. Both positions are
 * read only when the delay ends, so the stop point follows where the roles stand then.
 */
using UnityEngine;
using BattleInterface;

namespace BattleClient
{
    // 角色移动（近身攻击）
    // --- 脚本格式 ---
    // = 类型名 延时 移动时间 停在目标前的距离
    // --- 示例 ---
    // = MoveRole 0 0.3 1.5
    // - 施法者移到当前目标前，之后用ResetRole回到站位
    class SkillExp_MoveRole : SkillExpParser
    {
        private float duation;
        private float distance;

        public SkillExp_MoveRole() : base(SkillExpType.MoveRole)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            duation = float.Parse(words[2]);
            // A missing fourth word leaves distance at 0, and so does a failed TryParse. In both
            // cases the caster ends on the target's own position.
            distance = 0f;
            if (words.Length > 3)
            {
                float.TryParse(words[3], out distance);
            }
        }

        /// <summary>
        /// Without a target the caster stays where it is.
        /// </summary>
        public override void Do(SkillProcessData skillProcessData)
        {
            ClientRole attacker = skillProcessData.attacker;
            ClientRole target = skillProcessData.curSkillTarget;
            if (target == null)
            {
                return;
            }
            DelayOperation op = attacker.model.AddComponent<DelayOperation>();
            op.delay = delay;
            op.operFunc = () =>
                {
                    Vector3 from = attacker.model.transform.position;
                    Vector3 targetPos = target.model.transform.position;
                    // Example: caster at (0,0,0), target at (5,0,0), distance 1.5 gives back
                    // (-1,0,0) after Normalize and to (3.5,0,0). Roles on the same spot give a
                    // zero back, so to is the target's position.
                    Vector3 back = from - targetPos;
                    back.Normalize();
                    Vector3 to = targetPos + back * distance;
                    mTweenPosition.TweenPosition(attacker.model, duation, from, to);
                };
        }

        public override float GetTotalDuation()
        {
            return delay + duation;
        }
    }
}
