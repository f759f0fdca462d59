/*
 * Builds the monster roster for a PvE battle from monster-group table rows and derives each
 * monster's final stats. GetBanchesMoster walks the group ids, loads each nonzero slot's role,
 * re-levels or clears its skills by the group's level, star and quality, then recomputes its
 * stats, which add passive bonuses from the adjusted Skill3 and Skill4. Results live in a shared
 * dictionary and a call-monster field, both reset at the start of each GetBanchesMoster call.
 */
namespace BattleHost
{
    using BattleInterface;
    using System;
    using System.Collections.Generic;

    internal class BattleHostHelperImpl : Singleton<BattleHostHelperImpl>, BattleHostHelper
    {
        /// <summary>
        /// Last match found by GetBanchesMoster; null when none matched or before its first call.
        /// </summary>
        private RoleData callMonsterRole;
        /// <summary>
        /// GetBanchesMoster clears and returns this same instance, so a result kept from an earlier
        /// call changes with the next call.
        /// </summary>
        private Dictionary<int, RoleData> monsterdic = new Dictionary<int, RoleData>();
        /// <summary>
        /// These type 3 ids skip quality-based skill clearing but are still re-leveled.
        /// </summary>
        private List<int> mustOpenSkillMonsterIds = new List<int> { 30061, 20211, 20231, 20241 };
        private Dictionary<int, int> BossMonsterIds = new Dictionary<int, int> { { 30041, 20191 }, { 30051, 20251 }, { 30061, 20201 }, { 30071, 20211 }, { 30091, 20231 } };
        /// <summary>
        /// Indexed by star - 1 (quality - 1 in the array below); PropertyFormula clamps the index
        /// to the array ends.
        /// </summary>
        private static float[] starParaArr = new float[] { 0f, 0.5f, 1f, 1.5f, 2f, 2.5f };
        private static float[] qualityParaArr = new float[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.1f, 1.2f, 1.3f };

        public RoleData GetPveCallMonster()
        {
            return this.callMonsterRole;
        }

        public Dictionary<int, RoleData> GetBanchesMoster(List<int> groupIds)
        {
            this.monsterdic.Clear();
            this.callMonsterRole = null;
            for (int j = 0; j < groupIds.Count; j++)
            {
                int banchIndex = j;
                MonsterGroupData groupData = Table.GetMonsterGroupData(groupIds[j]);
                if (groupData != null)
                {
                    int[] monsterIds = new int[] { groupData.M1, groupData.M2, groupData.M3, groupData.M4, groupData.M5, groupData.M6 };
                    // Boss1 is a 1-based slot: Boss1 = 3 marks slot i = 2, and 0 marks none.
                    int bossIndex = groupData.Boss1;
                    for (int i = 0; i < monsterIds.Length; i++)
                    {
                        if (monsterIds[i] != 0)
                        {
                            RoleData roledata = Table.GetRoleData(monsterIds[i]);
                            if (roledata != null)
                            {
                                // Skills come first: a skill cleared here to 0 adds no passive
                                // bonus in DealMonsterProperty.
                                this.ResetSkillIDByRoles(ref roledata, groupData);
                                this.DealMonsterProperty(ref roledata, groupData);
                                roledata.IsBoss = bossIndex == (i + 1);
                                // Key = (group index + 1) * 9 + slot: group 0 uses 9 to 14 and
                                // group 1 uses 18 to 23, so groups never collide.
                                this.monsterdic[((banchIndex + 1) * 9) + i] = roledata;
                            }
                            if (roledata != null && this.BossMonsterIds.ContainsKey(roledata.Id))
                            {
                                // Later matches overwrite earlier ones, so the last one scanned
                                // wins; its stats use that monster's group.
                                this.callMonsterRole = this.GetCallRole(this.BossMonsterIds[roledata.Id], groupData);
                            }
                        }
                    }
                }
            }
            return this.monsterdic;
        }

        /// <summary>
        /// Gets stat scaling but no skill adjustment; returns null when the row is missing.
        /// </summary>
        private RoleData GetCallRole(int callMonsterId, MonsterGroupData monsterGroupData)
        {
            RoleData roledata = Table.GetRoleData(callMonsterId);
            if (null != roledata)
            {
                this.DealMonsterProperty(ref roledata, monsterGroupData);
            }
            return roledata;
        }

