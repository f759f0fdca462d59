using System.Collections.Generic;
//*******************************************************************本文件列表**********************************************************//
//****// 输出数据
//******// 每步输出数据
//******// 每步输出施放技能数据
//******// 每步输出释放技能数据
//******// 角色属性变化数据，属性值为当前步骤起点值
//******// 动物入场
//******// 动物离场
//******// 角色入场，出现在战场
//******// 角色离场，消失在战场
//******// 角色增加，用作召唤、变身，添加到战场角色列表的末位置
//******// 角色移除，用作变身，从战场角色列表移除
//******// 角色增加技能
//******// 角色移除技能
//******// 角色替换技能
//******// 角色切换弓兵标志
//******// Buff状态改变,添加、叠加、消失
//******// Buff触发，技能类
//******// 角色死亡
//******// 显示危险
//******// 献祭，愤怒技能
//******// 角色特殊BOSS
//******// Combo数据
//******// 结果数据
//******// 战斗信息
//******// 战斗中玩家角色伤害统计
//******// 战斗结果统计
//******// 战斗结果
//******// 输入数据
//******// 输出数据
// 手动战斗数据

namespace BattleInterface
{
    /// <summary>
    /// 输出数据
    /// </summary>
    public class OutStepData
    {
        /// <summary>
        /// 当前步骤
        /// </summary>
        public int step;

        /// <summary>
        /// //当前战斗
        /// </summary>
        public int round;

        /// <summary>
        /// 当前kof回合
        /// </summary>
        public int kofround;

        /// <summary>
        /// 当前战斗轮次
        /// </summary>
        public int banch;

        /// <summary>
        /// 战斗流程切换方式
        /// </summary>
        public BattleFlowSwitchType flowSwitchType;

        /// <summary>
        /// 输出队列
        /// </summary>
        public List<OutBase> outqueue;
    }

    /// <summary>
    /// 每步输出数据
    /// </summary>
    public class OutBase
    {
        /// <summary>
        /// 需要受到影响的角色
        /// </summary>
        public int roleIndex;

        /// <summary>
        /// 本次战斗的时间
        /// </summary>
        public long time;

        /// <summary>
        /// 数据类型
        /// </summary>
        public OutType outType;

        /// <summary>
        /// 匹配表现
        /// </summary>
        public MatchingTime matchingTime;

        public OutBase(OutType outType)
        {
            // outType is fixed by each subclass constructor and is the tag consumers use to tell
            // which OutBase subclass an entry in outqueue is. A new event class needs its own
            // OutType value passed here.
            this.outType = outType;
            // Every event starts as MatchingTime.OutTime. Subclasses never override this, so any
            // other matching mode has to be assigned after construction.
            this.matchingTime = MatchingTime.OutTime;
        }
    }

    /// <summary>
    /// 每步输出数据,施放技能
    /// </summary>
    public class OutFireSkill : OutBase
    {
        /// <summary>
        /// The target list is not created here and stays null until a producer assigns it.
        /// </summary>
        public int skillIndex; // 使用的技能的索引
        public List<int> targets; // 技能的目标列表

        public OutFireSkill() : base(OutType.OutFireSkill)
        {
        }
    }

    /// <summary>
    /// 每步输出释放技能数据
    /// </summary>
    public class OutReleaseSkill : OutBase
    {
        public int attackerIndex; // 攻击者的角色索引
        public int definderIndex; // 防御者的角色索引
        public int skillIndex; // 使用的技能的索引

        /// <summary>
        /// Together these mark the first and last hit when one skill release produces several
        /// OutReleaseSkill entries. A single-hit release can have both flags set.
        /// </summary>
        public bool isFirstHit; // 是否为首次命中
        public bool isLastHit; // 是否为最后一个命中的实例

        /// <summary>
        /// 飞行状态
        /// </summary>
        public FlyStatus flyStatus;

