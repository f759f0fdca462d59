using System;
using System.Collections.Generic;

namespace BattleClient
{
    /// <summary>
    /// One group of a role's skill script (the commands under one SkillExpGroupUseage label),
    /// parsed into the client's command parsers: each line "= Command delay args..." is one
    /// parser. Do plays the group for a skill use, DoBehit plays its hit commands on a role the
    /// skill hits; the effect and sound names are read ahead for preloading.
    /// </summary>
    public class SkillExpParserGroup
    {
        public ClientRole role;
        public int index;
        public List<SkillExpParser> parsers = new List<SkillExpParser>();

        public SkillExpParserGroup(ClientRole role, string content, int index)
        {
            this.role = role;
            this.index = index;

            string[] lines = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string text = line.Trim();
                if (!text.StartsWith("="))
                    continue;
                int comment = text.IndexOf("//");
                if (comment != -1)
                    text = text.Substring(0, comment);
                string[] words = text.Substring(1).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2)
                    continue;
                SkillExpParser parser = New(words[0]);
                if (parser == null)
                {
                    Debuger.LogWarning("SkillExpParserGroup: unknown command(" + words[0] + "),index(" + index + ")");
                    continue;
                }
                parser.role = role;
                parser.Parse(words);
                parsers.Add(parser);
            }
        }

        /// <summary>
        /// The commands the client plays have their parser; the others it knows keep only their
        /// delay (their Do warns that nothing plays them). Names are matched ignoring case.
        /// </summary>
        static SkillExpParser New(string name)
        {
            SkillExpType type;
            if (!Enum.TryParse(name, true, out type))
                return null;
            switch (type)
            {
                case SkillExpType.PlayAnimation: return new SkillExp_PlayAnimation();
                case SkillExpType.PlaySound: return new SkillExp_PlaySound();
                case SkillExpType.PlayEffect: return new SkillExp_PlayEffect();
                case SkillExpType.BehitEffect: return new SkillExp_BehitEffect();
                case SkillExpType.DestEffect: return new SkillExp_DestEffect();
                case SkillExpType.FloatEffect: return new SkillExp_FloatEffect();
                case SkillExpType.CameraShake: return new SkillExp_CameraShake();
                case SkillExpType.ChangeColor: return new SkillExp_ChangeColor();
                case SkillExpType.MoveRole: return new SkillExp_MoveRole();
                case SkillExpType.ResetRole: return new SkillExp_ResetRole();
                case SkillExpType.RotateModel: return new SkillExp_RotateModel();
                case SkillExpType.SwitchCamera: return new SkillExp_SwitchCamera();
                case SkillExpType.SwitchVisible: return new SkillExp_SwitchVisible();
                case SkillExpType.TimeScale: return new SkillExp_TimeScale();
                case SkillExpType.FireBullet: return new SkillExp_FireBullet();
                case SkillExpType.ReleaseSkill: return new SkillExp_ReleaseSkill();
                case SkillExpType.ReleaseBuff: return new SkillExp_ReleaseBuff();
                default: return new SkillExpParser(type);
            }
        }

        /// <summary>
        /// The effects the group shows, as named under Effects/ (for the pool to preload).
        /// </summary>
        public List<string> GetEffects()
        {
            List<string> effects = new List<string>();
            foreach (SkillExpParser parser in parsers)
            {
                SkillExp_PlayEffect effect = parser as SkillExp_PlayEffect;
                if (effect != null && !string.IsNullOrEmpty(effect.effect) && !effects.Contains(effect.effect))
                    effects.Add(effect.effect);
                SkillExp_FireBullet bullet = parser as SkillExp_FireBullet;
                if (bullet != null && !string.IsNullOrEmpty(bullet.model) && !effects.Contains(bullet.model))
                    effects.Add(bullet.model);
            }
            return effects;
        }

        /// <summary>
        /// The sounds the group plays, as named under Audios/skill/.
        /// </summary>
        public List<string> GetSounds()
        {
            List<string> sounds = new List<string>();
            foreach (SkillExpParser parser in parsers)
            {
                SkillExp_PlaySound sound = parser as SkillExp_PlaySound;
                if (sound != null && !sounds.Contains(sound.sound))
                    sounds.Add(sound.sound);
            }
            return sounds;
        }

        /// <summary>
        /// How long the group plays: the latest end of its commands.
        /// </summary>
        public float GetTotalDuation()
        {
            float total = 0;
            foreach (SkillExpParser parser in parsers)
            {
                total = Math.Max(total, parser.GetTotalDuation());
            }
            return total;
        }

        public void Do(SkillProcessData skillProcessData)
        {
            foreach (SkillExpParser parser in parsers)
            {
                parser.Do(skillProcessData);
            }
        }

        /// <summary>
        /// A role took a hit of this group's skill: the group's hit effects play on it.
        /// </summary>
        public void DoBehit(ClientRole defender)
        {
            foreach (SkillExpParser parser in parsers)
            {
                if (parser.type == SkillExpType.BehitEffect)
                    parser.DoBehit(defender);
            }
        }
    }
}
