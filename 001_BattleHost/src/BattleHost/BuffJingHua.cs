/*
 * On attach, after the base handling, it clears the suffer's Normal-type buffs through
 * ClearBuffByType. Detach simply defers to the base class.
 */
using BattleInterface;

namespace BattleHost
{
    class BuffJingHua : Buff
    {
        public BuffJingHua(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)      
	    {
		     
	    }
        
        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            suffer.ClearBuffByType(BuffType.Normal);
        }
        
        public override void OnDetached(Role suffer)
        {
            base.OnDetached(suffer);            
        }
    }
}
