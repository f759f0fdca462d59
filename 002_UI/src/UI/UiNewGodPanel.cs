/*
 * Shows and upgrades creatures from one panel. Initimp binds the attribute labels and the three
 * tag buttons, each with a GodUpTypeItem marker. It also binds three MyGodItem heads for card ids
 * 100001 to 100003. When the selected card is owned, onShow and head clicks show the level/star
 * subpanel or the skill subpanel; otherwise they show the get page. UpdateShow keeps a single
 * UiCommon subpanel visible and tracks it in mNowShowCommon. While the panel is shown, the god
 * data calls UpdateSingleRed through the callback set in onShow, and onHide clears it.
 * updateGodProperty adds up base values, level growth, cumulative star rows and talent bonuses
 * into the attribute labels.
 */
using DataMgr;
using System.Collections.Generic;
using UnityEngine;
namespace UI
{
    public class UiNewGodPanel : PanelBase
    {
        const PanelID id = PanelID.GodPanel;
        /// <summary>
        /// Holds the three head items in the order they are created in Initimp, that is, card ids
        /// 100001, 100002, 100003.
        /// </summary>
        List<MyGodItem> _items = new List<MyGodItem>();
        UILabel mGodHp;
        /// <summary>
        /// 攻击力
        /// </summary>
        UILabel mGodAtt;
        /// <summary>
        /// 物理防御力
        /// </summary>
        UILabel mGodDpp;
        /// <summary>
        /// 魔法防御力
        /// </summary>
        UILabel mGodDmp;
        /// <summary>
        /// 速度
        /// </summary>
        UILabel mGodSpeed;
        /// <summary>
        /// 暴击率
        /// </summary>
        UILabel mGodTp;
        /// <summary>
        /// 暴伤减免
        /// </summary>
        UILabel mGodDtp;
        /// <summary>
        /// 命中
        /// </summary>
        UILabel mGodMingZhong;
        /// <summary>
        /// 闪避
        /// </summary>
        UILabel mGodShanBi;
        /// <summary>
        /// 获得途径
        /// </summary>
        UILabel mGodDecs;

        GodTag showTag;
        /// <summary>
        /// Slot 0 is level, 1 is star and 2 is skill, matching the buttons bound in Initimp;
        /// UpdateTagItemState loops over exactly three slots.
        /// </summary>
        GodUpTypeItem[] tagItems = new GodUpTypeItem[3];
        public UiGodUpLevelAndStarPanel mUpStarLevelPanel;
        public UiGodSkillPanel mGodSkillPanel;
        UiWeiHuoDePanel mGodWeiHuoDePanel;
        UIGodModel mGodModel;
        /// <summary>
        /// Holds the subpanel currently shown. UpdateShow hides it before showing another, and
        /// UpdateCommon refreshes it. It stays null until the first UpdateShow with a non-null
        /// argument.
        /// </summary>
        UiCommon mNowShowCommon;

        GameObject tagBtns;
        GameObject proObj;

        GameObject upStarTagRed;
        GameObject upLevelTagRed;
        GameObject upSkillTagRed;

        public UiNewGodPanel()
            : base(UiType.Normal)
        { }

        public override PanelID GetPanelID() { return PanelID.GodPanel; }

        public override string GetResPath()
        {
            return "";
        }

        /// <summary>
        /// prefabs must have at least two entries, because prefabs[1] becomes the skill panel's
        /// item template.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mGodWeiHuoDePanel = PanelTools.Find<UiWeiHuoDePanel>(Root, "WeiHuoDe");
            mUpStarLevelPanel = PanelTools.Find<UiGodUpLevelAndStarPanel>(Root, "UpLevelAndStar");
            mGodSkillPanel = PanelTools.Find<UiGodSkillPanel>(Root, "JiNeng");
            mGodModel = PanelTools.Find<UIGodModel>(Root, "UpLevelAndStar/God/UiCardModel");
            mGodHp = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/ShengMing");
            mGodAtt = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/GongJi");
            mGodDpp = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/WuLiFangYu");
            mGodDmp = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/MoFaFangYu");
            mGodSpeed = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/SuDu");
            mGodTp = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/BaoJi");
            mGodDtp = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/BaoShangJianMian");
            mGodMingZhong = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/MingZhong");
            mGodShanBi = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/ShuXingXianShi/ShanBi");
            mGodDecs = PanelTools.Find<UILabel>(Root, "UiAnchorLeft/ShuXing/MingZi/MiaoShu");
            tagBtns = PanelTools.Find(Root, "BottomButtin");
            proObj = PanelTools.Find(Root, "UiAnchorLeft");