        /// <summary>
        /// All hit-outcome flags default to false, so a producer sets only the ones that apply.
        /// Several can be true together, for example a hit that is also a critical.
        /// </summary>
        public bool isHit = false; // 是否命中
        public bool isCure = false; // 是否治疗
        public bool isDodge = false; // 是否闪避
        public bool isInvincibleImmune = false; // 是否无敌免疫
        public bool isPhysicImmune = false; // 是否物理免疫
        public bool isMagicImmune = false; // 是否魔法免疫
        public bool isSkillImmune = false; // 是否技能免疫
        public bool isCritical = false; // 是否暴击
        public bool isAddDamage = false; // 是否受到增益伤害
        public bool isSubDamage = false; // 是否收到减益伤害

        /// <summary>
        /// Damage fields default to 0, so a heal or a dodge leaves them at 0 unless set. baseDamage
        /// and damageAdd are recorded separately from the final damage.
        /// </summary>
        public long damage = 0; // 伤害值
        public long baseDamage = 0; // 基础伤害数据
        public long damageAdd = 0; // 加法伤害的数据
        public bool isJinLiao = false; // 是否减疗
        public long cure = 0; // 治疗量
        public bool isJiSi = false; // 是否即死

        public OutReleaseSkill() : base(OutType.OutReleaseSkill)
        {
        }
    }


    /// <summary>
    /// 每步输出数据,角色属性改变，属性值为当前步骤起点值
    /// </summary>
    public class OutRolePropertityChanged : OutBase
    {
        /// <summary>
        /// origin is the value at the start of this step. current is the value after the change,
        /// and deita is the change between them. For example, origin 1000 and current 850 give a
        /// deita of -150 when the producer fills it consistently. Nothing here enforces that
        /// current minus origin equals deita.
        /// </summary>
        public RoleProperty roleProperty; // 角色属性
        public long origin; // 起点值
        public long current; // 终点值
        public long deita; // 变化量
        public ReasonForRolePropertityChange reson; // 原因

        public OutRolePropertityChanged() : base(OutType.OutRolePropertityChanged)
        {
        }
    }

    /// <summary>
    /// 每步输出数据,动物入场
    /// </summary>
    public class OutAnimalEnter : OutBase
    {
        /// <summary>
        /// Positional events carry only the time and the role index. A role index is the role's
        /// slot in the battle role list, so it stays meaningful only while that list is not
        /// reordered.
        /// </summary>
        public OutAnimalEnter(long time, int roleIndex) : base(OutType.OutAnimalEnter)
        {
            this.time = time;
            this.roleIndex = roleIndex;
        }
    }

    /// <summary>
    /// 每步输出数据,动物离场
    /// </summary>
    public class OutAnimalLeave : OutBase
    {
        public OutAnimalLeave(long time, int roleIndex) : base(OutType.OutAnimalLeave)
        {
            this.time = time;
            this.roleIndex = roleIndex;
        }
    }

    /// <summary>
    /// 每步输出数据,角色入场，出现在战场
    /// </summary>
    public class OutRoleEnterBattle : OutBase
    {
        public OutRoleEnterBattle(long time, int roleIndex) : base(OutType.OutRoleEnterBattle)
        {
            this.time = time;
            this.roleIndex = roleIndex;
        }
    }

    /// <summary>
    /// 每步输出数据,角色离场，消失在战场
    /// </summary>
    public class OutRoleLeaveBattle : OutBase
    {
        public OutRoleLeaveBattle(long time, int roleIndex) : base(OutType.OutRoleLeaveBattle)
        {
            this.time = time;
            this.roleIndex = roleIndex;
        }
    }

    /// <summary>
    /// 每步输出数据,角色增加，用作召唤、变身，添加到战场角色列表的末位置
    /// </summary>
    public class OutAddRole : OutBase
    {
        /// <summary>
        /// 添加的角色数据
        /// </summary>
        public RoleData roleData;

        /// <summary>
        /// The added role goes to the end of the battle role list, so roleIndex here is expected to
        /// be that new last slot. Any later event that refers to the new role uses this index.
        /// </summary>
        public OutAddRole(long time, int roleIndex, RoleData roleData) : base(OutType.OutAddRole)
        {
            this.time = time;
            this.roleIndex = roleIndex;
            this.roleData = roleData;
        }
    }

