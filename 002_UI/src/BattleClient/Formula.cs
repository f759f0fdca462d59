/*
 * Computes card and monster stats for the upgrade screens and battle setup. Most growth formulas
 * add growth × (level − 1) × a star/quality factor to a starting value, with star and quality used
 * as clamped indexes into fixed tables. Passive-skill and frame bonuses are found by matching a
 * property type against the one or two property slots of a table row and summing the values that
 * match. GetAllHpByMonstergroups walks a stage's monster groups. GetMonsterHp combines the growth
 * formula, level-scaled passive skills from DealSkillID and GetSkillProperty, and an exponential
 * curve. All lookups go through the table and user-data singletons, so those must be loaded first.
 */
namespace BattleClient
{
    public class Formula
    {

        #region 升级界面中的 公式算法

        //Hp增长基础系数
        public static float HealthGrowthBase = 50.0f;
        //攻击增长基础系数
        public static float ApGrowthBase = 10.0f;
        //物防增长基础系数
        public static float DppGrowthBase = 5.0f;
        //魔防增长基础系数
        public static float DmpGrowthBase = 5.0f;
        //速度增长基础系数
        public static float SpGrowthBase = 2.0f;

        /// <summary>
        /// Constant term of the multiplier in CommonParameter; the star and quality weights are
        /// added on top of it.
        /// </summary>
        public static float LevelUpgradeWight = 1.0f;
        //星级权重
        public static float StarUpgradWeight = 5.0f;
        //品质权重
        public static float QualityUpgradWeight = 0.25f;
        //星级分母
        public static float StarUpgradDenominator = 5.0f;
        //品质分母
        public static float QualityUpgradDenominator = 100f;
        //星级权重数组
        public static float[] StarUpgradWeights = new float[]{ 0, 1, 2, 3, 4, 5};
        //品质权重数组
        public static float[] QualityUpgradWeights = new float[]
        {
            0, 8, 18, 24, 30 ,36, 44, 52 ,60, 68, 76, 84, 92, 100
        };
        #endregion

        //星级系数
        private static float[] starParaArr = new float[] { 0, 0.5f, 1f, 1.5f, 2f, 2.5f };
        //品质系数
        private static float[] qualityParaArr = new float[] {
        0f,0.1f,0.2f,0.3f,0.4f,0.5f,0.6f,0.7f,0.8f,0.9f,1f,1.1f,1.2f,1.3f
        };

        /// <summary>
        /// Maps quality to its upgrade weight: entry quality − 1 of QualityUpgradWeights divided by
        /// 100. The index is not clamped, so quality must be 1 to 14; for example quality 5 reads
        /// 30 and returns 0.3.
        /// </summary>
        public static float QualityWeight(int curQuality)
        {
            return (QualityUpgradWeights[curQuality - 1] / QualityUpgradDenominator);
        }

        /// <summary>
        /// Maps star to its upgrade weight: entry star − 1 of StarUpgradWeights divided by 5, so
        /// star must be 1 to 6; star 3 reads 2 and returns 0.4.
        /// </summary>
        public static float StartWeiht(int curStar)
        {
            return (StarUpgradWeights[curStar - 1] / StarUpgradDenominator);
        }
        

#region 界面升级Common公式
        private static float CommonParameter(float a, float b, float c,int level, int star, int quality)
        {
            // Result is a × (b + c × (level − 1) × (1 + 5 × star weight + 0.25 × quality weight)).
            // With star 3 and quality 5 the multiplier is 1 + 2 + 0.075 = 3.075, so level 11 adds
            // 30.75 × c to b before scaling by a.
            return (a* (b + c*(level - 1) * (LevelUpgradeWight + StarUpgradWeight * StartWeiht(star) + QualityUpgradWeight * QualityWeight(quality))));
        }
        #endregion

#region 血量Hp 攻击力 Ap

