/*
 * Client-side wrappers that join server records (cards, equips) with their static table rows, plus
 * helpers that pick models, figures and class icons by foster level and quality. UserData builds
 * these wrappers and fills in their derived stats.
 */
using UnityEngine;
using Net;
using Net.Data;
using Client.Data;
using Bit;
using Client;

namespace Client.Data
{
	public class Item
	{
		public ItemData item;
		public int count;
		public bool ShowName;
		public bool IsCard;
		public bool IsFirstDrop;

		/// <summary>
		/// The copy is shallow: the new Item shares the same ItemData reference.
		/// </summary>
		public Item Clone()
		{
			return new Item()
			{
				item = this.item,
				count = this.count,
				ShowName = this.ShowName,
				IsCard = this.IsCard,
				IsFirstDrop = this.IsFirstDrop
			};
		}
	}

	public class Equip : Item
	{
		public Net.Data.Equip equip;
		public EquipmentData EquipDatas;

		/// <summary>
		/// Ordering score: quality dominates, then whole tens of stars, then level. Example:
		/// Quality 3, Star 25, Level 12 gives 30000 + 2*100 + 12 = 30212.
		/// </summary>
		public int Fp {
			get {
				return EquipDatas.Quality * 10000 + (equip.Star / 10) * 100 + equip.Level;
			}
		}
	}

	public class Skill
	{
		public bool enabled;
		public int skillType;
		public int skillId;
		public SkillTableData data;
		public PassiveSkillTableData passData;
	}

	public class Card
	{
		public Net.Data.Card card;
		public CardTableData data;
		public CardStarData cardStarData;
		public float m_progress;
		public SoulStone Soulstone;
		public Skill[] skills = new Skill[5];
		public int state;

		/// <summary>
		/// Uses the foster model once the card has a foster record with Level above 0. Otherwise it
		/// uses the base model.
		/// </summary>
		public string GetModelName()
		{
			string icon = data.ModelName[0];

			if (card.Foster != null && card.Foster.Level > 0)
			{
				icon = data.FosterModelName[0];
			}

			return icon;
		}

		public string GetCard2DFigurelName()
		{
			string fig = data.Card2DFigure;

			if (card.Foster != null && card.Foster.Level > 0)
			{
				fig = data.Foster2DFigure;
			}

			return fig;
		}

		/// <summary>
		/// Icon of the card's class at its quality (an "Occupation/" sprite): quality 1 has the
		/// base class, 2 to 3 CardQualityProf[0], 4 to 6 entry 1, and 7 and above entry 2.
		/// </summary>
		public string GetProficiencyIcon()
		{
			int quality = card.Quality;
			ClassesData classes = Singleton<Table<ClassesData>>.me.GetById(quality == 1 ? data.CardProf : data.CardQualityProf[quality < 4 ? 0 : quality < 7 ? 1 : 2]);
			return classes != null ? classes.Icon.ToString() : string.Empty;
		}
	}
}
