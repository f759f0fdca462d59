/*
 * Wraps one skill slot widget on the card screen. The constructor finds the slot's child widgets
 * and routes the upgrade button's click to OnSelectDelegate and the background's press to
 * OnPressDelegate. UpdateUi reads the card's skill at mPos and picks the active-skill branch
 * (skill.data, mPos < 3) or the passive-skill branch (skill.passData). It then sets the name, the
 * icon, a greyed or normal look, the level and a coin cost or "MAX". The skill id and SkillType
 * sent through the delegates are set only by UpdateUi, so they stay at their defaults until it
 * runs.
 */
using Client.Data;
using UnityEngine;
using System;

namespace UI
{
    internal class SkillItem
    {
        /// <summary>
        /// Raised by the upgrade button and by DefInit with the slot's id, type, passive flag and
        /// index.
        /// </summary>
        public delegate void SelectDelegate(SkillItem self, int skillId, int mNeedCoin, int SkillType, int IsPassiveSkill, int index);
        public SelectDelegate OnSelectDelegate;

        public delegate void PressDelegate(bool b, SkillItem self, int skillId, int index);
        public PressDelegate OnPressDelegate;

        public UISprite spIcon;
        public UILabel lbName;
        public UILabel lbLevel;
        public UILabel m_lbQuality;
        private UILabel m_goldLabel;
        private UISprite m_PlusSp;

        public GameObject m_upgradBtn;

        private GameObject m_gold;

        public Skill skill;

        public int m_level = 1;

        /// <summary>
        /// The level cap for active skills; passive skills lower it by 20 per step of mIndex above
        /// 1.
        /// </summary>
        private int maxLevel = 80;
        public bool mIsEnabled;
        public GameObject m_root;
        private int mNeedCoin;
        private string mDesc;
        private int mSkillId;
        private int mIndex;

        public int mPos;
        public int mQuality;
        public int SkillType;
        public int IsPassiveSkill;
        private bool Desstar = false;
        /// <summary>
        /// Static, so every SkillItem shares one cached copy of the upgrade-cost table, loaded on
        /// the first GetNeedCoin call.
        /// </summary>
        private static SkillUpCoinData[] AllSkillUp;
        /// <summary>
        /// mQuality is the card quality needed to unlock the slot, pos picks the entry in the
        /// card's skills array, and index is passed back unchanged through both delegates.
        /// </summary>
        public SkillItem(GameObject go, int quality, int pos, SkillItem.SelectDelegate selectDelegate, int index, SkillItem.PressDelegate pressDelegate)
        {
            
            m_root = go;
            mIndex = index;
            mPos = pos;
            mQuality = quality;
            OnSelectDelegate = selectDelegate;
            OnPressDelegate = pressDelegate;
            m_upgradBtn = PanelTools.Find(go, "ShengJiButton");
            UIEventListener.Get(m_upgradBtn).onClick = OnButtonUpgradClick;
            UIEventListener.Get(PanelTools.Find(go, "Bg")).onPress = OnButtonPressTips;
            spIcon = PanelTools.Find<UISprite>(go, "Sprite/Icon");
            lbLevel = PanelTools.Find<UILabel>(go, "Sprite/SkillLv");
            lbName = PanelTools.Find<UILabel>(go, "Sprite/SkName");
            m_lbQuality = PanelTools.Find<UILabel>(go, "JieSuo");
            m_goldLabel = PanelTools.Find<UILabel>(go, "Gold/Label");
            m_PlusSp = PanelTools.Find<UISprite>(go, "ShengJiButton/Background");
            m_gold  = PanelTools.Find(go, "Gold");
        }
        void OnButtonPressTips(GameObject go, bool b)
        {
            // Passes on the press state with whatever skill id the last UpdateUi stored.
            OnPressDelegate(b, this, mSkillId, mIndex);
        }

        private void OnButtonUpgradClick(GameObject go)
        {
            DefInit();
        }
        /// <summary>
        /// Public so other code can raise the same selection as a click on the upgrade button.
        /// </summary>
        public void DefInit()
        {
            OnSelectDelegate(this, mSkillId, mNeedCoin, SkillType, IsPassiveSkill, mIndex);
        }

        /// <summary>
        /// Scans the table in order and returns NeedCoin of the first row whose SkillLvl and
        /// SkillType both match. For example, level 5 and type 1 return the cost of the first row
        /// with SkillLvl 5 and SkillType 1. With no match it returns 0.
        /// </summary>
        private int GetNeedCoin(int skillLv, int skillType) {
            if (AllSkillUp == null)
            {
                AllSkillUp = Table<SkillUpCoinData>.me.datas;
            }
             for (int i = 0; i < AllSkillUp.Length; i++)
             {
                 if (AllSkillUp[i].SkillLvl == skillLv && AllSkillUp[i].SkillType == skillType)
                 {
                     return AllSkillUp[i].NeedCoin;
                 }
               
             }
             return 0;
        }