    /// <summary>
    /// 每步输出数据,角色移除，用作变身，从战场角色列表移除
    /// </summary>
    public class OutRemoveRole : OutBase
    {
        /// <summary>
        /// Removing a role from the list can move the roles after it down one slot. Indexes
        /// recorded in events before this one refer to the list as it was then.
        /// </summary>
        public OutRemoveRole(long time, int roleIndex) : base(OutType.OutRemoveRole)
        {
            this.time = time;
            this.roleIndex = roleIndex;
        }
    }

    /// <summary>
    /// 每步输出数据,角色增加技能
    /// </summary>
    public class OutAddSkill : OutBase
    {
        /// <summary>
        /// 添加的技能数据
        /// </summary>
        public SkillData skillData;

        public OutAddSkill(long time, int roleIndex, SkillData skillData) : base(OutType.OutAddSkill)
        {
            this.time = time;
            this.roleIndex = roleIndex;
            this.skillData = skillData;
        }
    }

    /// <summary>
    /// 移除一个主动技
    /// </summary>
    public class OutRemoveSkill : OutBase
    {
        public int skillIndex;

        /// <summary>
        /// skillIndex is a position in the role's active skill list, not a skill id.
        /// </summary>
        public OutRemoveSkill(long time, int roleIndex, int skillIndex) : base(OutType.OutRemoveSkill)
        {
            this.time = time;
            this.roleIndex = roleIndex;
            this.skillIndex = skillIndex;
        }
    }

    /// <summary>
    /// 每步输出数据,角色替换技能
    /// </summary>
    public class OutChangeSkill : OutBase
    {
        public int skillIndex;
        public SkillData skillData;

        /// <summary>
        /// Replaces the skill at skillIndex in place, so the other skill indexes of the role keep
        /// their positions.
        /// </summary>
        public OutChangeSkill(long time, int roleIndex, int skillIndex, SkillData skillData) : base(OutType.OutChangeSkill)
        {
            this.time = time;
            this.roleIndex = roleIndex;
            this.skillIndex = skillIndex;
            this.skillData = skillData;
        }
    }
    /// <summary>
    /// 每步输出数据,角色切换弓兵标志
    /// </summary>
    public class OutRoleSwitchScript : OutBase
    {
        /// <summary>
        /// 当前需要切换的SkillScript;
        /// </summary>
        public int iChangeScript;

        /// <summary>
        /// iChangeScript is the skill script to switch to, copied as given with no range check.
        /// </summary>
        public OutRoleSwitchScript(long time, int roleIndex, int iCurChangeScript) : base(OutType.OutRoleSwitchScript)
        {
            this.time        = time;
            this.roleIndex   = roleIndex;
            this.iChangeScript = iCurChangeScript;
        }
    }

    /// <summary>
    /// 每步输出数据,Buff状态改变
    /// </summary>
    public class OutBuffChanged : OutBase
    {
        public GainLose gainlose; // 获得或失去
        public int buffid; // buff的id
        /// <summary>
        /// The uid is the buff setter's, not the affected role's. The affected role is in
        /// roleIndex.
        /// </summary>
        public int uid; // buff设置者的uid,起作用的范围包括这个uid
        public OutBuffChanged() : base(OutType.OutBuffChanged)
        {
        }
    }
    
    /// <summary>
    /// 每步输出数据,Buff触发
    /// </summary>
    public class OutBuffTrigger : OutBase
    {
        public int buffid; // buff的id
        public int uid; // buff设置者的角色id,起作用的范围包括这个uid
        public OutBuffTrigger() : base(OutType.OutBuffTrigger)
        {
        }
    }

    /// <summary>
    /// 每步输出数据,角色死亡
    /// </summary>
    public class OutRoleDeath : OutBase
    {
        public OutRoleDeath() : base(OutType.OutRoleDeath)
        {
        }
    }

    /// <summary>
    /// 每步输出数据，显示危险
    /// </summary>
    public class OutShowDanger : OutBase
    {
        public OutShowDanger() : base(OutType.OutShowDanger)
        {
        }
    }

    /// <summary>
    /// 每步输出数据,献祭\一怒技能特效
    /// </summary>
    public class OutSacrifice : OutBase
    {
        public OutSacrifice() : base(OutType.OutSacrifice)
        {
        }
    }

    /// <summary>
    /// 每步输出数据,角色特殊BOSS
    /// </summary>
    public class OutSpeciallBoss : OutBase
    {
        public OutSpeciallBoss() : base(OutType.OutSpeciallBoss)
        {
        }
    }

