/*
 * Runs battles on the host and prints every step it hands out; the first argument picks a plain
 * run, RunManual or RunDebug. Each path gets a host from GetHost.Get and calls Init before
 * StartBattle or GetBattleResult. RunToEnd then pulls steps until one carries an OutBattleResult.
 * RunManual replays on a Server host the input its Client run recorded and compares the two
 * results.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BattleInterface;

namespace BattleExample
{
    /// <summary>
    /// The battle library's example: starts the host, runs the battle type named on the command line
    /// to its end, and prints every step and the result.
    ///   dotnet run --project examples/Battle -- [BattleType_X | Manual | Debug] (default BattleType_None)
    /// Manual plays a battle by hand on a Client host, then checks it once on a Server host.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string what = args.Length > 0 ? args[0] : "BattleType_None";
            if (what == "Manual")
                return RunManual();
            if (what == "Debug")
                return RunDebug();

            BattleType battleType;
            // The name is tried as given, then with the "BattleType_" prefix, so "Arena" finds
            // BattleType_Arena. Exit codes: 2 for an unknown name, 1 for a refused or unfinished
            // battle, 0 for a result.
            if (!Enum.TryParse(what, out battleType) && !Enum.TryParse("BattleType_" + what, out battleType))
            {
                Console.WriteLine("unknown battle type: " + what);
                return 2;
            }

            IBattleHost host = GetHost.Get();
            host.Init(BattleTables.CreateInitData(HostType.Client));
            BattleStartInfo info = host.StartBattle(BattleTables.CreateInputData(battleType));
            if (!info.canStart)
            {
                // The error code is read from GetBattleResult on a fresh input of the same type
                // and default seed.
                BattleResult refused = host.GetBattleResult(BattleTables.CreateInputData(battleType));
                Console.WriteLine(battleType + " cannot start: " + refused.errorCode);
                return 1;
            }
            BattleResult result = RunToEnd(host, null);
            return result != null ? 0 : 1;
        }

        /// <summary>
        /// Pulls steps until the battle ends; onStep (may be null) sees each step first.
        /// </summary>
        public static BattleResult RunToEnd(IBattleHost host, Action<OutStepData> onStep)
        {
            BattleResult result = null;
            OutStepData step;
            // The loop ends on a null step or after the first step that holds an OutBattleResult;
            // if one step holds several, the last wins. A null return means the steps ran out
            // without a result.
            while ((step = host.GetNextOutStep()) != null)
            {
                // onStep runs before the step is printed.
                if (onStep != null)
                    onStep(step);
                Print(step);
                foreach (OutBase outBase in step.outqueue)
                {
                    if (outBase is OutBattleResult)
                        result = ((OutBattleResult)outBase).result;
                }
                if (result != null)
                    break;
            }
            if (result != null)
                Console.WriteLine(Describe(result));
            return result;
        }

        public static string Describe(BattleResult result)
        {
            string text = "result: " + result.errorCode + ", win " + result.winlose + ", star " + result.star + ", rounds " + result.totalRounds + ", steps " + result.totalSteps;
            foreach (KeyValuePair<int, RoleData> role in result.roles)
                text += "\n  role " + role.Key + " " + role.Value.Name + " hp " + role.Value.Hp + "/" + role.Value.MaxHp + " mp " + role.Value.Mp;
            return text;
        }

        static void Print(OutStepData step)
        {
            Console.WriteLine("step " + step.step + " round " + step.round + " banch " + step.banch + " kofround " + step.kofround + " " + step.flowSwitchType);
            foreach (OutBase outBase in step.outqueue)
            {
                string line = "  " + outBase.outType + " role " + outBase.roleIndex + " t " + outBase.time;
                // Prints the concrete out type's public fields, skipping those declared on OutBase
                // and those of type RoleData, BattleResult or SkillData.
                foreach (FieldInfo field in outBase.GetType().GetFields())
                {
                    if (field.DeclaringType == typeof(OutBase) || field.FieldType == typeof(RoleData) || field.FieldType == typeof(BattleResult) || field.FieldType == typeof(SkillData))
                        continue;
                    object value = field.GetValue(outBase);
                    // False bools are left out, and a List<int> is joined by commas, e.g. "3,4",
                    // instead of printing its type name.
                    if (value is bool && !(bool)value)
                        continue;
                    if (value is List<int>)
                        value = string.Join(",", (List<int>)value);
                    line += " " + field.Name + "=" + value;
                }
                Console.WriteLine(line);
            }
        }

        /// <summary>
        /// A battle played by hand on a Client host: hero 0's small skill once, big skills
        /// fired when a hero's Mp is full, the
        /// god animal called when its Efb is full, auto battle switched on after round 5. Then the
        /// server's one-call check replays the recorded manual input with the same seed.
        /// </summary>
        public static int RunManual()
        {
            IBattleHost host = GetHost.Get();
            host.Init(BattleTables.CreateInitData(HostType.Client));
            InputData input = BattleTables.CreateInputData(BattleType.BattleType_None);
            input.isAutoBattle = false;
            input.banchs = 1;
            host.StartBattle(input);

            // Keyed by role index, each holding the latest Mp seen; key -1 holds the god animal's
            // Efb, which the slot test below leaves out.
            Dictionary<int, long> mp = new Dictionary<int, long>();
            bool auto = false;
            BattleResult played = RunToEnd(host, step =>
            {
                foreach (OutBase outBase in step.outqueue)
                {
                    OutRolePropertityChanged changed = outBase as OutRolePropertityChanged;
                    if (changed != null && changed.roleProperty == RoleProperty.Mp)
                        mp[changed.roleIndex] = changed.current;
                    if (changed != null && changed.roleProperty == RoleProperty.Efb && changed.roleIndex == (int)Stations.PlayerAnimal0)
                        mp[-1] = changed.current;
                }
                foreach (KeyValuePair<int, long> role in mp)
                {
                    // A stored Mp of 1000 or more (Role's MaxMp) fires skill slot 2. The request
                    // repeats on every step until a later change brings the stored value below
                    // 1000.
                    if (role.Key >= 0 && role.Key < 6 && role.Value >= 1000)
                        host.ManualFireSkill(role.Key, 2);
                }
                if (step.step == 5)
                    host.ManualFireSkill(0, 1);
                // Called on every step from round 2 on, not once.
                if (step.round >= 2)
                    host.ManualCallAnimal();
                // The flag makes the switch to auto battle happen only once.
                if (!auto && step.round >= 5)
                {
                    auto = true;
                    host.SwitchAutoBattle(true);
                }
            });

            Queue<ManualInputData> manuals = host.GetManualQueue();
            int callAnimalStep = host.GetCallAnimalStep();
            Console.WriteLine("manual input recorded: " + manuals.Count + ", god animal called at step " + callAnimalStep);

            // Built like the played input, with the recorded queue copied and the call step set,
            // so the Server host replays the same battle from the same seed.
            InputData check = BattleTables.CreateInputData(BattleType.BattleType_None);
            check.isAutoBattle = false;
            check.banchs = 1;
            check.manuals = new Queue<ManualInputData>(manuals);
            check.callAnimalStep = callAnimalStep;
            host.Init(BattleTables.CreateInitData(HostType.Server));
            BattleResult checkedResult = host.GetBattleResult(check);
            Console.WriteLine("server check: " + Describe(checkedResult));
            // Only winlose, star and totalSteps are compared; differences in role values do not
            // fail the check.
            bool same = played.winlose == checkedResult.winlose && played.star == checkedResult.star && played.totalSteps == checkedResult.totalSteps;
            Console.WriteLine(same ? "server check agrees" : "server check DISAGREES");
            return same ? 0 : 1;
        }

        /// <summary>
        /// The debugger and the helper on a Client host in debug mode.
        /// </summary>
        public static int RunDebug()
        {
            IBattleHost host = GetHost.Get();
            host.Init(BattleTables.CreateInitData(HostType.Client, true));
            // The helper is queried before any battle starts; GetPveCallMonster is called twice,
            // once for the null test and once for the name.
            BattleHostHelper helper = host.GetBattleHostHelper();
            Dictionary<int, RoleData> monsters = helper.GetBanchesMoster(new List<int> { 9001, 9002 });
            foreach (KeyValuePair<int, RoleData> monster in monsters)
                Console.WriteLine("monster " + monster.Key + ": " + monster.Value.Id + " hp " + monster.Value.Hp + " boss " + monster.Value.IsBoss);
            Console.WriteLine("pve call monster: " + (helper.GetPveCallMonster() == null ? "none" : helper.GetPveCallMonster().Name));

            host.StartBattle(BattleTables.CreateInputData(BattleType.BattleType_None));
            BattleHostDebuger debuger = host.GetBattleHostDebuger();
            int steps = 0;
            BattleResult result = RunToEnd(host, step =>
            {
                // steps counts callbacks, so the changes land after the third step is pulled and
                // before it is printed.
                if (++steps == 3)
                {
                    debuger.ChangePropertity(0, RoleProperty.Hp, -100);
                    // Buff 107 adds 100 Ap with a Step of 3. RemoveBuff is tried with uid 999, not
                    // with the uid AddBuff returned, and its answer is printed.
                    int uid = debuger.AddBuff(1, 107);
                    Console.WriteLine("debugger: role 0 hp -100, role 1 attack +100 (buff uid " + uid + "), remove buff 999: " + debuger.RemoveBuff(1, 999));
                }
            });
            return result != null ? 0 : 1;
        }
    }
}
