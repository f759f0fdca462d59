/*
 * Parses one block of skill-script text into command objects and runs them in order. The
 * constructor keeps only lines that start with '=' and cuts off any '//' comment. It splits the
 * rest on spaces and tabs, requires a name and a delay, and builds each command through New,
 * dropping unknown names. After parsing it marks the hit commands so that only the first is a
 * first hit and only the last is a last hit. Do hands the same SkillProcessData to every command
 * in list order.
 */
using System;
using System.Collections.Generic;

namespace BattleHost
{
    /// <summary>
    /// 技能脚本的一组（一个 SkillExpGroupUseage 标签下的指令），按技能序号取用；
    /// Do 按延时把结算排进执行队列。
    /// </summary>
    class SkillExpParserGroup
    {
        public Role role;
        public int index;
        public List<SkillExpParser> parsers = new List<SkillExpParser>();

        public SkillExpParserGroup(Role role, string content, int index)
        {
            this.role = role;
            this.index = index;

            // Splitting on both '\r' and '\n' with RemoveEmptyEntries drops blank lines and the
            // empty entry that a CRLF line ending would leave.
            string[] lines = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string text = line.Trim();
                if (!text.StartsWith("="))
                    continue;
                int comment = text.IndexOf("//");
                if (comment != -1)
                    text = text.Substring(0, comment);
                // Substring(1) drops the leading '=', so words[0] is the command name and words[1]
                // is the delay.
                string[] words = text.Substring(1).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // A line with a name but no delay is skipped.
                if (words.Length < 2)
                    continue;
                SkillExpParser parser = New(words[0]);
                if (parser == null)
                    continue;
                parser.Parse(words);
                parsers.Add(parser);
            }

            // Several hits in one group: only the first is the first hit and only the last the last hit.
            List<SkillExp_ReleaseSkill> hits = parsers.FindAll(p => p is SkillExp_ReleaseSkill).ConvertAll(p => (SkillExp_ReleaseSkill)p);
            for (int i = 0; i < hits.Count; i++)
            {
                hits[i].isFirstHit = i == 0;
                hits[i].isLastHit = i == hits.Count - 1;
            }
        }

        static SkillExpParser New(string name)
        {
            switch (name)
            {
                case "ReleaseSkill":
                    return new SkillExp_ReleaseSkill();
                case "FireBullet":
                    return new SkillExp_FireBullet();
                case "ReleaseBuff":
                    return new SkillExp_ReleaseBuff();
                case "PlayAnimation":
                    return new SkillExp_PlayAnimation();
                default:
                    // Only a SkillExpType's own name (not a number) gives a parser; another line is skipped.
                    SkillExpType type;
                    return Enum.TryParse(name, out type) && Enum.IsDefined(typeof(SkillExpType), name) ? new SkillExpParser(type) : null;
            }
        }

        public SkillExpParser GetByType(SkillExpType type)
        {
            return parsers.Find(p => p.type == type);
        }

        public float GetTotalDuation()
        {
            float total = 0;
            foreach (SkillExpParser parser in parsers)
            {
                // The total is the latest end among the commands, not their sum; a group with no
                // commands gives 0.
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
    }
}
