/*
 * Holds the state of the equipment being strengthened and computes the text, colors and coin costs
 * the strengthening screen shows. InitData loads one equip by id, copies its display fields, then
 * derives the star-level row id and the per-star growth values, so the other members depend on it
 * running first. The cost methods read the coin table row for each level and scale it by a factor
 * taken from equip type and quality, summing over the levels from a starting level up to the
 * player's team level. The text helpers turn an attribute type and value into a labelled string
 * with inline hex color tags that UILabel renders, and can also write into labels passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MsgDefine = Net.MsgDefine;
using HttpMgr = Net.HttpMgr;
using MsgData = Net.MsgData;
using UrlParam = Net.UrlParam;
using UI;
using Net.Data;
using Net;

namespace Client.Data
{
    /// <summary>
    /// One attribute entry: a numeric type, its display name and its value; AddAttrs holds a list
    /// of these.
    /// </summary>
    public class EquipShuXing
    {
        public int type;
        public string ShuXingName;
        public int value;
    }

    public class UiEquipStrengthData 
    {
        /// <summary>
        /// The equip InitData loaded; UpStarValue, GetZDCoin and the screen read its EquipDatas and
        /// equip fields, so InitData must run before them.
        /// </summary>
        public Equip  m_CurrentEquip;
        public string EquipName;
        public int EquipLevel = 0;
        public int EquipNeedLevel = 0;
        public int EquipQuality = 0;
        public int EquipCurrentPos = 0;
        public int EquipPos = 0;
        public int EquipCardId = 0;
        public int EquipId = 0;
        public string IconName;
        public string EquipDes;
        /// <summary>
        /// Star is the raw star count and StarNum the number of full tens reached, e.g. Star 25
        /// gives StarNum 2; UpStarValue uses StarNum to index the per-ten bonus arrays.
        /// </summary>
        public int Star = 0;
        public int StarNum = 0;
        public int suitId = 0;
        /// <summary>
        /// Set from the same CardId as EquipCardId; the screen tests it against 0 to decide whether
        /// the single-step team-level cap check applies.
        /// </summary>
        public int cardid = 0;
        public List<EquipShuXing> AddAttrs = new List<EquipShuXing>();
        public Dictionary<int, Equip[]> suites = new Dictionary<int, Equip[]>();
        public List<Equip> Equips = new List<Equip>();
        public ArrayList EnhanceDatas;
        /// <summary>
        /// Row id built as quality * 100 + Star by GetUpStarLevel, followed by the row read with
        /// that id.
        /// </summary>
        public int upStarLevelId = 0;
        public EquipStarLevelData upStarLevelData = null;
        /// <summary>
        /// Growth per star for the two star attributes, with the per-ten bonus added when Star sits
        /// exactly on a nonzero multiple of ten.
        /// </summary>
        public int UpstarValue1 = 0;
        public int UpstarValue2 = 0;

        /// <summary>
        /// 初始化当前强化装备
        /// </summary>
        /// <param name="id"></param>
       public void InitData(long id)
        {
        
            // All later fields are copied from this equip and from its item-table row.
            m_CurrentEquip = Singleton<EquipList>.me.GetSingleEquip(id);
            var item = new Item();
            item.item = Singleton<Table<ItemData>>.me.GetById(m_CurrentEquip.item.Id);
            var eData = m_CurrentEquip.EquipDatas;
            // Writes the equip data's quality onto the equip's own item, so anything else holding
            // this Equip object sees the same quality.
            m_CurrentEquip.item.Quality = eData.Quality;
            suitId = eData.SuiteId;
            EquipName = eData.Name;
            EquipLevel = m_CurrentEquip.equip.Level;
            EquipQuality = eData.Quality;
            EquipDes = item.item.Desc;
            EquipCurrentPos = eData.Type;
            EquipCardId = m_CurrentEquip.equip.CardId;
            EquipId = m_CurrentEquip.equip.Id;
            IconName = item.item.Icon;
            Star = m_CurrentEquip.equip.Star;
            StarNum = Star / 10;
            cardid = m_CurrentEquip.equip.CardId;
            // These two run last because they read Star, StarNum and EquipQuality set above;
            // called earlier they would use the previous equip's values.
            GetUpStarLevel();
            UpStarValue();

        }
        /// <summary>
        /// 获取强化大师的新加成
        /// </summary>
        private void GetUpStarLevel()
        {
            // Example: quality 3 and Star 25 give id 325; ids stay distinct per quality only while
            // Star stays below 100.
            upStarLevelId = (EquipQuality * 100) + (Star);
            upStarLevelData = Singleton<Table<EquipStarLevelData>>.me.GetById(upStarLevelId);

        }

        /// <summary>
        /// 获取装备类型
        /// </summary>
        /// <param name="_type">武器:1. 衣服:2. 项链:3. 戒指:4</param>
        /// <returns></returns>
        public string GetEquipType(int _type)
        {
            // Types 1 to 4 map to fixed string ids; any other type returns an empty string.
            var name = string.Empty;
            switch (_type)
            {
                case 1: name = Singleton<StringManager>.me.GetById(StringIndex.Name256); break;
                case 2: name = Singleton<StringManager>.me.GetById(StringIndex.Name259); break;
                case 3: name = Singleton<StringManager>.me.GetById(StringIndex.Name260); break;
                case 4: name = Singleton<StringManager>.me.GetById(StringIndex.Name261); break;
            }
            return name;
        }

        public void UpStarValue()
        {
            UpstarValue1 = m_CurrentEquip.EquipDatas.StarAttr1Growth;
            UpstarValue2 = m_CurrentEquip.EquipDatas.StarAttr2Growth;
            // The bonus is added only on an exact multiple of ten, at index StarNum - 1: Star 20
            // gives StarNum 2 and reads index 1. Star 0 is excluded so the index never becomes -1.
            if (Star % 10 == 0 && Star != 0)
            {
                UpstarValue1 = UpstarValue1 + (int)m_CurrentEquip.EquipDatas.AddadAttr1Value[StarNum - 1];
                UpstarValue2 = UpstarValue2 + (int)m_CurrentEquip.EquipDatas.AddadAttr2Value[StarNum - 1];
            }
        }

  

        public string GetDesc(ENUM_EQUIPATT eNUM_EQUIPATT)
        {
            // None yields the literal text NULL and any value without a case yields an empty
            // string; every other listed value looks up a fixed string id.
            var desc = string.Empty;
            switch (eNUM_EQUIPATT)
            {
                case ENUM_EQUIPATT.None:
                    desc = "NULL";
                    break;
                case ENUM_EQUIPATT.Ap:
               
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name109);
                    break;
                case ENUM_EQUIPATT.Dpp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name110);
                    break;
                case ENUM_EQUIPATT.Dmp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name111);
                    break;
                case ENUM_EQUIPATT.Hp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name112);
                    break;
                case ENUM_EQUIPATT.Sp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name113);
                    break;
                case ENUM_EQUIPATT.Cp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name114);
                    break;
                case ENUM_EQUIPATT.Dcp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name115);
                    break;
                case ENUM_EQUIPATT.Tp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name116);
                    break;
                case ENUM_EQUIPATT.Dtp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name117);
                    break;
                case ENUM_EQUIPATT.OriMp:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name118);
                    break;
                case ENUM_EQUIPATT.HpRe:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name119);
                    break;
                case ENUM_EQUIPATT.MpRe:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name120);
                    break;
                case ENUM_EQUIPATT.HpTake:
                    desc = Singleton<StringManager>.me.GetById(StringIndex.Name121);
                    break;

            }
            return desc;
        }

        /// <summary>
        /// 显示对应属性名字和值
        /// </summary>
        /// <param name="proType">属性类型的数值</param>
        /// <param name="value">分配的值</param>
        /// <returns></returns>
       public string ShowPropertyToChinese(int proType, int value, bool b = false, bool isbaifenbi = false,UILabel shuxingType = null, UILabel valueLab = null, bool boolen = false)
        {
            // Builds a colored "name +value" string. Trace with proType 1, value 50, isbaifenbi
            // and boolen false: attriName becomes the 42393AFF tag, the description, the 8c2300
            // tag, then " +50". Setting boolen true drops every color tag.
            string attriName = "";
            string valueString = "";

            if (isbaifenbi)
            {
                // With isbaifenbi set, types 6 and 7 are skipped here because the check further
                // down formats them anyway; other types divide by 100, so 1234 shows as 12.34%.
                if (proType == 6 || proType == 7)
                {
                }
                else
                {
                    valueString = (value / 100f).ToString("0.00") + "%";
                }

            }
            else
            {
                valueString = value.ToString();
            }
            if (!boolen)
            {
                attriName += "[42393AFF]";
            }
            attriName += GetDesc((ENUM_EQUIPATT)proType);

            // The name part is appended to whatever the label already holds, so repeated calls on
            // the same label accumulate text.
            if (shuxingType != null)
            {
     
                shuxingType.color = Color.white;
                shuxingType.text = shuxingType.text + attriName + "[8c2300] +";
        
            }
            // Types 6 and 7 are always shown as a percent of value / 100, whether or not
            // isbaifenbi is set.
            if (proType == 6 || proType == 7)
            {
                valueString = (value / 100f).ToString("0.00") + "%";
            }
            if (!boolen)
            {
                attriName += "[8c2300]";
            }

            attriName = attriName + " +" + valueString;

            // The value label gets only the value text, prefixed with the same value color tag
            // unless boolen is set.
            if (valueLab != null)
            {
                shuxingType.color = Color.white;
                if (!boolen)
                {
                    valueString = "[8c2300]" + valueString;
                }
                valueLab.text = valueString;

            }

            return attriName;
        }
        /// <summary>
        ///  显示对应属性名字和值 用于文本
        /// </summary>
        /// <param name="proType">属性类型的数值</param>
        /// <param name="value">分配的值</param>
        /// <returns></returns>
        public string ShowPropertyToChinese1(int proType, int value, bool b = false, bool isbaifenbi = false, UILabel shuxingType = null, UILabel valueLab = null, bool boolen = false)
        {
            // Same layout and rules as ShowPropertyToChinese, but with a white name tag and an
            // F06400FF value tag, whose RGB matches newYellor in the screen class.
            string attriName = "";
            string valueString = "";

            if (isbaifenbi)
            {
                if (proType == 6 || proType == 7)
                {
                }
                else
                {
                    valueString = (value / 100f).ToString("0.00") + "%";
                }

            }
            else
            {
                valueString = value.ToString();
            }
            if (!boolen)
            {
                attriName += "[FFFFFFFF]";
            }
            attriName += GetDesc((ENUM_EQUIPATT)proType);

            if (shuxingType != null)
            {

                shuxingType.color = Color.white;
                shuxingType.text = shuxingType.text + attriName + "[F06400FF] +";

            }
            if (proType == 6 || proType == 7)
            {
                valueString = (value / 100f).ToString("0.00") + "%";
            }
            if (!boolen)
            {
                attriName += "[F06400FF]";
            }

            attriName = attriName + " +" + valueString;

            if (valueLab != null)
            {
                shuxingType.color = Color.white;
                if (!boolen)
                {
                    valueString = "[F06400FF]" + valueString;
                }
                valueLab.text = valueString;

            }

            return attriName;
        }



        public string mString(int needLevel)
        {
            // Only 15, 35, 60 and 80 map to a digit string; any other level returns an empty
            // string.
            var goodLevel = string.Empty;
            switch (needLevel)
            {
                case 15:
                    goodLevel = "1";
                    break;
                case 35:
                    goodLevel = "2";
                    break;
                case 60:
                    goodLevel = "3";
                    break;
                case 80:
                    goodLevel = "4";
                    break;
            }

            return goodLevel;
        }


        public Color NameColor(int equipQuality)
        {
            // Qualities 1 to 5 map to fixed colors; any other quality keeps new Color(), whose
            // components are all zero, so the name draws fully transparent.
            var Color1 = new Color();
            switch (equipQuality)
            {
                case 1:
                    Color1 = Color.white;
                    break;
                case 2:
                    Color1 = new Color(36f / 255f, 174f / 255f, 66f / 255f, 1f);
                    break;
                case 3:
                    Color1 = new Color(28f / 255f, 85f / 255f, 221f / 255f, 1f);
                    break;
                case 4:
                    Color1 = new Color(183f / 255f, 37f / 255f, 170f / 255f, 1f);
                    break;
                case 5:
                    Color1 = new Color(234f / 255f, 173f / 255f, 12f / 255f, 1f);
                    break;


            }
            return Color1;
        }

        /// <summary>
        /// 普通强化
        /// </summary>
        /// <param name="_equip">装备</param>
        /// <param name="level">强化等级</param>
        /// <returns></returns>
        public int GetStrengthCoin(Equip _equip,int level)
        {
          // Looks up the coin-table row whose id is the level, scales NeedCoin by XiShu and rounds
          // up. Example: NeedCoin 101 with type 3 and quality 3 gives a factor of about 0.48, so
          // 48.48 rounds up to 49.
          var equipData = _equip.EquipDatas;
          var coinData = Singleton<Table<EquipCoinData>>.me.GetById(level);
          int costCoin = 0;
          costCoin = (int) Mathf.Ceil(coinData.NeedCoin * (float) XiShu(equipData.Type, equipData.Quality));
          return costCoin;
        }
        /// <param name="mEquip">装备</param>
        /// <param name="level">强化等级</param>
        /// <returns></returns>
        public int GetOneKeyRenCoin(Equip mEquip, int level)
        {
            // Sums raw NeedCoin for levels from level up to TeamLevel - 1, then applies 0.4 and
            // the factor once and truncates, unlike GetStrengthCoin, which rounds up per level.
            // Example: level 7 with team level 10 sums rows 7, 8 and 9. At or above the team level
            // the loop is skipped and the cost is 0.
            var cost = 0;
            for (int i = 0; i < Singleton<UserData>.me.player.TeamLevel - level; ++i)
            {
                cost += Singleton<Table<EquipCoinData>>.me.GetById(level + i).NeedCoin;
            }
            cost = (int)( 0.4f * XiShu(mEquip.EquipDatas.Type, mEquip.EquipDatas.Quality) * cost);
            return cost;
        }


        public int GetZiDongStrCoin(Equip _equip)
        {
            // Total of single-step costs from the equip's current level up to TeamLevel - 1, each
            // rounded up separately; 0 when the equip already meets the team level.
            var cost = 0;
            for (int i = 0; i < Singleton<UserData>.me.player.TeamLevel - _equip.equip.Level; i++)
            {
             
                cost += GetStrengthCoin(_equip,_equip.equip.Level + i);
            }

            return cost;
        }

        public int GetZDCoin(int level)
        {
            // Same sum as GetZiDongStrCoin, but it starts from a given level and always uses
            // m_CurrentEquip; the screen passes its locally advanced level during the
            // auto-strengthen animation.
            var cost = 0;
            for (int i = 0; i < Singleton<UserData>.me.player.TeamLevel - level; i++)
            {

                cost += GetStrengthCoin(m_CurrentEquip, level + i);
            }

            return cost;
        }

     double XiShu(int equipType, int equipQuality)
        {
           
            // Multiplies a type factor (1 for type 1, 0.9 for type 2, 0.8 otherwise) by a quality
            // factor (0.4, 0.6, 1.04 or 1.6 for qualities 2 to 5, unchanged for any other). Type 2
            // with quality 5 gives about 1.44. The float literals widen to double, so results
            // carry small float rounding.
            var zhekou = 1d;
            if (equipType == 1) //武器
            {
                zhekou = zhekou * (double)1f;
            }
            else if (equipType == 2)//衣服
            {
                zhekou = zhekou * (double)0.9f;
            }
            else
            {
                zhekou = zhekou * (double)0.8f;
            }
            if (equipQuality == 2) //绿色
            {
                zhekou = zhekou * (double)0.4f;
            }
            else if (equipQuality == 3)//蓝色
            {
                zhekou = zhekou * (double)0.6f;
            }
            else if (equipQuality == 4)
            {
                zhekou = zhekou * (double)1.04f;
            }
            else if (equipQuality == 5)
            {
                zhekou = zhekou * (double)1.6f;
            }
            return zhekou;
        }
        /// <summary>
        /// 装备属性转换为中文
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string ConvertAttTypeToChinese(int baseType, int value)
        {

            string formatValue;
            // Types 6 and 7 are divided by 10000 and use the P1 format, so 1234 becomes 0.1234 and
            // shows as 12.3 with a percent sign placed by the current culture;
            // ShowPropertyToChinese divides by 100 instead.
            if (baseType == 6 || baseType == 7)
            {
                formatValue = string.Format("{0:P1}", value / 10000f);
            }
            else
            {
                formatValue = value.ToString();
            }
            return GetDesc((ENUM_EQUIPATT)baseType) + "： +" + formatValue;
        }


        /// <summary>
        /// 强化界面属性的显示
        /// </summary>
        /// <param name="strengthPro">强化基础属性</param>
        /// <param name="arrPro1">进阶属性1</param>
        /// <param name="arrPro2">进阶属性2</param>
        /// <param name="boolen">强化面板还是一键强化面板</param>
        public void UpdataPropertyShow(UILabel strengthPro, UILabel arrPro1, UILabel arrPro2,Equip m_Equip, bool boolen = false)
        {
            // With boolen false the labels are reset to white so the inline color tags decide the
            // colors; with boolen true no tags are emitted and label colors stay as they were.
            if (!boolen)
            {
                strengthPro.color = Color.white;
                arrPro1.color = Color.white;
                arrPro2.color = Color.white;
            }
            // As the screen's own method does, the star bonus adds up every tier entry below
            // k. For example, Star 25 adds AddadAttr1Value[0] and [1].
            var k = m_Equip.equip.Star / 10;
            // The base attribute grows linearly from level 1: base 100 and growth 10 at level 5
            // give 100 + 4 * 10 = 140.
            strengthPro.text = ShowPropertyToChinese(m_Equip.EquipDatas.BaseAttrProperty, m_Equip.EquipDatas.BaseAttrValue + (m_Equip.equip.Level - 1) * m_Equip.EquipDatas.BaseAttrGrowth, false, false, null, null, boolen);
            string valueString = string.Empty;
            if (k == 0)
            {
                valueString = ShowPropertyToChinese(m_Equip.EquipDatas.StarAttr1, m_Equip.EquipDatas.StarAttr1Growth * m_Equip.equip.Star,false,false, null,null, boolen);
            }
            
            else
            {
                var value = 0;
                // The loop is bounded by array length, so a k beyond the array simply sums every
                // entry.
                for (int i = 0; i < m_Equip.EquipDatas.AddadAttr1Value.Length; i++)
                {
                    if (i < k)
                    {
                        value += m_Equip.EquipDatas.AddadAttr1Value[i];
                    }
                }
                valueString = ShowPropertyToChinese(m_Equip.EquipDatas.StarAttr1, m_Equip.EquipDatas.StarAttr1Growth * m_Equip.equip.Star + value, false, false, null, null, boolen);
            }
            arrPro1.text = valueString;

            string starPro1 = string.Empty;
            if (k == 0)
            {
                starPro1 = ShowPropertyToChinese(m_Equip.EquipDatas.StarAttr2, m_Equip.EquipDatas.StarAttr2Growth * m_Equip.equip.Star, false, false, null, null, boolen);
            }
            else
            {
                var value1 = 0;
                for (int i = 0; i < m_Equip.EquipDatas.AddadAttr2Value.Length; i++)
                {
                    if (i < k)
                    {
                        value1 += m_Equip.EquipDatas.AddadAttr2Value[i];
                    }
                }
                starPro1 = ShowPropertyToChinese(m_Equip.EquipDatas.StarAttr2, m_Equip.EquipDatas.StarAttr2Growth * m_Equip.equip.Star + value1, false, false, null, null, boolen);
            }
            arrPro2.text = starPro1;
           
        }


    }
}
