/*
 * Holds one buff applied in battle: the constructor copies the interval, status type and buff type
 * from its BuffData, and keeps the caster, an optional parent buff and an identifier.
 */
using BattleInterface;
namespace BattleClient
{
    public class ClientBuff
    {
        public BuffData data;
        public BuffType buffType;
        public BuffStatusType type;
        public ClientRole suffer;
        public ClientRole caster;
        public ClientBuff casterBuff;

		public int step; //控制逻辑间隔
		public int smallStep; //大的步骤隔多少小步骤执行一次。

        public int m_iUID;

        /// <summary>
        /// casterBuff defaults to null when omitted; smallStep always starts at zero, while step is
        /// taken from data.Step.
        /// </summary>
        public ClientBuff(BuffData data, ClientRole caster, int iUID , ClientBuff casterBuff = null)
        {
            this.data = data;
            this.caster = caster;
            this.casterBuff = casterBuff;
            step = data.Step;
            type = data.Type;
            buffType = data.BuffType;
            smallStep = 0;
            m_iUID = iUID;
        }

        /// <summary>
        /// Empty here; a subclass can override it to clean up when the buff ends.
        /// </summary>
        public virtual void BuffDestroy() 
        { 
        }
    }

}
