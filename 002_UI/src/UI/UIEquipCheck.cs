/*
 * Shows a card's stats twice, before (column 0) and after (column 1) putting the equip-strength
 * data's current piece into its slot, and marks each changed stat in the after column with a gain
 * or loss. UpdataUI drives the whole pass: it gathers the worn equipment into cardEquip, has
 * GetEquip total it into EquipArr and ProperShow print column 0, then swaps the piece in cardEquip
 * and repeats into _equipArr and column 1. Both arrays are indexed by property type minus one, and
 * isChange compares them slot by slot. Card stats come from UiCardData.me.card, and
 * CacluateQualityTotal and CacluateQuality add quality-tier bonuses read from the data tables.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    public class UIEquipCheck : PanelBase
    {
        private const PanelID id = PanelID.EquipCheck;

        #region Variables
        /// <summary>
        /// Card whose stats are shown. UpdataUI sets it at its start and ProperShow reads it, so
        /// ProperShow must not run before that.
        /// </summary>
        Card mCard;

        /// <summary>
        /// In each label pair, index 0 is the label under "TiHuanQian1" (before the swap) and index
        /// 1 is the label under "TiHuanQian2" (after), which also holds the "Jia" and "Jian"
        /// difference labels.
        /// </summary>
        UILabel[] ShengMing = new UILabel[2];
        UILabel[] GongJi = new UILabel[2];
        UILabel[] WuFang = new UILabel[2];
        UILabel[] MoFang = new UILabel[2];
        UILabel[] BaoJi = new UILabel[2];
        UILabel[] RenXing = new UILabel[2];
        UILabel[] MingZhong = new UILabel[2];
        UILabel[] ShanBi = new UILabel[2];
        UILabel[] SuDu = new UILabel[2];
        UILabel[] ChuShiNengLiang = new UILabel[2];
        UILabel[] NengLiangHuiFu = new UILabel[2];
        UILabel[] XueLiangHuiFu = new UILabel[2];

        GameObject closeBtn;
        /// <summary>
        /// Scratch slot for TiHuanHou's result; no state is kept in it between calls.
        /// </summary>
        private GameObject gam;

        /// <summary>
        /// Equipment and bond totals before the swap, one slot per property type minus one;
        /// GetEquip(true) replaces the array. Slot 12 can be summed into but has no label.
        /// </summary>
        public int[] EquipArr = new int[13];
        /// <summary>
        /// The same totals after the swap, filled by GetEquip(false).
        /// </summary>
        public int[] _equipArr = new int[13];

        /// <summary>
        /// Working equipment list: UpdataUI fills it with the worn pieces, then edits it in place
        /// to model the swap.
        /// </summary>
        private List<Equip> cardEquip = new List<Equip>();
        #endregion

        #region PanelBase
        public override string GetResPath()
        {
            return "UiEquipCheck.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.EquipCheck;
        }
       
        /// <summary>
        /// Both columns use the same child names, so i = 0 builds "TiHuanQian1/ShengMing" and i = 1
        /// builds "TiHuanQian2/ShengMing". The panel starts hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            closeBtn = PanelTools.Find(Root, "CloseButton");
            UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
            for (int i = 0; i < 2; i++)
            {
                ShengMing[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/ShengMing");
                GongJi[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/GongJi");
                WuFang[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/WuFang");
                MoFang[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/MoFang");
                BaoJi[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/BaoJi");
                RenXing[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/RenXing");
                MingZhong[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/MingZhong");
                ShanBi[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/ShanBi");
                SuDu[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/SuDu");
                ChuShiNengLiang[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/ChuShiNengLiang");
                NengLiangHuiFu[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/NengLiangHuiFu");
                XueLiangHuiFu[i] = PanelTools.Find<UILabel>(Root, "TiHuanQian" + (i + 1) + "/XueLiangHuiFu");
            }
            SetVisible(false);
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
        
		/// <summary>
		/// The card panel and the equip-strength data must already hold the card, its worn
		/// equipment and the candidate piece, since every value is read from them here.
		/// </summary>
		public void UpdataUI()
        {
            mCard = UiCardData.me.card;

            // Cleared first because the previous call left the swapped list in it. Only slots 0-3
            // are scanned and empty ones are skipped, so the list may hold fewer than four pieces.
            cardEquip.Clear();
            for (int i = 0; i < 4; i++)
            {
                if (UiCardData.me.mainPanel.equips[i] != null)
                {
                    cardEquip.Add(UiCardData.me.mainPanel.equips[i]);
                }
            }

            // The before totals must be taken here, while cardEquip still matches the worn
            // equipment.
            GetEquip(true);
            ProperShow(0, EquipArr);

            // EquipCurrentPos is 1-based: position 2 reads equips[1]. If that slot is empty the
            // candidate is just added; if it is filled, its piece is removed (the first equal
            // entry) before the candidate is added.
            if (UiCardData.me.mainPanel.equips[DataMgr.DataManager.getEquipStrengthData().EquipCurrentPos - 1] == null)
            {
                cardEquip.Add(DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip);
            }
            else
            {
                cardEquip.Remove(UiCardData.me.mainPanel.equips[DataMgr.DataManager.getEquipStrengthData().EquipCurrentPos - 1]);
                cardEquip.Add(DataMgr.DataManager.getEquipStrengthData().m_CurrentEquip);
            }
            GetEquip(false);
            ProperShow(1, _equipArr);

            // Index 12 has no label, so TiHuanHou returns null for it and it is skipped.
            for (int i = 0; i < 13; i++)
            {
                if (TiHuanHou(i) == null) { continue; }
                // isChange gives 1 when the after value is higher, so "Jia" shows the gain and
                // "Jian" is hidden. -1 does the reverse, and 0 hides both.
                if (isChange(i) == 1)
                {
                    UILabel a = PanelTools.FindChild<UILabel>(TiHuanHou(i), "Jia");
                     
                    if (i == 5 || i == 6)
                    {
                        // Slots 5 and 6 (BaoJi and RenXing) are kept in hundredths of a percent:
                        // before 250 and after 400 give 150 / 100, shown as "(+1.5%)".
                        float d = (_equipArr[i] - EquipArr[i]) / 100.0f;
                        a.text = "(+" + d.ToString("0.0") + "%)";
                    }
                    else
                    {
                        a.text = "(+" + ((_equipArr[i] - EquipArr[i])) + ")";
                    }
                    a.gameObject.SetActive(true);
                    PanelTools.FindChild(TiHuanHou(i), "Jian").SetActive(false);
                }
                else if (isChange(i) == -1)
                {
                    UILabel a = PanelTools.FindChild<UILabel>(TiHuanHou(i), "Jian");

                    if (i == 5 || i == 6)
                    {
                        float d = (_equipArr[i] - EquipArr[i]) / 100.0f;
                        // No plus sign is added here, because the difference is negative and
                        // carries its own minus: -150 is shown as "(-1.5%)", and a flat -30 as
                        // "(-30)".
                        a.text = "(" + d.ToString("0.0") + "%)";
                    }
                    else
                    {
                        a.text = "(" + ((_equipArr[i] - EquipArr[i])) + ")";
                    }

                    a.gameObject.SetActive(true);
                    PanelTools.FindChild(TiHuanHou(i), "Jia").SetActive(false);
                }
                else
                {
                    PanelTools.FindChild(TiHuanHou(i), "Jia").SetActive(false);
                    PanelTools.FindChild(TiHuanHou(i), "Jian").SetActive(false);
                }
            }
        }
        #endregion


        /// <summary>
        /// Maps a slot index to its after-column label. The order follows the property types (0
        /// GongJi, 3 ShengMing, 9 ChuShiNengLiang), not the field order. Any other index returns
        /// null.
        /// </summary>
        private GameObject TiHuanHou(int _type)
        {
            switch (_type)
            {
                case 0:
                    gam = GongJi[1].gameObject;
                    break;
                case 1:
                    gam = WuFang[1].gameObject;
                    break;
                case 2:
                    gam = MoFang[1].gameObject;
                    break;
                case 3:
                    gam = ShengMing[1].gameObject;
                    break;
                case 4:
                    gam = SuDu[1].gameObject;
                    break;
                case 5:
                    gam = BaoJi[1].gameObject;
                    break;
                case 6:
                    gam = RenXing[1].gameObject;
                    break;
                case 7:
                    gam = MingZhong[1].gameObject;
                    break;
                case 8:
                    gam = ShanBi[1].gameObject;
                    break;
                case 9:
                    gam = ChuShiNengLiang[1].gameObject;
                    break;
                case 10:
                    gam = XueLiangHuiFu[1].gameObject;
                    break;
                case 11:
                    gam = NengLiangHuiFu[1].gameObject;
                    break;
                default:
                    gam = null;
                    break;
            }
            return gam;
        }

        /// <summary>
        /// Works on before minus after: a positive result means the stat dropped (-1), a negative
        /// one means it rose (1), and equal values give 0.
        /// </summary>
        private int isChange(int type)
        {
            if ((EquipArr[type] - _equipArr[type]) > 0)
            {
                return -1;
            }
            else if ((EquipArr[type] - _equipArr[type]) < 0)
            {
                return 1;
            }
            else 
            {
                return 0;
            }
        }

        /// <summary>
        /// 属性显示
        /// </summary>
        private void ProperShow(int _state, int[] equip)
        {
            // For ShengMing, GongJi, WuFang, MoFang, MingZhong and ShanBi, the sum of base
            // formula, HpSkillFormula and quality-tier total is scaled by CacluateQuality in units
            // of 1/10000. The equipment value is then added unscaled and the result truncated.
            // Example: 1000 + 0 + 200 = 1200, times 1.05 for 500, plus 300 from equipment, gives
            // 1560. Helpers take the property type, which is the equip index plus one (ShengMing:
            // type 4, equip[3]).
            ShengMing[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name308) + (int)(((int)BattleClient.Formula.HpFormula(mCard.data.HealthGrowth, mCard.data.CardHp, mCard.card.Level, mCard.card.Star, mCard.card.Quality) + BattleClient.Formula.HpSkillFormula(4, mCard) + CacluateQualityTotal(4)) * (1 + (CacluateQuality(4) / 10000.0f)) + equip[3]);
            GongJi[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name309) + (int)(((BattleClient.Formula.ApFormula(mCard.data.ApGrowth, mCard.data.Ap, mCard.card.Level, mCard.card.Star, mCard.card.Quality)
                                   + BattleClient.Formula.HpSkillFormula(1, mCard) + CacluateQualityTotal(1)) * (1 + (CacluateQuality(1) / 10000.0f))) + equip[0]);
            WuFang[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name310) + (int)(((BattleClient.Formula.DppFormula(mCard.data.DppGrowth, mCard.data.Dpp, mCard.card.Level, mCard.card.Star, mCard.card.Quality)
                                   + BattleClient.Formula.HpSkillFormula(2, mCard) + CacluateQualityTotal(2)) * (1 + (CacluateQuality(2) / 10000.0f))) + equip[1]);
            MoFang[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name311) + (int)(((BattleClient.Formula.DmpFormula(mCard.data.DmpGrowth, mCard.data.Dmp, mCard.card.Level, mCard.card.Star, mCard.card.Quality)
                                   + BattleClient.Formula.HpSkillFormula(3, mCard) + CacluateQualityTotal(3)) * (1 + (CacluateQuality(3) / 10000.0f))) + equip[2]);
            // SuDu, BaoJi and RenXing start from a flat data value and get no percentage scaling.
            SuDu[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name312) + (mCard.data.Sp + BattleClient.Formula.HpSkillFormula(5, mCard) + CacluateQualityTotal(5) + equip[4]);
            // The BaoJi and RenXing sums are in hundredths of a percent: 1234 is shown as
            // "12.34%".
            float sp = (float)((mCard.data.Cp + BattleClient.Formula.HpSkillFormula(6, mCard) + CacluateQualityTotal(6) + equip[5]) / 100.0f);
            BaoJi[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name313) + (sp).ToString("0.00") + "%";
            float spCard = (float)((mCard.data.Dcp + BattleClient.Formula.HpSkillFormula(7, mCard) + CacluateQualityTotal(7) + equip[6]) / 100.0f);
            RenXing[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name314) + (spCard).ToString("0.00") + "%";
            MingZhong[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name315) + (int)(((BattleClient.Formula.TpCardFormula(mCard.data.TpGrowth, mCard.data.Tp, mCard.card.Level, mCard.card.Star, mCard.card.Quality)
         + BattleClient.Formula.HpSkillFormula(8, mCard) + CacluateQualityTotal(8)) * (1 + (CacluateQuality(8) / 10000.0f))) + equip[7]);
            ShanBi[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name316) + (int)(((BattleClient.Formula.DtpCardFormula(mCard.data.DtpGrowth, mCard.data.Dtp, mCard.card.Level, mCard.card.Star, mCard.card.Quality)
                + BattleClient.Formula.HpSkillFormula(9, mCard) + CacluateQualityTotal(9)) * (1 + (CacluateQuality(9) / 10000.0f))) + equip[8]);
            // The last three stats are not scaled either. XueLiangHuiFu and NengLiangHuiFu start
            // from the level-grown values of GetHpHuifu and GetMpHuifu; ChuShiNengLiang starts
            // from zero.
            ChuShiNengLiang[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name118) + "：" + (int)(BattleClient.Formula.HpSkillFormula(10, mCard) + CacluateQualityTotal(10) + equip[9]);
            XueLiangHuiFu[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name119) + "：" + (int)(GetHpHuifu() + BattleClient.Formula.HpSkillFormula(11, mCard) + CacluateQualityTotal(11) + equip[10]);
            NengLiangHuiFu[_state].text = Singleton<StringManager>.me.GetById(StringIndex.Name120) + "：" + (int)(GetMpHuifu() + BattleClient.Formula.HpSkillFormula(12, mCard) + CacluateQualityTotal(12) + equip[11]);
        }

        #region 数值计算

        /// <summary>
        /// 计算生命回复
        /// </summary>
        private float GetHpHuifu()
        {
            Card card = UiCardData.me.card;

            float hfvalue = 0.0f;

            // Level 1 gives the base value, and each further level adds RhpGrowth: Rhp 10, growth
            // 2 and level 5 give 18.
            hfvalue = card.data.Rhp + (card.card.Level - 1) * card.data.RhpGrowth;

            return hfvalue;
        }

        /// <summary>
        /// 计算能量回复
        /// </summary>
        private float GetMpHuifu()
        {
            Card card = UiCardData.me.card;

            float hfvalue = 0.0f;

            // Same level-growth rule as GetHpHuifu, applied to the Rep fields.
            hfvalue = card.data.Rep + (card.card.Level - 1) * card.data.RepGrowth;

            return hfvalue;
        }


        /// <summary>
        /// 计算品质加成
        /// </summary>
        private int CacluateQualityTotal(int type)
        {
            Card card = UiCardData.me.card;
            int value = 0;

            // Tiers below the card's Quality count all five steps. The current tier counts only
            // the steps j for which Utils.getBitValue(j, Step) is true. Higher tiers add nothing.
            for (int i = 1; i <= 14; i++)
            {
                for (int j = 1; j <= 5; j++)
                {
                    if (card.card.Quality > i)
                    {
                        // The row id packs card, tier and step: card 12, tier 3, step 2 gives
                        // 12032. The row's Property is read directly, so every visited id needs a
                        // table row.
                        int id = card.card.Id * 1000 + i * 10 + j;
                        CardQualityLevelData data = Singleton<Table<CardQualityLevelData>>.me.GetById(id);

                        if (data.Property == type)
                        {
                            value = value + data.Value;
                        }
                    }
                    else if (card.card.Quality == i)
                    {
                        if (Utils.getBitValue(j, card.card.Step))
                        {
                            int id = card.card.Id * 1000 + i * 10 + j;
                            CardQualityLevelData data = Singleton<Table<CardQualityLevelData>>.me.GetById(id);

                            if (data.Property == type)
                            {
                                value = value + data.Value;
                            }
                        }

                    }
                }
            }
            return value;
        }

        
        /// <summary>
        /// 计算倾向属性
        /// </summary>
        private int CacluateQuality(int type)
        {
            Card card = UiCardData.me.card;
            int Level = 0;

            // Quality 2-3 checks one CardQualityProf entry, 4-6 checks two and 7-10 checks three.
            // Any other quality checks none and returns 0.
            if (card.card.Quality >= 2 && card.card.Quality < 4)
            {
                Level = 1;
            }
            else if (card.card.Quality >= 4 && card.card.Quality < 7)
            {
                Level = 2;
            }
            else if (card.card.Quality >= 7 && card.card.Quality < 11)
            {
                Level = 3;
            }

            // Returns on the first entry whose Property matches, so later entries of the same type
            // are not added. The value is in 1/10000 units, as ProperShow divides it.
            for (int i = 0; i < Level; i++)
            {
                ClassesData clas = Singleton<Table<ClassesData>>.me.GetById(card.data.CardQualityProf[i]);

                if (type == clas.Property)
                {
                    return clas.PrecentValue;
                }
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// 得到装备属性
        /// </summary>
        public void GetEquip(bool isQian)
        {
            // Replaces the array rather than clearing it, so each call starts from zeros.
            if (isQian)
            {
                EquipArr = new int[13];
            }
            else
            {
                _equipArr = new int[13];
            }
            // Each piece in cardEquip adds its base stat and its two star stats, counted as the
            // card's totals count them (a whole star, Star / 10, adds its AddadAttr value).
            for (int i = 0; i < cardEquip.Count; i++)
            {
                Equip equip = cardEquip[i];
                int addad1 = 0;
                int addad2 = 0;
                for (int j = 0; j < equip.equip.Star / 10; j++)
                {
                    addad1 += j < equip.EquipDatas.AddadAttr1Value.Length ? equip.EquipDatas.AddadAttr1Value[j] : 0;
                    addad2 += j < equip.EquipDatas.AddadAttr2Value.Length ? equip.EquipDatas.AddadAttr2Value[j] : 0;
                }
                // The base stat grows for each level above 1: value 100, growth 5 and level 4 add
                // 115 to that type's slot.
                CaculateEquipArr(equip.EquipDatas.BaseAttrProperty, equip.EquipDatas.BaseAttrValue + (equip.equip.Level - 1) * equip.EquipDatas.BaseAttrGrowth, isQian);
                // Star stats grow per star and add the summed AddadAttr bonuses: growth 3 at Star
                // 25 adds 75 plus the first two AddadAttr1Value entries.
                CaculateEquipArr(equip.EquipDatas.StarAttr1, equip.EquipDatas.StarAttr1Growth * equip.equip.Star + addad1, isQian);
                CaculateEquipArr(equip.EquipDatas.StarAttr2, equip.EquipDatas.StarAttr2Growth * equip.equip.Star + addad2, isQian);
            }
            // Bonds are read from the card panel's UICardTeZhi, so that panel must exist when this
            // runs.
            UICardTeZhi Tz = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardTeZhi;
            if (isQian)
            {
                // Both branches add the card panel's bonds (Flist), which the swap leaves as they
                // are. A type of 0 means "no property" and is skipped, because type - 1 would be -1.
                for (int i = 0; i < Tz.Flist.Count; i++)
                {
                    if (Tz.Flist[i].mType != 0)
                    {
                        EquipArr[Tz.Flist[i].mType - 1] += Tz.Flist[i].mTypeValue;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Tz.Flist.Count; i++)
                {
                    if (Tz.Flist[i].mType != 0)
                    {
                        _equipArr[Tz.Flist[i].mType - 1] += Tz.Flist[i].mTypeValue;
                    }
                }
            }
        }

        /// <summary>
        /// type is a 1-based property type stored at type - 1. Only types 1 to 13 fit the 13-slot
        /// arrays; any other type throws IndexOutOfRangeException.
        /// </summary>
        private void CaculateEquipArr(int type, int value, bool isQian)
        {
            if (isQian)
            {
                EquipArr[type - 1] += value;
            }
            else
            {
                _equipArr[type - 1] += value;
            }
        }
    }
}
