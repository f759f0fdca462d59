using BattleInterface;

namespace BattleClient
{
    // 角色动作
    // --- 脚本格式 ---
    // = 类型名 延时 动作名 受击时间
    // --- 示例 ---
    // = PlayAnimation 0 attack 0.3
    // - 受击时间只给战斗库排追击用
    class SkillExp_PlayAnimation : SkillExpParser
    {
        public string animation;

        public SkillExp_PlayAnimation() : base(SkillExpType.PlayAnimation)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            animation = words[2];
        }

        /// <summary>
        /// The clip plays once on the caster after delay.
        /// </summary>
        public override void Do(SkillProcessData skillProcessData)
        {
            skillProcessData.attacker.AddPlayAnim(animation, 0f, delay);
        }

        /// <summary>
        /// The delay and the clip's length on the role's model (the delay alone before the model
        /// is loaded or when it lacks the clip).
        /// </summary>
        public override float GetTotalDuation()
        {
            if (role == null || role.updateRoleAnim == null)
            {
                return delay;
            }
            return delay + role.updateRoleAnim.GetAnimLength(animation);
        }
    }
}