    /// <summary>
    /// 每步输出数据,Combo
    /// </summary>
    public class OutCombo : OutBase
    {
        /// <summary>
        /// comboId is the position of this combo in the sequence and comboNum is the total. For
        /// example, the second of three combos has comboId 2 and comboNum 3 if counting starts at
        /// 1.
        /// </summary>
        public int comboId; // 第几个COMBO
        public int comboNum; // 总共有多少个COMBO
        public int attackerIndex; // 攻击者的角色索引
        public int definderIndex; // 防御者的角色索引

        public OutCombo(long time, int attackerIndex, int definderIndex, int comboId, int comboNum) : base(OutType.OutCombo)
        {
            this.time = time;
            // roleIndex is set to the defender, so consumers that route events by roleIndex attach
            // the combo to the role being hit, not the attacker.
            this.roleIndex = definderIndex;
            this.comboId = comboId;
            this.comboNum = comboNum;
            this.attackerIndex = attackerIndex;
            this.definderIndex = definderIndex;
        }
    }
    /// <summary>
    /// 每步输出数据,结果数据
    /// </summary>
    public class OutBattleResult : OutBase
    {
        /// <summary>
        /// Uses the same BattleResult instance as the final result. Its roles snapshot is taken at
        /// the end of the battle.
        /// </summary>
        public BattleResult result;

        public OutBattleResult() : base(OutType.OutBattleResult)
        {
        }
    }

    /// <summary>
    /// 战斗信息
    /// </summary>
    public class OutBattleMessage : OutBase
    {
        /// <summary>
        /// 战斗信息类型
        /// </summary>
        public SpecialMessageType messageType;


        public OutBattleMessage(SpecialMessageType MessageType) : base(OutType.OutSpecialMessage)
        {
            // The OutType is always OutSpecialMessage, so consumers must read messageType to tell
            // these messages apart.
            messageType = MessageType;
        }
    }

    /// <summary>
    /// 战斗中玩家角色伤害统计
    /// </summary>
    public class BattleRoleDamageStats
    {
        public int RoleIndex; //角色下标
        public int RoleId; //角色idx
        public long DamageHp; //角色对怪物造成的伤害

        /// <summary>
        /// Damage starts at 0 and is built up by the battle as the role deals damage to monsters.
        /// </summary>
        public BattleRoleDamageStats(int roleindex, int roleid)
        {
            this.RoleIndex = roleindex;
            this.RoleId = roleid;
            DamageHp = 0;
        }
    }

    /// <summary>
    /// 战斗结果统计
    /// </summary>
    public class BattleStats
    {
        /// <summary>
        /// 玩家角色总伤统计
        /// </summary>
        public List<BattleRoleDamageStats> StatsHpList = new List<BattleRoleDamageStats>();
    }

    /// <summary>
    /// 战斗结果
    /// </summary>
    public class BattleResult
    {
        /// <summary>
        /// 错误类型
        /// </summary>
        public ErrorCode errorCode = ErrorCode.Succeed;

        /// <summary>
        /// 总回合数
        /// </summary>
        public int totalRounds = 0;

        /// <summary>
        /// 总步骤数
        /// </summary>
        public int totalSteps = 0;

        /// <summary>
        /// 总执行步骤数
        /// </summary>
        public int totalExecSteps = 0;

        /// <summary>
        /// 胜负
        /// </summary>
        public bool winlose = false;

        /// <summary>
        /// 开宝箱星数
        /// </summary>
        public int star = 0;

        /// <summary>
        /// 角色数据（注意，这里的角色数据随着战斗的进展不停地变，值为战斗结束的时候的打包值）
        /// </summary>
        public Dictionary<int, RoleData> roles = new Dictionary<int, RoleData>();

        /// <summary>
        /// 战斗统计
        /// </summary>
        public BattleStats battlestats = new BattleStats();
    }

    /// <summary>
    /// 输入数据;
    /// 战斗初始化数据
    /// </summary>
    public class InitData
    {
        /// <summary>
        /// 战斗主机类型
        /// </summary>
        public HostType hostType;

