using System.Collections.Generic;

namespace BattleInterface
{
    /// <summary>
    /// 宿主类型
    /// </summary>
    public enum HostType
    {
        /// <summary>
        /// Server is 0, and InitData.type also defaults to Server.
        /// </summary>
        Server,         // 服务器
        Client,         // 客户端

    }

    /// <summary>
    /// 战斗错误类型
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Succeed is 0, so an unset ErrorCode reads as success.
        /// </summary>
        Succeed = 0,                        // 执行成功
        UnSupporttedBattleType = 1,         // 不支持的战斗类型
        StepOverflow = 2,                   // 目前的Step包已经用完
        Exception = 3,                      // 内部异常
    };

    /// <summary>
    /// 获取技能信息
    /// </summary>
    /// <param name="skillid">技能ID</param>
    /// <returns>技能信息</returns>
    public delegate SkillData FuncGetSkillData(int skillid);

    /// <summary>
    /// 获取被动技能信息
    /// </summary>
    /// <param name="skillid">技能ID</param>
    /// <returns>技能信息</returns>
    public delegate SkillData FuncGetPassiveSkillData(int skillid);

    /// <summary>
    /// 获取追击技能信息
    /// </summary>
    /// <param name="skillid">技能ID</param>
    /// <returns>技能信息</returns>
    public delegate PursuitSkillData FuncGetPursuitSkillData(int skillid);

    /// <summary>
    /// 获取角色信息
    /// </summary>
    /// <param name="roleid">角色ID</param>
    /// <returns>角色信息</returns>
    public delegate RoleData FuncGetRoleData(int roleid);

    /// <summary>
    /// 获取职业信息
    /// </summary>
    /// <param name="roleid">职业ID</param>
    /// <returns>职业信息</returns>
    public delegate OccData FuncGetOccData(int roleid);

    /// <summary>
    /// 获取经验表达式
    /// </summary>
    /// <param name="name">表达式名称</param>
    /// <returns>表达式字符串</returns>
    public delegate string FuncGetExpString(string name);

    /// <summary>
    /// 获取Buff信息
    /// </summary>
    /// <param name="buffid">Buff ID</param>
    /// <returns>Buff数据</returns>
    public delegate BuffData FunGetBuffData(int buffid);

    /// <summary>
    /// 获取怪物群体数据
    /// </summary>
    /// <param name="monstergroupid">怪物群体ID</param>
    /// <returns>怪物群体数据</returns>
    public delegate MonsterGroupData FuncGetMonsterGroupData(int monstergroupid);

    /// <summary>
    /// 序列化一个对象
    /// </summary>
    /// <param name="obj">需要序列化的对象</param>
    /// <returns>序列化之后的字符串</returns>
    public delegate string FuncSerialize(System.Object obj);

    /// <summary>
    /// 日志函数
    /// </summary>
    public delegate void FunLog(string message);

    /// <summary>
    /// 输出警告日志函数
    /// </summary>
    public delegate void FunLogWarning(string message);

    /// <summary>
    /// 输出错误日志函数
    /// </summary>
    public delegate void FunLogError(string message);

    // The older copies of InitData and InputData: the library and the client read the ones in DataStructures.cs.
