/*
 * Both classes keep only the delay their base parses and hand their script type to it. Their Do
 * bodies are empty, so these lines add no client action.
 */
using BattleInterface;

namespace BattleClient
{
    // 技能结算（一次命中）
    // --- 脚本格式 ---
    // = 类型名 延时
    // --- 示例 ---
    // = ReleaseSkill 0.3
    // - 命中由战斗库算出，客户端按它的输出(OutReleaseSkill)表现，这里只计时
    class SkillExp_ReleaseSkill : SkillExpParser
    {
        public SkillExp_ReleaseSkill() : base(SkillExpType.ReleaseSkill)
        {
        }

        /// <summary>
        /// The empty body is intended: the hit itself is shown from the battle library's output.
        /// </summary>
        public override void Do(SkillProcessData skillProcessData)
        {
        }
    }

    // 施放Buff
    // --- 脚本格式 ---
    // = 类型名 延时
    // --- 示例 ---
    // = ReleaseBuff 0.8
    // - Buff由战斗库算出，客户端按它的输出(OutBuffChanged)表现，这里只计时
    class SkillExp_ReleaseBuff : SkillExpParser
    {
        public SkillExp_ReleaseBuff() : base(SkillExpType.ReleaseBuff)
        {
        }

        public override void Do(SkillProcessData skillProcessData)
        {
        }
    }
}
