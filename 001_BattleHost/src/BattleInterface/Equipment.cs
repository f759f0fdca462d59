/*
 * Declares plain data holders for skills, pursuit skills, buffs, occupations and monster groups,
 * each a set of read-write properties with no methods, validation or logic of its own. The classes
 * never hold references to one another; they link only through integer ids such as BuffId,
 * ComBuffId1, ReleaseBuffId, ReleaseSkillId and Buff, which callers must resolve themselves. No
 * state is shared and no call order is needed: every instance starts with language defaults (0 for
 * numbers, null for strings and arrays, the zero value for enums) until a caller sets each
 * property.
 */
using System;

namespace BattleInterface
{
    /// <summary>
    /// Each public property reads and writes exactly one private field with no checks, so any value
    /// is accepted, including negatives and null strings. The field prefixes _baseInfo,
    /// _damageInfo, _buffInfo and _passive sort the fields into groups, and the numbering restarts
    /// at 000 within each group.
    /// </summary>
    public class SkillData
    {
        // Properties
        private int _baseInfo000;
        public int Id { get => _baseInfo000; set => _baseInfo000 = value; }

        private BattleInterface.SkillType _baseInfo001;
        public BattleInterface.SkillType Type { get => _baseInfo001; set => _baseInfo001 = value; }

        private string _baseInfo002;
        public string SkillName { get => _baseInfo002; set => _baseInfo002 = value; }

        private int _baseInfo003;
        /// <summary>
        /// DeitaMp is an int while AbsorbMP below is a long, so arithmetic that mixes the two is
        /// promoted to long.
        /// </summary>
        public int DeitaMp { get => _baseInfo003; set => _baseInfo003 = value; }

        private string _baseInfo004;
        public string Img { get => _baseInfo004; set => _baseInfo004 = value; }

        private string _baseInfo005;
        public string CutInMic { get => _baseInfo005; set => _baseInfo005 = value; }

        private long _baseInfo006;
        public long AbsorbMP { get => _baseInfo006; set => _baseInfo006 = value; }

        private BattleInterface.DamageType _damageInfo000;
        public BattleInterface.DamageType SkillDamageType { get => _damageInfo000; set => _damageInfo000 = value; }

        private BattleInterface.TargetSelect _damageInfo001;
        public BattleInterface.TargetSelect SkillTarget { get => _damageInfo001; set => _damageInfo001 = value; }

        private BattleInterface.TargetCamp _damageInfo002;
        public BattleInterface.TargetCamp SkillTargetCamp { get => _damageInfo002; set => _damageInfo002 = value; }

        private BattleInterface.RoleProperty _damageInfo003;
        public BattleInterface.RoleProperty EffectProperty { get => _damageInfo003; set => _damageInfo003 = value; }

        private long _damageInfo004;
        public long EffectValue { get => _damageInfo004; set => _damageInfo004 = value; }

        private long _damageInfo005;
        public long AddDamage { get => _damageInfo005; set => _damageInfo005 = value; }

        /// <summary>
        /// The buff group names the buff only by integer id, so a value of 0 is indistinguishable
        /// from a buff that was never set.
        /// </summary>
        private int _buffInfo000;
        public int BuffId { get => _buffInfo000; set => _buffInfo000 = value; }

        private BattleInterface.TargetSelect _buffInfo001;
        public BattleInterface.TargetSelect BufferTarget { get => _buffInfo001; set => _buffInfo001 = value; }

        private BattleInterface.TargetCamp _buffInfo002;
        public BattleInterface.TargetCamp BufferTargetCamp { get => _buffInfo002; set => _buffInfo002 = value; }

        private long _buffInfo003;
        public long BuffComeProb { get => _buffInfo003; set => _buffInfo003 = value; }

        private BattleInterface.BuffCompType _buffInfo004;
        /// <summary>
        /// Two parallel condition slots follow, and the suffix pairs them: CompType1, ComStatus1,
        /// ComBuffId1 and ComId1 go together, as do the four members ending in 2. Setting one
        /// member in the wrong slot splits a condition across both.
        /// </summary>
        public BattleInterface.BuffCompType CompType1 { get => _buffInfo004; set => _buffInfo004 = value; }