            mGodSkillPanel.skillItem = prefabs[1];
            upLevelTagRed = PanelTools.Find(Root, "BottomButtin/ShengJiButton/RedPoint");
            upStarTagRed = PanelTools.Find(Root, "BottomButtin/ShengXingButton/RedPoint");
            upSkillTagRed = PanelTools.Find(Root, "BottomButtin/JiNengButton/RedPoint");
            // All three buttons share OnTagClick, which tells them apart by their GameObject
            // names.
            UIEventListener.Get(PanelTools.Find(Root, "BottomButtin/ShengJiButton")).onClick = OnTagClick;
            UIEventListener.Get(PanelTools.Find(Root, "BottomButtin/ShengXingButton")).onClick = OnTagClick;
            UIEventListener.Get(PanelTools.Find(Root, "BottomButtin/JiNengButton")).onClick = OnTagClick;

            tagItems[0] = PanelTools.Find(Root, "BottomButtin/ShengJiButton").AddComponent<GodUpTypeItem>();
            tagItems[0].Init(GodTag.UpLevel);
            tagItems[1] = PanelTools.Find(Root, "BottomButtin/ShengXingButton").AddComponent<GodUpTypeItem>();
            tagItems[1].Init(GodTag.UpStar);
            tagItems[2] = PanelTools.Find(Root, "BottomButtin/JiNengButton").AddComponent<GodUpTypeItem>();
            tagItems[2].Init(GodTag.UpSkill);

            // Heads TouXiang1 to TouXiang3 get card ids 100000 + i, that is, 100001 to 100003. A
            // click on any of them goes to OnChooseGodClick with the clicked object.
            for (int i = 1; i <= 3; i++)
            {
                MyGodItem item = PanelTools.Find(Root, "AnchorTopLeft/TouXiang" + i).AddComponent<MyGodItem>();
                item.Init(100000 + i);
                UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/TouXiang" + i)).onClick = OnChooseGodClick;
                _items.Add(item);
            }
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            SetVisible(false);
        }

        /// <summary>
        /// The button that leads to getting a creature while none is owned: the get button of the
        /// not-owned page. The guide points at it.
        /// </summary>
        public GameObject m_activationBtn
        {
            get { return mGodWeiHuoDePanel.goGet; }
        }

        /// <summary>
        /// Does what a tap on m_activationBtn does.
        /// </summary>
        public void OnActivationHandle(GameObject go)
        {
            // Replays whatever click handler is registered on the get button, passing the button
            // itself; if no handler is set, nothing happens.
            UIEventListener listener = UIEventListener.Get(m_activationBtn);
            if (listener.onClick != null)
            {
                listener.onClick(m_activationBtn);
            }
        }

        public void SetActionDo(System.Action actionDo)
        {
            // Stores the callback on the level/star subpanel as its UpdateExp.
            mUpStarLevelPanel.UpdateExp = actionDo;
        }
        public void UpdateCommon()
        {
            if (mNowShowCommon != null)
            {
                mNowShowCommon.UpdateUi();
            }
        }
        /// <summary>
        /// Only the first model name is used. If the model already shows it, the model's state is
        /// left alone. Otherwise the allowed states are reset to spell02 and idle02, both 0, before
        /// the switch.
        /// </summary>
        public void SetGodData(CardTableData _godata)
        {
            if (_godata == null)
            {
                return;
            }
            if (mGodModel.IsShow(_godata.ModelName[0]))
            {
                return;
            }
            mGodModel.m_canShowState = new Dictionary<string, int>();
            mGodModel.m_canShowState.Add("spell02", 0);
            mGodModel.m_canShowState.Add("idle02", 0);
            UpdateUi(_godata.ModelName[0]);
        }