        /// <summary>
        /// Growth curve shared with the attack, defense and first-strike formulas: start + growth ×
        /// (level − 1) × (0.4 + star factor + quality factor). Level 1 returns exactly the start
        /// value.
        /// </summary>
        public static float HpFormula(float healthGrowth, float hpStart, int level, int star, int quality)
        {
            // Star and quality are shifted to zero-based indexes and clamped into the tables, so
            // star 0 uses factor 0, any star above 6 uses 2.5, and any quality above 14 uses 1.3.
            int star1 = MathHelper.Clamp(star - 1, 0, starParaArr.Length-1);
            int quality1 = MathHelper.Clamp(quality - 1, 0, qualityParaArr.Length-1);
            // Example: start 100, growth 50, level 11, star 3, quality 5 gives factor 0.4 + 1 +
            // 0.4 = 1.8, so 100 + 50 × 10 × 1.8 = 1000.
            return hpStart + healthGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
        }

        /// <summary>
        /// Sums the flat bonus for propertyType from the passive data in skill slots 3 and 4. Slot
        /// 3 counts from quality 4 and slot 4 from quality 7, the same thresholds GetMonsterHp uses
        /// for monsters. card.skills needs at least five entries.
        /// </summary>
        public static float HpSkillFormula(int propertyType, Client.Data.Card card)
        {
            float skill1 = 0;
            float skill2 = 0;
            if (card.skills[3].passData != null && propertyType == card.skills[3].passData.Property1 && card.card.Quality >= 4)
            {
                skill1 = card.skills[3].passData.Value1;
            }
            if (card.skills[3].passData != null && propertyType == card.skills[3].passData.Property2 && card.card.Quality >= 4)
            {
                skill2 = card.skills[3].passData.Value2;
            }
            float skill3 = 0;
            float skill4 = 0;
            if (card.skills[4].passData != null && propertyType == card.skills[4].passData.Property1 && card.card.Quality >= 7)
            {
                skill3 = card.skills[4].passData.Value1;
            }
            if (card.skills[4].passData != null && propertyType == card.skills[4].passData.Property2 && card.card.Quality >= 7)
            {
                skill4 = card.skills[4].passData.Value2;
            }
            // When both property slots of a skill match the type, both values are added; the total
            // is truncated to a whole number before being returned as a float.
            return (int)(skill1 + skill2 + skill3 + skill4);
        }

        /// <summary>
        /// Returns Value1 of the player's current frame row when its Property1 matches
        /// propertyType, otherwise 0. FormulaFrame2 does the same for the second slot, so callers
        /// add both to get the full frame bonus.
        /// </summary>
        public static int FormulaFrame1(int propertyType)
        {
            FrameTeamData frame = Singleton<Table<FrameTeamData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.User.Frame);
            int skill = 0;
            // A Property1 of 0 marks an empty slot, so a property type of 0 never picks up a
            // value.
            if(frame.Property1 != 0 && propertyType == frame.Property1)
            {
                skill = frame.Value1;
            }
            return skill;
        }

        public static int FormulaFrame2(int propertyType)
        {
            FrameTeamData frame = Singleton<Table<FrameTeamData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.User.Frame);
            int skill = 0;
            if (frame.Property2 != 0 && propertyType == frame.Property2)
            {
                skill = frame.Value2;
            }
            return skill;
        }
        public static int HpEquipFormula(int type, Client.Data.Card card)
        {
            int skill = 0;
            for (int i = 0; i < card.card.Equips.Length; i++)
            {
                if (card.card.Equips[i] != 0)
                {
                    var equip = Singleton<Client.Data.UserData>.me.player.Bag.Equip[card.card.Equips[i]];
                    if (equip != null)
                    {
                    }
                }
            }
            return skill;
        }

        /// <summary>
        /// Adds up Value over every entry whose Type matches, so repeated types stack; a null array
        /// yields 0.
        /// </summary>
        private static int GetEquipValue(int type, Net.Data.EquipAddAttr[] arr)
        {
            int skill = 0;
            if (arr != null)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i].Type == type)
                    {
                        skill += arr[i].Value;
                    }
                }
            }
            return skill;
        }

        /// <summary>
        /// Same curve as HpFormula applied to attack; e.g. start 20, growth 10, level 5, star 1,
        /// quality 1 gives 20 + 10 × 4 × 0.4 = 36.
        /// </summary>
        public static float ApFormula(float apGrowth, float apStart, int level, int star, int quality)
        {
            int star1 = MathHelper.Clamp(star - 1, 0, starParaArr.Length-1);
            int quality1 = MathHelper.Clamp(quality - 1, 0,qualityParaArr.Length-1 );
            return apStart + apGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
        }

        /// <summary>
        /// Same growth curve as HpFormula, used for physical defense; DmpFormula below applies it
        /// to magic defense.
        /// </summary>
        public static float DppFormula(float dppGrowth, float dppStart, int level, int star, int quality)
        {
            int star1 = MathHelper.Clamp(star - 1, 0, starParaArr.Length - 1);
            int quality1 = MathHelper.Clamp(quality - 1, 0, qualityParaArr.Length - 1);
            return dppStart + dppGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
        }

        public static float DmpFormula(float dmpGrowth, float dmpStart, int level, int star, int quality)
        {
            int star1 = MathHelper.Clamp(star - 1, 0, starParaArr.Length - 1);
            int quality1 = MathHelper.Clamp(quality - 1, 0, qualityParaArr.Length - 1);
            return dmpStart + dmpGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
        }
        #endregion