        /// <summary>
        /// 调试模式
        /// </summary>
        public bool debug;

        /// <summary>
        /// 记录日志模式
        /// </summary>
        public bool log;

        /// <summary>
        /// 表路径
        /// </summary>
        public string tablePath;

        /// <summary>
        /// excel路径
        /// </summary>
        public string expPath;

        /// <summary>
        /// 日志路径
        /// </summary>
        public string logPath;

        /// <summary>
        /// 获得“角色数据”的方法
        /// </summary>
        public FuncGetRoleData GetRoleData;

        /// <summary>
        /// 获得“技能数据”的方法
        /// </summary>
        public FuncGetSkillData GetSkillData;

        /// <summary>
        /// 获得“被动技能数据”的方法
        /// </summary>
        public FuncGetPassiveSkillData GetPassiveSkillData;

        /// <summary>
        /// 获得“追击技能数据”的方法
        /// </summary>
        public FuncGetPursuitSkillData GetPursuitSkillData;

        /// <summary>
        /// 获得“Buff数据”的方法
        /// </summary>
        public FunGetBuffData GetBuffData;

        /// <summary>
        /// 获得“种族数据”的方法
        /// </summary>
        public FuncGetOccData GetOccData;

        /// <summary>
        /// 获得“怪物组数据”的方法
        /// </summary>
        public FuncGetMonsterGroupData GetMonsterGroupData;

        /// <summary>
        /// 获得“展示程序段”的方法
        /// </summary>
        public FuncGetExpString GetExpString;

        /// <summary>
        /// 输出表示信息的方法
        /// </summary>
        public FunLog Log;

        /// <summary>
        /// 输出表示警告信息的方法
        /// </summary>
        public FunLogWarning LogWarning;

        /// <summary>
        /// 输出表示错误信息的方法
        /// </summary>
        public FunLogError LogError;

        /// <summary>
        /// 数据序列化方法
        /// </summary>
        public FuncSerialize Serialize;
    }

    /// <summary>
    /// 输入数据
    /// </summary>
    public class InputData
    {
        /// <summary>
        /// 战斗类型
        /// </summary>
        public BattleType battleType;

        /// <summary>
        /// 是否是自动战斗
        /// </summary>
        public bool isAutoBattle;

        /// <summary>
        /// 随机数种子
        /// </summary>
        public ulong seed;

        /// <summary>
        /// 多少步时，唤出灵兽(用于演示)
        /// </summary>
        public int callAnimalStep;

        /// <summary>
        /// 被唤出的灵兽(用于演示)
        /// </summary>
        public RoleData callRole;

        /// <summary>
        /// 总的轮次
        /// </summary>
        public int banchs = 1;

        /// <summary>
        /// 开始的轮次
        /// </summary>
        public int startbanch = 1; // 开始的轮次

        /// <summary>
        /// 角色数据
        /// </summary>
        public Dictionary<int, RoleData> roles = new Dictionary<int, RoleData>();

        /// <summary>
        /// 手动指令
        /// </summary>
        public Queue<ManualInputData> manuals = new Queue<ManualInputData>();

        /// <summary>
        /// BOSS战或PVE本地运算
        /// </summary>
        public bool bIsPVELocalCheck = false;
    }

    /// <summary>
    /// 输出数据
    /// </summary>
    public class OutData
    {
        /// <summary>
        /// 输出数据
        /// </summary>
        public List<OutStepData> stepDatas;
    }

    /// <summary>
    /// 手动战斗数据
    /// </summary>
    public class ManualInputData
    {
        /// <summary>
        /// 指令执行的步骤
        /// </summary>
        public int Step;

        /// <summary>
        /// 出手角色的索引
        /// </summary>
        public int Roleidx;

        /// <summary>
        /// 出手使用的技能的索引
        /// </summary>
        public int Skillidx;

        public ManualInputData()
        {
        }

        /// <summary>
        /// The needToChangeMp argument is never read here, so passing false builds the same object
        /// as passing true. Step is not set and stays 0 unless the caller assigns it afterwards.
        /// </summary>
        public ManualInputData(int roleidx, int skillidx, bool needToChangeMp = true)
        {
            Roleidx = roleidx;
            Skillidx = skillidx;
        }
    }
}
