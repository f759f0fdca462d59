/*
 * Runs the battle library's example end to end: each test builds a BattleRun from a battle type or
 * an InputData, runs it, and checks the recorded steps, the typed outputs and the result. The flow
 * controller and battle are read back from BattleHost.Singleton afterwards, so those checks see
 * what the last run left behind. The manual-play test records a client's manual inputs and
 * call-animal step, then replays them on a fresh server host and expects the same outcome.
 */
using System.Collections.Generic;
using System.Linq;
using BattleExample;
using BattleHost;
using BattleInterface;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// One test for each job the battle library's example runs.
    /// </summary>
    public class BattleJobTests
    {
        [Fact]
        public void PlainPveRunsEveryWaveToAResult()
        {
            // BattleType_None is the plain PVE case; the two step checks show wave 0 closed and
            // wave 1 opened, so the battle went past its first wave before it was won.
            BattleRun run = new BattleRun(BattleType.BattleType_None).Run();

            Assert.NotNull(run.result);
            Assert.Equal(ErrorCode.Succeed, run.result.errorCode);
            Assert.True(run.result.winlose);
            Assert.Contains(run.steps, s => s.flowSwitchType == BattleFlowSwitchType.SwitchBanchOver && s.banch == 0);
            Assert.Contains(run.steps, s => s.flowSwitchType == BattleFlowSwitchType.SwitchBanchStart && s.banch == 1);
            Assert.IsType<PveCheckBattleController>(BattleHost.Singleton<FlowCtrlSelector>.me.controller);
            Assert.Equal(run.Outs<OutBattleResult>().Single().result, run.result);
        }

        [Theory]
        [InlineData(BattleType.BattleType_Exped, typeof(ExpedBattleController))]
        [InlineData(BattleType.BattleType_Trial, typeof(TrialBattleController))]
        [InlineData(BattleType.BattleType_Trian, typeof(TrianBattleController))]
        [InlineData(BattleType.BattleType_GodAnimal, typeof(GodAnimalBattleController))]
        [InlineData(BattleType.BattleType_WorldBoss, typeof(WorldBossBattleController))]
        [InlineData(BattleType.BattleType_ThousandLayersTower, typeof(ThousandLayersTowerBattleController))]
        [InlineData(BattleType.BattleType_LabourIns, typeof(LabourInsBattleController))]
        public void EachPveTypeRunsThroughItsOwnController(BattleType battleType, System.Type controller)
        {
            BattleRun run = new BattleRun(battleType).Run();

            Assert.Equal(controller, BattleHost.Singleton<FlowCtrlSelector>.me.controller.GetType());
            Assert.Equal(ErrorCode.Succeed, run.result.errorCode);
            Assert.NotEmpty(run.Outs<OutReleaseSkill>());
        }

        [Theory]
        [InlineData(BattleType.BattleType_Arena)]
        [InlineData(BattleType.BattleType_EscortLand)]
        [InlineData(BattleType.BattleType_EscortShip)]
        public void PvpBattlesRunOnlyAsAutoBattles(BattleType battleType)
        {
            InputData manual = BattleTables.CreateInputData(battleType);
            manual.isAutoBattle = false;
            // Asking for a manual PVP battle up front is refused through info.canStart.
            Assert.False(new BattleRun(manual).info.canStart);

            BattleRun run = new BattleRun(battleType);
            // Switching auto off through the host after creation is not refused, yet the run still
            // ends with the battle in auto mode, under the arena controller for all three types.
            run.host.SwitchAutoBattle(false);
            run.Run();

            Assert.IsType<ArenaBattleController>(BattleHost.Singleton<FlowCtrlSelector>.me.controller);
            Assert.True(BattleHost.Singleton<BattleHost.Battle>.me.isAutoBattle);
            Assert.Equal(ErrorCode.Succeed, run.result.errorCode);
            // both camps fire big skills by themselves
            Assert.Contains(run.Outs<OutFireSkill>(), f => f.skillIndex == 2 && f.roleIndex < 9);
            // Role indexes below 9 count as one camp and 9 or above as the other; skill index 2 is
            // the big skill the comment above means.
            Assert.Contains(run.Outs<OutFireSkill>(), f => f.skillIndex == 2 && f.roleIndex >= 9);
        }

        [Fact]
        public void KofFightsThreeAgainstThreeInRounds()
        {
            BattleRun run = new BattleRun(BattleType.BattleType_KOF).Run();

            Assert.NotNull(run.result);
            List<OutStepData> switches = run.steps.FindAll(s => s.flowSwitchType == BattleFlowSwitchType.SwitchKofRound);
            Assert.NotEmpty(switches);
            // Round switches must be numbered 1, 2, 3 in the order they happen, with no gap or
            // repeat; three switches must carry 1, 2 and 3.
            Assert.Equal(Enumerable.Range(1, switches.Count), switches.Select(s => s.kofround));
            // only one role a side is in battle at a time
            Assert.All(run.Outs<OutFireSkill>(), f => Assert.True(f.roleIndex <= 2 || (f.roleIndex >= 9 && f.roleIndex <= 11)));
        }

        [Fact]
        public void ManualPlayOnAClientIsRecordedAndTheServerCheckReplaysIt()
        {
            InputData input = BattleTables.CreateInputData(BattleType.BattleType_None);
            input.isAutoBattle = false;
            input.banchs = 1;
            BattleRun run = new BattleRun(input);
            Dictionary<int, long> mp = new Dictionary<int, long>();
            // The callback runs on each step; Mp is learned only from property-change outputs, so
            // a role enters mp at its first Mp change, and any of roles 0 to 5 at 1000 Mp or more
            // asks for skill 2 on every step while it stays there.
            run.Run(step =>
            {
                foreach (OutRolePropertityChanged changed in step.outqueue.OfType<OutRolePropertityChanged>())
                    if (changed.roleProperty == RoleProperty.Mp)
                        mp[changed.roleIndex] = changed.current;
                foreach (KeyValuePair<int, long> role in mp)
                    if (role.Key < 6 && role.Value >= 1000)
                        run.host.ManualFireSkill(role.Key, 2);
                // Step 5 adds one known manual input, role 0 skill 1, that the queue check below
                // can find; from round 2 on the animal call is asked for on every step.
                if (step.step == 5)
                    run.host.ManualFireSkill(0, 1);
                if (step.round >= 2)
                    run.host.ManualCallAnimal();
            });
            Queue<ManualInputData> manuals = run.host.GetManualQueue();
            int callAnimalStep = run.host.GetCallAnimalStep();

            Assert.Contains(manuals, m => m.Roleidx == 0 && m.Skillidx == 1);
            Assert.Contains(run.Outs<OutAnimalEnter>(), a => a.roleIndex == (int)Stations.PlayerAnimal0);
            Assert.True(callAnimalStep > 0);

            InputData check = BattleTables.CreateInputData(BattleType.BattleType_None);
            check.isAutoBattle = false;
            check.banchs = 1;
            // new Queue copies the recorded inputs for the replay; the check relies on
            // CreateInputData without a seed giving the same start as the client run.
            check.manuals = new Queue<ManualInputData>(manuals);
            check.callAnimalStep = callAnimalStep;
            IBattleHost host = GetHost.Get();
            host.Init(BattleTables.CreateInitData(HostType.Server));
            BattleResult checkedResult = host.GetBattleResult(check);

            Assert.Equal(run.result.winlose, checkedResult.winlose);
            Assert.Equal(run.result.totalSteps, checkedResult.totalSteps);
            // Hp is compared role by role in the dictionary's order, so a replay that matches
            // winner and step count but not damage still fails.
            Assert.Equal(run.result.roles.Values.Select(r => r.Hp), checkedResult.roles.Values.Select(r => r.Hp));
        }

        [Fact]
        public void TheServerCheckGivesTheSameResultForTheSameSeed()
        {
            IBattleHost host = GetHost.Get();
            host.Init(BattleTables.CreateInitData(HostType.Server));
            BattleResult first = host.GetBattleResult(BattleTables.CreateInputData(BattleType.BattleType_Arena, 7));
            BattleResult again = host.GetBattleResult(BattleTables.CreateInputData(BattleType.BattleType_Arena, 7));
            // Equal seeds must repeat the step count and every Hp, and seed 8 must change at least
            // one Hp against seed 7.
            BattleResult other = host.GetBattleResult(BattleTables.CreateInputData(BattleType.BattleType_Arena, 8));

            Assert.Equal(first.totalSteps, again.totalSteps);
            Assert.Equal(first.roles.Values.Select(r => r.Hp), again.roles.Values.Select(r => r.Hp));
            Assert.NotEqual(first.roles.Values.Select(r => r.Hp), other.roles.Values.Select(r => r.Hp));
            Assert.Null(host.GetBattleHostDebuger());
        }

        [Fact]
        public void TheDebuggerChangesRolesAndTheHelperBuildsWaves()
        {
            BattleRun run = new BattleRun(BattleTables.CreateInputData(BattleType.BattleType_None), HostType.Client, true);
            BattleHostHelper helper = run.host.GetBattleHostHelper();
            Dictionary<int, RoleData> monsters = helper.GetBanchesMoster(new List<int> { 1, 2 });
            // Waves 1 and 2 give keys 9 to 11 and 18 to 20, so the second wave's monsters sit 9
            // places after the first's; key 10 is expected to be the boss.
            Assert.Equal(new[] { 9, 10, 11, 18, 19, 20 }, monsters.Keys.OrderBy(k => k));
            Assert.True(monsters[10].IsBoss);
            Assert.Null(helper.GetPveCallMonster());

            BattleHostDebuger debuger = run.host.GetBattleHostDebuger();
            // Stopping at two steps puts the debugger's edits between steps, so they must show in
            // steps[2], the third step recorded.
            run.Run(stop: () => run.steps.Count == 2);
            debuger.ChangePropertity(0, RoleProperty.Hp, -100);
            int uid = debuger.AddBuff(1, 5002);
            Role stunned = BattleHost.Singleton<BattleHost.Battle>.me.roles[1];
            run.Run(stop: () => run.steps.Count == 3);

            Assert.Contains(run.steps[2].outqueue.OfType<OutRolePropertityChanged>(), c => c.roleIndex == 0 && c.deita == -100);
            Assert.False(stunned.CanAttack());
            // A uid 1000 past the real one is refused with false; only the uid AddBuff returned
            // removes the buff.
            Assert.False(debuger.RemoveBuff(1, uid + 1000));
            Assert.True(debuger.RemoveBuff(1, uid));
            Assert.Null(stunned.FindBuffById(5002));
        }

        [Fact]
        public void ABattleTypeWithNoControllerAnswersItsErrorCode()
        {
            BattleRun run = new BattleRun(BattleType.BattleType_FakeBattle);
            Assert.False(run.info.canStart);
            Assert.Equal(ErrorCode.UnSupporttedBattleType, run.host.GetBattleResult(BattleTables.CreateInputData(BattleType.BattleType_FakeBattle)).errorCode);
        }
    }
}
