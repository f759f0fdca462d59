/*
 * Converts rows from the game's data tables, and cards received from the battle server, into the
 * battle library's data types. Each ToBattle overload returns null for null input and otherwise
 * builds a new object field by field, casting numeric codes to enums or filling in fixed defaults.
 * The Get helpers look up a row by id in the matching singleton table and pass it through the
 * right overload.
 */
using System;
using BattleInterface;

public class DataConvert1
{
	public DataConvert1()
	{
	}

	/// <summary>
	/// Integer table codes are cast directly to the battle enums, so the numbering on both sides
	/// must match.
	/// </summary>
	public static SkillData ToBattle(SkillTableData data)
	{
		if (data == null)
		{
			return null;
		}
		
		// EffectValue is multiplied by 10000 and rounded to a whole number, so a table value of
		// 0.25 becomes 2500; the effect always targets Hp.
		return new SkillData() 
		{ 
			Id = data.Id,
		    Type = (SkillType)data.Type,
	        SkillName = data.SkillName,
	        DeitaMp = data.DeitaMp,
			AbsorbMP = data.AbsorbMP,

			Img = data.Img,
            CutInMic = data.CutInMic,

		    SkillDamageType = (DamageType)data.SkillDamageType,
	        SkillTarget = (TargetSelect)data.SkillTarget,
	        SkillTargetCamp = (TargetCamp)data.SkillCamp,

		    EffectProperty = RoleProperty.Hp,
		    EffectValue = System.Convert.ToInt64(data.EffectValue * 10000f),
			AddDamage = data.AddDamage,

			BuffId = data.BuffId,
		    BufferTarget = (TargetSelect)data.BufferTarget,
		    BufferTargetCamp = (TargetCamp)data.BufferCamp,
		    BuffComeProb = data.BuffComeProb,

		    CompType1 = (BuffCompType)data.CompType1,
		    ComStatus1 = (BuffStatusType)data.ComStatus1,
		    ComBuffId1 = data.ComBuffId1,
		    ComId1 = data.ComId1,
		
		    CompType2 = (BuffCompType)data.CompType2,
		    ComStatus2 = (BuffStatusType)data.ComStatus2,
		    ComBuffId2 = data.ComBuffId2,
		    ComId2 = data.ComId2
		};
	}
	
	/// <summary>
	/// Passive skills have no cost, damage, target or direct effect, so those fields are zeroed;
	/// instead they carry up to two property bonuses and a buff.
	/// </summary>
	public static SkillData ToBattle(PassiveSkillTableData data)
	{
		if (data == null)
		{
			return null;
		}
		
		return new SkillData() 
		{ 
			Id = data.Id,
		    Type = (SkillType)data.Type,
	        SkillName = data.SkillName,
	        DeitaMp = 0,

		    SkillDamageType = (DamageType)0,
	        SkillTarget = (TargetSelect)0,
	        SkillTargetCamp = (TargetCamp)0,

		    EffectProperty = RoleProperty.Hp,
		    EffectValue = 0,

			BuffId = data.BuffId,
		    BufferTarget = (TargetSelect)data.BufferTarget,
		    BufferTargetCamp = (TargetCamp)data.BufferCamp,

		    PassivePropertyType1 = (RoleProperty)data.Property1,
		    PassivePropertyType2 = (RoleProperty)data.Property2,

		    PassivePropertyValue1 = data.Value1,
		    PassivePropertyValue2 = data.Value2,
		};
	}

    /// <summary>
    /// The table's pursuit skill row has the same class name as the battle type, so the return type
    /// is written with its namespace.
    /// </summary>
    public static BattleInterface.PursuitSkillData ToBattle(PursuitSkillData data)
    {
        if (data == null)
        {
            return null;
        }

        BattleInterface.PursuitSkillData ret = new BattleInterface.PursuitSkillData();

        ret.Id = data.Id;
        ret.SkillName = data.SkillName;
        ret.SkillType = data.SkillType;
        ret.Buff = data.Buff;
        ret.OpenLevel = data.OpenLevel;
        
        // Param is copied into a new array with each element cast to int, so the result shares no
        // array with the table row.
        ret.Param = new int[data.Param.Length];
        for (int i = 0; i < data.Param.Length; i++)
        {
            ret.Param[i] = (int)data.Param[i];
        }

        return ret;
    }
	
