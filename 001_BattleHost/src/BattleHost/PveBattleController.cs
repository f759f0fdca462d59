/*
 * Runs a PVE battle of several waves ("banch") one step at a time. Each call to ProcessOneStep
 * resets the step and runs exactly one stage from a priority chain driven by flags on the Battle
 * singleton: camp setup, entry, passives, start, end, animal leave, wave over, round over, animal
 * enter, and otherwise a shot. It then updates the event system and the exec queue. A wave change
 * takes two steps: ProcessBanchOver sets canBanchStart, and the next call's ProcessBanchStart
 * increments banch and builds the next enemy wave.
 */
using BattleInterface;

namespace BattleHost
{
    class PveBattleController : BattleFlowController
    {
        /// <summary>
        /// A latch so the monster MP top-up in CheckReleaseMonsterSkill happens once for each
        /// stretch in which no player index 0–5 is in the shot queue. It is cleared as soon as one
        /// is.
        /// </summary>
        bool hasAddMonsterBigSkil = false;

        /// <summary>
        /// Set by ProcessBanchOver and cleared by ProcessBanchStart. While it is true, CanBanchOver
        /// returns false, so the same wave is not ended twice.
        /// </summary>
        public bool canBanchStart = false;

        /// <summary>
        /// Input keys encode both wave and slot. Wave b uses keys (b+1)*9 to (b+1)*9+6, and each
        /// maps to station key-b*9, so every wave lands in stations 9–15. For example, banch 1
        /// takes keys 18–24 and places them at 9–15. The hasAnimyCamp guard stops repeated calls
        /// from adding the roles again.
        /// </summary>
        public override void GenerateAnimyCamp()
        {
            if (!Singleton<Battle>.me.hasAnimyCamp)
            {
                //临时的数据
                foreach (var roleEntry in inputData.roles)
                {
                    if (roleEntry.Value != null)
                    {
                        if (roleEntry.Key >= (banch + 1)* 9 && roleEntry.Key < (banch + 1) * 9 + 7)
                        {
                            Stations pos = (Stations)(roleEntry.Key - banch*9);
                            Singleton<Battle>.me.AddRole(pos, new Role(roleEntry.Value, pos));
                        }
                    }
                }
                Singleton<Battle>.me.hasAnimyCamp = true;
            }
        }

        public override void DestroyAnimyCamp()
        {
            // The same mapping always gives stations 9 to 15. Clearing the three enemy flags makes
            // the entry and passive stages run again for the next wave.
            for (int i = (banch + 1) * 9; i < (banch + 1) * 9 + 7; ++i)
            {
                Stations pos = (Stations)(i - banch * 9);
                Singleton<Battle>.me.RemoveRole(pos);
            }

            Singleton<Battle>.me.hasAnimyCampReady = false;
            Singleton<Battle>.me.hasAnimyCampInBattle = false;
            Singleton<Battle>.me.hasAnimyCamp = false;

        }

        public override void Reset()
        {
            HostDebuger.Log("BattleHost: PveBattleController.Reset");

            banch = 0;
            canBanchStart = false;
        }

