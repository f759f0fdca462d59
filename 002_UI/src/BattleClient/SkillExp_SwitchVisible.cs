/*
 * Script command that shows or hides parts of the battle after a delay: scene layers, the
 * attacker's model, other roles, the battle UI or the attacker's buff effects. Parse picks the
 * target group and the direction, and Do dispatches to the handler for that group. Each handler
 * passes the work to a visibility component or to a delayed callback. Commands from the second
 * camp are ignored unless the script enables them.
 */
using System;
using System.Collections.Generic;
using BattleInterface;

namespace BattleClient
{
    // 切换场景可视
    // --- 脚本格式 ---
    // = 类型名 延时 持续时间 可见物体 切换隐藏  
    // --- 示例 ---
    // = SwitchVisible 1 3 SceneEffect true
    // = SwitchVisible 1 2 SceneFog false
    // = SwitchVisible 1 1 SceneModel false
    class SkillExp_SwitchVisible : SkillExpParser
    {
        public float duation;

        private VisibleObjects objects;

        public bool showhide;
        public bool npcEnabled;

        public SkillExp_SwitchVisible() : base(SkillExpType.SwitchVisible) 
        { 
        }

        public override void Parse(string[] words)
        {
            base.Parse(words);
            // The script carries no duration, so duation is always 0 and the reported total time
            // equals the delay.
            duation = 0;
            objects = (VisibleObjects)Enum.Parse(typeof(VisibleObjects), words[2]);

            // bool.Parse throws unless the word is true or false in any letter case, while the npc
            // flag falls back to false.
            showhide = bool.Parse(words[3]);

            bool.TryParse(words[4], out npcEnabled);
        }

        /// <summary>
        /// Collects only occupied role slots that have data, so empty positions are never touched.
        /// </summary>
        private void AddAllRolesTo(ref List<ClientRole> roles)
        {
            int i;
            ClientRole role;

            for (i = 0; i < Singleton<BattleClient>.me.roles.Length; i++)
            {
                role = Singleton<BattleClient>.me.roles[i];
                if (role != null && role.data != null)
                {
                    roles.Add(role);
                }
            }
        }

        private void RemoveRoleFrom(ref List<ClientRole> roles, ClientRole r)
        {
            roles.Remove(r);
        }

        /// <summary>
        /// List.Remove drops only the first match and ignores roles that are not present, so
        /// targets that were already removed cause no error.
        /// </summary>
        private void RemoveRolesFrom(ref List<ClientRole> roles, ClientRole[] rs)
        {
            int i;

            for (i = 0; i < rs.Length; i++)
            {
                ClientRole r = rs[i];
                roles.Remove(r);
            }
        }

        /// <summary>
        /// In a normal battle, CardAnimal roles keep their current visibility; in other modes every
        /// role given is switched.
        /// </summary>
        private void ChangeRolesVisible(List<ClientRole> roles, bool showhide)
        {
            foreach (ClientRole r in roles)
            {
                if (Singleton<BattleClient>.me.battleModeType == BattleModeType.NormalBattle)
                {
                    if (r.type != RoleType.CardAnimal)
                    {
                        SwitchModelVisible.Begin(r, delay, duation, showhide, false);
                    }
                }
                else
                {
                    SwitchModelVisible.Begin(r, delay, duation, showhide, false);
                }
            }
        }

        /// <summary>
        /// The mask change runs in a DelayOperation callback after the delay; the lambda captures
        /// skillProcessData, so it acts on the attacker of this call.
        /// </summary>
        private void SwitchVisible_AttacksBuffEffect(SkillProcessData skillProcessData)
        {
            DelayOperation op;

            op = skillProcessData.attacker.model.AddComponent<DelayOperation>();
            op.delay = delay;

            if (showhide)
            {
                op.operFunc = () =>
                    {
                        skillProcessData.attacker.SetMask(RoleMask.ShowBuffEffect);
                    };
            }
            else
            {
                op.operFunc = () =>
                    {
                        skillProcessData.attacker.ClearMask(RoleMask.ShowBuffEffect);
                    };
            }
        }

        /// <summary>
        /// Every other present role is switched, including the attacker's targets.
        /// </summary>
        private void SwitchVisible_AllExceptAttacker(SkillProcessData skillProcessData)
        {
            List<ClientRole> roles = new List<ClientRole>();

            AddAllRolesTo(ref roles);
            RemoveRoleFrom(ref roles, skillProcessData.attacker);

            ChangeRolesVisible(roles, showhide);
        }

        /// <summary>
        /// The attacker and every skill target are taken out, so only bystanders change.
        /// </summary>
        private void SwitchVisible_ExceptAttackAndTarget(SkillProcessData skillProcessData)
        {
            List<ClientRole> roles = new List<ClientRole>();

            AddAllRolesTo(ref roles);
            RemoveRoleFrom(ref roles, skillProcessData.attacker);
            RemoveRolesFrom(ref roles, skillProcessData.skillTargets);

            ChangeRolesVisible(roles, showhide);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            if (npcEnabled || skillProcessData.attacker.camp == Singleton<BattleClient>.me.camps[0])
            { 
				// Enum values with no case here do nothing.
				switch (objects)
				{
					case VisibleObjects.SceneModel:
					case VisibleObjects.SceneEffects:
					case VisibleObjects.SceneFog:
					case VisibleObjects.SceneModel1:
					{	
                       // This return leaves Do altogether, so scene layers are never switched in a
                       // GodAnimalBattle.
                       if(Singleton<BattleClient>.me.battleModeType == BattleModeType.GodAnimalBattle)
                       {
                            return;
                       }
						SwitchSceneVisible.Begin(skillProcessData.attacker.model, delay, duation, objects, showhide);
					}
					break;
					case VisibleObjects.AttacksModel:
					{
						SwitchModelVisible.Begin(skillProcessData.attacker, delay, duation, showhide, false);
					}
					break;
					case VisibleObjects.ExceptAttackAndTarget:
					{
						SwitchVisible_ExceptAttackAndTarget(skillProcessData);
					}
					break;
					case VisibleObjects.BattleUi:
					{
						SwitchUiVisible.Begin(skillProcessData.attacker, delay, duation, showhide);
					}
					break;
					case VisibleObjects.AllExceptAttacker:
					{
						SwitchVisible_AllExceptAttacker(skillProcessData); 
					}
					break;
					case VisibleObjects.AttacksBuffEffect:
					{
						SwitchVisible_AttacksBuffEffect(skillProcessData);
					}
					break;
				}
            }
        }
        
        public override float GetTotalDuation()
        {
            return delay + duation;
        }
    }
}
