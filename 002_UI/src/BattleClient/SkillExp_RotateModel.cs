/*
 * Script command that adds a RotateModel component to the attacker with the parsed delay and
 * rotation time.
 */
using BattleInterface;


namespace BattleClient
{
    // 模型转动
    // --- 脚本格式 ---
    // = 类型名 延时 持续时间
    // --- 示例 ---
    // = RotateModel 1 1
    class SkillExp_RotateModel : SkillExpParser
    {
        private float duation;

        public SkillExp_RotateModel() : base(SkillExpType.RotateModel) 
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            // float.Parse throws when the third word is missing or is not a number.
            this.duation = float.Parse(words[2]);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            RotateModel rm;
            
            rm = skillProcessData.attacker.model.AddComponent<RotateModel>();
            rm.delay = delay;
            rm.duation = duation;
        }

        /// <summary>
        /// Only the delay is reported, so the rotation time is not added to the total.
        /// </summary>
        public override float GetTotalDuation()
        {
            return delay;
        }
    }
}
