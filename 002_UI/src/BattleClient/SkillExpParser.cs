/*
 * Base type for skill expressions: Parse reads a delay from a split text line, GetTotalDuation
 * reports it, and Do and DoBehit only warn until overridden.
 */
using System;
using UnityEngine;

namespace BattleClient
{
    public class SkillExpParser
    {
        public ClientRole role;
        public SkillExpType type;
        public float delay;
        public SkillExpParser(SkillExpType type)
        {
            this.type = type;
        }
        /// <summary>
        /// Reads only words[1] as the delay; words[0] appears only in the warning text.
        /// </summary>
        public virtual void Parse(String[] words)
        {
            if(string.IsNullOrEmpty(words[1]))
            {
                Debuger.LogWarning("Error:words[0]("+words[0]+"),words[1](null)");
            }
            delay = float.Parse(words[1]);
        }
        /// <summary>
        /// Overrides can extend this beyond the parsed delay.
        /// </summary>
        public virtual float GetTotalDuation()
        {
            return delay;
        }
        public virtual void Do(SkillProcessData skillProcessData)
        {
            Debuger.LogWarning("No Implement Function for "+type.ToString()+" type of SkillExp");
        }
        public virtual void DoBehit(ClientRole defender)
        {
            Debuger.LogWarning("No Implement Function for " + type.ToString() + " type of SkillExp");
        }
    }
}