        public override void ProcessOneStep()
        {
            HostDebuger.Log("BattleHost: PveBattleController.ProcessOneStep");

            // Once the battle is over, a call does nothing at all, including the step reset and
            // the ResultQueue StartStep/EndStep pair.
            if (Singleton<Battle>.me.hasBattleOver)
            {
                return;
            }

            Singleton<Battle>.me.ResetStep();
            Singleton<ResultQueue>.me.StartStep();

            if (HaveDebugerOper())
            {
                DealDebugerOper();
            }

            // A pending wave start comes before camp generation. ProcessBanchStart generates the
            // enemy camp and enters it itself.
            if (CanBanchStart())
            {

                ProcessBanchStart();
            }
            else if (!Singleton<Battle>.me.hasOurCamp || !Singleton<Battle>.me.hasAnimyCamp)
            {
                GenerateOurCamp();
                GenerateAnimyCamp();
            }

            // Only one branch runs per call, so the order matters. CanBattleOver is checked before
            // CanBanchOver, so on the last wave an enemy wipe ends the battle instead of starting
            // a wave change.
            if (!Singleton<Battle>.me.hasOurCampInBattle)
            {
                OurCampEnterBattle();
            }
            else if (!Singleton<Battle>.me.hasAnimyCampInBattle)
            {
                AnimyCampEnterBattle();
            }
            else if (!Singleton<Battle>.me.hasOurCampReady)
            {
                ReleaseOurCampsPassive();
            }
            else if (!Singleton<Battle>.me.hasAnimyCampReady)
            {
                ReleasAnimyCampPassive();
            }
            else if (CanStartBattle())
            {
                ProcessBattleStart();
            }
            else if (CanBattleOver()) // 战斗是否结束
            {
                ProcessBattleOver();
            }
            else if (Singleton<GodAnimalController>.me.CanAnimalLeave())
            {
                Singleton<GodAnimalController>.me.ProcessAnimalLeave();
            }
            else if (CanBanchOver())    // 是否回合结束
            {
                ProcessBanchOver();
            }
            else if (CanRoundOver()) // 是否大回合结束
            {
                ProcessRoundOver();
            }
            else if (CanAnimalEnter())
            {
                Singleton<GodAnimalController>.me.ProcessAnimalEnter();
            }
            else
            {
                ProcessShot();
            }

            // This is skipped on the step that ended the battle, so queued events and actions do
            // not run after EndBattle.
            if (!Singleton<Battle>.me.hasBattleOver)
            {
                Singleton<BattleEventSystem>.me.Update();
                Singleton<ExecQueue>.me.Update();
            }

            // This runs on every call that gets past the opening guard, including the one that
            // ended the battle.
            CheckReleaseMonsterSkill();
            Singleton<ResultQueue>.me.EndStep();
        }


        /// <summary>
        /// Auto skills are queued before the next shot is taken. A non-manual shot is preceded by a
        /// buff step. With no shot, only a buff step is pushed, so each shot stage queues at least
        /// one action.
        /// </summary>
        public override void ProcessShot()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessStep");

            if (Singleton<Battle>.me.isAutoBattle)
                AutoReleaseCardSkill();
            Singleton<GodAnimalController>.me.AutoAnimalSkills();
            AutoReleaseMonsterSkill();

            ShotData shotData = Singleton<Battle>.me.GetShot();
            if (shotData != null)
            {
                if (!shotData.isManual)
                {
                    Singleton<ExecQueue>.me.Push(new ExecBuffStep(Singleton<Battle>.me.timer));
                }
                Singleton<ExecQueue>.me.Push(new ExecShot(Singleton<Battle>.me.timer, shotData));
            }
            else
            {
                Singleton<ExecQueue>.me.Push(new ExecBuffStep(Singleton<Battle>.me.timer));
            }
        }

        /// <summary>
        /// In auto battle without a manual call, animal entry is further limited to the last wave.
        /// </summary>
        bool CanAnimalEnter()
        {
            //放宽天仙进场限制
            if (Singleton<Battle>.me.isAutoBattle && !Singleton<GodAnimalController>.me.manualCall)            
                return Singleton<GodAnimalController>.me.CanAnimalEnter() && IsLastBanch();
            return Singleton<GodAnimalController>.me.CanAnimalEnter();
        }

        public bool IsLastBanch()
        {
            // banch counts from zero, so with banchs = 3 the last wave is banch 2.
            return banch == inputData.banchs - 1;
        }

        /// <summary>
        /// The exec counter (above 10000) and the step count (above 1000) are hard caps. After
        /// those, a player wipe ends the battle. An enemy wipe or round 20 with the player camp
        /// alive ends it only on the last wave.
        /// </summary>
        public override bool CanBattleOver()
        {
            if (Singleton<ExecQueue>.me.counter > 10000)
                return true;

            if (Singleton<Battle>.me.step > 1000)
                return true;

            if (!Singleton<Battle>.me.camps[0].HasAlived(false))
                return true;

            if (IsLastBanch() && !Singleton<Battle>.me.camps[1].HasAlived(false))
                return true;

            //最后一大回合时，如果己方存活就结束战斗
            if (IsLastBanch() && Singleton<Battle>.me.round >= 20 && Singleton<Battle>.me.camps[0].HasAlived(false))
                return true;

            return false;
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Singleton<Battle>.me.EndBattle();

            OutBattleResult result = new OutBattleResult();
            result.result = GetBattleResult();
            Singleton<ResultQueue>.me.PushOutBase(result);
        }

