/*
 * Shows the card at the head of the call-reward card list as a newly acquired hero, then removes
 * it from that list so the next showing takes the following card. onShow reads the front entry's
 * Changed count to choose between two views: a transform tip with the detail sections hidden, or
 * the full view with positioning text, description, property graph and two skill rows. It fills
 * labels, texture, stars, class icon and 3D model from the card table, then replays the head
 * texture's alpha, position and scale tweens. The back button hides the panel and passes control
 * to m_actionBackFun, or to onFinishBack when none is set, which reopens the call-reward panel.
 */
using DataMgr;
using Net.Data;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UiAccquireTalk : PanelBase
    {
        private const PanelID id = PanelID.AccquireTalkPanel;
        /// <summary>
        /// Four star objects, Star1 to Star4; SetStar activates at most one of them, chosen by the
        /// card's star count minus one.
        /// </summary>
        private GameObject[] pStar = new GameObject[4];                  //获取到的English的星星数量
        private UITexture mCardHeadTex;                      //获得的English头像
        private UILabel mCardName;          //获得的English头像下方的名字
        private UILabel mDesc;                   //获得的English描述
        private UILabel m_TransformTips;         //提示信息
        private CardTableData mCardData;         //English数据表
        private global::UiCardModel cardModel;               //English模型
        private UISprite CardPro;                     //English的职业
        private UILabel CardDesc;                      //English的描述
        private UILabel HeroNameLable;
        private UILabel DingWeiDes;                    //定位标签
        private Transform BaGuaTu;                   //八卦图parent
        private bool m_isShowDialog = false;
        /// <summary>
        /// Values handed to the two skill rows' InitInfo in order: row 0 gets 2 and row 1 gets 1.
        /// </summary>
        private int[] mSkillArray = new int[] { 2, 1 };

        private ChouKaJiBan jiban;                  //橱窗背景

        private GameObject SkillDesPanel;            //过场下方技能描述panel;

        private TweenAlpha Tealpha;
        private TweenPosition Teposition;
        private TweenScale Tescale;

        private UiCapacityModel m_CapacityGraphics;

        public GameObject BackBtn;
        /// <summary>
        /// When set, this is called with null instead of onFinishBack after the back button hides
        /// the panel.
        /// </summary>
        public System.Action<ActionObject> m_actionBackFun;
        public List<UIAcquireSkillDesItem> _skillItem;
        
        public override string GetResPath()
        {
            return "UiAcquireTalk.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.AccquireTalkPanel;
        }

        /// <summary>
        /// Looks up every widget under Root by path once. The position and scale tweens are taken
        /// from the object that carries the alpha tween, so onShow can restart all three together.
        /// The panel ends hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mCardHeadTex = PanelTools.Find<UITexture>(Root, "Texture");
            mCardName = PanelTools.Find<UILabel>(Root, "MingZi/Label");
            mDesc = PanelTools.Find<UILabel>(Root, "IntroduceLbl");
            m_TransformTips = PanelTools.Find<UILabel>(Root, "TipsLable");
            cardModel = PanelTools.FindChild<global::UiCardModel>(Root, "UiCardModel");
            CardPro = PanelTools.Find<UISprite>(Root, "MingZi/ZhiYe");
            CardDesc = PanelTools.Find<UILabel>(Root, "XinXi/JieShao");
            DingWeiDes = PanelTools.Find<UILabel>(Root, "Dingwei/DingweiDes");
            BaGuaTu = PanelTools.Find<Transform>(Root, "BaGuaTu");
            jiban = PanelTools.Find<ChouKaJiBan>(Root, "UiCardJiban");
            SkillDesPanel = PanelTools.Find(Root, "SKillDes");

            Tealpha = PanelTools.FindChild<TweenAlpha>(Root, "Texture");
            m_CapacityGraphics = PanelTools.Find<UiCapacityModel>(Root, "BaGuaTu/3DModel");

            Teposition = Tealpha.GetComponent<TweenPosition>();
            Tescale = Tealpha.GetComponent<TweenScale>();

            _skillItem = new List<UIAcquireSkillDesItem>();
            // Star objects are named from 1, so index i maps to Star(i+1).
            for (int i = 0; i < 4; ++i)
            {
                pStar[i] = PanelTools.Find(Root, "Star/Star" + (i + 1));
            }

            BackBtn = PanelTools.FindChild(Root, "Button");
            UIEventListener.Get(BackBtn).onClick = ButtonBackClick;
            SetVisible(false);
        }

        /// <summary>
        /// Binds UiCardSkillItem0 and UiCardSkillItem1 under SKillDes to mSkillArray's entries in
        /// order; the loop count must not exceed that array's length.
        /// </summary>
        public void SetSkillDes()
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject skill = PanelTools.Find(Root, "SKillDes/UiCardSkillItem" + i);
                UIAcquireSkillDesItem skillDes = Utils.getComponentSingleton<UIAcquireSkillDesItem>(skill);
                skillDes.InitInfo(skill, mSkillArray[i]);
            }
        }

        protected override void onShow()
        {
            base.onShow();
            // Changed above 1, e.g. 3, builds the tip as Name275, then 3 in green NGUI colour
            // markup, then Name276, and hides the detail sections; 0 or 1 shows them with an empty
            // tip.
            if (DataManager.getCallRewardData().mCardList[0].Card.Changed > 1)
            {
                m_isShowDialog = false;
                IsShow(false);
                m_TransformTips.text = Singleton<StringManager>.me.GetById(StringIndex.Name275) + "[99ff00]" +
                    DataManager.getCallRewardData().mCardList[0].Card.Changed + "[-]" +
                    Singleton<StringManager>.me.GetById(StringIndex.Name276);
            }
            else
            {
                m_isShowDialog = true;
                m_TransformTips.text = string.Empty;
                IsShow(true);
            }

            // Every read of mCardList[0] below refers to the same card until the RemoveAt further
            // down.
            mCardData = Singleton<Table<CardTableData>>.me.GetById(DataMgr.DataManager.getCallRewardData().mCardList[0].Card.Id);
            mCardHeadTex.mainTexture = Singleton<ResourceManager>.me.Load<Texture2D>("Cards/" + mCardData.Card2DFigure);
            mCardName.text = mCardData.CardName;
            mDesc.text = mCardData.Desc;
            // A Feature of "0" in the table means no positioning text, so the label is blanked.
            DingWeiDes.text = mCardData.Feature.Equals("0") ? string.Empty : mCardData.Feature;
            m_CapacityGraphics.Init(mCardData.PropertyGraph);

            // Skill rows are filled whenever the sections show, Changed at most 1.
            if (DataManager.getCallRewardData().mCardList[0].Card.Changed <= 1)
            {
                SetSkillDes();
            }

            // Star counts from 1, so a 3-star card activates pStar[2] only.
            SetStar(mCardData.Star - 1);
            // Must stay before the RemoveAt, because setProIcon reads mCardList[0] for the card's
            // quality.
            setProIcon();

            // Consumes the shown card. If the list is empty on entry, the first mCardList[0]
            // access above throws before this point.
            DataManager.getCallRewardData().mCardList.RemoveAt(0);
            CardDesc.text = mCardData.Desc;
            // Only the first model name is used.
            string cardModelName = mCardData.ModelName[0];
            UpdateTheModel(cardModelName);

            // Resetting before playing forward makes each showing replay the entrance from the
            // start.
            Tealpha.ResetToBeginning();
            Teposition.ResetToBeginning();
            Tescale.ResetToBeginning();

            Tealpha.PlayForward();
            Teposition.PlayForward();
            Tescale.PlayForward();
        }

        /// <summary>
        /// Passing true activates the positioning label and its parent, the description's parent,
        /// the BaGuaTu group and the skill panel; passing false deactivates them.
        /// </summary>
        private void IsShow(bool isHide)
        {
            DingWeiDes.gameObject.SetActive(isHide);
            CardDesc.gameObject.transform.parent.gameObject.SetActive(isHide);
            DingWeiDes.transform.parent.gameObject.SetActive(isHide);
            BaGuaTu.gameObject.SetActive(isHide);
            SkillDesPanel.SetActive(isHide);
        }

        /// <summary>
        /// Starts the HeroCall2Talk guide only when called with true; the default argument does
        /// nothing.
        /// </summary>
        public void UpdateGuide(bool isFromGuide = false)
        {
            if (isFromGuide)
            {
                Singleton<GuideManager>.me.StartGuide(GuideType.HeroCall2Talk);
            }
        }

        /// <summary>
        /// Maps the front card's quality to a class row. Quality in [1,2) uses CardProf, [2,4) uses
        /// CardQualityProf[0], [4,7) uses index 1, [7,11) uses index 2, and 11 or more also ends on
        /// index 2. For example, quality 5 gives cardIndex 1, and the icon comes from
        /// CardQualityProf[1]. A quality below 1 leaves cardIndex at 0.
        /// </summary>
        void setProIcon()
        {
            int cardIndex = 0;
            ClassesData cardClassData;
            Net.Data.Card card = DataManager.getCallRewardData().mCardList[0].Card;

            if (card.Quality >= 1 && card.Quality < 2)
            {//橘色
                cardIndex = -1;
            }
            else if (card.Quality >= 2 && card.Quality < 4)
            {//绿色
                cardIndex = 0;
            }
            else if (card.Quality >= 4 && card.Quality < 7)
            {//蓝色
                cardIndex = 1;
            }
            else if (card.Quality >= 7 && card.Quality < 11)
            {//紫色
                cardIndex = 2;
            }
            else if (card.Quality >= 11)
            {//金色
                cardIndex = 11;
            }

            // -1 and 11 are markers, not array indexes; 11 is redirected to index 2.
            if (cardIndex == -1)
            {
                cardClassData = Singleton<Table<ClassesData>>.me.GetById(mCardData.CardProf);
            }
            else if (cardIndex == 11)
            {
                cardClassData = Singleton<Table<ClassesData>>.me.GetById(mCardData.CardQualityProf[2]);
            }
            else
            {
                cardClassData = Singleton<Table<ClassesData>>.me.GetById(mCardData.CardQualityProf[cardIndex]);
            }
            // A missing class row leaves the previous sprite in place.
            if (cardClassData != null)
                CardPro.spriteName = "Occupation/" + cardClassData.Icon.ToString();
        }

        //更新专门为招魂展示的English模型
        void UpdateTheModel(string cardModelName)
        {
            cardModel.SwitchModel(cardModelName);
        }

        //设置星数
        void SetStar(int index)
        {
            // Activates only the star at index; an index outside 0–3 hides all four.
            for (int i = 0; i < 4; ++i)
            {
                if (index == i)
                {
                    pStar[i].SetActive(true);
                }
                else
                {
                    pStar[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides the panel first, then calls m_actionBackFun when it is set, else onFinishBack.
        /// </summary>
        public void ButtonBackClick(GameObject go)
        {
            SetVisible(false);
            if (m_isShowDialog)
            {
                if (m_actionBackFun == null)
                {
                    onFinishBack(null);
                }
                else
                {
                    m_actionBackFun(null);
                }
            }
            else
            {
                if (m_actionBackFun == null)
                {
                    onFinishBack(null);
                }
                else
                {
                    m_actionBackFun(null);
                }
            }
        }

        void onFinishBack(ActionObject actObj)
        {
            // Sets the call-reward panel's state, switches to it as the only panel, then calls its
            // DelayExec.
            PanelManage.me.GetPanel<UiCallReward>(PanelID.CallRewardPanel).setState(true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallRewardPanel, null, true);
            PanelManage.me.GetPanel<UiCallReward>(PanelID.CallRewardPanel).DelayExec();
        }

        public void ClosePanel()
        {
            SetVisible(false);
        }
    }
}
