namespace Client.Data
{
    /// <summary>
    /// One skill row of a god card with its level, unlock star, slot and type.
    /// </summary>
    public class GodSkillItemData
    {
        public TalentUpData skillData;
        public int OpenStar;
        public int level;
        public int index;
        public int skillType;
        public GodSkillItemData(TalentUpData data, int level, int openStar, int index,int type)
        {
            this.OpenStar = openStar;
            this.level = level;
            this.skillData = data;
            this.index = index;
            this.skillType = type;
        }
        /// <summary>
        /// 升级之后，按照upid查找下一级的data
        /// </summary>
        /// <param name="talentid"></param>
        public void UpdateData(int talentid)
        {
            // The level is raised before the lookup and rolled back if no next row exists, so
            // skillData keeps the max level's row.
            this.level++;
            TalentUpData nextData = Singleton<Table<TalentUpData>>.me.GetById(talentid);
            if (nextData == null)
                this.level--;
            else
                skillData = nextData;
        }
    }
}
