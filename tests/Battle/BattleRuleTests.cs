/*
 * Checks the rules under the battle jobs by driving the battle's parts directly. Most tests use
 * Started to run a PVE battle until it begins, then call Settle, which settles one skill, updates
 * the event system and returns the newest release output of the open step. Buffs are often built
 * from GetBuffData(5002) with its Type overwritten, so one table entry serves as several statuses.
 * Other tests run whole battles, some with edited inputs or, through BossBattle, a wrapped buff
 * table, and read the steps, outputs and result that BattleHost.Singleton holds from the last run.
 */
using System.Linq;
using BattleExample;
using BattleHost;
using BattleInterface;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// The rules the battle jobs rest on: settlement, triggers, boss buffs, wave and round ends, the
    /// result and its stars.
    /// </summary>
    public class BattleRuleTests
    {
        /// <summary>
        /// A PVE battle started and run until the fight begins; returns the attacker (hero 0) and a
        /// defender (monster 9) that can't dodge, with a fresh result step open.
        /// </summary>
        static BattleRun Started(out Role attacker, out Role defender)
        {
            InputData input = BattleTables.CreateInputData(BattleType.BattleType_None);
            // The run stops once hasBattleStart is set, so the roles exist and the tests can
            // change their data before any further step.
            BattleRun run = new BattleRun(input).Run(stop: () => BattleHost.Singleton<BattleHost.Battle>.me.hasBattleStart);
            attacker = BattleHost.Singleton<BattleHost.Battle>.me.roles[0];
            defender = BattleHost.Singleton<BattleHost.Battle>.me.roles[9];
            // With Dtp at 0 the settlement tests can count on hits; the dodge test raises it to
            // 1000000 for the opposite case.
            defender.data.Dtp = 0;
            attacker.data.Cp = 0;
            BattleHost.Singleton<ResultQueue>.me.StartStep();
            return run;
        }

        static OutReleaseSkill Settle(Skill skill, Role attacker, Role defender)
        {
            Settlement.SkillSettlement(skill, attacker, defender, true, true);
            BattleHost.Singleton<BattleEventSystem>.me.Update();
            // Last() takes the newest release output in the open step, so several Settle calls in
            // one test each return their own output; with none, Last() throws.
            return BattleHost.Singleton<ResultQueue>.me.curStepData.outqueue.OfType<OutReleaseSkill>().Last();
        }

        [Fact]
        public void AHitTakesAttackTimesEffectLessDefenceAndACriticalHalfAgain()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            long hp = defender.data.Hp;

            OutReleaseSkill hit = Settle(attacker.skill0, attacker, defender);
            // Worked case: Ap 600 and Dpp 80 give 600 * 10000 / 10000 - 80 = 520, posted as damage
            // -520 and taken off Hp; damage is negative for a loss.
            long expected = attacker.data.Ap * 10000 / 10000 - defender.data.Dpp;
            Assert.True(hit.isHit);
            Assert.Equal(-expected, hit.damage);
            Assert.Equal(hp - expected, defender.data.Hp);

            attacker.TryAddBuffById(5002);
            BuffData biBao = BattleTables.GetBuffData(5002);
            biBao.Type = BuffStatusType.BiBao;
            // 5002's data retyped as BiBao is attached to the attacker, and the next hit must be
            // critical at 15000 / 10000 of the plain one: -520 becomes -780.
            BuffFactory.New(biBao, attacker).TryAttach(attacker);
            OutReleaseSkill critical = Settle(attacker.skill0, attacker, defender);
            Assert.True(critical.isCritical);
            Assert.Equal(-expected * 15000 / 10000, critical.damage);
        }

        [Fact]
        public void ImmunitiesStopTheDamageOfTheirKindOnly()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            long hp = defender.data.Hp;

            BuffData magImmune = BattleTables.GetBuffData(5002);
            magImmune.Type = BuffStatusType.MagImmune;
            BuffFactory.New(magImmune, defender).TryAttach(defender);
            // Magic immunity turns skill1 away with no Hp loss, while skill0 still hits the same
            // role.
            Assert.True(Settle(attacker.skill1, attacker, defender).isMagicImmune);
            Assert.Equal(hp, defender.data.Hp);
            Assert.True(Settle(attacker.skill0, attacker, defender).isHit);

            Role other = BattleHost.Singleton<BattleHost.Battle>.me.roles[10];
            other.data.Dtp = 0;
            // Role 10, with no immunity and Dtp 0, takes skill1 as a hit, so the immunity stays
            // with the role that carries it.
            Assert.True(Settle(attacker.skill1, attacker, other).isHit);

            // Buff 110 added by id is expected to make the next hit invincible-immune and leave Hp
            // as it was.
            defender.TryAddBuffById(110);
            long before = defender.data.Hp;
            OutReleaseSkill invincible = Settle(attacker.skill0, attacker, defender);
            Assert.True(invincible.isInvincibleImmune);
            Assert.Equal(before, defender.data.Hp);
        }

        [Fact]
        public void ACureHealsUpToMaxHpUnlessHealingIsForbidden()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            // The cure skill comes from role 5 but is settled with role 0 as caster, so the amount
            // follows role 0's Ap: Ap 600 heals 600 * 8000 / 10000 = 480.
            Skill cure = BattleHost.Singleton<BattleHost.Battle>.me.roles[5].skill1;
            Role hurt = BattleHost.Singleton<BattleHost.Battle>.me.roles[1];
            // Hp is lowered by 3000 first so the heal has room below MaxHp.
            hurt.ChangePropertity(RoleProperty.Hp, -3000);
            long hp = hurt.data.Hp;

            OutReleaseSkill healed = Settle(cure, attacker, hurt);
            Assert.True(healed.isCure);
            Assert.Equal(attacker.data.Ap * 8000 / 10000, healed.cure);
            Assert.Equal(hp + healed.cure, hurt.data.Hp);

            BuffData jinLiao = BattleTables.GetBuffData(5002);
            jinLiao.Type = BuffStatusType.JinLiao;
            // JinLiao is attached to the wounded role, and the next cure is refused with isJinLiao
            // and no Hp change.
            BuffFactory.New(jinLiao, attacker).TryAttach(hurt);
            hp = hurt.data.Hp;
            Assert.True(Settle(cure, attacker, hurt).isJinLiao);
            Assert.Equal(hp, hurt.data.Hp);
        }

        [Fact]
        public void AControlBuffGivesBackTheDefenceItTookWhenItComesOff()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            long dtp = defender.data.Dtp;

            BuffData shufu = BattleTables.GetBuffData(5002);
            shufu.Type = BuffStatusType.Shufu;
            Buff buff = BuffFactory.New(shufu, attacker);
            buff.TryAttach(defender);
            // Attaching Shufu takes 1000000 off Dtp, so 0 becomes -1000000, and removing the buff
            // must give back exactly that amount.
            Assert.Equal(dtp - 1000000, defender.data.Dtp);
            defender.RemoveBuff(buff);
            Assert.Equal(dtp, defender.data.Dtp);
        }

        [Fact]
        public void ADodgeLeavesHpAndPostsTheDodge()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            // Dtp 1000000 against Tp 0 must turn at least one of ten strikes into a dodge; a dodge
            // posts damage 0, and Hp ends at its start plus the sum of all ten damages.
            defender.data.Dtp = 1000000;
            attacker.data.Tp = 0;
            long hp = defender.data.Hp;

            OutReleaseSkill[] outs = Enumerable.Range(0, 10).Select(i => Settle(attacker.skill0, attacker, defender)).ToArray();
            Assert.Contains(outs, o => o.isDodge);
            Assert.Equal(hp + outs.Sum(o => o.damage), defender.data.Hp);
            Assert.All(outs.Where(o => o.isDodge), o => Assert.Equal(0, o.damage));
        }

        [Fact]
        public void ABeHitTriggerReleasesItsBuffAtTheEndOfTheStep()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            // The event system is updated after attaching 5005 so its be-hit trigger is in place
            // before the hit.
            Buff hitBack = BuffFactory.New(BattleTables.GetBuffData(5005), defender);
            hitBack.TryAttach(defender);
            BattleHost.Singleton<BattleEventSystem>.me.Update();
            Assert.IsType<Trigger_BeHit>(hitBack.trigger);
            int attackUps = defender.FindBuffCountById(5003);

            Settle(attacker.skill0, attacker, defender);
            // ExecQueue.Update releases what the trigger queued; searching the finished steps and
            // the open step together passes whichever step received the trigger output.
            BattleHost.Singleton<ExecQueue>.me.Update();

            Assert.Contains(BattleHost.Singleton<ResultQueue>.me.steps.Concat(new[] { BattleHost.Singleton<ResultQueue>.me.curStepData }).SelectMany(s => s.outqueue).OfType<OutBuffTrigger>(), t => t.buffid == 5005);
            Assert.Equal(attackUps + 1, defender.FindBuffCountById(5003));
        }

        [Fact]
        public void TheSteelCabinetBossSummonsAndStaysInvincibleWhileItsMinionsLive()
        {
            BattleRun run = new BattleRun(BattleType.BattleType_WorldBoss).Run();
            int boss = run.Outs<OutSpeciallBoss>().Single().roleIndex;

            // Role 30099 is added beside the boss; the boss must turn away at least one hit as
            // invincible-immune and later lose buff 110, and the battle is still won.
            Assert.Contains(run.Outs<OutAddRole>(), a => a.roleData.Id == 30099 && a.roleIndex != boss);
            Assert.Contains(run.Outs<OutReleaseSkill>(), r => r.definderIndex == boss && r.isInvincibleImmune);
            Assert.Contains(run.Outs<OutBuffChanged>(), b => b.roleIndex == boss && b.buffid == 110 && b.gainlose == GainLose.Lose);
            Assert.True(run.result.winlose);
        }

        /// <summary>
        /// A world boss battle whose boss (monster 10) has the boss script of the given type instead of the steel
        /// cabinet's, and Hp enough to live through the rounds the script needs.
        /// </summary>
        static BattleRun BossBattle(BuffStatusType script, out int boss)
        {
            InputData input = BattleTables.CreateInputData(BattleType.BattleType_WorldBoss);
            boss = input.roles.Single(r => r.Value.IsBoss).Key;
            // Setting both keeps Hp within MaxHp.
            input.roles[boss].Hp = input.roles[boss].MaxHp = 1000000;
            return new BattleRun(input, tables: initData =>
            {
                // The original lookup is kept and wrapped, so ids other than 105 and 5101 still
                // get their table data; 5101 comes back retyped to the requested script.
                FunGetBuffData buffs = initData.GetBuffData;
                // 105: the two-headed dog's enrage mark, a buff that leaves Ap alone
                initData.GetBuffData = id =>
                {
                    BuffData data = buffs(id == 105 ? 103 : id);
                    if (id == 5101)
                        data.Type = script;
                    return data;
                };
            }).Run();
        }

        [Fact]
        public void TheTwoHeadedDogEnragesOnceInRoundSixForFifteenPercentAp()
        {
            int boss;
            BattleRun run = BossBattle(BuffStatusType.BossShuangTouGou, out boss);
            OutRolePropertityChanged[] enrage = run.steps.Where(s => s.round == 6).SelectMany(s => s.outqueue)
                .OfType<OutRolePropertityChanged>().Where(c => c.roleIndex == boss && c.roleProperty == RoleProperty.Ap).ToArray();

            // enrage[0] is read before Assert.Single runs, so no Ap change in round 6 fails with
            // an index error; with one change, origin 2000 must give deita 2000 * 1500 / 10000 =
            // 300.
            Assert.Equal(enrage[0].origin * 1500 / 10000, Assert.Single(enrage).deita);
        }

        [Fact]
        public void TheSkeletonKingsMinionsReplaceTheOldOnesWhoLeaveTheBattleFirst()
        {
            int boss;
            BattleRun run = BossBattle(BuffStatusType.BossKuLouWang, out boss);
            // The summon step is the first that adds role 30099; the roles it removes must be
            // exactly those it posts as leaving battle, in the same order.
            OutStepData summon = run.steps.First(s => s.outqueue.OfType<OutAddRole>().Any(a => a.roleData.Id == 30099));
            int[] replaced = summon.outqueue.OfType<OutRemoveRole>().Select(r => r.roleIndex).ToArray();

            Assert.NotEmpty(replaced);
            Assert.Equal(replaced, summon.outqueue.OfType<OutRoleLeaveBattle>().Select(l => l.roleIndex));
        }

        /// <summary>
        /// A released buff aims only at the row it names: the foes stand in their front row, so a buff for their back
        /// row reaches nobody, where an attack would fall back to the front row.
        /// </summary>
        [Fact]
        public void ABuffAimedAtAnEmptyRowReachesNobody()
        {
            Role attacker, defender;
            Started(out attacker, out defender);
            Role[] foes = BattleHost.Singleton<BattleHost.Battle>.me.roles.Skip(9).Take(6).Where(r => r != null).ToArray();
            // For each row a fresh 5005 buff aimed at foes (indexes 9 to 14) is attached to the
            // attacker and released, and the 5003 buffs the foes gain are counted: 1 for the front
            // single target, 0 for the back.
            int[] reached = new[] { TargetSelect.FrontSingle, TargetSelect.BackSingle }.Select(row =>
            {
                int ups = foes.Sum(f => f.FindBuffCountById(5003));
                BuffData release = BattleTables.GetBuffData(5005);
                release.TargetCamp = TargetCamp.Foe;
                release.Target = row;
                Buff buff = BuffFactory.New(release, attacker);
                buff.TryAttach(attacker);
                buff.ReleaseBuff();
                return foes.Sum(f => f.FindBuffCountById(5003)) - ups;
            }).ToArray();
            Assert.Equal(new[] { 1, 0 }, reached);
        }

        [Fact]
        public void RoundsEndWhenEveryoneHasShotAndABattleNobodyWinsEndsAtRoundTwenty()
        {
            // Ap 0 and 1000000 Hp on every role mean nobody dies, so with one wave the battle can
            // only end on the round limit.
            InputData input = BattleTables.CreateInputData(BattleType.BattleType_None);
            input.banchs = 1;
            foreach (RoleData role in input.roles.Values)
            {
                role.Ap = 0;
                role.Hp = role.MaxHp = 1000000;
            }
            BattleRun run = new BattleRun(input).Run();

            // Distinct keeps first appearance order, so the rounds must appear as 1 to 20 in that
            // order with none beyond 20.
            Assert.Equal(Enumerable.Range(1, 20), run.steps.Select(s => s.round).Distinct());
            Assert.Equal(20, run.result.totalRounds);
            Assert.False(run.result.winlose);
            Assert.Equal(0, run.result.star);

            // An arena in which nobody can deal damage is not a win either.
            InputData arena = BattleTables.CreateInputData(BattleType.BattleType_Arena);
            foreach (RoleData role in arena.roles.Values)
                role.Ap = 0;
            Assert.False(new BattleRun(arena).Run().result.winlose);
        }

        [Fact]
        public void StarsCountTheHeroesLeftAlive()
        {
            new BattleRun(BattleType.BattleType_Arena).Run();
            Role[] heroes = BattleHost.Singleton<BattleHost.Battle>.me.roles.Take(6).ToArray();
            int[] stars = new int[7];
            // Heroes 0 to dead-1 are marked dead and the result read again: 0 dead gives 3 stars,
            // 1 gives 2, 2 to 5 give 1, and all 6 give 0.
            for (int dead = 0; dead <= 6; dead++)
            {
                for (int i = 0; i < 6; i++)
                    heroes[i].isDeath = i < dead;
                stars[dead] = BattleHost.Singleton<BattleHost.Battle>.me.GetBattleResult().star;
            }
            Assert.Equal(new[] { 3, 2, 1, 1, 1, 1, 0 }, stars);
        }

        /// <summary>
        /// The god animals (ours at 6, the foe's at 15) get their passive and buff 103 once, when the battle
        /// starts, as every other role present gets its passive once.
        /// </summary>
        [Theory]
        [InlineData(BattleType.BattleType_None)]
        [InlineData(BattleType.BattleType_Trian)]
        [InlineData(BattleType.BattleType_WorldBoss)]
        [InlineData(BattleType.BattleType_ThousandLayersTower)]
        [InlineData(BattleType.BattleType_LabourIns)]
        [InlineData(BattleType.BattleType_Exped)]
        [InlineData(BattleType.BattleType_Arena)]
        [InlineData(BattleType.BattleType_KOF)]
        public void TheGodAnimalsGetTheirPassiveAndBuff103OnceFromTheStart(BattleType battleType)
        {
            InputData input = BattleTables.CreateInputData(battleType);
            input.roles[(int)Stations.PlayerAnimal0] = BattleTables.Role(100001, 5000, 600, 80);
            input.roles[(int)Stations.MonsterAnimal0] = BattleTables.Role(100002, 5000, 600, 80);
            BattleRun run = new BattleRun(input).Run(stop: () => BattleHost.Singleton<BattleHost.Battle>.me.hasBattleStart);
            Role[] roles = BattleHost.Singleton<BattleHost.Battle>.me.roles;
            // At battle start no role may hold buff 5003 more than once, and each animal must hold
            // 5003 and 103 exactly once.
            Assert.All(roles.Where(r => r != null), r => Assert.True(r.FindBuffCountById(5003) <= 1));
            int[] animals = { (int)Stations.PlayerAnimal0, (int)Stations.MonsterAnimal0 };
            Assert.All(animals, a => Assert.Equal(new[] { 1, 1 }, new[] { roles[a].FindBuffCountById(5003), roles[a].FindBuffCountById(103) }));

            run.Run();
            // After the full run each animal has exactly one gain output for 5003 and one for 103,
            // so neither is granted again later.
            Assert.All(animals, a => Assert.Equal(new[] { 1, 1 }, new[] { 5003, 103 }.Select(id => run.Outs<OutBuffChanged>().Count(b => b.roleIndex == a && b.buffid == id && b.gainlose == GainLose.Gain))));
        }

        [Fact]
        public void TheDebuggersBuffShowsInTheNextStepAndComesOffAgain()
        {
            BattleRun run = new BattleRun(BattleTables.CreateInputData(BattleType.BattleType_None), HostType.Client, true)
                .Run(stop: () => BattleHost.Singleton<BattleHost.Battle>.me.hasBattleStart);
            BattleHostDebuger debuger = run.host.GetBattleHostDebuger();
            Role role = BattleHost.Singleton<BattleHost.Battle>.me.roles[0];
            // the second time round the role has lost a buff before
            for (int i = 0; i < 2; i++)
            {
                // AddBuff returns the uid the outputs must carry; the buff shows only in the next
                // recorded step, with Ap +100.
                int uid = debuger.AddBuff(0, 107);
                int count = run.steps.Count;
                // Running until the step count grows by one makes run.steps.Last() the step that
                // follows the AddBuff.
                run.Run(stop: () => run.steps.Count > count);
                Assert.Contains(run.steps.Last().outqueue.OfType<OutBuffChanged>(), b => b.uid == uid && b.buffid == 107);
                Assert.Contains(run.steps.Last().outqueue.OfType<OutRolePropertityChanged>(), c => c.roleIndex == 0 && c.roleProperty == RoleProperty.Ap && c.deita == 100);

                long ap = role.data.Ap;
                Assert.True(debuger.RemoveBuff(0, uid));
                // Removal takes the 100 Ap back at once, and a second removal of the same uid
                // returns false.
                Assert.Equal(ap - 100, role.data.Ap);
                Assert.False(debuger.RemoveBuff(0, uid));
            }
        }

        [Fact]
        public void EveryStepOfAKofBattleCarriesItsRound()
        {
            InputData input = BattleTables.CreateInputData(BattleType.BattleType_KOF, 60606);
            // hit back: its buff comes at the end of the step, in a step that the exec queue opens
            foreach (RoleData role in input.roles.Values)
                role.Skill4 = 2004;
            BattleRun run = new BattleRun(input).Run();
            int kofround = 0;
            // kofround counts switch steps up to and including the current one, so steps before
            // the first switch must carry 0 and each switch step already carries its new round.
            foreach (OutStepData step in run.steps)
            {
                if (step.flowSwitchType == BattleFlowSwitchType.SwitchKofRound)
                    kofround++;
                Assert.Equal(kofround, step.kofround);
            }
            // At least two switches are required, so the check covers a change of round after the
            // first.
            Assert.True(kofround >= 2);
        }
    }
}
