/*
 * Runs a KOF-style battle in which one role from each side fights at a time: ours are roles 0, 1
 * and 2 and the enemy's are 9, 10 and 11, tracked by selfIndex and targetIndex. ProcessOneStep
 * drives each step. Setup is spread over several steps; after that each step tries, in order,
 * battle start, battle over, end of the current duel (KOF round), normal round over, and otherwise
 * a shot. When a duel ends, ProcessKofRoundOver moves the losing side, or both sides, to the next
 * index, carries Mp over to the newcomer and resets the round counter to 1. The battle ends when
 * an index runs past its last role or a final-duel condition in CanBattleOver holds.
 */
using System.Collections.Generic;

namespace BattleHost
{
    class KofBattleController : PvpBattleController
    {
        /// <summary>
        /// We lose if the last pair (2 against 11) reached round 10, if selfIndex has gone past 2,
        /// or if our current role is dead. Otherwise we win. For example, selfIndex 1 alive with
        /// targetIndex 12 is a win.
        /// </summary>
        public override BattleInterface.BattleResult GetBattleResult()
        {
            BattleInterface.BattleResult result = Singleton<Battle>.me.GetBattleResult();
            if (Battle.me.round >= 10 && selfIndex == 2 && targetIndex == 11)
            {
                result.winlose = false;
            }
            else if (selfIndex > 2)
            {
                result.winlose = false;
            }
            else if (Battle.me.roles[selfIndex].isDeath)
            {
                result.winlose = false;
            }
            else
            {
                result.winlose = true;
            }
            return result;
        }

        // 我方上场
        Role selfRole;
        /// <summary>
        /// Stores the current role so ProcessKofRoundOver can work on it later.
        /// </summary>
        public override void OurCampEnterBattle()
        {
            selfRole = Battle.me.roles[selfIndex];
            selfRole.EnterBattle();
            Battle.me.hasOurCampInBattle = true;
        }

        // 敌方上场
        Role targetRole;
        public override void AnimyCampEnterBattle()
        {
            targetRole = Battle.me.roles[targetIndex];
            targetRole.EnterBattle();
            Battle.me.hasAnimyCampInBattle = true;
        }

        /// <summary>
        /// Mp of the role that just left, handed to the next role on the same side.
        /// </summary>
        public long selfMp = 0;
        public long targetMp = 0;
        public int KOFStep = 10;
        /// <summary>
        /// Count of finished duels, written into each step's data.
        /// </summary>
        public int KOFRound = 0;
        public int selfIndex = 0;
        public int targetIndex = 9;
        /// <summary>
        /// Sends both sides back to their first roles, 0 and 9.
        /// </summary>
        public override void Reset()
        {
            HostDebuger.Log("BattleHost: KofBattleController.Reset");
            this.selfMp = 0;
            this.targetMp = 0;
            this.KOFStep = 10;
            this.KOFRound = 0;
            this.selfIndex = 0;
            this.targetIndex = 9;
        }

        /// <summary>
        /// Each non-null RoleData becomes a Role at the station given by its key. Only the two
        /// starting roles enter battle.
        /// </summary>
        public override void InitRoles(BattleInterface.InputData inputData)
        {
            foreach (KeyValuePair<int, BattleInterface.RoleData> roleData in inputData.roles)
            {
                if (roleData.Value != null)
                {
                    Battle.me.AddRole(
                           (BattleInterface.Stations)(int)roleData.Key,
                           new Role(
                               roleData.Value,
                               (BattleInterface.Stations)(int)roleData.Key
                            )
                        );
                }
            }

            Battle.me.roles[selfIndex].EnterBattle();
            Battle.me.roles[targetIndex].EnterBattle();

        }

        public override bool CanBattleOver()
        {
            // Hard caps: more than 10000 exec counts or more than 1000 steps ends the battle.
            if (ExecQueue.me.counter > 10000)
                return true;

            if (Battle.me.step > 1000)
                return true;

            // An index past a side's last role (12 or 3) means that side is used up.
            if (targetIndex == 12)
                return true;

            if (selfIndex == 3)
                return true;

            // End conditions for the last roles: both last roles dead, our last role dead while
            // the target lives, or the target's last role dead while ours lives. The last of these
            // does not require selfIndex to be 2.
            if ((selfIndex == 2) && Battle.me.roles[selfIndex].isDeath && (targetIndex == 11) && Battle.me.roles[targetIndex].isDeath)
                return true;

            if ((selfIndex == 2) && Battle.me.roles[selfIndex].isDeath && !Battle.me.roles[targetIndex].isDeath)
                return true;

            if ((targetIndex == 11) && Battle.me.roles[targetIndex].isDeath && !Battle.me.roles[selfIndex].isDeath)
                return true;

            // The last pair reaching round 10 also ends the battle. GetBattleResult scores this as
            // a loss.
            if (Battle.me.round >= 10 && selfIndex == 2 && targetIndex == 11)
                return true;

            return false;
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Battle.me.EndBattle();

            BattleInterface.OutBattleResult pushOut = new BattleInterface.OutBattleResult();
            pushOut.result = GetBattleResult();
            Singleton<ResultQueue>.me.PushOutBase(pushOut);

        }

        /// <summary>
        /// A duel ends at round 10 or when either fighter is dead. ProcessOneStep checks
        /// CanBattleOver first, so cases that end on the last roles finish the battle instead.
        /// </summary>
        public bool CanKofRoundOver()
        {
            if (Battle.me.round >= 10
                || Battle.me.roles[selfIndex].isDeath
                || Battle.me.roles[targetIndex].isDeath)
            {
                return true;
            }
            return false;
        }

