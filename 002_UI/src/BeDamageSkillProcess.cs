using BattleClient;
/// <summary>
/// Data for one damage instance passed to hit processing.
/// </summary>
public class BeDamageData
{
	public ClientRole attacker;//攻击者
	public Skill skill;//技能
    public Skill selfbehitskill;//被击时技能
	public ClientBullet bullet;//子弹
	public float damage;//造成的伤害数值
	public float deathDelay;//死亡时的延迟，当攻击者为怪物时为0，为英雄时大于0防止显示伤害数字时没有及时留意到谁死亡了
	public bool isCritical;//是否暴击
	public bool isAddDamage;//是否造成额外的伤害
	public bool isSubDamage;//是否被免除的伤害
    public BattleInterface.FlyStatus flyStatus;//与被攻击者的位置关系
    public bool isFirstRelease = true;//是否是大招的首击
    public bool isLastRelease = true;//是否是大招的最后一击
}


public class BeHitData
{
    public ClientRole attacker;//攻击者
    public Skill skill;//技能
    public ClientBullet bullet;//子弹
    public bool isFirstRelease;//是否是第一击
}

public class BeCureData
{
    public ClientRole attacker;//施法者
    public Skill skill;//技能
    public float cure;//治疗数值
}
