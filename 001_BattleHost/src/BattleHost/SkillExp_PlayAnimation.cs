/*
 * Reads an animation command's name and hit time; its Do is inherited and queues nothing.
 */
namespace BattleHost
{
    // 角色动作（只在客户端播放）；战斗只用它的受击时间来排追击
    // --- 脚本格式 ---
    // = PlayAnimation 延时 动作名 受击时间
    class SkillExp_PlayAnimation : SkillExpParser
    {
        public string animation;
        /// <summary>
        /// 动作中受击的时刻，秒
        /// </summary>
        public float m_fHitTime;

        public SkillExp_PlayAnimation() : base(SkillExpType.PlayAnimation) { }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            animation = words.Length > 2 ? words[2] : null;
            // The hit time is the fourth word, in seconds, and is kept as a float instead of
            // 1/10000 units.
            m_fHitTime = ParseFloat(words, 3);
        }
    }
}
