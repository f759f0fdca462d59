/*
 * Turns one CameraShake script line into shake settings and, when the skill plays, starts a shake
 * on the battle scene's camera with them, so the group's timing covers the shake's delay plus its
 * duration.
 */
using System;
using BattleInterface;

namespace BattleClient
{
    // 相机震动
    // --- 脚本格式 ---
    // = 类型名 延时 持续时间 次数 幅度 角度 [波形(SineWave/TriangularWave)]
    // --- 示例 ---
    // = CameraShake 0.3 0.5 4 0.2 90
    // - 角度90为上下震动，缺省波形为SineWave
    class SkillExp_CameraShake : SkillExpParser
    {
        private float duation;
        private float count;
        private float amplitude;
        private float angle;
        private CameraShakeClient.Waveform waveform = CameraShakeClient.Waveform.SineWave;

        public SkillExp_CameraShake() : base(SkillExpType.CameraShake)
        {
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            duation = float.Parse(words[2]);
            count = float.Parse(words[3]);
            amplitude = float.Parse(words[4]);
            angle = float.Parse(words[5]);
            // The waveform word is optional and matched by exact name; without it the SineWave
            // default stays.
            if (words.Length > 6)
            {
                waveform = (CameraShakeClient.Waveform)Enum.Parse(typeof(CameraShakeClient.Waveform), words[6]);
            }
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            CameraShakeClient.Begin(BattleClientScene.GetInstance().GetBattleCamera().gameObject, waveform, delay, duation, count, amplitude, angle);
        }

        /// <summary>
        /// For the example line, 0.3 + 0.5 gives 0.8 seconds.
        /// </summary>
        public override float GetTotalDuation()
        {
            return delay + duation;
        }
    }
}
