/*
 * Queues one settlement at the current battle time plus this command's delay.
 */
namespace BattleHost
{
    // 技能结算（一次命中）
    // --- 脚本格式 ---
    // = ReleaseSkill 延时
    // 一组里有几条就命中几次；第一条为首击，最后一条为末击
    class SkillExp_ReleaseSkill : SkillExpParser
    {
        /// <summary>
        /// Both flags start true, so a lone hit is both first and last; the group resets them when
        /// it holds several hits.
        /// </summary>
        public bool isFirstHit = true;
        public bool isLastHit = true;

        public SkillExp_ReleaseSkill() : base(SkillExpType.ReleaseSkill) { }

        public override void Do(SkillProcessData skillProcessData)
        {
            Singleton<ExecQueue>.me.Push(new ExecReleaseSkill(Singleton<Battle>.me.timer + delay, skillProcessData, isFirstHit, isLastHit));
        }
    }
}