	/// <summary>
	/// Copies a buff row and casts its codes to the status, type, trigger, camp, target and effect
	/// enums; the table's Round value becomes Step.
	/// </summary>
	public static BuffData ToBattle(BuffTableData data)
	{
		if (data == null)
		{
			return null;
		}

		BuffData ret = new BuffData();

		ret.Id = data.Id;
		ret.Type = (BuffStatusType)data.Type;
		if(data.Type == 0)
			ret.Type = (BuffStatusType)0;
		ret.BuffType = (BuffType)data.BuffType;
		ret.Name = data.Name;
        ret.FxEffectName = data.FxEffectName;
        ret.FxEffectAnchor = data.FxEffectAnchor; 
		ret.Trigger = (TriggerType)data.Trigger;
		ret.TargetCamp = (TargetCamp)data.TargetCamp;
		ret.Target = (TargetSelect)data.Target;
		ret.Gainlose = (GainLose)data.GainLose;

		ret.BuffComeProb = data.BuffComeProb;
		ret.SkillComeProb = data.SkillComeProb;

		ret.EffectProperty1 = (RoleProperty)data.EffectProperty1;
		ret.EffectType1 = (BufferEffectType)data.EffectType1;
		ret.EffectValue1 = data.EffectValue1;

		ret.EffectProperty2 = (RoleProperty)data.EffectProperty2;
		ret.EffectType2 = (BufferEffectType)data.EffectType2;
		ret.EffectValue2 = data.EffectValue2;

		ret.ReleaseBuffId = data.ReleaseBuffId;
		ret.ReleaseSkillId = data.ReleaseSkillId;

		ret.TargetCamp = (TargetCamp)data.TargetCamp;
		ret.Target = (TargetSelect)data.Target;
		
		ret.Step = data.Round;
		ret.Icon = data.Icon;
        ret.IconGallery = data.IconGallery;
		
		ret.RoundDelay = data.RoundDelay;

		return ret;
	}
	
	/// <summary>
	/// Card rows map CardName to Name and Card2DFigure to Icon, and carry their growth values over
	/// unchanged.
	/// </summary>
	public static RoleData ToBattle(CardTableData data)
	{
		if (data == null)
		{
			return null;
		}
		
		RoleData ret = new RoleData();
		
		ret.Id = data.Id;
		ret.Name = data.CardName;
        ret.CardSex = (Sex)data.CardSex; 
		ret.Type = data.Type;
		ret.Icon = data.Card2DFigure;

        // Model names and skill scripts are copied into new arrays, and are left null when the row
        // has none.
        if (data.ModelName != null)
        {
            ret.Model = new string[data.ModelName.Length];
            for (int i = 0; i < data.ModelName.Length; i++)
            {
                ret.Model[i] = data.ModelName[i];
            }
        }
        
        ret.ModelScale = data.ModelScale; 
        
        if (data.SkillScript != null)
        {
            ret.SkillScript = new string[data.SkillScript.Length];
            for (int i = 0; i < data.SkillScript.Length; i++)
            {
                ret.SkillScript[i] = data.SkillScript[i];
            }
        }
		
		ret.Ap = data.Ap;
		ret.Dpp = data.Dpp;
		ret.Dmp = data.Dmp;
		ret.Sp = data.Sp;
		ret.Tp = data.Tp;
		ret.Dtp = data.Dtp;
		ret.Cp = data.Cp;
		ret.Dcp = data.Dcp;

		ret.CardProf = data.CardProf;
		
		ret.HealthGrowth = data.HealthGrowth;
		ret.DppGrowth = data.DppGrowth;
		ret.DmpGrowth = data.DmpGrowth;
		ret.TpGrowth = data.TpGrowth;
		ret.DtpGrowth = data.DtpGrowth;
		ret.ApGrowth = data.ApGrowth;

		// A card from the table starts at full health, with Hp and MaxHp both set to CardHp, a
		// fixed MaxMp of 1000, and Rep, Rhp and Efb at 0.
		ret.Rep = 0;
		ret.Rhp = 0;

		ret.Hp = data.CardHp;
		ret.Mp = data.MP;
		
		ret.MaxHp = data.CardHp;
		ret.MaxMp = 1000;
		ret.Efb = 0;
		
		ret.Skill0 = data.NormalSkill;
		ret.Skill1 = data.SmallSkill;
		ret.Skill2 = data.BigSkill;
		
		ret.Skill3 = data.PassSkill1;
		ret.Skill4 = data.PassSkill2;
        // This first shares the row's SkillSeq array; the block below replaces it with a copy
        // whenever the row has one.
        ret.SkillSeq = data.SkillSeq;
		
		if (data.CardQualityProf != null)
        {
            ret.CardQualityProf = new int[data.CardQualityProf.Length];
            for (int i = 0; i < data.CardQualityProf.Length; i++)
            {
                ret.CardQualityProf[i] = data.CardQualityProf[i];
            }
        }
        if (data.SkillSeq != null)
        {
            ret.SkillSeq = new int[data.SkillSeq.Length];
            for (int i = 0; i < data.SkillSeq.Length; i++)
            {
                ret.SkillSeq[i] = data.SkillSeq[i];
            }
        }
		return ret;
	}
	