        /// <summary>
        /// Round 20 or later with an enemy still alive becomes a loss with 0 stars. Otherwise the
        /// base result is returned unchanged.
        /// </summary>
        public override BattleResult GetBattleResult()
        {
            var result = base.GetBattleResult();

            if (Singleton<Battle>.me.round >= 20 && Singleton<Battle>.me.camps[1].HasAlived(false))
            {
                result.winlose = false;
                result.star = 0;
            }

            return result;
        }

        /// <summary>
        /// This is true when the enemy camp is wiped and no wave change is pending. On the last
        /// wave CanBattleOver is checked first and catches that case.
        /// </summary>
        public bool CanBanchOver()
        {
            if (canBanchStart)
                return false;

            if (!Singleton<Battle>.me.camps[1].HasAlived(false))
                return true;

            return false;
        }

        /// <summary>
        /// For player slots 0–5, buffs are cleared and HP and MP are set to the Rhp and Rep values.
        /// Clearing hasOurCampReady makes the player passives be released again. The banch and
        /// switch type are written into the current step data before the BanchOver event is posted.
        /// </summary>
        public void ProcessBanchOver()
        {
            canBanchStart = true;
            DestroyAnimyCamp();

            for (int i = 0; i < 6; ++i)
            {
                var our = Singleton<Battle>.me.roles[i];
                if (our != null)
                {
                    our.ClearBuff();
                    // 清血和蓝量
                    our.TryChangePropertity(RoleProperty.Hp, our.data.Rhp, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeBySelfPro));
                    our.TryChangePropertity(RoleProperty.Mp, our.data.Rep, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeBySelfPro));
                }
            }

            //标示当前我方阵营需要重建
            Singleton<Battle>.me.hasOurCampReady = false;
            //切换回合标示（大回合）
            Singleton<ResultQueue>.me.curStepData.banch = banch;
            Singleton<ResultQueue>.me.curStepData.flowSwitchType = BattleFlowSwitchType.SwitchBanchOver;


            new BattleEvent_BanchOver().post();
        }

        public bool CanBanchStart()
        {
            return canBanchStart;
        }

        /// <summary>
        /// banch is incremented before it is written out and before the camp is generated, so the
        /// new wave reads its own input keys. Queues are cleared, buffStep is set to 0, and round
        /// is set to 1.
        /// </summary>
        public void ProcessBanchStart()
        {
            ++banch;
            //切换回合标示（大回合）
            Singleton<ResultQueue>.me.curStepData.banch = banch;
            Singleton<ResultQueue>.me.curStepData.flowSwitchType = BattleFlowSwitchType.SwitchBanchStart;

            GenerateAnimyCamp();

            AnimyCampEnterBattle();

            Singleton<GodAnimalController>.me.ResetBanch();
            Singleton<Battle>.me.ResetSkillQueue();
            Singleton<Battle>.me.ResetShotQueue();
            Singleton<BigSkillQueue>.me.Reset();

            Singleton<Battle>.me.buffStep = 0;
            Singleton<Battle>.me.round = 1;

            canBanchStart = false;
        }
        /// <summary>
        /// This applies only to BattleType_None on odd rounds. Example: on round 3 with none of
        /// indexes 0–5 in the shot queue and the latch clear, every living enemy in slots 9–14 that
        /// has skill2, can attack and is not silenced gets 1000 MP.
        /// </summary>
        public void CheckReleaseMonsterSkill()
        {
            if (Singleton<Battle>.me.battleType == BattleType.BattleType_None)
            {
                if (Singleton<Battle>.me.round % 2 == 1)
                {
                    for (int idx = 0; idx <= 5; idx++)
                    {
                        if (Singleton<Battle>.me.shotQueue.Contains(idx))
                        {
                            hasAddMonsterBigSkil = false;
                            return;
                        }
                    }
                    if (!hasAddMonsterBigSkil)
                    {
                        hasAddMonsterBigSkil = true;

                        for (int i = 9; i <= 14; ++i)
                        {
                            Role role = Singleton<Battle>.me.roles[i];
                            if (role != null && !role.isDeath)
                            {
                                if (role.skill2 != null && role.CanAttack()
                                    && !role.HasBuffOfType(BuffStatusType.Silent))
                                {
                                    role.ChangePropertity(RoleProperty.Mp, 1000);
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