        public void UpdateRedPoint()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].UpdateRedPoint();
            }
        }

        public void UpdateUi(string ModelName)
        {
            mGodModel.SwitchModel(ModelName);
        }

        protected override void onShow()
        {
            base.onShow();

            // The tag buttons and the attribute block are turned on first, and then turned off
            // again below if the selected card is not owned.
            tagBtns.SetActive(true);
            proObj.SetActive(true);
            mUpStarLevelPanel.EffectUpLevel.SetActive(false);
            // For an owned card, the tag red points are refreshed first, then the subpanel for the
            // current tag is shown, then the attributes are filled.
            if (DataManager.getGodData().IsHaveGod())
            {
                UpdateTagRedPoint();
                ShowGodTag();
                updateGodProperty();
            }
            else
            {
                tagBtns.SetActive(false);
                proObj.SetActive(false);
                // For a card that is not owned, the get page is shown with the picture for the god
                // data's showGodId.
                UpdateShow(mGodWeiHuoDePanel);
                mGodWeiHuoDePanel.UpdateGodTex(DataManager.getGodData().showGodId);
            }
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].UpdateIcon();
                _items[i].UpdateRedPoint();
                // Every head refreshes its icon, red point and state, whichever branch ran above.
                _items[i].UpdateState();
            }

            // From here until onHide, the god data calls UpdateSingleRed for red point changes.
            DataManager.getGodData().UpdateGodRedPoint = UpdateSingleRed;
            //神兽典的跳转
            if (DataManager.getGainData().m_panelType == PanelFromType.GodAnimal)
            {
                // When the gain data's panel type is GodAnimal, the game is asked right away to
                // switch to the gain panel.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
            }
        }

        protected override void onHide()
        {
            base.onHide();
            mUpStarLevelPanel.ResTimeCD();
            // Clearing the callback stops the god data from updating red points on this panel
            // while it is hidden.
            DataManager.getGodData().UpdateGodRedPoint = null;
        }

        /// <summary>
        /// Passing null shows the current subpanel again without changing it. Passing the current
        /// subpanel hides it and then shows it again.
        /// </summary>
        void UpdateShow(UiCommon common)
        {
            if (common == null)
            {
                mNowShowCommon.Show();
                return;
            }
            if (mNowShowCommon != null)
            {
                mNowShowCommon.Hide();
            }
            mNowShowCommon = common;
            common.Show();
        }

        /// <summary>
        /// If SetTag returns true, the click ends without a redraw. If it returns false, or the
        /// button name matches none of the three, ShowGodTag redraws from the data's showTag.
        /// </summary>
        void OnTagClick(GameObject go)
        {
            if (go.name.Contains("ShengXingButton"))
            {
                if (DataManager.getGodData().SetTag(GodTag.UpStar))
                {
                    return;
                }
            }
            else if (go.name.Contains("ShengJiButton"))
            {
                if (DataManager.getGodData().SetTag(GodTag.UpLevel))
                {
                    return;
                }
            }
            else if (go.name.Contains("JiNengButton"))
            {
                if (DataManager.getGodData().SetTag(GodTag.UpSkill))
                {
                    return;
                }
            }
            ShowGodTag();
        }
        void UpdateTagItemState()
        {
            for (int i = 0; i < 3; i++)
            {
                tagItems[i].UpdateState();
            }
        }
        /// <summary>
        /// When no card is selected, all three red points are left as they are. Otherwise each red
        /// point follows its check for the selected card's id.
        /// </summary>
        public void UpdateTagRedPoint()
        {
            if (DataManager.getGodData().mCardData == null)
            {
                return;
            }
            upLevelTagRed.SetActive(DataManager.getGodData().CheckUpLevelRedPoint(DataManager.getGodData().mCardData.data.Id));

            upSkillTagRed.SetActive(DataManager.getGodData().CheckSkillRedPoint(DataManager.getGodData().mCardData.data.Id));
            upStarTagRed.SetActive(DataManager.getGodData().CheckUpStarRedPoint(DataManager.getGodData().mCardData.data.Id));
        }

        /// <summary>
        /// The level and star red points refresh only while their own tag is shown. The skill red
        /// point and every head's red point refresh on each call.
        /// </summary>
        public void UpdateSingleRed()
        {
            if (DataManager.getGodData().showTag == GodTag.UpLevel)
            {
                upLevelTagRed.SetActive(DataManager.getGodData().CheckUpLevelRedPoint(DataManager.getGodData().mCardData.data.Id));
            }
            if (DataManager.getGodData().showTag == GodTag.UpStar)
            {
                upStarTagRed.SetActive(DataManager.getGodData().CheckUpStarRedPoint(DataManager.getGodData().mCardData.data.Id));
            }
            upSkillTagRed.SetActive(DataManager.getGodData().CheckSkillRedPoint(DataManager.getGodData().mCardData.data.Id));
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].UpdateRedPoint();
            }
        }

        /// <summary>
        /// Level and star share mUpStarLevelPanel, and both load the selected card's model into it;
        /// skill shows mGodSkillPanel. Any other tag leaves the current subpanel as it is, but the
        /// tag markers are still refreshed.
        /// </summary>
        void ShowGodTag()
        {
            mUpStarLevelPanel.EffectUpLevel.SetActive(false);
            switch (DataManager.getGodData().showTag)
            {
                case GodTag.UpLevel:
                case GodTag.UpStar:
                    UpdateShow(mUpStarLevelPanel);
                    SetGodData(DataManager.getGodData().mCardData.data);
                    break;
                case GodTag.UpSkill:
                    UpdateShow(mGodSkillPanel);
                    break;
            }
            UpdateTagItemState();
        }
        void OnChooseGodClick(GameObject go)
        {
            MyGodItem temp = go.GetComponent<MyGodItem>();
            // The clicked head's card is selected before IsHaveGod runs, so the check and
            // everything after it see the new selection.
            DataManager.getGodData().SetMCardData(temp.cardid);
            if (DataManager.getGodData().IsHaveGod())
            {
                tagBtns.SetActive(true);
                proObj.SetActive(true);
                ShowGodTag();
                updateGodProperty();
                UpdateTagRedPoint();
            }
            else
            {
                tagBtns.SetActive(false);
                proObj.SetActive(false);
                UpdateShow(mGodWeiHuoDePanel);
                mGodWeiHuoDePanel.UpdateGodTex(temp.cardid);
            }
            // Only the heads' states are refreshed here, not their icons or red points.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].UpdateState();
            }
        }
        /// <summary>
        /// Holds the star bonus sums in slots 0 Hp, 1 Ap, 2 Dpp, 3 Dmp, 4 Tp, 5 Dtp; GetStarPro
        /// refills them on each call.
        /// </summary>
        private int[] starPros;
        /// <summary>
        /// Adds up the star table rows for stars 1 to star, with each row keyed by id*10 + star.
        /// For id 100001 at 3 stars, rows 1000011, 1000012 and 1000013 are added together. With
        /// star 0, every slot stays 0.
        /// </summary>
        private void GetStarPro(int id, int star)
        {
            starPros = new int[6];
            for (int i = 1; i <= star; i++)
            {
                AnimationUpStarData _animationUpStarData = Singleton<Table<AnimationUpStarData>>.me.GetById(
                                        id * 10 + i);
                starPros[0] += _animationUpStarData.Hp;
                starPros[1] += _animationUpStarData.Ap;
                starPros[2] += _animationUpStarData.Dpp;
                starPros[3] += _animationUpStarData.Dmp;
                starPros[4] += _animationUpStarData.Tp;
                starPros[5] += _animationUpStarData.Dtp;
            }
        }
        /// <summary>
        /// Each growing stat is base + growth × (level − 1) + star sum, with the growth part cut to
        /// an int. For example, base 500, growth 12.5, level 3 and star sum 40 give 500 + (int)(25
        /// + 40) = 565. At level 1, growth adds nothing.
        /// </summary>
        public void updateGodProperty()
        {
            CardTableData _godata = DataManager.getGodData().mCardData.data;
            if (_godata == null)
            {
                return;
            }
            // The star count and talents come from the card list's entry for this god, while the
            // level comes from the god data's mCardData.
            Client.Data.Card _cardata = Singleton<Client.Data.CardList>.me.GetSingleGodCard(_godata.Id);

            GetStarPro(_godata.Id, _cardata.card.Star);

            int Hp = _godata.CardHp + (int)((_godata.HealthGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                            + starPros[0]);
            int Attack = _godata.Ap + (int)((_godata.ApGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + starPros[1]);
            int DppNum = _godata.Dpp + (int)((_godata.DppGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + starPros[2]);
            int DmpNum = _godata.Dmp + (int)((_godata.DmpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + starPros[3]);
            // Speed, crit and crit reduction use the table values alone, with no level, star or
            // talent part added.
            int SpNum = _godata.Sp;
            int TpNum = _godata.Cp;
            int DtpNum = _godata.Dcp;
            int HitTg = _godata.Tp + (int)((_godata.TpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + starPros[4]);
            int DodgeRatio = _godata.Dtp + (int)((_godata.DtpGrowth * (DataManager.getGodData().mCardData.card.Level - 1))
                        + starPros[5]);

            if (_cardata != null)
            {
                // Talent id 0 is skipped. Only talents with Target 0 add to the stats, using
                // GetTanlentValue keys 4 Hp, 1 attack, 2 Dpp, 3 Dmp, 8 hit and 9 dodge.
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
            mGodHp.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name308) + Hp;
            mGodAtt.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name309) + Attack;
            mGodDpp.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name310) + DppNum;
            mGodDmp.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name311) + DmpNum;
            mGodSpeed.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name312) + SpNum;
            // Crit values are divided by 100 and shown with one decimal: for example, Cp 1250
            // shows 12.5%.
            mGodTp.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name313) + ((float)TpNum / 100).ToString("0.0") + "%";
            mGodDtp.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name314) + ((float)DtpNum / 100).ToString("0.0") + "%";
            mGodMingZhong.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name315) + HitTg;
            mGodShanBi.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name316) + DodgeRatio;
            // The description label shows the table's Desc text directly, with no label prefix.
            mGodDecs.text = _godata.Desc;
        }
    }
}