        private BattleInterface.BuffStatusType _buffInfo005;
        public BattleInterface.BuffStatusType ComStatus1 { get => _buffInfo005; set => _buffInfo005 = value; }

        private int _buffInfo006;
        public int ComBuffId1 { get => _buffInfo006; set => _buffInfo006 = value; }

        private int _buffInfo007;
        public int ComId1 { get => _buffInfo007; set => _buffInfo007 = value; }

        private BattleInterface.BuffCompType _buffInfo008;
        public BattleInterface.BuffCompType CompType2 { get => _buffInfo008; set => _buffInfo008 = value; }

        private BattleInterface.BuffStatusType _buffInfo009;
        public BattleInterface.BuffStatusType ComStatus2 { get => _buffInfo009; set => _buffInfo009 = value; }

        private int _buffInfo010;
        public int ComBuffId2 { get => _buffInfo010; set => _buffInfo010 = value; }

        private int _buffInfo011;
        public int ComId2 { get => _buffInfo011; set => _buffInfo011 = value; }

        private BattleInterface.RoleProperty _passive000;
        /// <summary>
        /// The passive members are declared as two types followed by two values, so
        /// PassivePropertyType1 pairs with PassivePropertyValue1 by suffix, not by declaration
        /// order.
        /// </summary>
        public BattleInterface.RoleProperty PassivePropertyType1 { get => _passive000; set => _passive000 = value; }

        private BattleInterface.RoleProperty _passive001;
        public BattleInterface.RoleProperty PassivePropertyType2 { get => _passive001; set => _passive001 = value; }

        private long _passive002;
        public long PassivePropertyValue1 { get => _passive002; set => _passive002 = value; }

        private long _passive003;
        public long PassivePropertyValue2 { get => _passive003; set => _passive003 = value; }
    }


    /// <summary>
    /// Unlike the classes around it, PursuitSkillData uses auto-properties. Its SkillType is an int
    /// rather than the SkillType enum that SkillData.Type uses, so comparing the two needs a cast.
    /// </summary>
    public class PursuitSkillData
    {
        public int Id { get; set; }
        public string SkillName { get; set; }
        public int SkillType { get; set; }
        /// <summary>
        /// Param defaults to null, so check it before indexing; the setter stores the array
        /// reference it is given, and later changes to that array show through this property.
        /// </summary>
        public int[] Param { get; set; }
        public int Buff { get; set; }
        public int OpenLevel { get; set; }
    }


    /// <summary>
    /// Follows the same pattern as SkillData, with one field per property, but it uses a single
    /// _baseInfo prefix numbered 000 to 024.
    /// </summary>
    public class BuffData
    {
        // Properties
        private int _baseInfo000;
        public int Id { get => _baseInfo000; set => _baseInfo000 = value; }

        private BattleInterface.BuffType _baseInfo001;
        /// <summary>
        /// This property has the same name as the enum type BattleInterface.BuffType, and the fully
        /// qualified type names keep the declaration unambiguous.
        /// </summary>
        public BattleInterface.BuffType BuffType { get => _baseInfo001; set => _baseInfo001 = value; }

        private BattleInterface.BuffStatusType _baseInfo002;
        public BattleInterface.BuffStatusType Type { get => _baseInfo002; set => _baseInfo002 = value; }

        private string _baseInfo003;
        public string Name { get => _baseInfo003; set => _baseInfo003 = value; }

        private string _baseInfo004;
        public string FxEffectName { get => _baseInfo004; set => _baseInfo004 = value; }

        private string _baseInfo005;
        public string FxEffectAnchor { get => _baseInfo005; set => _baseInfo005 = value; }

        private BattleInterface.TriggerType _baseInfo006;
        public BattleInterface.TriggerType Trigger { get => _baseInfo006; set => _baseInfo006 = value; }

        private string _baseInfo007;
        /// <summary>
        /// TriggerParams is kept as a raw string and is not parsed or checked here; it is null
        /// until set.
        /// </summary>
        public string TriggerParams { get => _baseInfo007; set => _baseInfo007 = value; }

