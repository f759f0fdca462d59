/*
 * Compares a card's stats before and after a star upgrade and shows two head icons. Initimp finds
 * a current label and a next label for each of Hp, Attack, Dpp, Dmp and Sp, plus two fight power
 * labels, and creates two head items from prefabs[1]. UpdateUI fills the before column from the
 * passed card and from the last fight power kept in UiCardData. UpdateNext fills the after column
 * and builds both heads from the card that UiCardData holds when it is called.
 */
using Client.Data;
using Common;
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class UiUpstarSuccess : PanelBase
    {
        private const PanelID id = PanelID.StarSuccessPanel;

        /// <summary>
        /// These public label fields are overwritten in Initimp by lookups under Root, so any
        /// values set earlier are replaced.
        /// </summary>
        public UILabel preHp;
        public UILabel nexHp;
        public UILabel preattack;
        public UILabel nexattack;
        public UILabel preDpp;
        public UILabel nexDpp;
        public UILabel preDmp;
        public UILabel nexDmp;
        public UILabel preSp;
        public UILabel nexSp;
        public UILabel preFp;
        public UILabel nexFp;
        public GameObject[] stars;
        public GameObject[] stars2;
        GameObject mHeadItem1;
        GameObject mHeadItem2;

        public UiUpstarSuccess()
         {
         }


        public override string GetResPath()
        {
            return "UiUpStarSuccess.prefab";
        }
        public override PanelID GetPanelID()
        {
             return id;
        }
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
            // Both head items come from prefabs[1], so the prefab list needs at least two entries.
            mHeadItem1 = PanelTools.AddChild(Root, prefabs[1]);
            mHeadItem2 = PanelTools.AddChild(Root, prefabs[1]);
            SetVisible(false);
        }
        /// <summary>
        /// Closing only hides the panel; nothing is reset.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
            GameUIManager.me.SetUIPanelDepth(Root);
            // Showing the panel also starts the Talk4 guide.
            GuideManager.me.StartGuide(GuideType.Talk4);
        }

        public void UpdateUI(Card card)
        {
            preFp.text = UiCardData.me.qualityArea.lastFightPower.ToString();
            preHp.text = card.data.FinalHp.ToString();
            preattack.text = card.data.FinalAttack.ToString();
            preDpp.text = card.data.FinalPhysicalDefense.ToString();
            preDmp.text = card.data.FinalMagicDefense.ToString();
            preSp.text = card.data.FinalSpeed.ToString();
            // The two heads sit side by side at fixed spots, x -338 and x -103, both at y 100.
            mHeadItem1.transform.localPosition = new Vector3(-338, 100, 0);
            mHeadItem2.transform.localPosition = new Vector3(-103, 100, 0);


        }
        public void UpdateNext()
        {
            nexFp.text = UiCardData.me.card.card.Fp.ToString();
            nexHp.text = UiCardData.me.card.data.FinalHp.ToString();
            nexattack.text = UiCardData.me.card.data.FinalAttack.ToString();
            nexDpp.text = UiCardData.me.card.data.FinalPhysicalDefense.ToString();
            nexDmp.text = UiCardData.me.card.data.FinalMagicDefense.ToString();
            nexSp.text = UiCardData.me.card.data.FinalSpeed.ToString();
            // Both heads wrap the same current card and differ only in the third argument, 1 for
            // the first head and 0 for the second.
            new HeadItem(mHeadItem1,UiCardData.me.card,1,0,1,true);
            new HeadItem(mHeadItem2,UiCardData.me.card,0,0, 1,true); 

}
    }
}