        public void ProcessKofRoundOver()
        {
            // Round limit or a double death: both fighters are killed and leave, and both indices
            // advance. For example, round 10 at indices 0 and 9 moves to 1 and 10. Newcomers get
            // the carried Mp, a banch reset and their passive buffs. The null checks cover a slot
            // with no role.
            if (Battle.me.round >= 10 || (selfRole.isDeath && targetRole.isDeath))
            {
                selfMp = selfRole.data.Mp;
                targetMp = targetRole.data.Mp;
                selfRole.Death();
                targetRole.Death();
                selfRole.LeaveBattle();
                targetRole.LeaveBattle();
                selfRole = Battle.me.roles[++selfIndex];
                targetRole = Battle.me.roles[++targetIndex];
                if (selfRole != null)
                {
                    selfRole.EnterBattle();
                    selfRole.ChangePropertity(BattleInterface.RoleProperty.Mp, selfMp, null);
                    selfRole.ResetBanch();
                    Battle.me.InitPassiveBuff(selfRole);
                }
                if (targetRole != null)
                {
                    targetRole.EnterBattle();
                    targetRole.ChangePropertity(BattleInterface.RoleProperty.Mp, targetMp, null);
                    targetRole.ResetBanch();
                    Battle.me.InitPassiveBuff(targetRole);
                }
            }
            else
            {
                // Only the dead side advances. The survivor stays and changes Hp by its own
                // MaxHp/10; for example, MaxHp 5000 gives 500. There is no null check here because
                // CanBattleOver already ends the battle when the dead role was its side's last.
                if (Battle.me.roles[selfIndex].isDeath)
                {
                    selfMp = selfRole.data.Mp;
                    selfRole.LeaveBattle();
                    selfRole = Battle.me.roles[++selfIndex];
                    selfRole.EnterBattle();
                    selfRole.ChangePropertity(BattleInterface.RoleProperty.Mp, selfMp, null);
                    targetRole.ChangePropertity(BattleInterface.RoleProperty.Hp, Battle.me.roles[targetIndex].data.MaxHp / 10, null);
                    selfRole.ResetBanch();
                    Battle.me.InitPassiveBuff(selfRole);
                }
                else if (Battle.me.roles[targetIndex].isDeath)
                {
                    targetMp = targetRole.data.Mp;
                    targetRole.LeaveBattle();
                    targetRole = Battle.me.roles[++targetIndex];
                    targetRole.EnterBattle();
                    targetRole.ChangePropertity(BattleInterface.RoleProperty.Mp, targetMp, null);
                    selfRole.ChangePropertity(BattleInterface.RoleProperty.Hp, Battle.me.roles[selfIndex].data.MaxHp / 10, null);
                    targetRole.ResetBanch();
                    Battle.me.InitPassiveBuff(targetRole);
                }
            }
            // The round counter restarts for each duel, so the 10-round limit counts per duel. The
            // flow switch type marks this step as a KOF round change.
            Battle.me.round = 1;
            KOFRound++;

            Singleton<ResultQueue>.me.curStepData.flowSwitchType = BattleInterface.BattleFlowSwitchType.SwitchKofRound;
            Singleton<ResultQueue>.me.curStepData.kofround = KOFRound;
        }

        public override void ProcessOneStep()
        {
            HostDebuger.Log("BattleHost: KofBattleFlowController.ProcessOne. step:" + Battle.me.step);

            if (Battle.me.hasBattleOver)
            {
                return;
            }

            Battle.me.ResetStep();

            Singleton<ResultQueue>.me.StartStep();

            Singleton<ResultQueue>.me.curStepData.kofround = KOFRound;

            if (HaveDebugerOper())
            {
                DealDebugerOper();
            }

            // Setup takes one action per step in this order: build camps, our role enters, enemy
            // role enters, our passives, enemy passives. Only after that can the battle start.
            if (!Battle.me.hasOurCamp || !Battle.me.hasAnimyCamp)
            {
                GenerateOurCamp();
                GenerateAnimyCamp();

                selfRole = Battle.me.roles[selfIndex];
                targetRole = Battle.me.roles[targetIndex];
            }

            if (!Battle.me.hasOurCampInBattle)
            {
                selfRole.EnterBattle();
                Battle.me.hasOurCampInBattle = true;
            }
            else if (!Battle.me.hasAnimyCampInBattle)
            {
                targetRole.EnterBattle();
                Battle.me.hasAnimyCampInBattle = true;
            }
            else if (!Battle.me.hasOurCampReady)
            {
                Battle.me.InitPassiveBuff(selfRole);
                Battle.me.hasOurCampReady = true;
            }
            else if (!Battle.me.hasAnimyCampReady)
            {
                Battle.me.InitPassiveBuff(targetRole);
                Battle.me.hasAnimyCampReady = true;
            }
            else if (CanStartBattle())
            {
                ProcessBattleStart();
            }
            else if (CanBattleOver())
            {
                ProcessBattleOver();
            }
            else if (CanKofRoundOver())
            {
                ProcessKofRoundOver();
            }
            else if (CanRoundOver())
            {
                ProcessRoundOver();
            }
            else
            {
                ProcessShot();
            }

            // Events and the exec queue are updated only while the battle is still going, but the
            // step is always closed.
            if (!Battle.me.hasBattleOver)
            {
                Singleton<BattleEventSystem>.me.Update();
                Singleton<ExecQueue>.me.Update();
            }

            Singleton<ResultQueue>.me.EndStep();
        }
    }
}
