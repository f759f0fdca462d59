using System;
using System.Collections.Generic;

namespace Net.Data
{
    /* 军团副本：本期各 Boss 的血量和章节通关 */
    public class LabourInstance
    {
        public LabourInstance() { }
        /// <summary>
        /// Boss id (chapter id * 100 + boss index) to the hp it has left.
        /// </summary>
        public Dictionary<int, long> BossesHp { get; set; }
        /// <summary>
        /// Chapter to whether it is cleared.
        /// </summary>
        public Dictionary<int, bool> ChapterClear { get; set; }
    }

    /* 军团副本：玩家自己的数据（按章节） */
    public class LabourLiteInstance
    {
        public LabourLiteInstance() { }
        public Dictionary<int, long> Damage { get; set; }
        public Dictionary<int, int> DailyTimes { get; set; }
        public Dictionary<int, long> LastRefTime { get; set; }
        /// <summary>
        /// The loot the player has applied for; null when none.
        /// </summary>
        public LabourLootsOrder LootsOrder { get; set; }
    }

    public class LabourLootsOrder
    {
        public LabourLootsOrder() { }
        public int Chapter { get; set; }
        public int Index { get; set; }
    }

    public class LabourInstanceMsg : NetMsg
    {
        public LabourInstanceMsg() { }
        public LabourInstance LabourInstance { get; set; }
    }

    /* 军团宝藏 */
    public class LabourTreasure
    {
        public LabourTreasure() { }
        /// <summary>
        /// Percent dug, 100 when found.
        /// </summary>
        public int Progress { get; set; }
    }

    /* 军团副本：一章的数据 */
    public class LabourInstanceChapter
    {
        public LabourInstanceChapter() { }
        public LabourInstanceChapterData InstanceData { get; set; }
        /// <summary>
        /// Loot slot to the pids of the members who applied for it.
        /// </summary>
        public Dictionary<int, int[]> LootsOrderList { get; set; }
        /// <summary>
        /// Item id to how many of it the chapter's loot holds.
        /// </summary>
        public Dictionary<int, int> LootsTable { get; set; }
        public long LastResetTime { get; set; }
    }

    public class LabourInstanceChapterData
    {
        public LabourInstanceChapterData() { }
        /// <summary>
        /// The assist bonus in percent, and each helper's pid to the bonus they gave.
        /// </summary>
        public int Assist { get; set; }
        public Dictionary<long, int> AssistList { get; set; }
        /// <summary>
        /// Member pid to damage: in the best single fight, and in all.
        /// </summary>
        public Dictionary<long, long> OnceDamageTopData { get; set; }
        public Dictionary<long, long> DamageTopData { get; set; }
    }

    public class LabourInsChapterMsg : NetMsg
    {
        public LabourInsChapterMsg() { }
        public LabourInstanceChapter ChapterInfo { get; set; }
    }

    /* 战利品分配记录 */
    public class LabourInstanceOrder
    {
        public LabourInstanceOrder() { }
        public int Item { get; set; }
        public long PID { get; set; }
        /// <summary>
        /// True when the guild president handed the loot out.
        /// </summary>
        public bool PresidentOrder { get; set; }
        public long ReceiveTime { get; set; }
    }

    public class LabourInsLootsLogMsg : NetMsg
    {
        public LabourInsLootsLogMsg() { }
        public LabourInstanceOrder[] LootsLog { get; set; }
    }
}
