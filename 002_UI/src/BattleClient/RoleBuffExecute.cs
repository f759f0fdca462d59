/*
 * Turns buff attach and removal events into visible effects on a battle role. On attach, the buff
 * type picks a handler on the buffExecute of the role named in the event; only JiSi is shown on
 * this instance's own targetRole. BianYang swaps in a fixed model, and its removal restores the
 * role's first configured model. BianShenQiShi swaps the model, the expression set and the skill
 * scripts together. targetRole has to be set before any handler that shows an effect or changes a
 * model runs.
 */
namespace BattleClient
{
    public class RoleBuffExecute
    {
        public  ClientRole targetRole;
        public void onEvent(BattleEvent evt)
        {
            if(evt.eventType==BattleEventType.RoleBuffAttached)
            {
                // The as cast yields null when the event object is not of the attached type, so a
                // mismatched eventType is skipped instead of throwing.
                BattleEvent_RoleBuffAttached roleBuffAttachedEvt = evt as BattleEvent_RoleBuffAttached;
                if (roleBuffAttachedEvt != null)
                {
                    // buffType holds a single value, so at most one of the independent checks
                    // below fires.
                    BattleInterface.BuffStatusType buffType = roleBuffAttachedEvt.buff.type;
                    //精化
                    if (buffType == BattleInterface.BuffStatusType.JingHua)
                    {
                        roleBuffAttachedEvt.role.buffExecute.BuffJingHua();
                    }                    
                    //驱散buff
                    if (buffType == BattleInterface.BuffStatusType.QuSanZengYi)
                    {
                        roleBuffAttachedEvt.role.buffExecute.BuffQuSan(BattleInterface.GainLose.Gain);
                    }                    
                    //驱散障碍
                    if (buffType == BattleInterface.BuffStatusType.QuSanJianYi)
                    {
                        roleBuffAttachedEvt.role.buffExecute.BuffQuSan(BattleInterface.GainLose.Lose);
                    }                    
                    //变羊
                    if (buffType == BattleInterface.BuffStatusType.BianYang)
                    {
                        roleBuffAttachedEvt.role.buffExecute.BuffBianYang();
                    }                    
                    //直接死亡
                    if (buffType == BattleInterface.BuffStatusType.JiSi)
                    {
                        BuffImmediatelyDeath();
                    }
                }                
            }
            else if(evt.eventType==BattleEventType.RoleBuffRemoved)
            {
                BattleEvent_RoleBuffRemoved roleBuffRemovedEvt = evt as BattleEvent_RoleBuffRemoved;
                BattleInterface.BuffStatusType buffType = roleBuffRemovedEvt.buff.type;
                if (buffType == BattleInterface.BuffStatusType.BianYang)
                {
                    // The model is restored only when the role reports no BianYang buff left, so
                    // with overlapping BianYang buffs the swapped model stays until none remains.
                    if (!roleBuffRemovedEvt.role.HasBuffOfType(BattleInterface.BuffStatusType.BianYang))
                    {
                        roleBuffRemovedEvt.role.buffExecute.BuffBianYangOver();
                    }
                }
            }
        }
        private void BuffImmediatelyDeath()
        {
            UiFloatEffect.Begin(targetRole, FloatEffectType.JiSi);
        }

        public void BuffJingHua()
        {
            ClearBuffJingHua();
        }
        /// <summary>
        /// Unlike BuffJingHua, this also shows the JingHua float effect over targetRole.
        /// </summary>
        public void ClearAllBuffWhenAnimalToBattle()
        {
            ClearBuffJingHua();
            UiFloatEffect.Begin(targetRole, FloatEffectType.JingHua);

        }
        private void ClearBuffJingHua()
        {
        }

        public void BuffQuSan(BattleInterface.GainLose gainLose)
        {
               UiFloatEffect.Begin(targetRole, FloatEffectType.QuSan);
        }
        public void BuffBianYang()
        {
            // BuffBianYangOver later loads the first entry of targetRole.data.Model, not whatever
            // model was active before this swap.
            targetRole.ChangeModel("g001_xiaoyang");
        }
        public void BuffBianYangOver()
        {
            targetRole.ChangeModel(targetRole.data.Model[0]);
            
        }
        /// <summary>
        /// Slots with no skill are skipped, and slots past index 2 keep their scripts. When a
        /// RoleModelChanged event arrives while the role has the BianShenQiShi buff,
        /// UpdateRoleAnimation plays spell03 with no fade.
        /// </summary>
        public void BianShenQiShi()
        {
            
            targetRole.ChangeModel("m001_wukong01",false);
            targetRole.expGroupSet = new ExpGroupSet(targetRole, "Card_WuKong");

            Skill skillIndex0 = targetRole.GetSkillFromIndex(0);
            Skill skillIndex1 = targetRole.GetSkillFromIndex(1);
            Skill skillIndex2 = targetRole.GetSkillFromIndex(2);
            if (skillIndex0 != null)
            {
                skillIndex0.SwitchSillScript("Card_WuKong");
            }
            if (skillIndex1!=null)
            {
                skillIndex1.SwitchSillScript("Card_WuKong");
            }
            if (skillIndex2!=null)
            {
                skillIndex2.SwitchSillScript("Card_WuKong");
            }
        }


    }
}
