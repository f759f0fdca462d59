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
                // A debug buff has no caster or parent buff.
                Buff buff = BuffFactory.New(buffid, (Role)null, (Buff)null);
                role.AddBuff(buff);
            }
            // Always returns 0, even when the slot is empty.
            return 0;
        }

        public bool RemoveBuff(int roleIndex, int buffUid)
        {
            Role role = Singleton<Battle>.me.roles[roleIndex];
            if (role == null) return false;
            // Looks the buff up by uid; returns false for an empty slot or an unknown uid.
            Buff target = role.buffs.Find((Buff r) => r.uid == buffUid);
            if (target == null) return false;
            role.RemoveBuff(target, true);
            return true;
        }
    }
}
