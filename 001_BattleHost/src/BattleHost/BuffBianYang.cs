/*
 * Adds no behaviour of its own: attach and detach only forward to the base Buff handlers, so its
 * effect comes entirely from the base class and its data.
 */
using BattleInterface;

namespace BattleHost
{
    class BuffBianYang : Buff
    {
        public BuffBianYang(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)      
	    {
		     
	    }        
        
        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
        }
        
        public override void OnDetached(Role suffer)
        {
            base.OnDetached(suffer);            
        }
    }
}