#region 先手

        /// <summary>
        /// Returns 0.3 plus 0.7 times tp's share of tp + dtp, a value from 0.3 to 1 for
        /// non-negative inputs. Equal values give 0.65 and a dtp of 0 gives 1; when both are 0 the
        /// float division yields NaN.
        /// </summary>
        public static float TpFormula(float tp, float dtp)
        {
            return 0.30f + 0.7f * tp / (tp + dtp);
        }

        /// <summary>
        /// Same growth curve as HpFormula for first-strike stats. The start parameter is named
        /// hpStart here and apStart in DtpCardFormula, but in both it is just the starting value
        /// the growth is added to.
        /// </summary>
        public static float TpCardFormula(float tpGrowth, float hpStart, int level, int star, int quality)
        {
            int star1 = MathHelper.Clamp(star - 1, 0, starParaArr.Length - 1);
            int quality1 = MathHelper.Clamp(quality - 1, 0, qualityParaArr.Length - 1);
            return hpStart + tpGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
        }

        public static float DtpCardFormula(float dtpGrowth,float apStart, int level, int star, int quality)
        {
            int star1 = MathHelper.Clamp(star - 1, 0, starParaArr.Length - 1);
            int quality1 = MathHelper.Clamp(quality - 1, 0, qualityParaArr.Length - 1);
            return apStart + dtpGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
        }
        #endregion

#region 消灭怪物可获取的铜钱数
        /// <summary>
        /// 根据基础值拿到基础金币
        /// </summary>
        /// <param name="baseCoin"></param>
        /// <returns></returns>
        public static int GetDiamondToCoin(int baseCoin)
        {
            // Adds 100 coins per team level to the base, e.g. base 500 at team level 12 gives
            // 1700.
            int coin = baseCoin + Singleton<Client.Data.UserData>.me.player.TeamLevel * 100;
            return coin;
        }
		#endregion

