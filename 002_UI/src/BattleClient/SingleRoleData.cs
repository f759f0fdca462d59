/*
 * Holds one role's name, icon, rank values and seven skill slots, either as fixed defaults or
 * filled from a card table row looked up by id. ResetDataById copies the row's name, figure and
 * five skills while pinning star, quality and level to 1, and falls back to the defaults when no
 * row exists.
 */
using UnityEngine;

namespace BattleClient
{
    public class SingleRoleData
    {
        public int id;
        public string name;
        public string icon;
        public int star;
        public int quality;
        public int level;
        public int Skill1;
        public int Skill2;
        public int Skill3;
        public int Skill4;
        public int Skill5;
        public int Skill6;
        public int Skill7;

        /// <summary>
        /// Sharing Reset keeps a fresh instance identical to one reset later.
        /// </summary>
        public SingleRoleData()
        {
            Reset();
        }

        public void Reset()
        {
            this.id = 0;
            this.name = "无";
            this.icon = string.Empty;
            this.star = 1;
            this.quality = 1;
            this.level = 1;
            this.Skill1 = 1;
            this.Skill2 = 1;
            this.Skill3 = 1;
            this.Skill4 = 1;
            this.Skill5 = 1;
            // Skill6 and Skill7 are zero on both paths; Skill1 to Skill5 default to 1.
            this.Skill6 = 0;
            this.Skill7 = 0;
        }

        public void ResetDataById(int id)
        {
            this.id = id;
            var data = Singleton<Table<CardTableData>>.me.GetById(id);
            if (data != null)
            {
                name = data.CardName;
                icon = data.Card2DFigure;
                star = 1;
                quality = 1;
                level = 1;
                Skill1 = data.NormalSkill;
                Skill2 = data.SmallSkill;
                Skill3 = data.BigSkill;
                Skill4 = data.PassSkill1;
                Skill5 = data.PassSkill2;
                Skill6 = 0;
                Skill7 = 0;
            }
            else
            {
                // Reset also sets id back to 0, so an unknown id such as 42 leaves id at 0, not
                // 42.
                Reset();
            }
        }
    }
}
