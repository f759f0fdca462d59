/*
 * Script command that changes how fast game time flows, starting after a delay, for example to
 * 0.25 at one second, through a TimeScale component on the attacker.
 */
using BattleInterface;


namespace BattleClient
{
    // 改变时间单位
    // --- 脚本格式 ---
    // = 类型名 延时 时间单位流逝速度
    // --- 示例 ---
    // = TimeScale 1.0f 0.25f
    // - 在第1秒开始时改变时间单位流逝速度为0.25
    class SkillExp_TimeScale : SkillExpParser
    {
        private float timescale;

        public SkillExp_TimeScale() : base(SkillExpType.TimeScale) 
        { 
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            timescale = float.Parse(words[2]);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            TimeScale ts;
            
            ts = skillProcessData.attacker.model.AddComponent<TimeScale>();
            ts.delay = delay;
            ts.timescale = timescale;
        }

        /// <summary>
        /// Only the delay is counted, because the command sets a speed and has no end time of its
        /// own.
        /// </summary>
        public override float GetTotalDuation()
        {
            return delay;
        }
    }
}
