/*
 * Builds a one-line debug string for a battle output message. It starts with a header of fields
 * every OutBase carries, then adds fields specific to its outType. The switch casts outBase to the
 * concrete class named by outType, so the added detail depends on outType and the runtime class
 * agreeing. Types with no extra fields return just the header.
 */
using System.Collections.Generic;
using BattleInterface; 

namespace BattleHost 
{
    class StringUtils
    {
        public static string ToString(OutBase outBase)
        { 
            // The header pieces are joined by a comma and a space, and the type-specific parts are
            // appended directly after time.
            string str = "outType:" + outBase.outType + ", roleIndex:" + outBase.roleIndex
                + ", matchingTime:" + outBase.matchingTime + ", time:" + outBase.time;

            switch (outBase.outType)
            { 
#region OutFireSkill
                case OutType.OutFireSkill:
                    {
                        OutFireSkill outFireSkill = outBase as OutFireSkill;
                        str += ", skillIndex:" + outFireSkill.skillIndex;
                        str += ", targets:(";
                        // Each target is followed by a comma, so targets 3 and 5 render as
                        // "targets:(3,5,)" and an empty list renders as "targets:()".
                        foreach (int it in outFireSkill.targets)
                        {
                            str += it + ",";
                        }
                        str += ")";
                    }
                    break;
#endregion
#region OutReleaseSkill
                case OutType.OutReleaseSkill:
                    {
                        OutReleaseSkill outReleaseSkill = outBase as OutReleaseSkill;
                        // These fields are joined by a bare comma with no space, unlike the header
                        // and the OutFireSkill fields, so the separator style differs within one
                        // line.
                        str += ",attackerIndex:" + outReleaseSkill.attackerIndex ;
                        str += ",definderIndex:" + outReleaseSkill.definderIndex;
                        str += ",skillIndex:" + outReleaseSkill.skillIndex;
                        str += ",isHit:" + outReleaseSkill.isHit;
                        str += ",isCure:" + outReleaseSkill.isCure;
                        str += ",isHit:" + outReleaseSkill.isHit;
                        str += ",isDodge:" + outReleaseSkill.isDodge;
                        str += ",isInvincibleImmune:" + outReleaseSkill.isInvincibleImmune;
                        str += ",isPhysicImmune:" + outReleaseSkill.isPhysicImmune;
                        str += ",isMagicImmune:" + outReleaseSkill.isMagicImmune;
                        str += ",isCritical:" + outReleaseSkill.isCritical;
                        str += ",isAddDamage:" + outReleaseSkill.isAddDamage;
                        str += ",isSubDamage:" + outReleaseSkill.isSubDamage;
                        str += ",flyStatus:" + outReleaseSkill.flyStatus;
                        str += ",damage:" + outReleaseSkill.damage;
                        str += ",baseDamage:" + outReleaseSkill.baseDamage;
                        str += ",damageAdd:" + outReleaseSkill.damageAdd;
                        str += ",isJinLiao:" + outReleaseSkill.isJinLiao;
                        str += ",cure:" + outReleaseSkill.cure;
                    }
                    break;
                #endregion
                #region OutBuffChanged
                case OutType.OutBuffChanged:
                        {
                            OutBuffChanged outBuffChanged = outBase as OutBuffChanged;
                            str += ",gainlose:" + outBuffChanged.gainlose;
                            str += ",buffid:" + outBuffChanged.buffid;
                        }
                        break;
#endregion 
                #region OutBattleResult
                case OutType.OutBattleResult:
                        {
                            OutBattleResult outBattleResult = outBase as OutBattleResult;
                            str += ",winlose:" + outBattleResult.result.winlose;
                            str += ",star:" + outBattleResult.result.star;

                            str += ", roles:(";
                            // Each role is written as key:Hp in the collection's enumeration
                            // order. For example, keys 0 and 1 with Hp 120 and 0 give
                            // "roles:(0:120,1:0,)".
                            foreach (KeyValuePair<int, RoleData> kv in outBattleResult.result.roles)
                            {
                                str += kv.Key + ":" + kv.Value.Hp + ",";
                            }
                            str += ")";
                        }
                        break;
                #endregion
                #region OutRolePropertityChanged
                case OutType.OutRolePropertityChanged:
                        {
                            // origin, current and deita are printed as given; nothing here
                            // recomputes or checks the difference between them.
                            OutRolePropertityChanged outpropertity = outBase as OutRolePropertityChanged;
                            str += ", roleProperty:" + outpropertity.roleProperty;
                            str += ", origin:" + outpropertity.origin;
                            str += ", current:" + outpropertity.current;
                            str += ", deita:" + outpropertity.deita;
                        }
                        break;
                #endregion
                // These types, OutRemoveRole and any type not listed get only the common header.
                case OutType.OutRoleDeath:
                case OutType.OutRoleEnterBattle:
                case OutType.OutRoleLeaveBattle:
                    break;
                #region OutAddRole
                case OutType.OutAddRole:
                        {
                            OutAddRole outAddRole = outBase as OutAddRole;

                            // Only the added role's Id and Name are printed, not the rest of its
                            // role data.
                            str += ", roleId:" + outAddRole.roleData.Id;
                            str += ", Name:" + outAddRole.roleData.Name;

                        }
                        break;
                #endregion
                case OutType.OutRemoveRole:
                    break;
                default:
                    break;
            }

            return str;
        }
    }
}
