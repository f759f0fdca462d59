using System;
using BattleInterface;

namespace BattleClient
{
    // 飘字
    // --- 脚本格式 ---
    // = 类型名 延时 飘字类型(FloatEffectType)
    // --- 示例 ---
    // = FloatEffect 0 AssistAttack
    class SkillExp_FloatEffect : SkillExpParser
    {
        private FloatEffectType floatType;

        public SkillExp_FloatEffect() : base(SkillExpType.FloatEffect)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            // Enum.Parse throws on a name that is not a FloatEffectType member.
            floatType = (FloatEffectType)Enum.Parse(typeof(FloatEffectType), words[2]);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            ClientRole attacker = skillProcessData.attacker;
            DelayOperation op = attacker.model.AddComponent<DelayOperation>();
            op.delay = delay;
            op.operFunc = () =>
                {
                    UiFloatEffect.Begin(attacker, floatType);
                };
        }
    }
}
