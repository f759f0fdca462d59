/*
 * Runs the KOF victory panel. onShow stops all audio, plays the win music, hides every result
 * group and title, then shows one layout. When IsPromtionOrStayed is 0, the plain title appears
 * with promotion rows, stay rows or the combo count and score, depending on mBonType. Otherwise
 * the promotion group and title appear for 1 and the stay group and title for any other value. The
 * damage button opens the battle stats panel, and the next button hides this panel and returns to
 * the KOF main panel with the scene cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using SLG;
using EnumType;
using Common;
using DataMgr;

namespace UI//胜利面板
{
    /// <summary>
    /// 胜利
    /// </summary>
    public class UIKOFWin : PanelBase
    {
        const PanelID id = PanelID.KOFWinPanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFWinPanel;
        }

        #region UI
        //正常胜负GoUp
        GameObject m_gWin;
        /// <summary>
        /// Combo win count and current score, used only in the plain win layout.
        /// </summary>
        UILabel m_lComboWinCount;
        UILabel m_lWinScore;

        //晋级赛UI
        GameObject m_gPromotionWin;
        //保级赛UI
        GameObject m_gStayedWin;


        /// <summary>
        /// Exactly one of these three title sprites is shown per layout: plain, promotion or stay.
        /// </summary>
        GameObject m_gWinTitle;

        GameObject m_gPromotionWinTitle;

        GameObject m_gStayedWinTitle;
        #endregion
        /// <summary>
        /// Runs once to look up the nodes and bind both buttons; the panel starts hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            //伤害排行
            UIEventListener.Get(PanelTools.Find(Root, "CountButton")).onClick = OnDamagePaiHangBtnClick;

            m_gWin = PanelTools.FindChild(Root, "winGroup");
            m_lComboWinCount = PanelTools.FindChild<UILabel>(m_gWin, "ChangShu");
            m_lWinScore = PanelTools.FindChild<UILabel>(m_gWin, "JiFen");

            m_gPromotionWin = PanelTools.FindChild(Root, "JinJiSai");
            m_gStayedWin = PanelTools.FindChild(Root, "BaoJiSai");

            m_gWinTitle = PanelTools.Find(Root, "Sprite_title/Sprite_wenzi");
            m_gPromotionWinTitle = PanelTools.Find(Root, "Sprite_title/Sprite_JinJi");
            m_gStayedWinTitle = PanelTools.Find(Root, "Sprite_title/Sprite_BaoJi");
            //返回
            UIEventListener.Get(PanelTools.FindChild(Root, "ButtonNext")).onClick = OnBackHandle;

            SetVisible(false);
        }

        void OnDamagePaiHangBtnClick(GameObject go)
        {
            // Sets the scene type to Battle_Result_To_KOF before switching, so it is already in
            // place when the stats panel opens.
            GameData.Ins.SceneTypeEnum = SceneTypeEnum.Battle_Result_To_KOF;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel, null, true);

        }
        void OnBackHandle(GameObject go)
        {

            SetVisible(false);


            // Leaves the battle: the scene is cleared and the KOF main panel opens in the default
            // scene.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.KOFMainPanel, GameData.DefSceneName, true);
        }

        protected override void onShow()
        {
            base.onShow();
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/battlewin", AudioManager.ChannelName.BgMusic);

            // Everything starts hidden so that only the chosen branch turns its group and title
            // on, whatever the previous show left active.
            m_gWin.SetActive(false);
            m_gPromotionWin.SetActive(false);
            m_gStayedWin.SetActive(false);
            m_gWinTitle.SetActive(false);
            m_gPromotionWinTitle.SetActive(false);
            m_gStayedWinTitle.SetActive(false);
            
            // When IsPromtionOrStayed returns 0, mBonType picks the body under the plain title: 1
            // for promotion rows, -1 for stay rows, and any other value for the combo and score
            // labels.
            if (DataManager.getKofData().IsPromtionOrStayed() == 0)
            {
                m_gWinTitle.SetActive(true);
                if (DataManager.getKofData().mBonType == 1)
                {
                    m_gPromotionWin.SetActive(true);
                    //0 空 1 胜 2 败
                    for (int i = 0; i < DataManager.getKofData().mBonResult.Length; i++)
                    {
                        // Row i+1 under JieGuo has three markers; all are hidden, then one is
                        // shown per mBonResult[i]: 0 shows Kong, 1 Sheng, and any other value Bai.
                        // For example, {1, 2, 0} shows Sheng, Bai and Kong in rows 1-3.
                        PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(false);
                        PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(false);
                        PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(false);
                        if (DataManager.getKofData().mBonResult[i] == 0)
                        {
                            PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(true);
                        }
                        else if (DataManager.getKofData().mBonResult[i] == 1)
                        {
                            PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(true);
                        }
                        else
                        {
                            PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(true);
                        }
                    }
                }
                else if (DataManager.getKofData().mBonType == -1)
                {
                    // Same row filling as the promotion branch, applied to the stay group.
                    m_gStayedWin.SetActive(true);

                    //0 空 1 胜 2 败
                    for (int i = 0; i < DataManager.getKofData().mBonResult.Length; i++)
                    {
                        PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(false);
                        PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(false);
                        PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(false);
                        if (DataManager.getKofData().mBonResult[i] == 0)
                        {
                            PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(true);
                        }
                        else if (DataManager.getKofData().mBonResult[i] == 1)
                        {
                            PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(true);
                        }
                        else
                        {
                            PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(true);
                        }

                    }
                }
                else
                {
                    m_gWin.SetActive(true);
                    // Each label is the number followed by a localized suffix: combo wins come
                    // from the fight result, and the score from the KOF Top data.
                    m_lComboWinCount.text = DataManager.getKofData().mKofFightResultData.ComboWinTimes + Singleton<StringManager>.me.GetById(StringIndex.Name786);
                    m_lWinScore.text = DataManager.getKofData().GetKofData.Top.CurScore + Singleton<StringManager>.me.GetById(StringIndex.Name787);
                }

            }
            else if (DataManager.getKofData().IsPromtionOrStayed() == 1)
            {
                //晋级
                m_gPromotionWin.SetActive(true);
                // IsPromtionOrStayed 1 shows the promotion title with its rows, without the plain
                // title.
                m_gPromotionWinTitle.SetActive(true);
                //0 空 1 胜 2 败
                for (int i = 0; i < DataManager.getKofData().mBonResult.Length; i++)
                {
                    PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(false);
                    PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(false);
                    PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(false);
                    if (DataManager.getKofData().mBonResult[i] == 0)
                    {
                        PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(true);
                    }
                    else if (DataManager.getKofData().mBonResult[i] == 1)
                    {
                        PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(m_gPromotionWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(true);
                    }
                }
            }
            else
            {
                //保级
                m_gStayedWinTitle.SetActive(true);
                // Any value other than 0 or 1 shows the stay title and its rows.
                m_gStayedWin.SetActive(true);
                //0 空 1 胜 2 败
                for (int i = 0; i < DataManager.getKofData().mBonResult.Length; i++)
                {
                    PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(false);
                    PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(false);
                    PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(false);
                    if (DataManager.getKofData().mBonResult[i] == 0)
                    {
                        PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Kong").SetActive(true);
                    }
                    else if (DataManager.getKofData().mBonResult[i] == 1)
                    {
                        PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Sheng").SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(m_gStayedWin, "JieGuo/" + (i + 1) + "/Bai").SetActive(true);
                    }
                }
            }
        }
    }
}
