/*
 * Holds one battle role's settings as public properties: identity, model and script data, combat
 * stats with their growth rates, and skill and pursuit ids. DeepCopy makes a member-by-member copy
 * and then clones each array. A copy can therefore change its stats and array elements without
 * touching the source, while the strings inside the arrays stay shared.
 */
namespace BattleInterface
{
    /// <summary>
    /// 角色数据：一个参战角色（卡牌、怪物或神兽）的属性、技能和脚本。
    /// Public properties only, because Utils.DeepCopy copies public properties.
    /// </summary>
    public class RoleData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 角色类型，3 为怪物
        /// </summary>
        public int Type { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public int Start { get; set; }
        public int Quality { get; set; }
        /// <summary>
        /// 是否突破（突破后换模型和脚本）
        /// </summary>
        public bool Break { get; set; }
        public bool IsBoss { get; set; }
        public Sex CardSex { get; set; }
        public int CardProf { get; set; }
        public int[] CardQualityProf { get; set; }
        public string Icon { get; set; }
        public string[] Model { get; set; }
        public float ModelScale { get; set; }
        /// <summary>
        /// 技能脚本，按变身序号取
        /// </summary>
        public string[] SkillScript { get; set; }

        /// <summary>
        /// Settlement uses Ap for damage and healing and Dpp and Dmp as defence. It uses Cp minus
        /// Dcp, clamped to 0..10000, as the crit chance, and Tp against Dtp for the hit roll.
        /// </summary>
        public long Hp { get; set; }
        public long MaxHp { get; set; }
        public long Mp { get; set; }
        public long MaxMp { get; set; }
        public long Ap { get; set; }
        public long Dpp { get; set; }
        public long Dmp { get; set; }
        public long Sp { get; set; }
        public long Cp { get; set; }
        public long Dcp { get; set; }
        public long Tp { get; set; }
        public long Dtp { get; set; }
        public long Efb { get; set; }
        /// <summary>
        /// 每一轮结束时恢复的生命和怒气
        /// </summary>
        public long Rhp { get; set; }
        public long Rep { get; set; }

        public float HealthGrowth { get; set; }
        public float ApGrowth { get; set; }
        public float DppGrowth { get; set; }
        public float DmpGrowth { get; set; }
        public float TpGrowth { get; set; }
        public float DtpGrowth { get; set; }

        /// <summary>
        /// 0-2 主动技能，3-4 被动技能
        /// </summary>
        public int Skill0 { get; set; }
        public int Skill1 { get; set; }
        public int Skill2 { get; set; }
        public int Skill3 { get; set; }
        public int Skill4 { get; set; }
        /// <summary>
        /// 自动出手的技能序列：2 先试小技能，其余用普通技能
        /// </summary>
        public int[] SkillSeq { get; set; }
        public int Pursuit0 { get; set; }
        public int Pursuit1 { get; set; }

        public object DeepCopy()
        {
            // MemberwiseClone copies value properties and array references; the lines below
            // replace those references with clones.
            RoleData copy = (RoleData)MemberwiseClone();
            // Clone makes a shallow copy of an array, which is enough for ints and strings; a null
            // array stays null.
            copy.CardQualityProf = CardQualityProf == null ? null : (int[])CardQualityProf.Clone();
            copy.Model = Model == null ? null : (string[])Model.Clone();
            copy.SkillScript = SkillScript == null ? null : (string[])SkillScript.Clone();
            copy.SkillSeq = SkillSeq == null ? null : (int[])SkillSeq.Clone();
            return copy;
        }
    }
}
