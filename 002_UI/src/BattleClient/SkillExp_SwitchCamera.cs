/*
 * Script command that switches the view to the scene camera or the skill camera after a delay and
 * switches back after the given interval. It acts only for attackers in the first camp unless the
 * script enables it for the other side.
 */
using System;
using BattleInterface;


namespace BattleClient
{
    // 切换摄像机
    // --- 脚本格式 ---
    // = 类型名 延时 切回镜头间隔时间 使用角色位置做镜头参考
    // --- 示例 ---
    // = SwitchCamera 1 3.0f SceneCamera
    // --- 示例 ---
    // = SwitchCamera 1 3.0f AttacksCamera
    class SkillExp_SwitchCamera : SkillExpParser
    {
        public float duation;
        public SwitchTo switchTo;
        public bool npcEnabled = false;

        public SkillExp_SwitchCamera() : base(SkillExpType.SwitchCamera) 
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            duation = float.Parse(words[2]);
            // Enum.Parse needs the exact name of a SwitchTo member and throws otherwise; a fifth
            // word that fails to parse leaves npcEnabled false.
            switchTo = (SwitchTo)Enum.Parse(typeof(SwitchTo), words[3]);

            bool.TryParse(words[4], out npcEnabled);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            // Tells the skill camera whether the attacker belongs to the second camp.
            bool isNpc = skillProcessData.attacker.camp == Singleton<BattleClient>.me.camps[1];
            if (npcEnabled || skillProcessData.attacker.camp == Singleton<BattleClient>.me.camps[0])
            {
                if (switchTo == SwitchTo.SceneCamera)
                {
                    SwitchCamera.ToSceneCamera(skillProcessData.attacker.model, delay, duation);
                }
                else if (switchTo == SwitchTo.SkillCamera)
                {
                    SwitchCamera.ToSkillCamera(skillProcessData.attacker.model, delay, duation, isNpc);
                }
            }
        }

        public override float GetTotalDuation()
        {
            return delay + duation;
        }
    }
}
