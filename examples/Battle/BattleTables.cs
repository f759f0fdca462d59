/*
 * Supplies the battle host with the tables it asks for, through the delegates CreateInitData
 * fills, and builds the InputData for each battle type. Skills, passives and buffs come from
 * switches keyed by id, giving null for any id not listed. The ids chain across tables: a role's
 * Skill3 and Skill4 name passives, each passive names a buff, and some buffs name a further skill
 * or buff.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleExample
{
    /// <summary>
    /// The example's small in-code tables (a few roles, skills, buffs, one skill script) and the
    /// InitData/InputData a caller gives the battle host for each battle type.
    /// </summary>
    public static class BattleTables
    {
        /// <summary>
        /// GetExpString returns this text only for "hero", the one script name Role gives out, so
        /// every role built here uses it.
        /// </summary>
        public const string Script =
@"// the one skill script every role uses
#attack // normal attack
= PlayAnimation 0 attack 0.3
= ReleaseSkill 0.3
#spell01 // small skill: two hits
= ReleaseSkill 0.2
= ReleaseSkill 0.5
#spell02 // big skill: a fireball, then its buff
= FireBullet 0.2 fireball 0.5 hand chest 0
= ReleaseBuff 0.8
#death // death skill
= ReleaseSkill 0.1
";

        /// <summary>
        /// Every skill built here acts on Hp and aims its buff at the same camp and target as the
        /// skill itself; buffId 0 means the skill carries no buff.
        /// </summary>
        static SkillData Skill(int id, SkillType type, DamageType damageType, TargetCamp camp, TargetSelect target, long effectValue, int deitaMp, int buffId = 0)
        {
            return new SkillData
            {
                Id = id, Type = type, SkillName = "skill" + id, SkillDamageType = damageType,
                SkillTargetCamp = camp, SkillTarget = target, EffectProperty = RoleProperty.Hp, EffectValue = effectValue,
                DeitaMp = deitaMp, BuffId = buffId, BufferTargetCamp = camp, BufferTarget = target, BuffComeProb = 5000,
            };
        }

        /// <summary>
        /// Role gives every role 1001 as Skill0 and 1003 as Skill2, and 1002 as Skill1 unless 1004
        /// is named. Foe skills carry negative EffectValues on Hp; 1004 carries a positive one for
        /// the friend with low Hp.
        /// </summary>
        public static SkillData GetSkillData(int id)
        {
            switch (id)
            {
                case 1001: return Skill(id, SkillType.Normal, DamageType.PhysicDamage, TargetCamp.Foe, TargetSelect.Single, -10000, 300);
                case 1002: return Skill(id, SkillType.Small, DamageType.MagicDamage, TargetCamp.Foe, TargetSelect.RandomTwo, -8000, 100);
                // The only active skill with a buff (5001) and a negative DeitaMp, -1000, the
                // opposite of the MaxMp of 1000 that Role sets.
                case 1003: return Skill(id, SkillType.Big, DamageType.MagicDamage, TargetCamp.Foe, TargetSelect.All, -15000, -1000, 5001);
                case 1004: return Skill(id, SkillType.Small, DamageType.None, TargetCamp.Friend, TargetSelect.LowHp, 8000, 100);
                // No role holds this in a skill slot; buff 5004 names it in ReleaseSkillId.
                case 1010: return Skill(id, SkillType.Death, DamageType.PhysicDamage, TargetCamp.Foe, TargetSelect.All, -5000, 0);
                default: return null;
            }
        }

        /// <summary>
        /// Each passive points at a buff in GetBuffData, and only 2001 also sets a passive
        /// property. Role defaults Skill3 to 2001, Camp gives 2002 or 2004 as Skill4, and the world
        /// boss gets 2003.
        /// </summary>
        public static SkillData GetPassiveSkillData(int id)
        {
            switch (id)
            {
                case 2001: return new SkillData { Id = id, Type = SkillType.Passive1, SkillName = "attack up", BuffId = 5003, PassivePropertyType1 = RoleProperty.Ap, PassivePropertyValue1 = 20 };
                case 2002: return new SkillData { Id = id, Type = SkillType.Passive2, SkillName = "last blast", BuffId = 5004 };
                case 2004: return new SkillData { Id = id, Type = SkillType.Passive2, SkillName = "hit back", BuffId = 5005 };
                case 2003: return new SkillData { Id = id, Type = SkillType.Passive2, SkillName = "steel cabinet", BuffId = 5101 };
                default: return null;
            }
        }

        /// <summary>
        /// Every buff here is BuffType.Normal with BuffComeProb 10000; most use a Step of 999, the
        /// short ones 1 or 3.
        /// </summary>
        static BuffData Buff(int id, BuffStatusType type, RoleProperty property, BufferEffectType effectType, long value, int step, GainLose gainlose)
        {
            return new BuffData
            {
                Id = id, Name = "buff" + id, BuffType = BuffType.Normal, Type = type, EffectProperty1 = property,
                EffectType1 = effectType, EffectValue1 = value, Step = step, Gainlose = gainlose, BuffComeProb = 10000,
            };
        }

        /// <summary>
        /// 5003, 5004, 5005 and 5101 are reached through passives, 5001 through skill 1003, and 107
        /// through the debugger in Program.RunDebug.
        /// </summary>
        public static BuffData GetBuffData(int id)
        {
            switch (id)
            {
                case 103: return Buff(id, BuffStatusType.None, RoleProperty.Dtp, BufferEffectType.AddFixedValue, 100, 999, GainLose.Gain);
                case 107: return Buff(id, BuffStatusType.None, RoleProperty.Ap, BufferEffectType.AddFixedValue, 100, 3, GainLose.Gain);
                // The four ids differ only in Id and Name, e.g. "buff111".
                case 101: case 102: case 111: case 112: return Buff(id, BuffStatusType.None, RoleProperty.Dpp, BufferEffectType.AddFixedValue, 50, 999, GainLose.Gain);
                case 110: return Buff(id, BuffStatusType.Invincible, RoleProperty.None, BufferEffectType.None, 0, 999, GainLose.Gain);
                case 5001: return Buff(id, BuffStatusType.ZhongDu, RoleProperty.Hp, BufferEffectType.ContinuesAddFixedValue, -80, 3, GainLose.Lose);
                case 5002: return Buff(id, BuffStatusType.Stagger, RoleProperty.None, BufferEffectType.None, 0, 1, GainLose.Lose);
                case 5003: return Buff(id, BuffStatusType.None, RoleProperty.Ap, BufferEffectType.AddFixedValue, 50, 999, GainLose.Gain);
                case 5004:
                    // a passive that gives its holder a death skill (1010, always cast)
                    BuffData death = Buff(id, BuffStatusType.None, RoleProperty.None, BufferEffectType.None, 0, 999, GainLose.Gain);
                    death.ReleaseSkillId = 1010;
                    death.SkillComeProb = 10000;
                    return death;
                case 5005:
                    // hit back: when hit, the holder gets attack up
                    BuffData hitBack = Buff(id, BuffStatusType.None, RoleProperty.None, BufferEffectType.None, 0, 999, GainLose.Gain);
                    hitBack.Trigger = TriggerType.BeHit;
                    // The same buff passive 2001 names.
                    hitBack.ReleaseBuffId = 5003;
                    hitBack.TargetCamp = TargetCamp.Self;
                    return hitBack;
                case 5101: return Buff(id, BuffStatusType.BossGangGui, RoleProperty.None, BufferEffectType.None, 0, 999, GainLose.Gain);
                case 39994001: return Buff(id, BuffStatusType.None, RoleProperty.Dpp, BufferEffectType.AddFixedValue, 50, 999, GainLose.Gain);
                default: return null;
            }
        }

        /// <summary>
        /// Type is 3 for ids from 30000 to 99999, else 1: 30011 gives 3, while 10001 and 100001
        /// give 1. Rhp is a quarter of hp by integer division, so 1200 gives 300.
        /// </summary>
        public static RoleData Role(int id, long hp, long ap, long sp, int skill1 = 1002, int skill3 = 2001, int skill4 = 0)
        {
            return new RoleData
            {
                Id = id, Name = "role" + id, Type = id >= 30000 && id < 100000 ? 3 : 1, Level = 10, Start = 1, Quality = 1,
                CardSex = Sex.Male, SkillScript = new string[] { "hero" }, Model = new string[] { "model" + id }, ModelScale = 1,
                Hp = hp, MaxHp = hp, Mp = 0, MaxMp = 1000, Ap = ap, Dpp = 60, Dmp = 40, Sp = sp, Cp = 800, Dcp = 300, Tp = 600, Dtp = 200,
                Rhp = hp / 4, Rep = 0, Skill0 = 1001, Skill1 = skill1, Skill2 = 1003, Skill3 = skill3, Skill4 = skill4,
                SkillSeq = new int[] { 1, 2 },
            };
        }

        /// <summary>
        /// sp is 90 plus the last digit, so 30012 gets 92 and 30099 gets 99. The monsters
        /// CreateInputData asks for (30011 to 30023) and its call role (30099) all lie in this
        /// range, so none of them come back null.
        /// </summary>
        public static RoleData GetRoleData(int id)
        {
            if (id >= 30000 && id < 40000)
                return Role(id, 1200, 260, 90 + id % 10);
            return null;
        }

        /// <summary>
        /// Every id gives the same group; only Id comes from the argument.
        /// </summary>
        public static MonsterGroupData GetMonsterGroupData(int id)
        {
            return new MonsterGroupData { Id = id, M1 = 30011, M2 = 30012, M3 = 30013, Boss1 = 2, Level = 10, Star = 2, Quality = 3, Threshold = 1.25f };
        }

        public static InitData CreateInitData(HostType hostType, bool debug = false)
        {
            InitData initData = new InitData();
            initData.hostType = hostType;
            initData.debug = debug;
            initData.GetSkillData = GetSkillData;
            initData.GetPassiveSkillData = GetPassiveSkillData;
            // These tables have no pursuit skills, so every id gives null.
            initData.GetPursuitSkillData = id => null;
            initData.GetBuffData = GetBuffData;
            initData.GetRoleData = GetRoleData;
            initData.GetMonsterGroupData = GetMonsterGroupData;
            initData.GetExpString = name => name == "hero" ? Script : null;
            // System.Text.Json skips public fields unless IncludeFields is set.
            initData.Serialize = obj => System.Text.Json.JsonSerializer.Serialize(obj, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
            return initData;
        }

        /// <summary>
        /// Fills slots first to first+5 with ids idBase to idBase+5 and sp 100 to 150 in steps of
        /// 10. The last slot gets skill 1004 instead of 1002, and the first gets passive 2002 where
        /// the others get 2004; with first 9 these are slots 9 and 14.
        /// </summary>
        static void Camp(Dictionary<int, RoleData> roles, int first, int idBase, long hp, long ap)
        {
            for (int i = 0; i < 6; i++)
                roles[first + i] = Role(idBase + i, hp, ap, 100 + 10 * i, i == 5 ? 1004 : 1002, 2001, i == 0 ? 2002 : 2004);
        }

        /// <summary>
        /// The input for one battle type: our six heroes (and a god animal) at 0-8; the enemies at 9-17,
        /// and for wave battles the next waves at 18-26, 27-35.
        /// </summary>
        public static InputData CreateInputData(BattleType battleType, ulong seed = 20261214)
        {
            InputData input = new InputData();
            input.battleType = battleType;
            input.seed = seed;
            input.isAutoBattle = true;
            // The dictionary comes with InputData and is filled in place, keyed by slot.
            Dictionary<int, RoleData> roles = input.roles;
            switch (battleType)
            {
                // Three a side: slots 0-2 get ids 10001-10003 with sp 120, 119, 118, and slots
                // 9-11 get 20001-20003 with sp 110, 109, 108. These ids lie outside GetRoleData's
                // range and are built only here.
                case BattleType.BattleType_KOF:
                    for (int i = 0; i < 3; i++)
                    {
                        roles[i] = Role(10001 + i, 2000, 380, 120 - i);
                        roles[9 + i] = Role(20001 + i, 2000, 360, 110 - i);
                    }
                    break;
                case BattleType.BattleType_Arena:
                case BattleType.BattleType_EscortLand:
                case BattleType.BattleType_EscortShip:
                    Camp(roles, 0, 10001, 2400, 380);
                    Camp(roles, 9, 20001, 2300, 360);
                    break;
                default:
                    Camp(roles, 0, 10001, 2600, 420);
                    // skill3 0 leaves the god animal without a passive.
                    RoleData animal = Role(100001, 5000, 600, 80, 1002, 0);
                    animal.Efb = 6000;
                    roles[(int)Stations.PlayerAnimal0] = animal;
                    // the world boss fights in one wave
                    input.banchs = battleType == BattleType.BattleType_WorldBoss ? 1 : 2;
                    for (int wave = 0; wave < input.banchs; wave++)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Wave w puts ids 30011+10w to 30013+10w into slots 9(w+1) to
                            // 9(w+1)+2: wave 0 fills 9-11, wave 1 fills 18-20 with 30021-30023.
                            RoleData monster = GetRoleData(30011 + i + 10 * wave);
                            // Only the middle monster of the last wave is a boss: slot 19 (30022)
                            // with two waves, slot 10 (30012) in the world boss's single wave.
                            monster.IsBoss = i == 1 && wave == input.banchs - 1;
                            if (monster.IsBoss && battleType == BattleType.BattleType_WorldBoss)
                                monster.Skill4 = 2003;
                            roles[(wave + 1) * 9 + i] = monster;
                        }
                    }
                    input.callRole = GetRoleData(30099);
                    break;
            }
            return input;
        }
    }
}