#if OLD_INTERFACE_DATA
    /// <summary>
    /// 战斗宿主初始化数据
    /// </summary>
    /// <remarks>
    /// 1、使用vs生成时需要参考或引用C#的Json库，从C:/Windows/Microsoft.NET/Framework/v4.0.30319/System.Web.Extensions.dll获取，因为服务器要用。<br/>
    /// 2、如果调用方使用EXPRESS可以不给解析函数，战斗服务器会尝试自行到EXPRESS库中解析对应的技能<br/>
    /// </remarks>
    public class InitData
    {
        /// <summary>
        /// 战斗服务器角色类型
        /// </summary>
        public HostType type = HostType.Server;

        /// <summary>
        /// 是否每场战斗开始时都抽卡一次，这个参数作用是：一场战斗中，一个技能释放是否真的会命中，是不是都会有相等概率。<br/>
        /// 对于单机和服务器类型都不需要为true，需要时，单机使用了Slot.SlotResult代替
        /// </summary>
        public bool drawEveryTime = false;

        /// <summary>
        /// 如果战斗类型支持，则开启战斗加速
        /// </summary>
        public bool accelerate = true;

        /// <summary>
        /// 获得技能数据，Server需要
        /// </summary>
        public FuncGetSkillData funcGetSkillData = null;

        /// <summary>
        /// 获得被动技能数据，Server需要
        /// </summary>
        public FuncGetPassiveSkillData funcGetPassiveSkillData = null;

        /// <summary>
        /// 获得追击技能数据，Server需要
        /// </summary>
        public FuncGetPursuitSkillData funcGetPursuitSkillData = null;

        /// <summary>
        /// 获得角色数据，Server需要
        /// </summary>
        public FuncGetRoleData funcGetRoleData = null;

        /// <summary>
        /// 获得职业数据，Server需要
        /// </summary>
        public FuncGetOccData funcGetOccData = null;

        /// <summary>
        /// 得到Buff的数据
        /// </summary>
        public FunGetBuffData funcGetBuffData = null;

        /// <summary>
        /// 获得Monstergroup数据，类PVP战斗，Server需要
        /// </summary>
        public FuncGetMonsterGroupData funcGetMonsterGroupData = null;

        /// <summary>
        /// 正常日志
        /// </summary>
        public FunLog funcLog = null;

        /// <summary>
        /// 警告日志
        /// </summary>
        public FunLogWarning funcLogWarning = null;

        /// <summary>
        /// 错误日志
        /// </summary>
        public FunLogError funcLogError = null;

        /// <summary>
        /// 获得技能移动表达式，server需要
        /// </summary>
        public FuncGetExpString funcGetMoveString = null;

        /// <summary>
        /// 技能选人选择配置表
        /// </summary>
        public FuncGetExpString funcGetChoiceString = null;

        /// <summary>
        /// 多Buff组合配置表
        /// </summary>
        public FuncGetExpString funcGetCompString = null;

        /// <summary>
        /// 是否使用任意目标显示Javelin
        /// </summary>
        public FuncGetExpString funcIsJavelinAny = null;

        /// <summary>
        /// 使用任意目标显示Javelin的技能列表
        /// </summary>
        public FuncGetExpString funcJavelinAnyList = null;

        /// <summary>
        /// 获得技能表达式，server需要
        /// </summary>
        public FuncGetExpString funcGetSkillString = null;

        /// <summary>
        /// 是否战斗类型支持战斗加速
        /// </summary>
        public FuncGetExpString funcIsAccelerateSupport = null;

        /// <summary>
        /// 获得扩展阵容表达式
        /// </summary>
        public FuncGetExpString funcGetLuckyArrayString = null;

        /// <summary>
        /// 序列化结果对象，只有server需要解析技能的时候需要
        /// </summary>
        public FuncSerialize funcSerialize = null;
    }
