/*
 * Parses a sound line and, after the delay, plays the named clip on the skill sound channel
 * through a DelayOperation on the caster's model. GetTotalDuation is not overridden, so the base
 * class gives it.
 */
using BattleInterface;

namespace BattleClient
{
    // 音效播放
    // --- 脚本格式 ---
    // = 类型名 延时 音效名(Audios/skill/下)
    // --- 示例 ---
    // = PlaySound 0.2 s_fire01
    class SkillExp_PlaySound : SkillExpParser
    {
        public string sound;

        public SkillExp_PlaySound() : base(SkillExpType.PlaySound)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            sound = words[2];
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            DelayOperation op = skillProcessData.attacker.model.AddComponent<DelayOperation>();
            op.delay = delay;
            op.operFunc = () =>
                {
                    // The clip path is the fixed folder prefix joined to the scripted name.
                    SingletonMonoBehaviour<AudioManager>.me.Play("Audios/skill/" + sound, AudioManager.ChannelName.SkillSound);
                };
        }
    }
}
