/*
 * Reads battle records through the callbacks in the host's InitData and hands out deep copies of
 * them. Each getter returns null when its callback is unset or the callback returns null. RoleData
 * is copied with its own DeepCopy and the other records through Utils.DeepCopy. Script text is
 * returned as it is, since strings cannot be changed.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 战斗用的数据表：通过宿主 InitData 中调用方给的回调读取。每次给出一份拷贝，
    /// because the battle changes the records it gets (buff values, skill target camps, monster stats).
    /// </summary>
    static class Table
    {
        static InitData initData
        {
            // The property is read on every call, so the callbacks of the current host's initData
            // are always the ones used.
            get { return Singleton<BattleHostImpl>.me.initData; }
        }

        static T Copy<T>(T data) where T : class
        {
            return data == null ? null : (T)Utils.DeepCopy(data);
        }

        public static SkillData GetSkillData(int id)
        {
            return initData.GetSkillData == null ? null : Copy(initData.GetSkillData(id));
        }

        public static SkillData GetPassiveSkillData(int id)
        {
            return initData.GetPassiveSkillData == null ? null : Copy(initData.GetPassiveSkillData(id));
        }

        public static PursuitSkillData GetPursuitSkillData(int id)
        {
            return initData.GetPursuitSkillData == null ? null : Copy(initData.GetPursuitSkillData(id));
        }

        public static BuffData GetBuffData(int id)
        {
            return initData.GetBuffData == null ? null : Copy(initData.GetBuffData(id));
        }

        public static RoleData GetRoleData(int id)
        {
            RoleData data = initData.GetRoleData == null ? null : initData.GetRoleData(id);
            // RoleData uses its own DeepCopy, which clones its four array properties and copies
            // the rest member by member.
            return data == null ? null : (RoleData)data.DeepCopy();
        }

        public static MonsterGroupData GetMonsterGroupData(int id)
        {
            return initData.GetMonsterGroupData == null ? null : Copy(initData.GetMonsterGroupData(id));
        }

        /// <summary>
        /// 技能脚本的文本，没有时为 null
        /// </summary>
        public static string GetExpString(string name)
        {
            return initData.GetExpString == null ? null : initData.GetExpString(name);
        }
    }
}
