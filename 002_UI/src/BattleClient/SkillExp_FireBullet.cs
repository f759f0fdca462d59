/*
 * Reads a bullet line of a skill script into its fields, then at Do hangs a DelayOperation on the
 * caster's model that calls SkillProcess.ReleaseBullets once the delay has passed. GetTotalDuation
 * adds the flight time to the delay.
 */
using System;
using BattleInterface;

namespace BattleClient
{
    // 发射子弹，子弹飞到每个目标（命中由战斗库结算）
    // --- 脚本格式 ---
    // = 类型名 延时 子弹模型(Effects/下) 飞行时间 施放挂点 目标挂点 轨迹(Line/Parabola或0/1)
    // --- 示例 ---
    // = FireBullet 0.2 fireball 0.5 hand chest 0
    class SkillExp_FireBullet : SkillExpParser
    {
        public string model;
        private float duation;
        private string casterAnchor;
        private string targetAnchor;
        private BulletTrackType trackType;

        public SkillExp_FireBullet() : base(SkillExpType.FireBullet)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            model = words[2];
            duation = float.Parse(words[3]);
            casterAnchor = words[4];
            targetAnchor = words[5];
            // Enum.Parse takes a member name or its number, so the track may be written as
            // Line/Parabola or as 0/1. An unknown name throws.
            trackType = (BulletTrackType)Enum.Parse(typeof(BulletTrackType), words[6]);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            DelayOperation op = skillProcessData.attacker.model.AddComponent<DelayOperation>();
            op.delay = delay;
            op.operFunc = () =>
                {
                    SkillProcess.ReleaseBullets(skillProcessData, model, duation, casterAnchor, targetAnchor, trackType);
                };
        }

        public override float GetTotalDuation()
        {
            return delay + duation;
        }
    }
}
