/*
 * Creates buffs from table rows and owns the uid counter that each Buff constructor increments.
 * New checks aura first, regardless of status type. It then maps specific status types to their
 * subclasses, and any other type gets the base Buff. Only the aura and base paths forward
 * casterroot. The specialised subclasses are built without it, so per the base constructor their
 * root would be their caster.
 */
using System;
using BattleInterface;

namespace BattleHost
{
	class BuffFactory : Singleton<BuffFactory>
	{

		/// <summary>
		/// Pre-incremented by each Buff constructor, so the first buff after Reset gets uid 1.
		/// </summary>
		public int uidCounter = 0;

		public void Reset()
		{
			uidCounter = 0;
		}
		
		/// <summary>
		/// Returns null when the id has no table row. This overload cannot pass a casterroot.
		/// </summary>
		public static Buff New(int buffid,Role caster,Buff casterBuff = null)
		{
			BuffData data = Table.GetBuffData(buffid);
			if(data!=null){
				return New(data,caster,casterBuff);
			}
			return null;
		}

		public static Buff New(BuffData data,Role caster,Buff casterBuff = null,Role casterroot = null)
		{
			if(data.BuffType == BuffType.Aura) 
				return new BuffArna(data,caster,casterBuff,casterroot);
			switch(data.Type)
			{
			case BuffStatusType.BianYang:
				return new BuffBianYang(data,caster,casterBuff);
			case BuffStatusType.QuSanJianYi:
				return new BuffQuSanJianYi(data,caster,casterBuff);
			case BuffStatusType.QuSanZengYi:
				return new BuffQuSanZengYi(data,caster,casterBuff);
			case BuffStatusType.BianShenQiShi:
				return new BuffBianShenQiShi(data,caster,casterBuff);
			case BuffStatusType.JingHua:
				return new BuffJingHua(data,caster,casterBuff);
			case BuffStatusType.JiSi:
				return new BuffJiSi(data,caster,casterBuff);
			case BuffStatusType.BossDeGuLa://古拉加旋风斩病
				return new Buff_BossDeGuLa(data,caster,casterBuff);
			case BuffStatusType.BossDaHuoQiu://大火球
				return new Buff_BossDaHuoQiu(data,caster,casterBuff);
			case BuffStatusType.BossGangGui://钢柜
				return new Buff_BossGangGui(data,caster,casterBuff);
			case BuffStatusType.BossHuoYanLong://火焰巨龙
				return new Buff_BossHuoYanJuLong(data,caster,casterBuff);
			case BuffStatusType.BossJinMu://金幕
				return new Buff_BossJinMu(data,caster,casterBuff);
			case BuffStatusType.BossKuLouWang://枯髅王
				return new Buff_BossKuLouWang(data,caster,casterBuff);
			case BuffStatusType.ZiBao:
				return new BuffZiBao(data,caster,casterBuff);
			case BuffStatusType.BossSiWangZhiMao:
				return new Buff_BossMoGu(data,caster,casterBuff);
			case BuffStatusType.BossShuangTouGou://双头犬
				return new Buff_BossShuangTouQuan(data,caster,casterBuff);
			case BuffStatusType.BossYuanZhengLong://元征龙
				return new Buff_BossYuanZhengLong(data,caster,casterBuff);
			default:
				return new Buff(data,caster,casterBuff,casterroot);
			}
		}
	}
}