        /// <summary>
        /// Only type 3 roles change. Example, quality 3 and an id outside mustOpenSkillMonsterIds:
        /// Skill0 to Skill2 stay, while Skill3 and Skill4 are cleared.
        /// </summary>
        private void ResetSkillIDByRoles(ref RoleData roledata, MonsterGroupData groupData)
        {
            if (roledata.Type == 3)
            {
                if (!this.mustOpenSkillMonsterIds.Contains(roledata.Id))
                {
                    if (groupData.Quality < 0)
                    {
                        roledata.Skill0 = 0;
                        roledata.Skill2 = 0;
                    }
                    if (groupData.Quality < 2)
                    {
                        roledata.Skill1 = 0;
                    }
                    if (groupData.Quality < 4)
                    {
                        roledata.Skill3 = 0;
                    }
                    if (groupData.Quality < 7)
                    {
                        roledata.Skill4 = 0;
                    }
                }
                // Skill0 is never re-leveled; cleared slots stay 0 because DealSkillID passes 0
                // through.
                roledata.Skill2 = this.DealSkillID(roledata.Skill2, groupData, 0.9f, 1.2f, 0.8f, 10f, 80);
                roledata.Skill3 = this.DealSkillID(roledata.Skill3, groupData, 0.8f, 2f, 1.5f, 15f, 60);
                roledata.Skill1 = this.DealSkillID(roledata.Skill1, groupData, 0.9f, 1.5f, 1f, 15f, 80);
                roledata.Skill4 = this.DealSkillID(roledata.Skill4, groupData, 0.5f, 4f, 2f, 50f, 40);
            }
        }

        /// <summary>
        /// The last three decimal digits of an id hold its level, replaced by the clamped formula
        /// value. Example with Skill3's coefficients: Level 50, Star 3, Quality 5 gives 40 + 6 +
        /// 7.5 - 15 = 38.5, truncated to 38, so 1234005 becomes 1234038.
        /// </summary>
        private int DealSkillID(int skillId, MonsterGroupData groupData, float f1, float f2, float f3, float f4, int maxLevel)
        {
            if (skillId == 0)
            {
                return skillId;
            }
            int lv = (int)((((groupData.Level * f1) + (groupData.Star * f2)) + (groupData.Quality * f3)) - f4);
            lv = Mathf.Clamp(lv, 1, maxLevel);
            string strSkillId = skillId.ToString();
            // Shorter ids come back unchanged; a three-digit id becomes the level alone.
            if (strSkillId.Length >= 3)
            {
                strSkillId = strSkillId.Remove(strSkillId.Length - 3);
                strSkillId = strSkillId + lv.ToString("D3");
            }
            return int.Parse(strSkillId);
        }