#endif

    /// <summary>
    /// 战斗类型
    /// </summary>
    public enum BattleType
    {
        /// <summary>
        /// Implicit values from 0 in declaration order. BattleType_None (0) is InputData's default,
        /// and inserting a member renumbers every later type.
        /// </summary>
        BattleType_None,         // 无类型
        BattleType_Exped,   	 // 远征
        BattleType_Arena,        // 竞技场
        BattleType_Trial,    	 // 试炼副本
        BattleType_Trian,    	 // 训练
        BattleType_GodAnimal,	 // 神兽
        BattleType_FakeBattle,	 // 假战斗，用于显示
        BattleType_EscortLand,   // 押镖陆路
        BattleType_EscortShip,   // 押镖船路
        BattleType_KOF,          // 格斗赛
        BattleType_LabourIns,    // 劳役副本          
        BattleType_HeroTrain,    // 英雄历练       
        BattleType_WorldBoss,    // 世界BOSS   
        BattleType_ThousandLayersTower, //千层塔
    }


    /// <summary>
    /// 角色站位
    /// </summary>
    public enum Stations
    {
        /// <summary>
        /// None is -1 so that 0 stays a real slot. An unset Stations field is therefore
        /// PlayerIndex0, not None.
        /// </summary>
        None = -1,
        /// <summary>
        /// Each side has nine slots: six roles, two animals and one reserve. Player slots are 0 to
        /// 8 and monster slots 9 to 17, so a monster slot equals the matching player slot plus 9,
        /// for example MonsterAnimal0 15 = PlayerAnimal0 6 + 9.
        /// </summary>
        PlayerIndex0 = 0,       // 玩家0号位，无召唤兽
        PlayerIndex1 = 1,       // 玩家1号位，无召唤兽
        PlayerIndex2 = 2,       // 玩家2号位，无召唤兽
        PlayerIndex3 = 3,       // 玩家3号位，无召唤兽
        PlayerIndex4 = 4,       // 玩家4号位，无召唤兽
        PlayerIndex5 = 5,       // 玩家5号位，无召唤兽
        /// <summary>
        /// Two animal slots per side, matching BattleParameters.ROUND_NUM_ANIMAL_IN_BATTLE = 2.
        /// </summary>
        PlayerAnimal0 = 6,      // 玩家召唤兽1号位
        PlayerAnimal1 = 7,      // 玩家召唤兽2号位
        PlayerReserve = 8,      // 玩家替补召唤兽位，暂时弃用
        MonsterIndex0 = 9,      // 怪物0号位，无召唤兽
        MonsterIndex1 = 10,     // 怪物1号位，无召唤兽
        MonsterIndex2 = 11,     // 怪物2号位，无召唤兽
        MonsterIndex3 = 12,     // 怪物3号位，无召唤兽
        MonsterIndex4 = 13,     // 怪物4号位，无召唤兽
        MonsterIndex5 = 14,     // 怪物5号位，无召唤兽
        MonsterAnimal0 = 15,    // 怪物召唤兽1号位
        MonsterAnimal1 = 16,    // 怪物召唤兽2号位
        MonsterReserve = 17,    // 怪物替补召唤兽位，暂时弃用
        /// <summary>
        /// RoleCount (18) is the total of both sides' slots. Values from 19 up are selectors for
        /// camps, rows and columns, not positions.
        /// </summary>
        RoleCount = 18,         // 角色的数量
        FriendCamp = 19,        // 我方，相当于当前施法者所在的阵营
        FoeCamp = 20,           // 敌方，相当于当前目标所在的阵营
        FrontRow = 21,          //  前排
        BackRow = 22,           //  后排
        LeftColumn = 23,        //  左侧站位
        MiddleColumn = 24,      //  中间站位
        RightColumn = 25,       //  右侧站位
    }

    /// <summary>
    /// 性别
    /// </summary>
    public enum Sex
    {
        /// <summary>
        /// Starts at 1, so an unset Sex (0) matches no member.
        /// </summary>
        Male = 1,               // 男性
        Female = 2,             // 女性
    }

    /// <summary>
    /// 战斗宿主调试接口，提供内部数据修改
    /// </summary>
    public interface BattleHostDebuger
    {
        /// <summary>
        /// 修改角色属性
        /// </summary>
        void ChangePropertity(int roleIndex, RoleProperty roleProperty, long deita);

        /// <summary>
        /// 给角色添加Buff
        /// </summary>
        int AddBuff(int roleIndex, int buffid);

        /// <summary>
        /// 移除角色身上的Buff
        /// </summary>
        bool RemoveBuff(int roleIndex, int buffUid);
    }

    /// <summary>
    /// 战斗宿主辅助接口
    /// </summary>
    public interface BattleHostHelper
    {
        Dictionary<int, RoleData> GetBanchesMoster(List<int> banches);

        RoleData GetPveCallMonster();
    }

    /// <summary>
    /// 宿主接口
    /// </summary>
    public interface IBattleHost
    {
        /// <summary>
        /// 初始化服务器
        /// </summary>
        /// <param name="initData">初始化数据</param>
        void Init(InitData initData);

        /// <summary>
        /// 对战员，提供内部数据查询
        /// </summary>
        /// <returns>内部数据查询接口实现</returns>
        BattleHostDebuger GetBattleHostDebuger();

        BattleHostHelper GetBattleHostHelper();

        /// <summary>
        /// 开始一场战斗
        /// </summary>
        /// <param name="inputData">战斗数据</param>
        BattleStartInfo StartBattle(InputData inputData);

        /// <summary>
        /// skillIndex defaults to 2. C# copies optional defaults into each caller at compile time,
        /// so changing it requires rebuilding callers.
        /// </summary>
        void ManualFireSkill(int roleIndex, int skillIndex = 2);

        void ManualCallAnimal();

        void SwitchAutoBattle(bool autoBattle);

        /// <summary>
        /// 执行一个OperationGet,根据设定，至少一个回合（两轮）一取，最多无限制取（直到最后一个Get，或者召唤兽死亡，回合设定）
        /// </summary>
        /// <returns></returns>
        OutStepData GetNextOutStep();

        OutData GetBattleData();

        /// <summary>
        /// This and GetManualQuue both return Queue&lt;ManualInputData&gt;. Implementers must
        /// supply both members.
        /// </summary>
        Queue<ManualInputData> GetManualQueue();

        int GetCallAnimalStep();

        /// <summary>
        /// Takes the InputData again rather than relying on state kept from StartBattle.
        /// </summary>
        BattleResult GetBattleResult(InputData inputData);

        Queue<ManualInputData> GetManualQuue();
    }

    // The older copies of InitData and InputData: the library and the client read the ones in DataStructures.cs.
