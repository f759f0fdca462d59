namespace BattleInterface
{
	/// <summary>
	/// 一些基本的战斗参数
	/// </summary>
	public class BattleParameters
	{
		/// <summary>
		/// 每场战斗中最大轮数
		/// </summary>
		public const int MAX_ROUND_IN_BATTLE = 20;
		
		/// <summary>
		/// 每轮训练中最大轮数
		/// </summary>
		public const int MAX_ROUND_IN_TRIANBATTLE = 10;

        /// <summary>
        /// 劳役副本中，每轮最大回合数
        /// </summary>
        public const int MAX_ROUND_IN_LABOURBATTLE = 6;

        /// <summary>
        /// 每轮世界BOSS挑战最大轮数
        /// </summary>
        public const int MAX_ROUND_IN_WORLDBOSSBATTLE = 10;

        /// <summary>
        /// 玩家和怪物在一个Round中有多少召唤兽上场
        /// </summary>
        public const int ROUND_NUM_ANIMAL_IN_BATTLE = 2;

        /// <summary>
        /// 灵气值达到多少时召唤兽可以上场
        /// </summary>
        public const int ENERGY_FOR_ANIMAL_TO_BATTLE = 6000;

        /// <summary>
        /// 大血技能命中目标之后将灵气值增加的数值
        /// </summary>
        public const int ENEGRY_INCREASE_FOR_DAXUE = 1500;

        /// <summary>
        /// 召唤兽释放神龙摆尾之后将灵气值增加的数值
        /// </summary>
        public const int ENEGRY_INCREASE_FOR_SHENLONG = 3000;

        /// <summary>
        /// 一个Step最大执行数量，如果大于这个数值则强制结束战斗，主要是防止有bug造成死循环
        /// </summary>
        public const int MAX_EXEC_COUNT = 10000;

        /// <summary>
        /// 一场战斗中最多Step数量
        /// </summary>
        public const int MAX_STEP_COUNT = 1000;

        /// <summary>
        /// 占领每次战斗胜利之后将属性加成
        /// </summary>
        public const long OCCPATION_ADD_FACTOR = 1500;

        /// <summary>
        /// 战斗胜利奖励阵营值参数
        /// </summary>
        public const long KILL_REWARD_VALUE = 300;

        /// <summary>
        /// All values here are const, so C# copies them into every assembly that reads them, and
        /// changing one means rebuilding those assemblies. KOF_MAX_ROUND shares the value 10 with
        /// two other limits but changes independently of them.
        /// </summary>
        public const int KOF_MAX_ROUND = 10;
	}

    public class GetHost
    {
        public static IBattleHost Get()
        {
            // Construct runs on every call before me is read. The host returned is whatever
            // Singleton<BattleHostImpl>.me holds after that call.
            BattleHost.Singleton<BattleHost.BattleHostImpl>.Construct();
            return BattleHost.Singleton<BattleHost.BattleHostImpl>.me;
        }
    }
}
