/*
 * Drives a tutorial overlay that points a hand at a target, blocks other input with a full-screen
 * background, and reports completion through a callback. Each of the three setup methods resets
 * the click flags, stores the callback and places the transparent button over the target. A press
 * on that button runs onClickHandle, which saves guide progress and invokes the callback. The
 * first background press after a setup goes to OnBgClickhandle. It either hides the panel in
 * auto-hide mode, forwards to onClickHandle when the background itself counts as the target, or
 * dismisses the tip and reveals the hand. Initimp must run before any setup method, since it
 * resolves every child they use.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UI;
using BattleClient;

namespace UI
{
    public class UIGuidePanel : PanelBase
    {
        const PanelID id = PanelID.GuidePanel;
        GameObject HandSp;
        GameObject HandReal;
        GameObject TipsGo;
        UILabel TipsLabel;
        /// <summary>
        /// Set by each setup method and cleared in onHide, so a press after hiding invokes nothing.
        /// </summary>
        Action onBackHandler;
        UIPlaySound uiPlaySound;
        /// <summary>
        /// Go and Go1 are the clones made by updateFromeGotoGo; the next setup destroys them
        /// through destroyGo.
        /// </summary>
        GameObject Go;
        GameObject Go1;
        GameObject HandAnimation;
        GameObject Bg;
        GameObject m_alphaBtn; 
        /// <summary>
        /// When true, the first background press completes the step as if the target had been
        /// pressed.
        /// </summary>
        bool IsClickBg;

        UiGuideModel cardModel;
        GameObject mGridGuid1;//特殊情况1的gird
        GameObject mGridGuid2;//特殊情况2的gird
        /// <summary>
        /// This is the target that ReLocationHandSp re-reads. The two-target and grid setups set it
        /// to null, so no relocation happens there.
        /// </summary>
        GameObject m_objDest;
        /// <summary>
        /// When true, onClickHandle skips the GuideManager save; every setup resets it to false.
        /// </summary>
        public bool IsSendSave = false;

        /// <summary>
        /// Every setup sets it to true and the first background press clears it, so OnBgClickhandle
        /// acts at most once per setup.
        /// </summary>
        bool LockClick;//点击锁
        GameObject m_objDuiWeiGongJi;
        public bool IsAutoHideSelf = false;//true：点击就消失
        /// <summary>
        /// Holds 1 after updateFromeGotoGo and 0 after the other setups; in mode 1, HideShow keeps
        /// m_alphaBtn hidden and the cloned items take presses through their own colliders.
        /// </summary>
        private int mIntoType;//进入界面的类型 
        public UIGuidePanel()
        {
        }

        public override string GetResPath()
        {
            return "GuidePanel.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.GuidePanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            // Needs at least three prefabs. Entries 1 and 2 become the two extra grids that
            // updatePosAlphaGuid can show.
            mGridGuid1 = PanelTools.AddChild(Root,prefabs[1]); //隐藏自身
            mGridGuid2 = PanelTools.AddChild(Root, prefabs[2]); //卡牌升阶


            HandSp = PanelTools.FindChild(Root, "hand");
            HandReal = PanelTools.FindChild(HandSp,"Sprite");
            HandAnimation = PanelTools.FindChild(HandSp, "UiHandTip");
            TipsGo = PanelTools.FindChild(Root, "iconTalk");
            TipsLabel = PanelTools.FindChild<UILabel>(TipsGo, "Label");
            Bg = PanelTools.FindChild(Root,"bg");
            UIEventListener.Get(Bg).onClick = OnBgClickhandle;
            m_alphaBtn = PanelTools.FindChild(Root, "Btn");
            
            cardModel = PanelTools.Find<UiGuideModel>(Root, "iconTalk/cardModel");


            mGridGuid1.transform.localPosition = new Vector3(80,42,0);
            mGridGuid2.transform.localPosition = new Vector3(-18, 42, 0);
            // The buttons on both grids go to the background handler, so pressing one counts as a
            // background press and obeys LockClick.
            UIEventListener.Get(PanelTools.FindChild(mGridGuid1, "Button")).onClick = OnBgClickhandle;
            UIEventListener.Get(PanelTools.FindChild(mGridGuid2, "Button")).onClick = OnBgClickhandle;


            if (cardModel != null && cardModel.caModelCamera != null)
            {
                Vector3 pos = cardModel.caModelCamera.transform.localPosition;
                pos.x = 10000;
                cardModel.caModelCamera.transform.localPosition = pos;
            }
            m_objDuiWeiGongJi = PanelTools.FindChild(Root, "DuiWeiGongJi");
            // The panel stays hidden until a guide step shows it.
            SetVisible(false);

        }

        protected override void onShow()
        {
            // Runs only after Initimp has resolved the children. Each show moves the panel to top
            // depth and reloads the named guide character model.
            if (isInit)
            {
                mDepthCount = 0;
                GameUIManager.me.SetTopPanelDepth(Root, mDepthCount);
                cardModel.caModelCamera.fieldOfView = 50;
                UpdateTheModel("xinshouzhidaoyuan");
            }
        }
        void HideShow(bool b)
        {
            HandSp.SetActive(b);
            if (mIntoType == 1)
            {
                m_alphaBtn.SetActive(false);
            }
            else
            {
                m_alphaBtn.SetActive(b);
            }
        }
        void UpdateTheModel(string cardModelName)
        {
            cardModel.SwitchModel(cardModelName);
        }

        /// <summary>
        /// 隐藏小手的动画
        /// </summary>
        public void HideEffect()
        {
            HandAnimation.SetActive(false);
        }

        /// <summary>
        /// 隐藏小手
        /// </summary>
        public void HideHand()
        {
            HandReal.SetActive(false);
        }

        /// <summary>
        /// 隐藏碰撞体
        /// </summary>
        public void HideCollider()
        {
            Bg.SetActive(false);
        }

        /// <summary>
        /// Sets the hand's local x and y outright and keeps z.
        /// </summary>
        public void AdjustHandPosition(Vector2 offset)
        {
            Vector3 pos = HandSp.transform.localPosition;
            pos.x = offset.x;
            pos.y = offset.y;
            HandSp.transform.localPosition = pos;
        }
        /// <summary>
        /// Adds the offset instead: a hand at (100, 50) shifted by (10, -20) ends at (110, 30).
        /// </summary>
        public void AdjustHandPosition1(Vector2 offset)
        {
            Vector3 pos = HandSp.transform.localPosition;
            pos.x += offset.x;
            pos.y += offset.y;
            HandSp.transform.localPosition = pos;
        }
        public void AdjustBoxcolliderPosition(Vector2 offset)
        {
            Vector3 pos = m_alphaBtn.transform.localPosition;
            pos.x = offset.x;
            pos.y = offset.y;
            m_alphaBtn.transform.localPosition = pos;
        }


        public void AdjsutTipsAndRolePosition(Vector2 offset, bool isRight = false)
        {

        }
        /// <summary>
        /// The sound plays only when a callback exists, the target had a UIPlaySound,
        /// BattleClientDebug has no instance and sound is enabled.
        /// </summary>
        void onClickHandle(GameObject go)
        {

            if (!IsSendSave)
            {
                GuideManager.me.SendToSeverSave();
            }

            if (onBackHandler != null)
            {
                onBackHandler();

                if (uiPlaySound != null)
                {
                    if (BattleClientDebug.GetInstance() == null)
                    {
                        if (GameData.Ins.canSoundPlay)
                            uiPlaySound.Play();
                    }
                }
            }
        }
        /// <summary>
        /// 调整界面位置
        /// </summary>
        /// <param name="handPos"></param>
        /// <param name="go"></param>
        /// <param name="back"></param>
        /// <param name="tipsText"></param>
        public void updatePosAlpha(Vector3 handPos, GameObject go, Action back, string tipsText = null)
        {
            Debuger.Log("-----------------------------------------------------------guide start  updatePosAlpha:handPos(" + handPos.ToString() + ")");
            if (go != null)
            {
                uiPlaySound = go.GetComponent<UIPlaySound>();
            }
            else
            {
                uiPlaySound = null;
            }
            
            // These lines reset shared state for a fresh single-target step: mode 0, one
            // background press allowed, background not counted as target, both grids off.
            mIntoType = 0;
            LockClick = true;
            IsClickBg = false;
            mGridGuid1.SetActive(false);
            mGridGuid2.SetActive(false);
            HandSp.SetActive(true);
            HandReal.SetActive(true);
            IsSendSave = false;
            IsAutoHideSelf = false;
            HandAnimation.SetActive(true);
            m_alphaBtn.SetActive(true);
            Bg.SetActive(true);
            onBackHandler = back;
            UIEventListener.Get(m_alphaBtn).onClick = onClickHandle;

            // Removes any clones left by a two-target step.
            if (Go != null)
            {
                destroyGo();
            }

            //手指的大小
            BoxCollider collider = go != null ? go.GetComponent<BoxCollider>() : null;
            UISprite sprite = m_alphaBtn.GetComponent<UISprite>();
            if (collider != null)
            {
                // The button takes the target collider's size: a 200 by 80 collider gives a 200 by
                // 80 sprite. Abs turns a negative size such as -120 into 120.
                sprite.width = (int)Mathf.Abs(collider.size.x);
                sprite.height = (int)Mathf.Abs(collider.size.y);
            }
            else
            {
                Debuger.LogWarning("updatePosAlpha:colliderGo is null!");
            }

            m_objDest = go;
            // The button jumps to handPos at once, while the hand animates there over 0.6 seconds.
            m_alphaBtn.transform.position = handPos;
            TweenPosition.Begin(HandSp, 0.6f, handPos, true); //handPos
            // With no tip text, the hand and button appear at once. With text, the tip shows and
            // both stay hidden until a background press reveals them.
            if (string.IsNullOrEmpty(tipsText))
            {
                TipsGo.SetActive(false);
                HideShow(true);
            }
            else
            {
                TipsGo.SetActive(true);
                HideShow(false);
                TipsLabel.text = tipsText;
            }

        }
        public override void SetVisible(bool value)
        {
            base.SetVisible(value);
        }
        protected override void onHide()
        {
            Debuger.Log("-----------------------------------------------------------guide panel hide");
            base.onHide();
            // The callback is dropped on hide, so a stale step can't run later.
            onBackHandler = null;
        }

        /// <summary>
        /// Called only when Go is non-null, but it also destroys Go1.
        /// </summary>
        void destroyGo()
        {
            UnityEngine.Object.Destroy(Go);
            Go = null;

            UnityEngine.Object.Destroy(Go1);
            Go1 = null;                       
        }


        void OnBgClickhandle(GameObject go)
        {
            if (LockClick == true)
            {
                Debuger.Log("IsClickBg " + IsClickBg.ToString());
                LockClick = false;
                // In auto-hide mode the first press only ends the mode; the panel hides unless the
                // pointer is over the transparent button.
                if (IsAutoHideSelf)
                {
                    IsAutoHideSelf = false;
                    if (UICamera.hoveredObject != m_alphaBtn)
                    {
                        SetVisible(false);
                    }

                    return;
                }

                // Set only by updatePosAlphaGuid: the press completes the step through
                // onClickHandle.
                if (IsClickBg == true)
                {
                    Debuger.Log("IsClickBg");
                    onClickHandle(null);
                }
                else
                {
                    // Otherwise the press dismisses the tip. It re-enables the clone colliders
                    // disabled during setup, shows the hand and button, and re-aims them.
                    if (Go != null)//目前只有mIntoType == 1 的时候才会有Go,并且实例化出来的Go上有BoxCollider
                        Go.GetComponent<BoxCollider>().enabled = true;
                    if (Go1 != null)
                        Go1.GetComponent<BoxCollider>().enabled = true;

                    TipsGo.SetActive(false);
                    HideShow(true);
                    ReLocationHandSp();
                }
            }
            
        }


        /// <summary>
        /// Re-reads the target's UI position and moves the hand tween's end point and the button
        /// there. Nothing happens without a target or without a TweenPosition on the hand.
        /// </summary>
        void ReLocationHandSp()
        {
            if (m_objDest != null && HandSp != null)
            {
                Vector3 pos = GuideManager.me.uiPositionTranslate(m_objDest);
                TweenPosition tp = HandSp.GetComponent<TweenPosition>();
                if (tp != null)
                {
                    tp.to = pos;
                    m_alphaBtn.transform.position = pos;
                }
            }
        }



        /// <summary>
        /// Two-target setup. It clones go and go1 at 0.8 scale, copies each Card, and loops the
        /// hand from handPos to handPos1. Both sources need a BoxCollider and a UIGrid1Item.
        /// </summary>
        public void updateFromeGotoGo(Vector3 handPos, GameObject go, Vector3 handPos1, GameObject go1, Action back, string tipsText = null)
        {

            if (go != null)
            {
                uiPlaySound = go.GetComponent<UIPlaySound>();
            }
            else
            {
                uiPlaySound = null;
            }

            mIntoType = 1;
            LockClick = true;
            IsClickBg = false;
            mGridGuid1.SetActive(false);
            mGridGuid2.SetActive(false);
            HandSp.SetActive(true);
            HandReal.SetActive(true);
            IsSendSave = false;
            IsAutoHideSelf = false;

            HandAnimation.SetActive(true);
            Bg.SetActive(true);
            m_alphaBtn.SetActive(false);
            onBackHandler = back;

            if (Go != null)
            {
                destroyGo();
            }
            Go = PanelTools.AddChild(Root, go);
            Go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            Go.transform.position = handPos;
            // The clone colliders stay off while a tip is shown, so presses reach the background
            // first; with no tip text they are enabled below.
            Go.GetComponent<BoxCollider>().enabled = false;
            Go.GetComponent<UIGrid1Item>().Card = go.GetComponent<UIGrid1Item>().Card;
            
            Go1 = PanelTools.AddChild(Root, go1);
            Go1.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            Go1.transform.position = handPos1;
            Go1.GetComponent<BoxCollider>().enabled = false;
            Go1.GetComponent<UIGrid1Item>().Card = go1.GetComponent<UIGrid1Item>().Card;


            HandSp.transform.position = handPos;
            // With a null m_objDest, ReLocationHandSp leaves the looping tween alone.
            m_objDest = null;
            TweenPosition tp = HandSp.GetComponent<TweenPosition>();
            if (tp == null)
            {
                tp = HandSp.AddComponent<TweenPosition>();
            }
            tp.worldSpace = true;
            tp.from = handPos;
            tp.to = handPos1;
            // The Loop style restarts from handPos after each 1.2-second pass.
            tp.style = UITweener.Style.Loop;
            tp.duration = 1.2f;
            tp.PlayForward();
            if (string.IsNullOrEmpty(tipsText))
            {
                TipsGo.SetActive(false);
                HideShow(true);
                Go.GetComponent<BoxCollider>().enabled = true;
                Go1.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                TipsGo.SetActive(true);
                HideShow(false);
                TipsLabel.text = tipsText;
            }
        }



        /// <summary>
        /// 调整界面位置
        /// </summary>
        /// <param name="handPos"></param>
        /// <param name="go"></param>
        /// <param name="back"></param>
        /// <param name="tipsText"></param>
        public void updatePosAlphaGuid(Vector3 handPos, GameObject go, Action back, bool isShowView1, bool isShowView2, string tipsText = null)
        {
            Debuger.Log("-----------------------------------------------------------guide start  updatePosAlphaGuid");
            if (go != null)
            {
                uiPlaySound = go.GetComponent<UIPlaySound>();
            }
            else
            {
                uiPlaySound = null;
            }

            mIntoType = 0;
            LockClick = true;
            // The background itself counts as the target here, and the hand stays hidden; each
            // grid shows according to its flag.
            IsClickBg = true;
            mGridGuid1.SetActive(isShowView1);
            mGridGuid2.SetActive(isShowView2);
            IsSendSave = false;
            IsAutoHideSelf = false;

            HandAnimation.SetActive(true);
            m_alphaBtn.SetActive(true);
            Bg.SetActive(true);
            onBackHandler = back;
            HandReal.SetActive(true);
            HandSp.SetActive(false);
            m_objDest = null;

            if (Go != null)
            {
                destroyGo();
            }

            // With a target, the button is sized and placed over it, and pressing it completes the
            // step. Without one, the button is hidden, so only a background or grid press can
            // complete the step. go must carry a BoxCollider.
            if (go != null)
            {
                UIEventListener.Get(m_alphaBtn).onClick = onClickHandle;
                m_alphaBtn.GetComponent<UISprite>().width = (int)Mathf.Abs(go.GetComponent<BoxCollider>().size.x);
                m_alphaBtn.GetComponent<UISprite>().height = (int)Mathf.Abs(go.GetComponent<BoxCollider>().size.y);
                m_alphaBtn.transform.position = handPos;

                TweenPosition.Begin(HandSp, 0.6f, handPos, true); //handPos
            }
            else
            {
                m_alphaBtn.SetActive(false);
            }

            // Unlike the other setups, tip text here doesn't change hand or button visibility.
            if (string.IsNullOrEmpty(tipsText))
            {
                TipsGo.SetActive(false);
            }
            else
            {
                TipsGo.SetActive(true);
                TipsLabel.text = tipsText;
            }
        }

        public void HideDuiWeiGongJi()
        {
            m_objDuiWeiGongJi.SetActive(false);
        }
        public void ShowDuiWeiGongJi()
        {
            m_objDuiWeiGongJi.SetActive(true);
        }
    }
}
