/*
 * Shows the result panel after a card's quality is raised. It compares the card's HP and attack
 * before and after a stats refresh, shows the new fight power, and, for quality 2, 4 or 7, shows
 * the unlocked skill and the next occupation. Initimp runs once: it builds two head items and
 * caches the child widgets that onShow later fills each time the panel opens. The close button and
 * CloseViewByGuide both hide the panel and then try to start the follow-up card-list guides.
 */
using System.Collections.Generic;
using Client.Data;
using UnityEngine;
using Client;

namespace UI
{
    /// <summary>
    /// Panel shown after a card's quality upgrade succeeds; everything it shows is read from the
    /// UiCardData.me and UiAdvancedTipsData.me singletons when the panel opens.
    /// </summary>
    public class UiUpQualitySuccess : PanelBase
    {
        // tag
        private const PanelID id = PanelID.QualitySuccessPanel;

        public UITexture skillIcon;
        public UILabel skillDesc;
        public GameObject skill;
        public GameObject zhiye;
        public UILabel zhiyeLab;
        public UILabel zhiyeNameLab;
        public UILabel skillname;
        public UILabel lbattack;
        public UILabel lbattack2;
        public UISprite ProIcon;

        private UILabel pLastHp;
        private UILabel pNextHp;
        private UILabel pLastAtt;
        private UILabel pNextAtt;
        private UISprite pDi;
        private UISprite pBgZu;
        private UISprite mSkillIcon;
        private UISprite mZhiYeIcon;
        private GameObject mHeadItem1;
        private GameObject mHeadItem2;

        public GameObject guideCloseBtn;
        protected override void onInitView()
        {
            base.onInitView();
            // Re-enables clicks on the card screen once this panel is created.
            UiCardData.me.isCanClick = true;
        }

        /// <summary>
        /// 获取资源路径
        /// </summary>
        /// <returns>返回资源数据</returns>
        public override string GetResPath()
        {
            return "UiUpQualitySuccess.prefab";
        }

        /// <summary>
        /// 获取界面ID
        /// </summary>
        /// <returns>返回界面ID</returns>
        public override PanelID GetPanelID()
        {
            return id;
        }

        /// <summary>
        /// Caches widgets by their path under Root; onShow relies on every one of these lookups
        /// having been done.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            // Both head items come from the same prefab at index 1, so prefabs needs at least two
            // entries; onShow later positions and fills the two copies separately.
            mHeadItem1 = PanelTools.AddChild(Root, prefabs[1]);
            mHeadItem2 = PanelTools.AddChild(Root, prefabs[1]);
            // The back button is both the panel's close button and the widget the guide points at.
            guideCloseBtn = m_clostBtn = PanelTools.FindChild(Root, "ButtonBack");
            skill = PanelTools.FindChild(Root, "Skill");
            zhiye = PanelTools.FindChild(Root, "ZhiYe");
            zhiyeLab = PanelTools.Find<UILabel>(Root, "ZhiYe/desLabel");
            zhiyeNameLab = PanelTools.Find<UILabel>(Root, "ZhiYe/nameLabel");

            skillIcon = PanelTools.Find<UITexture>(Root, "Skill/Texture");
            skillDesc = PanelTools.Find<UILabel>(Root, "Skill/desLabel");
            skillname = PanelTools.Find<UILabel>(Root, "Skill/nameLabel");
            lbattack = PanelTools.Find<UILabel>(Root, "attackLabel");
            lbattack2 = PanelTools.Find<UILabel>(Root, "attack2Label");
            mSkillIcon = PanelTools.Find<UISprite>(Root, "Skill/Texture/skillIcon");
            mZhiYeIcon = PanelTools.Find<UISprite>(Root, "ZhiYe/Texture/skillIcon");
            pLastHp = PanelTools.Find<UILabel>(Root, "Hp/Label");
            pNextHp = PanelTools.Find<UILabel>(Root, "Hp/nLabel");
            pLastAtt = PanelTools.Find<UILabel>(Root, "Attack/Label");
            pNextAtt = PanelTools.Find<UILabel>(Root, "Attack/nLabel");
            pDi = PanelTools.Find<UISprite>(Root, "Bg3/Di");
            pBgZu = PanelTools.Find<UISprite>(Root, "Bg3/BeiJingZu/BeiJingZu");
            // The panel starts hidden and only appears when it is shown.
            SetVisible(false);
        }


        protected override void OnCloseBtnClick(GameObject go)
        {
            // The panel is hidden first; the second guide is tried only if the first one does not
            // start.
            SetVisible(false);
            //点击任意位置关闭//////////////引导
            if(!GuideManager.me.StartGuide(GuideType.CardQualityupBackListHero)
                && !GuideManager.me.StartGuide(GuideType.CardQualityupBackListHero2))
            {
            }
        }

        /// <summary>
        /// 强制引导关闭界面
        /// </summary>
        public void CloseViewByGuide()
        {
            // Passes null because the close handler never uses the clicked object.
            OnCloseBtnClick(null);
        }