#region 根据关卡Id获取这只关卡所有怪物的血量总和
		/// <summary>
		/// 根据关卡Id获取这只关卡所有怪物的血量总和
		/// </summary>
		/// <returns></returns>
		public static float GetAllHpByMonstergroups(int intanceid)
		{
			int[] monstergroups;
			// The stage row lists up to three monster group ids, and a 0 marks an unused step that
			// is skipped.
			InstanceData Instancedata = Singleton<Table<InstanceData>>.me.GetById(intanceid);
			//获取所有关卡怪兽的Id 数组
			monstergroups = new int[] { Instancedata.Step1, Instancedata.Step2, Instancedata.Step3 };
			//求和
			float hpsum = 0;
			for (int j = 0; j < monstergroups.Length; j++)
			{
				if (monstergroups[j] != 0)
				{
					//获取怪兽组Id
					int monstergroupindex2 = monstergroups[j];
					MonsterGroupData monstergroupdata = Singleton<Table<MonsterGroupData>>.me.GetById(monstergroupindex2);
					// Groups missing from the table are skipped; within a group, each of the six
					// monster slots with a nonzero id adds its computed HP.
					if (monstergroupdata != null)
					{
						//拿到每只怪物Id
						int[] monsters =
						{
							monstergroupdata.M1,
							monstergroupdata.M2,
							monstergroupdata.M3,
							monstergroupdata.M4,
							monstergroupdata.M5,
							monstergroupdata.M6
						};
						for (int h = 0; h < monsters.Length; h++)
						{
							if (monsters[h] != 0)
							{
								//拿到每只怪兽Id
								CardTableData cardtabledata = Singleton<Table<CardTableData>>.me.GetById(monsters[h]
																											);
								// GetMonsterHp returns a truncated long, so each monster adds a
								// whole number to the float sum.
								hpsum += GetMonsterHp(cardtabledata, monstergroupdata);
							}
						}
					}
				}
			}
			return hpsum;
		}
		#endregion

		/// <summary>
		/// Monster HP is the passive HP bonuses unlocked at quality 4 and 7, plus the HpFormula
		/// value from the group's level, star and quality. The whole sum is then scaled by 1.35
		/// raised to (Threshold − 1.25).
		/// </summary>
		private static long GetMonsterHp(CardTableData cardtabledata, MonsterGroupData monsterGroupData)
		{
			float hp2 = 0;         //血量加成
		
			if (monsterGroupData.Quality >= 4)
			{
				// The first passive skill's level comes from the group with coefficients 0.8, 2
				// and 1.5, offset 15 and cap 60; the second skill below uses 0.5, 4 and 2, offset
				// 50 and cap 40.
				int skillId = DealSkillID(cardtabledata.PassSkill1, monsterGroupData, 0.8f, 2f, 1.5f, 15f, 60);
				hp2 += GetSkillProperty(BattleInterface.RoleProperty.Hp, skillId);
			}
			if (monsterGroupData.Quality >= 7)
			{
				int skillId = DealSkillID(cardtabledata.PassSkill2, monsterGroupData, 0.5f, 4f, 2f, 50f, 40);
				hp2 += GetSkillProperty(BattleInterface.RoleProperty.Hp, skillId);
			}
			hp2 += HpFormula(cardtabledata.HealthGrowth, cardtabledata.CardHp, monsterGroupData.Level, monsterGroupData.Star, monsterGroupData.Quality);
			//血量曲线
			float HpCurve = 1.35f;
			// The curve multiplies after the skill bonus is added, so passive HP is scaled too.
			// Threshold 1.25 leaves HP unchanged; 2.25 multiplies it by 1.35.
			hp2 = hp2 * UnityEngine.Mathf.Pow(HpCurve, monsterGroupData.Threshold - 1.25f);
			// Casting to long drops the fractional part.
			return (long)hp2;
		}

		/// <summary>
		/// Turns a base passive skill id into the id for a level computed from the monster group,
		/// by replacing the id's last three decimal digits with that level.
		/// </summary>
		private static int DealSkillID(int skillId, MonsterGroupData groupData, float f1, float f2, float f3, float f4, int maxLevel)
		{
			// Id 0 means an empty skill slot and is passed through unchanged.
			if (skillId == 0)
			{
				return skillId;
			}
			// Example for the first skill: level 50, star 3, quality 5 gives 40 + 6 + 7.5 − 15 =
			// 38.5, truncated to 38. The clamp keeps the level between 1 and maxLevel.
			int skillLevel = (int)(groupData.Level * f1 + groupData.Star * f2 + groupData.Quality * f3 - f4);
			skillLevel = UnityEngine.Mathf.Clamp(skillLevel, 1, maxLevel);

			string skillIdStr = skillId.ToString();
			// Ids with fewer than three digits are parsed back unchanged. Otherwise, with level
			// 38, id 1001 becomes 1 followed by 038, which is 1038.
			if (skillIdStr.Length >= 3)
			{
				skillIdStr = skillIdStr.Remove(skillIdStr.Length - 3);
				skillIdStr += skillLevel.ToString("D3");
			}
			skillId = int.Parse(skillIdStr);
			return skillId;
		}

		/// <summary>
		/// Looks up a passive skill row and adds Value1 and/or Value2 when their property slot
		/// equals type; a row that is not found gives 0.
		/// </summary>
		private static float GetSkillProperty(BattleInterface.RoleProperty type, int passiveskill1Index)
		{
			float skill2 = 0;
			//求被动属性
			PassiveSkillTableData skillData = Singleton<Table<PassiveSkillTableData>>.me.GetById(passiveskill1Index);
			if (skillData != null)
			{
				if (skillData.Property1 == (int)type)
				{
					skill2 += skillData.Value1;
				}
			}
			if (skillData != null)
			{
				if (skillData.Property2 == (int)type)
				{
					skill2 += skillData.Value2;
				}
			}
			return skill2;
		}

	}
}
