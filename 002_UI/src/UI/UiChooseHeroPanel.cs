/*
 * Plays a three-card reveal during the guide and lets the player pick one card. On show, each card
 * in turn flies to its slot while growing; after the last card lands, each card in turn flips with
 * AnimationRotate. The shared index field drives both chains through EndDo callbacks and is reset
 * between them. After the last flip the buttons appear, and a click sends the chosen card id to
 * the server. The reply grants the reward, saves guide progress and opens the acquire-talk panel,
 * which leads on to the call-hero panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DataMgr;
using Net;
using Client.Data;
namespace UI
{
    /// <summary>
    /// 抽卡动画
    /// </summary>
    public class UiChooseHeroPanel : PanelBase
    {
        private const PanelID id = PanelID.ChooseHeroPanel;
        private GameObject btns;
        private GameObject[] cards = new GameObject[3];
        private GameObject[] cardsPos = new GameObject[3];
        /// <summary>
        /// Card ids for Button1 to Button3. Initimp renames each button to its id so OnBtnClick can
        /// read the choice back from the name.
        /// </summary>
        private int[] cardids = new int[] { 1004, 1038, 1040 };
        //动画索引
        private int index;
        public override PanelID GetPanelID()
        {
            return PanelID.ChooseHeroPanel;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            btns = PanelTools.Find(Root, "Buttons");
            // cards is ordered Card2, Card1, Card3, and cards[i] flies to CardPos(i+1), so Card2
            // goes to CardPos1.
            cards[0] = PanelTools.Find(Root, "Card2");
            cards[1] = PanelTools.Find(Root, "Card1");
            cards[2] = PanelTools.Find(Root, "Card3");

            for (int i = 0; i < 3; i++)
            {
                 cards[i].transform.localScale=Vector3.zero;
                cardsPos[i] = PanelTools.Find(Root, "CardPos" + (i + 1));
                UIEventListener.Get(PanelTools.Find(btns, "Button" + (i + 1))).onClick = OnBtnClick;
                PanelTools.Find(btns, "Button" + (i + 1)).name = cardids[i].ToString();
            }
            btns.SetActive(false);
            SetVisible(false);
        }

        private void OnBtnClick(GameObject go)
        {
            // Clicks are ignored unless instance 10202 is present and the guide roll has not yet
            // been done.
            if (!UserData.me.player.Instance.Instances.ContainsKey(10202) || UserData.me.player.OneTime.GuideSelectRollDone)
            {
                return;
            }
            HttpMgr.me.SendMsg("card/guideroll", CallBack, false, UrlParam.GenParams("id", int.Parse(go.name)));

        }
       

        void CallBack(List<MsgData> jsonData)
        {
            SetVisible(false);
            DataManager.getCallRewardData().OnGetReward(jsonData);

            Utils.setGuideValue(27);
            GuideManager.me.SendToSeverSave();

            // The back callback is set before the switch so the talk panel returns to the
            // call-hero panel. onBackFun clears it again so later uses of that panel are not
            // redirected.
            PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = onBackFun;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel, null, true);
            AudioManager.me.Play("Audios/ui/U_0015");
        }
        void onBackFun(ActionObject aobj)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallHeroPanel, null, true);
            PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = null;
        }
        protected override void onShow()
        {
            base.onShow();
            for (int i = 0; i < 3; i++)
            {
                cards[i].transform.localScale = Vector3.zero; 
                // The texture draws above the info sprite (50 over 49) until ChangeBg swaps the
                // order mid-flip.
                PanelTools.Find<UITexture>(cards[i], "Texture").depth = 50;
                PanelTools.Find<UISprite>(cards[i], "XinXi/Sprite").depth = 49;
            } 
            btns.SetActive(false);
            index = 0;
            PlayEffectAnimation();
        }
        private void PlayEffectAnimation()
        {
            // Once all three cards have landed, index restarts at 0 for the flip chain.
            if (index == 3)
            {
                index = 0;
                PlayRotateAanimation();
                return;
            }
           // Only one card moves at a time: AnimationPos's EndDo calls back here for the next
           // card, and AnimationScrol grows the card over the same half second.
           AnimationPos aniPos = cards[index].AddComponent<AnimationPos>();
           aniPos.EndDo = AddAction;
           cards[index].AddComponent<AnimationScrol>();
            aniPos.Init(cardsPos[index].transform.localPosition);
            index++;
        }
        void AddAction()
        {
            PlayEffectAnimation();
        }

        private void PlayRotateAanimation()
        {
            if (index == 3)
            {
                ShowBtn();
                return;
            }
            AnimationRotate animationRotate = cards[index].AddComponent<AnimationRotate>();
            animationRotate.EndDo = AddAction1;
            animationRotate.ChangeBg=ChangeBg;
            // index already points past this card when its ChangeBg fires, which is why ChangeBg
            // uses index - 1.
            index++;
        }
        void ShowBtn()
        {
            btns.SetActive(true);
        }

        void AddAction1()
        {
            PlayRotateAanimation();
        }

        void ChangeBg()
        {
            // At the flip's midpoint the sprite moves above the texture (3 over 2).
            PanelTools.Find<UITexture>(cards[index - 1], "Texture").depth = 2;
            PanelTools.Find<UISprite>(cards[index -1], "XinXi/Sprite").depth = 3;
        }
    }
}
