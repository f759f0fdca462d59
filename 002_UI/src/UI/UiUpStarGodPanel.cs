/*
 * Pop-up that shows a creature's attributes before and after an upgrade, side by side. onShow
 * places two head items and then calls updateGodProperty. updateGodProperty computes the stats
 * from the god data's mCardData and writes the pre labels. It then reselects the same card id and
 * calls UpdateNext. UpdateNext computes the stats again from the reselected data and the card list
 * entry, writes the nex labels, and fills the two head items. Unlike UiNewGodPanel, only the
 * current star's table row is added, not the sum of all star rows up to it.
 */
using System.Collections.Generic;
using DataMgr;
using UnityEngine;
namespace UI
{
    public class UiUpStarGodPanel : PanelBase
    {
        const PanelID id = PanelID.GodUpStarPanel;
     
        /// <summary>
        /// 生命值
        /// </summary>
        public UILabel preHp;
        
        /// <summary>
        /// Each nex label pairs with the pre label above it: pre holds values read before the
        /// reselect in updateGodProperty, nex holds values read after it.
        /// </summary>
        public UILabel nexHp;
        /// <summary>
        /// 攻击力
        /// </summary>
        public UILabel preattack;
        
        public UILabel nexattack;
        /// <summary>
        /// 物理防御力
        /// </summary>
        public UILabel preDpp;
        
        public UILabel nexDpp;
        /// <summary>
        /// 魔法防御力
        /// </summary>
        public UILabel preDmp;
        
        public UILabel nexDmp;
        /// <summary>
        /// 速度
        /// </summary>
        public UILabel preSp;
        
        public UILabel nexSp;
        /// <summary>
        /// 战力
        /// </summary>
        public UILabel preFp;
        
        public UILabel nexFp;
        
        public GameObject[] stars;
        
        public GameObject[] stars2;

        /// <summary>
        /// Two instances of prefabs[1], positioned in onShow and filled with HeadItem in
        /// UpdateNext.
        /// </summary>
        GameObject mHeadItem1;
        GameObject mHeadItem2;
        public UiUpStarGodPanel() :
            base(UiType.Pop)
        {}

        public override string GetResPath()
        {
            return "UiUpStarSuccess.prefab";
        }

        public override PanelID GetPanelID() {return PanelID.GodUpStarPanel;}

        /// <summary>
        /// prefabs must have at least two entries, because prefabs[1] is instantiated twice below.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.FindChild(Root, "ButtonBack");
            preHp = PanelTools.Find<UILabel>(Root, "Hp/Label");
            
            nexHp = PanelTools.Find<UILabel>(Root, "Hp/nLabel");
            
            preattack = PanelTools.Find<UILabel>(Root, "Attack/Label");
           
            nexattack = PanelTools.Find<UILabel>(Root, "Attack/nLabel");
           
            preDpp = PanelTools.Find<UILabel>(Root, "Dpp/Label");
            
            nexDpp = PanelTools.Find<UILabel>(Root, "Dpp/nLabel");
           
            preDmp = PanelTools.Find<UILabel>(Root, "Dmp/Label");
            
            nexDmp = PanelTools.Find<UILabel>(Root, "Dmp/nLabel");
           
            preSp = PanelTools.Find<UILabel>(Root, "Sp/Label");
            
            nexSp = PanelTools.Find<UILabel>(Root, "Sp/nLabel");
            
            preFp = PanelTools.Find<UILabel>(Root, "ZhanLi/ZhanLi1");
            
            nexFp = PanelTools.Find<UILabel>(Root, "ZhanLi/ZhanLi2");
            mHeadItem1 = PanelTools.AddChild(Root, prefabs[1]);
            mHeadItem2 = PanelTools.AddChild(Root, prefabs[1]);
            SetVisible(false);
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            // Closing only hides this pop-up; no data is changed.
            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
            // The two heads are placed at fixed local x positions −338 and −103 on each show.
            mHeadItem1.transform.localPosition = new Vector3(-338, 100, 0);
            mHeadItem2.transform.localPosition = new Vector3(-103, 100, 0);
            Singleton<Common.GameUIManager>.me.SetTopPanelDepth(Root, 0);
            updateGodProperty();
        }