#if OLD_INTERFACE_DATA
    /// <summary>
    /// 战斗对手输出给战斗服务器的数据
    /// </summary>
    /// <remarks>
    /// 1、服务器提供了一些默认值，客户端也可以传null，则会使用服务器提供的默认值，但鉴于以后的升级，建议客户端尽量将必要的信息提供给战斗服务器。<br/>
    /// </remarks>
    public class InputData
    {
        /// <summary>
        /// 战斗类型
        /// </summary>
        public BattleType battleType = BattleType.BattleType_None;

        /// <summary>
        /// 玩家列表，战斗中阵容位置对应关系，<see cref="Stations"/>
        /// </summary>
        public List<RoleData> playerRoles = null;

        /// <summary>
        /// 怪物表，战斗中阵容位置对应关系，<see cref="Stations"/>
        /// </summary>
        public List<RoleData> monsterRoles = null;

        /// <summary>
        /// 怪物群体编号，用于监事PVE战斗的数据，目前还没有使用过
        /// </summary>
        public int monstergroupid = 0;

        /// <summary>
        /// 每十轮战斗回合数确定规则，不填时默认为 1 2 3 4
        /// </summary>
        public List<int> beginCallAnimalSteps = null;
        /// <summary>
        /// 玩家的召唤兽
        /// </summary>
        public List<RoleData> playerAnimalRoles = null;
        /// <summary>
        /// 怪物的召唤兽
        /// </summary>
        public List<RoleData> monsterAnimalRoles = null;

        // 召唤兽战斗起始回合这个数据用不到了，已经改为beginCallAnimalSteps
        public List<int> animalCallStepsForBattleBegin = new List<int>();

        /// <summary>
        /// 玩家体内的小怪
        /// </summary>
        public RoleData playerMonsterInPlayer = null;
        /// <summary>
        /// 平台甩怪物
        /// </summary>
        public RoleData monsterFromServer = null;

        /// <summary>
        /// 格斗赛战斗列表
        /// </summary>
        public List<KOFData> kofBattleList = null;

        /// <summary>
        /// 战斗的额外附加参数，<see cref="ExtChoiceParam_LabourIns"/>
        /// </summary>
        public object extChoiceParam = null;

        /// <summary>
        /// 用于生成随机数的种子
        /// </summary>
        public int randomSeed = 0;

        //上一场，战斗一的召唤兽上场回合
        public int oppBattle1AnimalCall = 0;
        //上一场格斗赛战斗信息：对方第一个格斗赛战斗中，我方上场战斗回合
        public int oppKOF1AnimalCall = 0;
        //上一场时间
        public int lastTime = 0;
        // Boss金幕流程
        public int bossJMStep = 0;
        // Boss大火流程
        public int bossDHStep = 0;
        // 跳过第一轮
        public bool kofSkipFirstRound = false;
    }
