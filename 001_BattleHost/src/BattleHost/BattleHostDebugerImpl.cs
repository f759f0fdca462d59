using BattleInterface;
namespace BattleHost
{
    class BattleHostDebugerImpl : Singleton<BattleHostDebugerImpl>, BattleHostDebuger
    {
        public void ChangePropertity(int roleIndex, RoleProperty roleProperty, long deita)
        {
            Role role = Singleton<Battle>.me.roles[roleIndex];
            if (role != null)
            {
                // Queued at the end of ExecQueue rather than applied immediately.
                Singleton<ExecQueue>.me.PushTail(new ExecRoleChangePropertity(0, role, roleProperty, deita));
            }
        }

        public int AddBuff(int roleIndex, int buffid)
        {
            Role role = Singleton<Battle>.me.roles[roleIndex];
            if (role != null)
            {
                // A debug buff is cast by its role and has no parent buff. Like ChangePropertity it is
                // queued at the end of ExecQueue, so it is attached, and shown, in the next step.
                Buff buff = BuffFactory.New(buffid, role, (Buff)null);
                if (buff != null)
                {
                    Singleton<ExecQueue>.me.PushTail(new AttachBuffToTarget(MatchingTime.StepOver, buff, role));
                    return buff.uid;
                }
            }
            // 0 for an empty slot or an unknown buff id.
            return 0;
        }

        public bool RemoveBuff(int roleIndex, int buffUid)
        {
            Role role = Singleton<Battle>.me.roles[roleIndex];
            if (role == null) return false;
            // Looks the buff up by uid, past the slots that removed buffs leave empty; returns false
            // for an empty slot or an unknown uid.
            Buff target = role.buffs.Find((Buff r) => r != null && r.uid == buffUid);
            if (target == null) return false;
            role.RemoveBuff(target, true);
            return true;
        }
    }
}