        public void updateGodProperty()
        {
            CardTableData _godata = DataManager.getGodData().mCardData.data;
            if (_godata == null)
            {
                return;
            }
            Client.Data.Card _cardata = DataManager.getGodData().mCardData;
            // Only the row for the current star is read: for example, id 100001 at 3 stars reads
            // row 1000013 alone.
            AnimationUpStarData _animationUpStarData = Singleton<Table<AnimationUpStarData>>.me.GetById(_godata.Id*10+_cardata.card.Star);

            int Hp = _godata.CardHp + (int)((_godata.HealthGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                            + _animationUpStarData.Hp);
            int Attack = _godata.Ap + (int)((_godata.ApGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Ap);
            int DppNum = _godata.Dpp + (int)((_godata.DppGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Dpp);
            int DmpNum = _godata.Dmp + (int)((_godata.DmpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Dmp);
            int SpNum = _godata.Sp;
            // Crit and crit reduction are computed but not shown by this panel; only Hp, attack,
            // Dpp, Dmp, speed and Fp get labels.
            int TpNum = _godata.Cp;
            int DtpNum = _godata.Dcp;
            int HitTg = _godata.Tp + (int)((_godata.TpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Tp);
            int DodgeRatio = _godata.Dtp + (int)((_godata.DtpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Dtp);

            // Talents with a non-zero id and Target 0 add their GetTanlentValue amounts, using the
            // same keys as the main god panel.
            if (_cardata != null)
            {
                for (int i = 0; i < _cardata.card.Talent.Length; i++)
                {
                    if (_cardata.card.Talent[i] != 0)
                    {
                        TalentUpData mTalentData = DataManager.getGodData().getGodTalentData(_cardata.card.Talent[i]);
                        if (mTalentData.Target == 0)
                        {
                            Hp += DataManager.getGodData().GetTanlentValue(mTalentData, 4);
                            Attack += DataManager.getGodData().GetTanlentValue(mTalentData, 1);
                            DppNum += DataManager.getGodData().GetTanlentValue(mTalentData, 2);
                            DmpNum += DataManager.getGodData().GetTanlentValue(mTalentData, 3);
                            HitTg += DataManager.getGodData().GetTanlentValue(mTalentData, 8);
                            DodgeRatio += DataManager.getGodData().GetTanlentValue(mTalentData, 9);
                        }
                    }
                }
            }
            preHp.text = Hp.ToString();
            preattack.text = Attack.ToString();
            preDpp.text = DppNum.ToString();
            preDmp.text = DmpNum.ToString();
            preSp.text = SpNum.ToString();
            // Fp is taken directly from the card, not computed from the stats above.
            preFp.text = DataManager.getGodData().mCardData.card.Fp.ToString();

            // Reselecting the same card id must happen between the two passes: the pre labels keep
            // the values read before it, and UpdateNext reads mCardData after it.
            DataManager.getGodData().SetMCardData(DataManager.getGodData().mCardData.card.Id);

            UpdateNext();
        }
        public void UpdateNext()
        {
            CardTableData _godata = DataManager.getGodData().mCardData.data;
            if (_godata == null)
            {
                return;
            }
            // In this pass the star and talents come from the card list entry, while the level and
            // Fp still come from mCardData.
            Client.Data.Card _card = Singleton<Client.Data.CardList>.me.GetSingleGodCard(_godata.Id);
      
            AnimationUpStarData _animationUpStarData = Singleton<Table<AnimationUpStarData>>.me.GetById(_godata.Id * 10 + _card.card.Star);

            int Hp = _godata.CardHp + (int)((_godata.HealthGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                            + _animationUpStarData.Hp);
            int Attack = _godata.Ap + (int)((_godata.ApGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Ap);
            int DppNum = _godata.Dpp + (int)((_godata.DppGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Dpp);
            int DmpNum = _godata.Dmp + (int)((_godata.DmpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Dmp);
            int SpNum = _godata.Sp;
            int TpNum = _godata.Cp;
            int DtpNum = _godata.Dcp;

            int HitTg = _godata.Tp + (int)((_godata.TpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Tp);
            int DodgeRatio = _godata.Dtp + (int)((_godata.DtpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + _animationUpStarData.Dtp);

            if (_card != null)
            {
                for (int i = 0; i < _card.card.Talent.Length; i++)
                {
                    if (_card.card.Talent[i] != 0)
                    {
                        TalentUpData mTalentData = DataManager.getGodData().getGodTalentData(_card.card.Talent[i]);
                        if (mTalentData.Target == 0)
                        {
                            Hp += DataManager.getGodData().GetTanlentValue(mTalentData, 4);
                            Attack += DataManager.getGodData().GetTanlentValue(mTalentData, 1);
                            DppNum += DataManager.getGodData().GetTanlentValue(mTalentData, 2);
                            DmpNum += DataManager.getGodData().GetTanlentValue(mTalentData, 3);
                            HitTg += DataManager.getGodData().GetTanlentValue(mTalentData, 8);
                            DodgeRatio += DataManager.getGodData().GetTanlentValue(mTalentData, 9);
                        }
                    }
                }
            }
            nexFp.text = DataManager.getGodData().mCardData.card.Fp.ToString();
            nexHp.text = Hp.ToString();
            nexattack.text = Attack.ToString();
            nexDpp.text = DppNum.ToString();
            nexDmp.text = DmpNum.ToString();
            nexSp.text = SpNum.ToString();

            // Both heads are built over their prefab instances with the same card and differ only
            // in the last argument, 1 or 0.
            new HeadItem(mHeadItem1, DataManager.getGodData().mCardData, 1);
            new HeadItem(mHeadItem2, DataManager.getGodData().mCardData, 0);
        }
    }
}