        private void DealMonsterProperty(ref RoleData monsterData, MonsterGroupData groupData)
        {
            float hp = this.PropertyFormula(RoleProperty.Hp, monsterData.HealthGrowth, (float) monsterData.Hp, groupData.Level, groupData.Star, groupData.Quality) + this.GetSkillProperty(RoleProperty.Hp, monsterData.Skill3, monsterData.Skill4);
            // Scale is base^(Threshold - 1.25): 1.35 for Hp, 1.25 for Dpp, Dmp and Ap, and 1.1 for
            // Tp and Dtp. Threshold 1.25 gives 1, and 2.25 multiplies Hp by 1.35.
            hp *= Mathf.Pow(1.35f, (float) (groupData.Threshold - 1.25f));
            // MaxHp matches Hp so the monster starts full; Hp alone gets no lower bound.
            monsterData.Hp = (long) hp;
            monsterData.MaxHp = (long) hp;
            float dpp = this.PropertyFormula(RoleProperty.Dpp, monsterData.DppGrowth, (float) monsterData.Dpp, groupData.Level, groupData.Star, groupData.Quality) + this.GetSkillProperty(RoleProperty.Dpp, monsterData.Skill3, monsterData.Skill4);
            dpp *= Mathf.Pow(1.25f, (float) (groupData.Threshold - 1.25f));
            monsterData.Dpp = (long) Mathf.ClampMin(dpp, 1f);
            float dmp = this.PropertyFormula(RoleProperty.Dmp, monsterData.DmpGrowth, (float) monsterData.Dmp, groupData.Level, groupData.Star, groupData.Quality) + this.GetSkillProperty(RoleProperty.Dmp, monsterData.Skill3, monsterData.Skill4);
            dmp *= Mathf.Pow(1.25f, (float) (groupData.Threshold - 1.25f));
            monsterData.Dmp = (long) Mathf.ClampMin(dmp, 1f);
            float ap = this.PropertyFormula(RoleProperty.Ap, monsterData.ApGrowth, (float) monsterData.Ap, groupData.Level, groupData.Star, groupData.Quality) + this.GetSkillProperty(RoleProperty.Ap, monsterData.Skill3, monsterData.Skill4);
            ap *= Mathf.Pow(1.25f, (float) (groupData.Threshold - 1.25f));
            monsterData.Ap = (long) Mathf.ClampMin(ap, 1f);
            float tp = this.PropertyFormula(RoleProperty.Tp, monsterData.TpGrowth, (float) monsterData.Tp, groupData.Level, groupData.Star, groupData.Quality) + this.GetSkillProperty(RoleProperty.Tp, monsterData.Skill3, monsterData.Skill4);
            tp *= Mathf.Pow(1.1f, (float) (groupData.Threshold - 1.25f));
            monsterData.Tp = (long) Mathf.ClampMin(tp, 1f);
            float dtp = this.PropertyFormula(RoleProperty.Dtp, monsterData.DtpGrowth, (float) monsterData.Dtp, groupData.Level, groupData.Star, groupData.Quality) + this.GetSkillProperty(RoleProperty.Dtp, monsterData.Skill3, monsterData.Skill4);
            dtp *= Mathf.Pow(1.1f, (float) (groupData.Threshold - 1.25f));
            // Dtp's floor is 0, while Dpp, Dmp, Ap and Tp floor at 1.
            monsterData.Dtp = (long) Mathf.ClampMin(dtp, 0f);
            // Sp, Cp and Dcp get only passive bonuses, with no growth or Threshold scaling.
            monsterData.Sp += this.GetSkillProperty(RoleProperty.Sp, monsterData.Skill3, monsterData.Skill4);
            monsterData.Cp += this.GetSkillProperty(RoleProperty.Cp, monsterData.Skill3, monsterData.Skill4);
            monsterData.Dcp += this.GetSkillProperty(RoleProperty.Dcp, monsterData.Skill3, monsterData.Skill4);
        }

        /// <summary>
        /// Example: star 3 (1.0), quality 5 (0.4), growth 10, level 21 and start 100 give 100 + 10
        /// * 20 * (0.4 + 1.0 + 0.4) = 460. Level 1 returns proStart, and other properties return 0.
        /// healthGrowth is the growth of whichever property is passed.
        /// </summary>
        public float PropertyFormula(RoleProperty propertyType, float healthGrowth, float proStart, int level, int star, int quality)
        {
            float propertyValue = 0f;
            if ((propertyType == RoleProperty.Hp) || (propertyType == RoleProperty.Dpp) || (propertyType == RoleProperty.Dmp) || (propertyType == RoleProperty.Ap) || (propertyType == RoleProperty.Tp) || (propertyType == RoleProperty.Dtp))
            {
                int i = Mathf.Clamp(star - 1, 0, starParaArr.Length - 1);
                int j = Mathf.Clamp(quality - 1, 0, qualityParaArr.Length - 1);
                propertyValue = proStart + ((healthGrowth * (level - 1)) * ((0.4f + starParaArr[i]) + qualityParaArr[j]));
            }
            return propertyValue;
        }

        /// <summary>
        /// A zero id or missing skill adds nothing; matching type 1 and type 2 values both count,
        /// and the float sum is truncated once at the end.
        /// </summary>
        private int GetSkillProperty(RoleProperty type, int paSkill1, int paSkill2)
        {
            float num = 0f;
            SkillData skillData;
            if (paSkill1 != 0)
            {
                skillData = Table.GetPassiveSkillData(paSkill1);
                if (skillData != null && skillData.PassivePropertyType1 == type)
                {
                    num += skillData.PassivePropertyValue1;
                }
                if (skillData != null && skillData.PassivePropertyType2 == type)
                {
                    num += skillData.PassivePropertyValue2;
                }
            }
            if (paSkill2 != 0)
            {
                skillData = Table.GetPassiveSkillData(paSkill2);
                if (skillData != null && skillData.PassivePropertyType1 == type)
                {
                    num += skillData.PassivePropertyValue1;
                }
                if (skillData != null && skillData.PassivePropertyType2 == type)
                {
                    num += skillData.PassivePropertyValue2;
                }
            }
            return (int) num;
        }
    }
}
