/*
 * Splits a role's script into groups at construction and keys each group by its parsed
 * SkillExpGroupUseage value; Get returns the group for a key, or null.
 */
using System;
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 一个角色的技能脚本：脚本文本（InitData.GetExpString）按 '#' 分组，
    /// 每组第一行是 SkillExpGroupUseage 标签（其后可有 // 注释），键为标签的数值。
    /// </summary>
    class ExpGroupSet
    {
        public Dictionary<int, SkillExpParserGroup> groups = new Dictionary<int, SkillExpParserGroup>();
        public string m_strScriptName;

        public ExpGroupSet(Role role, string filename)
        {
            m_strScriptName = filename;
            // With no script text, a warning is logged and groups stays empty, so every Get
            // returns null.
            string content = Table.GetExpString(filename);
            if (content == null)
            {
                HostDebuger.LogWarning("BattleHost: skill script not found: " + filename);
                return;
            }

            string[] parts = content.Split('#');
            // The text before the first '#' is not a group.
            for (int i = 1; i < parts.Length; i++)
            {
                // The label is the chunk's first line: "death // note" becomes "death" after the
                // comment is cut and the rest is trimmed.
                string label = parts[i].Split('\n')[0];
                if (label.IndexOf("//") != -1)
                    label = label.Substring(0, label.IndexOf("//"));
                label = label.Trim();
                // Chunks with an empty label are skipped. Enum.Parse throws on a label that is not
                // a SkillExpGroupUseage name, and a repeated label replaces the earlier group.
                if (label.Length == 0)
                    continue;
                int key = (int)(SkillExpGroupUseage)Enum.Parse(typeof(SkillExpGroupUseage), label);
                // The whole chunk, including its label line, goes to the group.
                groups[key] = new SkillExpParserGroup(role, parts[i], key);
            }
        }

        public SkillExpParserGroup Get(int index)
        {
            SkillExpParserGroup group;
            groups.TryGetValue(index, out group);
            return group;
        }
    }
}
