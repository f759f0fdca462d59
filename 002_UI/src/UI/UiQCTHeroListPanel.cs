/*
 * Lists, each time it shows, a row for every card in CardList whose class is among the tower's
 * OnlyProf, and destroys those rows on hide. A row reports back through OnBuyBack, which closes
 * the panel.
 */
using System.Collections.Generic;
using Client.Data;
using UnityEngine;

namespace UI
{
    // 前层塔 英雄选择
    public class UiQCTHeroListPanel : PanelBase
    {
        /// <summary>
        /// Picks the hero that the single-hero buff kept in the tower data (buffdata) goes to:
        /// one row a card the tower allows (its OnlyProf classes); a row's choose button buys it.
        /// </summary>
        const PanelID id = PanelID.QCTHeroList;

        private UIGrid grid;
        private GameObject itemPre;
        /// <summary>
        /// Rows built in onShow; onHide destroys and clears them, so a reopened panel does not
        /// repeat rows.
        /// </summary>
        private List<QCTHeroListItem> items = new List<QCTHeroListItem>();

        public override PanelID GetPanelID()
        {
            return PanelID.QCTHeroList;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            itemPre = prefabs[1];
            grid = PanelTools.Find<UIGrid>(Root, "ScrollView/Grid");
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            // Starts hidden; it is shown later through the panel switch.
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Copied into a list to use Contains for the class test.
            List<int> onlyProf = new List<int>(UserData.me.player.Tower.OnlyProf);
            List<Card> cards = Singleton<CardList>.me.cards;
            for (int i = 0; i < cards.Count; i++)
            {
                if (onlyProf.Contains(cards[i].data.CardProf))
                {
                    GameObject go = PanelTools.AddChild(grid.gameObject, itemPre);
                    go.name = "Hero" + cards[i].data.Id;
                    QCTHeroListItem item = new QCTHeroListItem();
                    item.Init(go, OnBuyBack);
                    item.UpdateShow(cards[i], true);
                    items.Add(item);
                }
            }
            // Lays the new rows out in the grid once they have all been added.
            grid.Reposition();
        }

        protected override void onHide()
        {
            base.onHide();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].DesThis();
            }
            items.Clear();
        }

        private void OnBuyBack(GameObject go)
        {
            // Passing null closes the panel the way the close button does.
            OnCloseBtnClick(null);
        }
    }
}