        public void UpdateUi()
        {
            // Resets the slot to its locked, empty look first. If the skill at mPos is null, the
            // slot stays this way, and the name and icon keep what an earlier call set.
            lbLevel.text = string.Empty;
            mIsEnabled = false;
            m_upgradBtn.SetActive(false);
            m_gold.SetActive(false);
            m_lbQuality.gameObject.SetActive(false);
            skill = Singleton<UiCardData>.me.card.skills[mPos];
            if (skill != null)
            {
                if (skill.data != null && mPos < 3)
                {

                    mSkillId = skill.data.Id;

                    IsPassiveSkill = 0;
                    // Active slots are 0 to 2, so SkillType equals mPos here.
                    SkillType = mPos - 0;

                    lbName.text = skill.data.SkillName;
                    spIcon.spriteName = skill.data.Icon;
                    // The slot unlocks only once the card's quality reaches the slot's mQuality;
                    // below that, the locked branch greys the icon.
                    if (Singleton<UiCardData>.me.card.card.Quality >= mQuality)
                    {
                        spIcon.atlas = Game.Ins.atlasSkill;
                        mIsEnabled = true;
                        m_upgradBtn.SetActive(true);
                        lbLevel.text = skill.data.Level.ToString();
                        m_level = skill.data.Level;
                        m_gold.SetActive(true);
                        // At level 80 or above, the gold sprite is switched off and the label
                        // shows "MAX" in the same red used for an unaffordable cost.
                        if (m_level >= maxLevel)
                        {
                            m_gold.GetComponent<UISprite>().enabled = false;
                            m_goldLabel.text = "MAX";
                            m_goldLabel.color = new Color(0.81f, 0.22f, 0.16f);
                        }
                        else {
                            m_goldLabel.text = GetNeedCoin(skill.data.Level, skill.data.Type).ToString();
                            // The cost label turns red when the cost is more than the player's
                            // coins, and orange (240, 100, 0) otherwise. The table is scanned a
                            // second time for this check.
                            m_goldLabel.color = GetNeedCoin(skill.data.Level, skill.data.Type) > Singleton<UserData>.me.player.Coin ?
                                new Color(0.81f, 0.22f, 0.16f) :
                                new Color(240f / 255f, 100f / 255f, 0f / 255f);
                        }

                       
                        // The plus sprite greys out when the skill level has reached the card
                        // level, the per-slot cap, or the player has no skill points.
                        // SkillMaxLevel is read at mPos - 1, so mPos 0 has no per-slot cap.
                        if (skill.data.Level == Singleton<UiCardData>.me.card.card.Level ||
                            (mPos > 0 && skill.data.Level == Singleton<UiCardData>.me.SkillMaxLevel[mPos - 1]) || Singleton<UserData>.me.player.SkillPoint.Value == 0)
                        {
                            m_PlusSp.atlas = Game.Ins.atlasIconGrey;
                        }
                        else {
                            m_PlusSp.atlas = Game.Ins.atlasIcon;
                        }
                    }
                    else
                    {
                        // A locked active slot shows its grey icon and the unlock text, and
                        // reports m_level as 1.
                        spIcon.atlas = Game.Ins.atlasSkillGrey;
                        m_level = 1;
                        m_lbQuality.text = Singleton<StringManager>.me.GetById(StringIndex.Name221);
                        m_lbQuality.gameObject.SetActive(true);
                    }
                    // The description is stored whether or not the slot is unlocked.
                    mDesc = skill.data.GetNewDesc(); 
                }
                
                else if (skill.passData != null)
                {
                    mSkillId = skill.passData.Id;

                    IsPassiveSkill = 1;
                    // This branch is reached when skill.data is null or mPos is 3 or more; the
                    // passive type counts from mPos 3, so mPos 3 gives SkillType 0.
                    SkillType = mPos - 3;
                    lbName.text = skill.passData.SkillName;
                    spIcon.spriteName = skill.passData.Icon;
                    if (Singleton<UiCardData>.me.card.card.Quality >= mQuality)
                    {
                        spIcon.atlas = Game.Ins.atlasSkill;
                        mIsEnabled = true;
                        m_upgradBtn.SetActive(true);
                        lbLevel.text = skill.passData.Level.ToString();
                        m_level = skill.passData.Level;
                        // The passive cap shrinks with mIndex: index 1 gives 80, index 2 gives 60
                        // and index 3 gives 40.
                        if (m_level >= maxLevel - ((mIndex - 1) * 20))
                        {
                            m_gold.GetComponent<UISprite>().enabled = false;
                            m_goldLabel.text = "MAX";
                            m_goldLabel.color = new Color(0.81f, 0.22f, 0.16f);
                        }
                        else
                        {
                            m_goldLabel.text = GetNeedCoin(skill.passData.Level, skill.passData.Type).ToString();
                            m_goldLabel.color = GetNeedCoin(skill.passData.Level, skill.passData.Type) > Singleton<UserData>.me.player.Coin ?
                                new Color(0.81f, 0.22f, 0.16f) :
                                new Color(240f / 255f, 100f / 255f, 0f / 255f);
                        }

                        // The plus sprite greys out when the passive level plus 20 * (mPos - 2)
                        // reaches the card level, when the level equals this slot's SkillMaxLevel
                        // entry, or when the player has no skill points. For example, mPos 3 with
                        // level 30 on a level-50 card gives 30 + 20 = 50, so it greys.
                        if (skill.passData.Level + 20 * (mPos - 2) >= Singleton<UiCardData>.me.card.card.Level ||
                            skill.passData.Level == Singleton<UiCardData>.me.SkillMaxLevel[mPos - 1] || Singleton<UserData>.me.player.SkillPoint.Value == 0)
                        {
                            m_PlusSp.atlas = Game.Ins.atlasIconGrey;
                        }
                        else {
                            m_PlusSp.atlas = Game.Ins.atlasIcon;
                        }
                        m_gold.SetActive(true);
                        
                    }
                    else
                    {
                        spIcon.atlas = Game.Ins.atlasSkillGrey;
                        m_level = 1;
                        // A locked passive slot that needs quality 4 shows Name220; any other
                        // requirement shows Name222.
                        if (mQuality == 4)
                        {
                            m_lbQuality.text = Singleton<StringManager>.me.GetById(StringIndex.Name220);
                        }
                        else
                        {
                            m_lbQuality.text = Singleton<StringManager>.me.GetById(StringIndex.Name222);
                        }
                        m_lbQuality.gameObject.SetActive(true);
                    }
                    mDesc = skill.passData.GetNewDesc(); 
                }
            }
                
            
        }
    }
}
