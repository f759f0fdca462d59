/*
 * Turns an Aura-type buff into a spreader. On attach it finds the targets in the camp picked by
 * its data and tries to give each one the buff named by ReleaseBuffId, with this aura recorded as
 * the source. On detach it strips those buffs from the targets again. While it is attached, each
 * RoleEnterBattle event extends the buff to a newcomer in the target camp. For any other BuffType,
 * only the base Buff behaviour runs.
 */
using BattleInterface;

namespace BattleHost
{
    class BuffArna : Buff
    {
        public BuffArna(BuffData data, Role caster, Buff casterBuff = null, Role casterroot = null)
            : base(data, caster, casterBuff, casterroot)      
	    {
		     
	    }        
        
        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            BuffAttachedReleaseBuffToTargets();
        }
        
        public override void OnDetached(Role suffer)
        {
            base.OnDetached(suffer);
            // The bool result (true only for Aura) is ignored here.
            RemoveBuffWhenRoleDeath();
        }

        /// <summary>
        /// Returns true for any Aura, even when no targets are found, and false with nothing
        /// removed otherwise. Foe picks suffer's foe camp, and every other TargetCamp value falls
        /// back to suffer's own camp, rather than going through GetTargetCamp.
        /// </summary>
        public bool RemoveBuffWhenRoleDeath()
        {
            if (data.BuffType == BuffType.Aura)
            {
                TargetCamp targetCamp = data.TargetCamp;
                TargetSelect targetSelect = data.Target;
                Camp targetTargetCamp = suffer.camp; 
                if (targetCamp == TargetCamp.Foe)
                    targetTargetCamp = suffer.foeCamp;
                
                Role[] targets = targetTargetCamp.SelectTargets(targetSelect, suffer, true);
                if (targets != null && targets.Length > 0)
                {
                    foreach (Role targetRole in targets)
                    {
                        // Passes suffer and this aura, matching the caster and casterBuff that
                        // TryAddBuffTo gives each released buff, so removal is keyed to this
                        // aura's own grants.
                        targetRole.RemoveBuffByCaster(suffer, this);
                    }
                }
                return true;
            }
            else
                return false;
        }
        
        void BuffAttachedReleaseBuffToTargets()
        {
            if (data.BuffType == BuffType.Aura)
            {
                HostDebuger.Log("*****BuffAttachedReleaseBuffToTargets()*****");
                TargetCamp targetCamp = data.TargetCamp;
                TargetSelect targetSelect = data.Target;
                // Null for a TargetCamp other than Foe or Friend; see GetTargetCamp.
                Camp targetTargetCamp = GetTargetCamp();         
                Role[] targets = targetTargetCamp.SelectTargets(targetSelect, suffer, true);
                if (targets != null && targets.Length > 0)
                {
                    foreach (Role targetRole in targets)
                    {
                        TryAddBuffTo(targetRole);
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps Foe to suffer's foe camp and Friend to suffer's own camp. Any other value logs an
        /// error and returns null.
        /// </summary>
        public Camp GetTargetCamp()
        {
            Camp targetCamp = null;            
            if (data.TargetCamp == TargetCamp.Foe)
            {
                targetCamp = suffer.foeCamp;
            }
            else if (data.TargetCamp == TargetCamp.Friend)
            {                
                targetCamp = suffer.camp;
            }
            else
            {
                HostDebuger.LogError("BattleHost: Error in BuffArea.GetTargetCamp.");
            }            
            return targetCamp;
        }
        
        /// <summary>
        /// Looks up ReleaseBuffId in Table and builds the buff through BuffFactory with suffer as
        /// caster and this aura as casterBuff. TryAttach on the target then decides whether it
        /// sticks. An unknown id only logs an error, and nothing is attached.
        /// </summary>
        public void TryAddBuffTo(Role targetRole)
        {
            BuffData buffdata = Table.GetBuffData(data.ReleaseBuffId);
            if (buffdata != null)
            {
                Buff buff = BuffFactory.New(buffdata, suffer, this, null);
                buff.TryAttach(targetRole);                                
            }
            else
            {
                HostDebuger.LogError("Buff(" + data.ReleaseBuffId + ") not exist in buff table.");
            }
        }
        
        /// <summary>
        /// Base event handling runs first. Only Aura buffs react to a role entering battle, so
        /// later arrivals also get the released buff.
        /// </summary>
        public override void onEvent(BattleEvent evt)
        {
            base.onEvent(evt);
            if (data.BuffType == BuffType.Aura && evt.eventType == BattleEventType.RoleEnterBattle)
			{
                BattleEvent_RoleEnterBattle evtEnter = evt as BattleEvent_RoleEnterBattle;
                Role targetRole = evtEnter.role;
                Camp targetTargetCamp = GetTargetCamp();     
                // Camps are compared by reference against the camp GetTargetCamp resolves for
                // suffer.
                if (targetRole.camp == targetTargetCamp)
                {
                    Buff buff = targetRole.FindBuffById(data.ReleaseBuffId);
                    // Any existing buff with that id, from whatever source, blocks adding a second
                    // copy to the newcomer.
                    if (buff == null)
                    {
                        TryAddBuffTo(targetRole);
                    }
                }
            }
        }
    }
}