#endif

    /// <summary>
    /// 战斗输出类型
    /// </summary>
    public enum OutType
    {
        /// <summary>
        /// Values 0 to 18 are contiguous.
        /// </summary>
        OutFireSkill = 0,
        OutReleaseSkill = 1,
        OutRelaseBullet = 2,
        OutRolePropertityChanged = 3,
        OutBuffChanged = 4,
        OutRoleDeath = 5,
        OutBattleResult = 6,
        OutRoleEnterBattle = 7,
        OutRoleLeaveBattle = 8,
        OutAnimalEnter = 9,
        OutAnimalLeave = 10,
        OutAddRole = 11,
        OutRemoveRole = 12,
        OutAddSkill = 13,
        OutRemoveSkill = 14,
        OutChangeSkill = 15,
        OutRoleSwitchScript = 16,
        OutBuffTrigger = 17,
        OutCombo = 18,
        /// <summary>
        /// Jumps from 18 to 101 to 104. Code that indexes or range-checks raw OutType numbers must
        /// allow for the gap.
        /// </summary>
        OutShowDanger = 101,
        OutSacrifice = 102,
        OutSpeciallBoss = 103,
        OutSpecialMessage = 104,
    }

    /// <summary>
    /// 角色属性类型，加入了新的属性类型这里需要加入
    /// </summary>
    /// <remarks>
    /// 如果一个属性在多处都要使用率查询，建议将查到结果保存在一个临时对象内<br/>
    /// </remarks>
    public enum RoleProperty
    {
        /// <summary>
        /// Implicit values: None is 0 through OriginMp at 10.
        /// </summary>
        None,                   // 无
        Ap,                     // 攻击力，攻击
        Dpp,                    // 物之防，物防
        Dmp,                    // 法之防，法防
        Hp,                     // 当前生命值，生命
        Sp,                     // 速度，速度
        Cp,                     // 暴击，暴击
        Dcp,                    // 抗暴，抗暴
        Tp,                     // 命中，命中
        Dtp,                    // 闪避，闪避
        OriginMp,               // 初始怒气值，自主怒气
        /// <summary>
        /// Pinned to 13, which leaves 11 and 12 unused. MaxHp (14), MaxMp (15) and Efb (16) follow
        /// from it.
        /// </summary>
        Mp = 13,                // 当前怒气值，怒气       
        MaxHp,                  // 最大生命值，已经不用这个标记了，全部统一使用Hp
        MaxMp,                  // 最大怒气值，已经不用这个标记了，全部统一使用Mp 
        Efb,                    // 经验加成：添加属性的经验加成相对于基础属性的百分比，在取属性值时动态相加计算。
        /// <summary>
        /// Count is 17, one past Efb. Arrays indexed by RoleProperty need 17 entries, with 11 and
        /// 12 never used.
        /// </summary>
        Count,                  // 属性的数量
        /// <summary>
        /// Buff-effect keys the client's float texts still name but the battle no longer has
        /// (transform, HP loss as its own property, magic attack). The battle never produces them;
        /// they sit past Count so no array sized by Count sees them.
        /// </summary>
        Reset,                  // 变身buff效果
        HpLose,                 // 减血buff效果
        MagicAttack,            // 加法攻buff效果
    }


    /// <summary>
    /// 角色属性改变途径
    /// </summary>
    public enum ChangePropertyByWayType
    { 
        /// <summary>
        /// Explicit values, so reordering the list does not renumber them.
        /// </summary>
        None = 0,
        ChangeBySelfPro =1,//自身属性改变
        ChangeByKill = 2,//击杀对方增加
        ChangeBySkill = 3,//技能
        ChangeByBattle = 4,//战斗2回合
        ChangeByBuff = 5,//Buff
        ChangeStrength=6,//强化
    }

    /// <summary>
    /// Buff作用方式
    /// </summary>
    public enum BufferEffectType
    { 
        /// <summary>
        /// Explicit values. None is 0, the value of an unset field.
        /// </summary>
        None = 0,				// 没有
        ContinuesAddFixedValue = 1,	// 持续增减固定数值
        AddFixedValue = 2,			// 增减指定数值,buff需要从挂载消失时从目标身上剔除
        ImmediateFixedValue = 3,			// 使用时的立即增减数值,立即完成作用丢弃
    }

    /// <summary>
    /// Role，Monster，Animal统一编号，其中Animal以Monster灵活设计
    /// </summary>
    public enum TargetCamp
    {
        /// <summary>
        /// Values do not follow declaration order: Foe is 1, Friend 2, Self 4, Attacker 5, AllRole
        /// 6. Compare by name, never by position in the list.
        /// </summary>
        None = 0,               // 无效的选择
        Friend = 2,             // 我方阵营
        Foe = 1,                // 敌方阵营
        FollowSkill = 3,        // 跟随技能使用者（已经弃用，目前通过读配置来设置目标阵容）
        Attacker = 5,           // 攻击者角色              
        AllRole = 6,            // 所有角色
        Self = 4,
    }

    /// <summary>
    /// 触发小怪技能在召唤兽上的触发条件
    /// </summary>
    public enum MatchingTime
    {
        /// <summary>
        /// OutTime is 0, so an unset MatchingTime reads as OutTime.
        /// </summary>
        OutTime = 0,            // 回合开始
        StepOver = 1,           // 回合结束
    }

    /// <summary>
    /// Buff类型
    /// </summary>
    public enum BuffType
    {
        /// <summary>
        /// Starts at 1, so an unset BuffType (0) matches no member.
        /// </summary>
        Normal = 1,             // 普通Buff
        PassiveSkill = 2,       // 被动技能
        Aura = 3,               // 气场，施放时的气场
        AuraResult = 4,         // 气场积累的效果,由气场生成
    }

    /// <summary>
    /// 角色状态
    /// </summary>
    public enum BuffStatusType : long
    { 
        /// <summary>
        /// Underlying type is long.
        /// </summary>
        None = 0,                // 正常
        Stagger = 1,            // 麻痹
        Silent = 2,             // 沉默
        Invincible = 3,         // 无敌
        PhyImmune = 4,          // 物理免疫
        MagImmune = 5,          // 法术免疫
        Sealed = 6,             // 封印
        Frozen = 7,            //冰封
        Lifting = 8,			// 举起角色
        BianYang = 9,			//变羊
        ShiHua = 10,            //石化//百灵图鉴
        JinGu = 11,             //禁锢
        JinLiao = 12,           //尽疗
        JiSi = 13,              //即死
        JingHua = 14,           //净化
        QuSanJianYi = 15,       //驱散减益
        QuSanZengYi = 16,       //驱散增益
        MianKong = 17,          //免控
        Shufu = 18,     //束缚
        BiBao = 19,     //必暴
        BianShenQiShi = 20,     //变身
        Counter = 21, //反震
        DingShen = 22,  //定身
        RanShao = 23,   //燃烧
        ZhongDu = 24,   //中毒
        LiuXue = 25,    //流血
        KuangBao = 26,  //狂暴
        ReLive =27,     //  复活
        SkillImmune = 28, //免疫
        /// <summary>
        /// Implicit values continue after SkillImmune 28: BuffDamageDouble is 29, ZiBao 30,
        /// PassiveHuiHe 31. Adding a member here takes 32 next.
        /// </summary>
        BuffDamageDouble, //角色身上BUFF类伤害加倍，不包括瞬间技能施放后消失的Buff
        ZiBao, //必自暴
        PassiveHuiHe, //被动回合BUFF学习
        /// <summary>
        /// Boss entries are pinned at 101 to 108 and 199, apart from the ordinary statuses.
        /// </summary>
        BossGangGui = 101,		// BOSS钢柜叠加Buff
        BossJinMu = 102,		// BOSS金幕叠加Buff
        BossDeGuLa = 103,		// BOSS得古拉叠加Buff
        BossKuLouWang = 104,	// BOSS骷髅王叠加Buff
        BossShuangTouGou = 105,	// BOSS双头狗叠加Buff
        BossDaHuoQiu = 106,		// BOSS大火球叠加Buff
        BossSiWangZhiMao = 107, // BOSS死亡之冒叠加Buff
        BossHuoYanLong = 108,	// BOSS火炎龙叠加Buff
        BossYuanZhengLong = 199, //BOSS远征之龙叠加Buff（为了查询详情，定义了该长龙）
        /// <summary>
        /// Count (200) is an upper bound above every value, not a count of members. Arrays indexed
        /// by status need 200 entries.
        /// </summary>
        Count = 200,
    }

    /// <summary>
    /// 特殊消息类型
    /// </summary>
    public enum SpecialMessageType
    { 
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None,
        MianKongTrigger,
    }

    /// <summary>
    /// 技能类型
    /// </summary>
    public enum SkillType
    {
        /// <summary>
        /// 主动的普通技能
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 小技能
        /// </summary>
        Small = 1,
        /// <summary>
        /// 大技能
        /// </summary>
        Big = 2,
        /// <summary>
        /// 技能1
        /// </summary>
        Passive1 = 3,
        /// <summary>
        /// 技能2
        /// </summary>
        Passive2 = 4,
        /// <summary>
        /// 追击, 和技能的使用时机无关, 只是技能数据的类型
        /// </summary>
        Pursuit3 = 7,
        /// <summary>
        /// 追击, 和技能的使用时机无关, 只是技能数据的类型
        /// </summary>
        Pursuit4 = 8,
        /// <summary>
        /// 主动的死亡技能
        /// </summary>
        Death = 10,
        /// <summary>
        /// 飞行技能开始
        /// </summary>
        FlyStart = 11,
        /// <summary>
        /// 下坠的时候使用
        /// </summary>
        FlyMiddle = 12,
        /// <summary>
        /// 举起状态下使用（现在没有哪个技能当前状态是FlyStart 目标是这个状态，用的是下坠技能FlyMidle，故没用）
        /// </summary>
        BeHitDown = 13,
        /// <summary>
        /// 被击时使用技能
        /// </summary>
        BeHit = 14,
    }

    /// <summary>
    /// 飞行状态
    /// </summary>
    public enum FlyStatus
    {
        /// <summary>
        /// Explicit values. Normal (0) is the unset value.
        /// </summary>
        Normal = 0,             // 正常
        Fly = 1,                // 非正常    
        RepeatFly = 2,          // 浮空
        HitDown = 3,            // 被击
    }


    /// <summary>
    /// 技能目标角色选择，其内部数值配置的内部实现中这个的数量是有限制的。
    /// </summary>
    public enum TargetSelect
    {
        /// <summary>
        /// Values are explicit through SelfBoss at 18.
        /// </summary>
        None = 0,               // 无效选择
        FrontAll = 1,           // 前排全体
        BackAll = 2,            // 后排全体
        ColumnAll = 3,          // 相同列全体
        All = 4,                // 全体        
        FrontSingle = 5,        // 前排单体
        BackSingle = 6,         // 后排单体
        Single = 7,             // 同行单体
        LowHp = 8,              // 血量最少者
        RandomOne = 9,          // 随机单体
        RandomTwo = 10,         // 随机2人
        RandomThree = 11,       // 随机3人
        Faster = 12,            // 速度最高者
        LowPhysicsDef = 13,     // 物防最低者
        HighestMp = 14,         // 怒气值最高者
        HighestAp = 15,         // 攻击力最高者
        HighestPhysicsDef = 16, // 物防最高者
        RandomOneExceptSelf = 17, // 除施法者以外的随机单体
        SelfBoss = 18,            // 自己BOSSs
        Man = 19,               //男性
        /// <summary>
        /// Implicit: Woman is 20 and RandomTwoToFour is 21. A member inserted before them renumbers
        /// both.
        /// </summary>
        Woman,                  //女性,
        RandomTwoToFour,        //2至4人
    }

    /// <summary>
    /// 触发条件类型
    /// </summary>
    public enum TriggerType
    {
        /// <summary>
        /// None is 0, so an unset trigger matches nothing.
        /// </summary>
        None = 0,               // 无效条件
        BeHit = 1,              // 被攻击时
        BeDamage = 2,           // 受到伤害时
        OnSelfStepStart = 3,    // 自己Step开始时
        OnDodged = 4,           // 闪避时
        OnStaggered = 5,        // 麻痹时
        BuffAttached = 6,       // Buff附加时
        BuffDetached = 7,       // Buff消失时         
        Dead = 8,               // 死亡时
        CallRoleDeath = 9,      // 角色死亡
        NvDiShiHua = 10,        // 百灵 女娲石化免疫,排队在女娲身上的石化Buff
    }

    /// <summary>
    /// 商务需求添加Buff计算方式
    /// </summary>
    public enum BuffCompType
    { 
        /// <summary>
        /// Explicit values. None is 0, the value of an unset field.
        /// </summary>
        None = 0,
        APlusBEqualC = 1,       // a+b=c,命中参数
        APlusBEqualABC = 2,     // a+b=c,=a*b*c,效果参数
        APlusBEqualAC = 3,      // a+b=c,=a*c
        APlusBEqualBC = 4,      // a+b=c,=b*c  
    }

    /// <summary>
    /// 角色状态变化
    /// </summary>
    public enum RoleStatusChangeType : int
    {
        /// <summary>
        /// Starts at 1, so an unset value (0) is neither Add nor Remove.
        /// </summary>
        Add = 1,                // 角色状态添加
        Remove = 2,             // 角色状态移除
    }

    /// <summary>
    /// 物理伤害类型
    /// </summary>
    public enum DamageType
    {
        /// <summary>
        /// Implicit values: None 0, PhysicDamage 1, MagicDamage 2.
        /// </summary>
        None,                   // 无
        PhysicDamage,           // 物理
        MagicDamage,            // 法术
    }

    /// <summary>
    /// 对某个属性的得失（这个是在战斗中属性变化时给战报用的）
    /// </summary>
    public enum GainLose
    {
        /// <summary>
        /// Implicit values: None 0, Gain 1, Lose 2.
        /// </summary>
        None,                   // 无
        Gain,                   // 所得
        Lose,                   // 所失
    }

    public enum SkillExpGroupUseage
    {
        /// <summary>
        /// Values do not follow declaration order. fukong01 (11) and fukong02 (12) come before
        /// combo01 (7), combo02 (8) and death (10), and 5, 6 and 9 are unused. Compare by value,
        /// not by list position.
        /// </summary>
        attack = 0,
        /// <summary>
        /// 组合技1
        /// </summary>
        spell01 = 1,
        /// <summary>
        /// 组合技2 暂时未用上
        /// </summary>
        spell02 = 2,
        /// <summary>
        /// 出场
        /// </summary>
        chuchang = 3,
        /// <summary>
        /// 备用
        /// </summary>
        reserver1 = 4,
        /// <summary>
        /// 追击技能1
        /// </summary>
        fukong01 = 11,
        /// <summary>
        /// 追击技能2
        /// </summary>
        fukong02 = 12,
        /// <summary>
        /// 专属combo技1，用来让某个角色与某个召唤兽互动，和combo02只有一个有效
        /// </summary>
        combo01 = 7,
        /// <summary>
        /// 专属combo技2，，用来让某个角色与某个召唤兽互动，和combo01只有一个有效
        /// </summary>
        combo02 = 8,
        /// <summary>
        /// 跳跃阶段的技能
        /// </summary>
        jifei = 13,
        /// <summary>
        /// 死亡阶段的技能
        /// </summary>
        death = 10,
        /// <summary>
        /// 被打阶段的技能
        /// </summary>
        behit = 14,
    }


}