	/// <summary>
	/// Plain field copy of a class row.
	/// </summary>
	public static OccData ToBattle(ClassesData data)
	{
		if (data == null)
		{
			return null;
		}
		
		OccData ret = new OccData();
		
		ret.Id = data.Id;
		ret.Prof = data.Prof;
		ret.Name = data.Name;
		ret.Icon = data.Icon;
		ret.Property = data.Property;
		ret.PrecentValue = data.PrecentValue;
		ret.Desc = data.Desc;
		
		return ret;
	}
	
	/// <summary>
	/// Copies a monster group's level, quality, star and threshold, along with its two boss slots
	/// and six member slots.
	/// </summary>
	public static MonsterGroupData ToBattle(BattleClient.MonsterGroupData data)
	{
		if (data == null)
		{
			return null;
		}
		
		MonsterGroupData ret = new MonsterGroupData();
		
		ret.Boss1 = data.Boss1;
		ret.Boss2 = data.Boss2;
		ret.Id = data.Id;
		ret.Level = data.Level;
		ret.M1 = data.M1;
		ret.M2 = data.M2;
		ret.M3 = data.M3;
		ret.M4 = data.M4;
		ret.M5 = data.M5;
		ret.M6 = data.M6;
		ret.Quality = data.Quality;
		ret.Star = data.Star;
		ret.Threshold = data.Threshold;

		return ret;
	}
	
	/// <summary>
	/// Starts from the card's table row, looked up by id, and overwrites identity, stats, health,
	/// mana and skills with the server's values. The table's name, model, growth values and skill
	/// script are kept. Skills needs at least three entries, and PassSkills and PursuitSkills at
	/// least two each.
	/// </summary>
	public static RoleData ToBattle(BattleClient.BattleServerCard data)
	{
		if (data == null)
		{
			return null;
		}
		
		RoleData ret = DataConvert1.ToBattle(Singleton<Table<CardTableData>>.me.GetById(data.Id));
		ret.Id = data.Id;
		ret.Type = data.Type;

		ret.Ap = data.Ap;
		ret.Dpp = data.Dpp;
		ret.Dmp = data.Dmp;
		ret.Sp = data.Sp;
		ret.Tp = data.Tp;
		ret.Dtp = data.Dtp;
		ret.Cp = data.Cp;
		ret.Dcp = data.Dcp;
		
		ret.Rep = data.Rep;
		ret.Rhp = data.Rhp;
		
		ret.Hp = data.Hp;
		ret.Mp = data.Mp;
		
		ret.MaxHp = data.MaxHp;
		// MaxMp is fixed at 1000 here as well, whatever the server card holds.
		ret.MaxMp = 1000;
		ret.Efb = 0;
		
		ret.Skill0 = data.Skills[0];
		ret.Skill1 = data.Skills[1];
		ret.Skill2 = data.Skills[2];
		
		ret.Skill3 = data.PassSkills[0];
		ret.Skill4 = data.PassSkills[1];

        ret.Pursuit0 = data.PursuitSkills[0];
        ret.Pursuit1 = data.PursuitSkills[1];
		
		// The server's Star value is stored in the field named Start.
		ret.Start = data.Star;
		ret.Level = data.Level;
		ret.Quality = data.Quality;
		
		return ret;
	}
	
	/// <summary>
	/// If the table lookup yields null, the conversion returns null too.
	/// </summary>
	public static RoleData GetRoleData(int roleid)
	{
		return DataConvert1.ToBattle(Singleton<Table<CardTableData>>.me.GetById(roleid));
	}
	
	public static SkillData GetSkillData(int skillid)
	{
		return DataConvert1.ToBattle(Singleton<Table<SkillTableData>>.me.GetById(skillid));
	}
	
	public static SkillData GetPassiveSkillData(int skillid)
	{
		return DataConvert1.ToBattle(Singleton<Table<PassiveSkillTableData>>.me.GetById(skillid));
	}
	
    public static BattleInterface.PursuitSkillData GetPursuritSkillData(int skillid)
    {
        return DataConvert1.ToBattle(Singleton<Table<PursuitSkillData>>.me.GetById(skillid));
    }
    
	public static BuffData GetBuffData(int buffid)
	{
		return DataConvert1.ToBattle(Singleton<Table<BuffTableData>>.me.GetById(buffid));
	}
	
	public static OccData GetOccData(int roleid)
	{
		return DataConvert1.ToBattle(Singleton<Table<ClassesData>>.me.GetById(roleid));
	}
	
	public static MonsterGroupData GetMonsterGroupData(int monstergroupid)
	{
		return DataConvert1.ToBattle(Singleton<Table<BattleClient.MonsterGroupData>>.me.GetById(monstergroupid));
	}
}
