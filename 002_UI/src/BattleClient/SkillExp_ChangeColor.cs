/*
 * Turns one ChangeColor script line into a duration and colour, and on each skill use adds a fresh
 * ChangeColor component carrying them to the attacker's model.
 */
using UnityEngine;
using BattleInterface;

namespace BattleClient
{
    // 场景变色（相机背景闪色）
    // --- 脚本格式 ---
    // = 类型名 延时 持续时间 红 绿 蓝 (0到1)
    // --- 示例 ---
    // = ChangeColor 0.5 0.2 1 1 1
    class SkillExp_ChangeColor : SkillExpParser
    {
        private float duation;
        private Color color;

        public SkillExp_ChangeColor() : base(SkillExpType.ChangeColor)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            duation = float.Parse(words[2]);
            // Alpha is 1; the example line gives white for 0.2 seconds after a 0.5-second delay, a
            // total of 0.7.
            color = new Color(float.Parse(words[3]), float.Parse(words[4]), float.Parse(words[5]));
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            ChangeColor cc = skillProcessData.attacker.model.AddComponent<ChangeColor>();
            cc.delay = delay;
            cc.duation = duation;
            cc.color = color;
        }

        public override float GetTotalDuation()
        {
            return delay + duation;
        }
    }
}
