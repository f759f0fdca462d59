/*
 * Shows a KOF prompt with a title and a content label, which InitTitleContent fills from the
 * string table and the panel's button hides again.
 */
using System.Collections.Generic;
using UnityEngine;
using SLG;

namespace UI
{
    /// <summary>
    /// 竞技提示界面
    /// </summary>
    public class UIKOFTips : PanelBase
    {
        const PanelID id = PanelID.KOFPromotionBeforePanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFPrompt.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFPromotionBeforePanel;
        }

        #region UI
        //内容
        UILabel m_lContent;

        //标题
        UILabel m_lTitle;


        #endregion

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_lContent = PanelTools.FindChild<UILabel>(Root, "WenZi");
            m_lTitle = PanelTools.FindChild<UILabel>(Root, "BiSaiLeiXing");
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = OnBackHandle;
            SetVisible(false);
        }

        void OnBackHandle(GameObject go)
        {
            SetVisible(false);
        }

        //索引0首位 1末尾 2连胜 3晋级 4保级
        public void InitTitleContent(int index)
        {

            
                // Only indices 1 and 2 change the labels, using string ids 798/799 and 800/801.
                // Any other index, including 0, 3 and 4 from the comment above, leaves the text
                // from the previous call or the prefab.
                if (index == 1)
                {
                    m_lTitle.text = Singleton<StringManager>.me.GetById(StringIndex.Name798);
                    m_lContent.text = Singleton<StringManager>.me.GetById(StringIndex.Name799);
                }
                if (index == 2)
                {
                    m_lTitle.text = Singleton<StringManager>.me.GetById(StringIndex.Name800);
                    m_lContent.text = Singleton<StringManager>.me.GetById(StringIndex.Name801);
                }
               
        }
    }
}
