/*
 * Handles the ReleaseBuff skill expression: parsing defers entirely to the base parser, and Do
 * puts a buff release on the shared exec queue instead of applying it at once.
 */
namespace BattleHost
{
    class SkillExp_ReleaseBuff : SkillExpParser
    {
        public SkillExp_ReleaseBuff() : base(SkillExpType.ReleaseBuff) { }
        public override void Parse(string[] words)
        {
            base.Parse(words);
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            HostDebuger.Log("BattleHost: SkillExp_ReleaseBuff.Do");
            // A zero BuffId leaves nothing to queue.
            if (skillProcessData.skill.data.BuffId == 0)
            {
                HostDebuger.Log("BattleHost: BuffId == 0");
                return;
            }

            ExecReleaseBuff exec = new ExecReleaseBuff(Singleton<Battle>.me.timer + delay, skillProcessData);
            Singleton<ExecQueue>.me.Push(exec);
        }
    }
}