        private BattleInterface.RoleProperty _baseInfo008;
        /// <summary>
        /// EffectProperty, EffectType and EffectValue come in two slots joined by the suffix 1 or
        /// 2, so each slot needs all three members set together.
        /// </summary>
        public BattleInterface.RoleProperty EffectProperty1 { get => _baseInfo008; set => _baseInfo008 = value; }

        private BattleInterface.BufferEffectType _baseInfo009;
        public BattleInterface.BufferEffectType EffectType1 { get => _baseInfo009; set => _baseInfo009 = value; }

        private long _baseInfo010;
        public long EffectValue1 { get => _baseInfo010; set => _baseInfo010 = value; }

        private BattleInterface.RoleProperty _baseInfo011;
        public BattleInterface.RoleProperty EffectProperty2 { get => _baseInfo011; set => _baseInfo011 = value; }

        private BattleInterface.BufferEffectType _baseInfo012;
        public BattleInterface.BufferEffectType EffectType2 { get => _baseInfo012; set => _baseInfo012 = value; }

        private long _baseInfo013;
        public long EffectValue2 { get => _baseInfo013; set => _baseInfo013 = value; }

        private BattleInterface.TargetCamp _baseInfo014;
        public BattleInterface.TargetCamp TargetCamp { get => _baseInfo014; set => _baseInfo014 = value; }

        private BattleInterface.TargetSelect _baseInfo015;
        public BattleInterface.TargetSelect Target { get => _baseInfo015; set => _baseInfo015 = value; }

        private long _baseInfo016;
        /// <summary>
        /// BuffComeProb and SkillComeProb are longs with no range enforced, so any scaling or
        /// clamping is up to the code that reads them.
        /// </summary>
        public long BuffComeProb { get => _baseInfo016; set => _baseInfo016 = value; }

        private int _baseInfo017;
        public int ReleaseBuffId { get => _baseInfo017; set => _baseInfo017 = value; }

        private long _baseInfo018;
        public long SkillComeProb { get => _baseInfo018; set => _baseInfo018 = value; }

        private int _baseInfo019;
        public int ReleaseSkillId { get => _baseInfo019; set => _baseInfo019 = value; }

        private int _baseInfo020;
        public int Step { get => _baseInfo020; set => _baseInfo020 = value; }

        private string _baseInfo021;
        public string Icon { get => _baseInfo021; set => _baseInfo021 = value; }

        private string _baseInfo022;
        public string IconGallery { get => _baseInfo022; set => _baseInfo022 = value; }

        private int _baseInfo023;
        public int RoundDelay { get => _baseInfo023; set => _baseInfo023 = value; }

        private BattleInterface.GainLose _baseInfo024;
        public BattleInterface.GainLose Gainlose { get => _baseInfo024; set => _baseInfo024 = value; }
    }


    /// <summary>
    /// OccData is the only class here marked Serializable, so only it can pass through runtime
    /// serializers that demand the attribute, which serialize the hidden backing fields of its
    /// auto-properties. The other classes make such serializers throw SerializationException.
    /// </summary>
    [Serializable()]
    public class OccData
    {
        public int Id { get; set; }
        public int Prof { get; set; }
        public string Name { get; set; }
        public int Icon { get; set; }
        public int Property { get; set; }
        /// <summary>
        /// PrecentValue is an int whose range is not enforced.
        /// </summary>
        public int PrecentValue { get; set; }
        public string Desc { get; set; }
    }


    /// <summary>
    /// Every member is an int except Threshold, and each int reads 0 until set.
    /// </summary>
    public class MonsterGroupData
    {
        public int Boss1 { get; set; }
        public int Boss2 { get; set; }
        public int Id { get; set; }
        public int Level { get; set; }
        public int M1 { get; set; }
        public int M2 { get; set; }
        public int M3 { get; set; }
        public int M4 { get; set; }
        public int M5 { get; set; }
        public int M6 { get; set; }
        public int Quality { get; set; }
        public int Star { get; set; }
        /// <summary>
        /// Threshold is the only float here, so comparing or combining it with the int members
        /// promotes them to float.
        /// </summary>
        public float Threshold { get; set; }
    }
}
