/*
 * On attach it adds buff 107 to the suffer and switches the suffer to script 1. On detach it
 * switches back to script 0, but only once no buff of BianShenQiShi status remains on the role.
 */
using BattleInterface;

namespace BattleHost
{
    class BuffBianShenQiShi : Buff
    {
        public BuffBianShenQiShi(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)      
	    {
		     
	    }        
        
        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            BianShenQiShi();
        }
        
        public override void OnDetached(Role suffer)
        {
            base.OnDetached(suffer);
            BianShenQiShiOver();
        }
               
        
        /// <summary>        
        /// 变身-七十二变(魔猴)
        /// </summary>
        public void BianShenQiShi()
        {            
            suffer.TryAddBuffById(107, 1);            
            suffer.SwitchScirpt(1);
        }
        
        /// <summary>        
        /// 变身-七十二变(魔猴) 结束
        /// </summary>
        public void BianShenQiShiOver()
        {
            // While any BianShenQiShi-status buff is still present, script 1 stays active, so
            // ending one copy does not undo another copy's effect.
            if (!suffer.HasBuffOfType(BuffStatusType.BianShenQiShi))
            {
                suffer.SwitchScirpt(0);                
            }
        }
    }
}
