using System;

namespace BattleHost
{
    /// <summary>
    /// 技能脚本中的一条指令：“= 类型名 延时 参数...”。延时以秒写在脚本里，
    /// 在战斗中按 1/10000 秒计（与 Battle.timer 同单位）。
    /// </summary>
    class SkillExpParser
    {
        public SkillExpType type;
        public long delay;

        public SkillExpParser(SkillExpType type)
        {
            this.type = type;
        }

        /// <summary>
        /// words[0] is the command name and words[1] its delay in seconds.
        /// </summary>
        public virtual void Parse(string[] words)
        {
            delay = (long)(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) * 10000.0f);
        }

        public virtual float GetTotalDuation()
        {
            return delay / 10000.0f;
        }

        /// <summary>
        /// Commands that only the client plays (animation, sound, effects) do nothing in the battle.
        /// </summary>
        public virtual void Do(SkillProcessData skillProcessData)
        {
        }

        /// <summary>
        /// 一个可选的浮点参数，缺省或写错时为 0
        /// </summary>
        protected static float ParseFloat(string[] words, int index)
        {
            float value = 0;
            if (index < words.Length)
                float.TryParse(words[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            return value;
        }
    }
}
