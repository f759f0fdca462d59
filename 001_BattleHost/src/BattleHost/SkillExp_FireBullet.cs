/*
 * A hit command whose settlement is queued for when the bullet arrives, which is its own delay
 * plus the flight time read from the fourth word.
 */
namespace BattleHost
{
    // 发射子弹，子弹飞到目标时结算
    // --- 脚本格式 ---
    // = FireBullet 延时 子弹模型 飞行时间 施放挂点 目标挂点 轨迹
    class SkillExp_FireBullet : SkillExp_ReleaseSkill
    {
        public long duation;

        public SkillExp_FireBullet()
        {
            type = SkillExpType.FireBullet;
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            // The flight time is in seconds, so 1.2 becomes 12000. A missing or unreadable value
            // gives 0, and the bullet then lands at the delay alone.
            duation = (long)(ParseFloat(words, 3) * 10000.0f);
        }

        public override float GetTotalDuation()
        {
            return (delay + duation) / 10000.0f;
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            Singleton<ExecQueue>.me.Push(new ExecReleaseSkill(Singleton<Battle>.me.timer + delay + duation, skillProcessData, isFirstHit, isLastHit));
        }
    }
}