        protected override void onShow()
        {
            base.onShow();
            // The "last" values must be read before UpdateCardPropertyAndFP recalculates the card
            // in place, so the old and new values can be shown side by side.
            pLastHp.text = UiCardData.me.card.data.FinalHp.ToString();
            pLastAtt.text = UiCardData.me.card.data.FinalAttack.ToString();
            UserData.me.UpdateCardPropertyAndFP(ref UiCardData.me.card);
            pNextHp.text = UiCardData.me.card.data.FinalHp.ToString();
            pNextAtt.text = UiCardData.me.card.data.FinalAttack.ToString();
            // Positions are set again on every show, so the two head items always sit 235 units
            // apart on the same row.
            mHeadItem1.transform.localPosition = new Vector3(-338, 100, 0);
            mHeadItem2.transform.localPosition = new Vector3(-103, 100, 0);
            // Quality is 1-based on the card, so one is subtracted before it goes into the
            // formula.
            int quality = UiCardData.me.card.card.Quality - 1;
            // The old fight power comes from the quality area's saved value, while the new one is
            // the card's Fp after the refresh above.
            lbattack.text = " " + UiCardData.me.qualityArea.lastFightPower;
            lbattack2.text = UiCardData.me.card.card.Fp.ToString();

            //得到升级到下一阶需要的经验
            float exp = BattleClient.Formula.ApFormula(UiCardData.me.card.data.ApGrowth,
                UiCardData.me.card.data.Ap, UiCardData.me.card.card.Level,
                UiCardData.me.card.card.Star, quality);
            // Full layout is restored first, with the tall background at height 452 and the base
            // strip at height 188, so the default case can shrink it again if a previous show
            // changed it.
            skill.SetActive(true);
            zhiye.SetActive(true);
            pDi.gameObject.SetActive(true);

            pBgZu.height = 452;
            pBgZu.gameObject.transform.localPosition = new Vector3(0, -24, 0);
            pDi.height = 188;
            pDi.transform.localPosition = new Vector3(-3, -164, 0);
            // Only qualities 2, 4 and 7 unlock something. Quality 2 reads the active skill data
            // from skill slot 1, while 4 and 7 read passive data from slots 3 and 4. Each of these
            // cases also shows the next occupation.
            switch (UiCardData.me.card.card.Quality)
            {
                case 2:
                    skillDesc.text = UiCardData.me.card.skills[1].data.GetNewDesc();
                    skillname.text = UiCardData.me.card.skills[1].data.SkillName;
                    mSkillIcon.spriteName = UiCardData.me.card.skills[1].data.Icon;
                    mZhiYeIcon.spriteName = "Occupation/" + UiAdvancedTipsData.me.nextData.Icon.ToString();
                    zhiyeLab.text = UiAdvancedTipsData.me.nextData.Desc;
                    zhiyeNameLab.text = UiAdvancedTipsData.me.nextData.Name;
                    new HeadItem(mHeadItem1, UiCardData.me.card, 2, 0, 1f, true);
                    new HeadItem(mHeadItem2, UiCardData.me.card, 0, 1, 1f, true);
                    break;
                case 4:
                    skillDesc.text = UiCardData.me.card.skills[3].passData.GetNewDesc();
                    skillname.text = UiCardData.me.card.skills[3].passData.SkillName;
                    mSkillIcon.spriteName = UiCardData.me.card.skills[3].passData.Icon;
                    mZhiYeIcon.spriteName = "Occupation/" + UiAdvancedTipsData.me.nextData.Icon.ToString();
                    zhiyeLab.text = UiAdvancedTipsData.me.nextData.Desc;
                    zhiyeNameLab.text = UiAdvancedTipsData.me.nextData.Name;
                    new HeadItem(mHeadItem1, UiCardData.me.card, 2, 0, 1f, true);
                    new HeadItem(mHeadItem2, UiCardData.me.card, 0, 1, 1f, true);
                    break;
                case 7:
                    skillDesc.text = UiCardData.me.card.skills[4].passData.GetNewDesc();
                    skillname.text = UiCardData.me.card.skills[4].passData.SkillName;
                    mSkillIcon.spriteName = UiCardData.me.card.skills[4].passData.Icon;
                    mZhiYeIcon.spriteName = "Occupation/" + UiAdvancedTipsData.me.nextData.Icon.ToString();
                    zhiyeLab.text = UiAdvancedTipsData.me.nextData.Desc;
                    zhiyeNameLab.text = UiAdvancedTipsData.me.nextData.Name;
                    new HeadItem(mHeadItem1, UiCardData.me.card, 2, 0, 1f, true);
                    new HeadItem(mHeadItem2, UiCardData.me.card, 0, 1, 1f, true);
                    break;
                // Any other quality hides the skill and occupation blocks and shrinks the
                // background from 452 to 254, moving it up to y 75 so it still frames the stat
                // rows.
                default:
                    skill.SetActive(false);
                    zhiye.SetActive(false);
                    pDi.gameObject.SetActive(false);
                    pBgZu.height = 254;
                    pBgZu.gameObject.transform.localPosition = new Vector3(0, 75, 0);
                    new HeadItem(mHeadItem1, UiCardData.me.card, 2, 0, 1f, true);
                    // Unlike the unlocking cases, the second head item is built with 0 instead of
                    // 1 as its fourth argument.
                    new HeadItem(mHeadItem2, UiCardData.me.card, 0, 0, 1f, true);
                    break;
            }

            // 启动引导逻辑/////////////////////////////////引导
            if (!GuideManager.me.StartGuide(GuideType.Talk1))
                if (!GuideManager.me.StartGuide(GuideType.Talk2))
                { }
        }

    }
}
