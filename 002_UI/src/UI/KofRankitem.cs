/*
 * Builds one row of the leaderboard. Awake caches the row's labels and the three top-three badges,
 * and hides the badges. initData then writes the rank, nickname, grade name, score, win rate and
 * guild text, and calls SetDefendGrid to spawn small hero portraits from the entry's card list.
 * initData relies on Awake having already run, because it uses the cached references without
 * checking them.
 */
using Net.Data;
using System;
using UnityEngine;


namespace UI
{
    class KofRankitem : MonoBehaviour
    {
        /// <summary>
        /// Top-three badges. Awake hides them, and initData turns on at most one of them, chosen by
        /// the rank index.
        /// </summary>
        GameObject First, Second, Third;
        UILabel RankIndex, RankNick, RankPos, RankScore, RankWInRate, RankGrid,RankLabour;

        void Awake()
        {
            First = PanelTools.Find(gameObject, "QianSanIcon/1");
            Second = PanelTools.Find(gameObject, "QianSanIcon/2");
            Third = PanelTools.Find(gameObject, "QianSanIcon/3");
            RankIndex = PanelTools.FindChild<UILabel>(gameObject, "MingCi");
            RankNick = PanelTools.FindChild<UILabel>(gameObject, "Name");
            RankPos = PanelTools.FindChild<UILabel>(gameObject, "DuanWei");
            RankScore = PanelTools.FindChild<UILabel>(gameObject, "JiFen");
            RankWInRate = PanelTools.FindChild<UILabel>(gameObject, "ShengLv");
            RankGrid = PanelTools.FindChild<UILabel>(gameObject, "ZhenRong");
            RankLabour=PanelTools.FindChild<UILabel>(gameObject, "GongHui");
            First.SetActive(false);
            Second.SetActive(false);
            Third.SetActive(false);
        }
        public void initData(KofTop topData, int index, GameObject item, Action Callback)
        {
            RankIndex.text = index.ToString();
            // The index is 1-based. For ranks 1 to 3 the numeric label is hidden and the matching
            // badge is shown instead. For example, index 2 hides RankIndex and shows Second, and
            // index 4 keeps the plain number.
            if (index == 1)
            {
                RankIndex.gameObject.SetActive(false);
                First.SetActive(true);
            }
            else if (index == 2)
            {
                RankIndex.gameObject.SetActive(false);
                Second.SetActive(true);
            }
            else if (index == 3)
            {
                RankIndex.gameObject.SetActive(false);
                Third.SetActive(true);
            }
            else
            {
                RankIndex.gameObject.SetActive(true);
            }

            RankNick.text = topData.Nick;
            // DPos is used as the row id in the KofRewardData table, and that row's GradeName is
            // shown.
            RankPos.text = Singleton<Table<KofRewardData>>.me.GetById(topData.DPos).GradeName;
            RankScore.text = topData.Score.ToString();
            // The win rate defaults to 0 when PlayTimes is 0, which avoids a division by zero and
            // prints "0.0%". For example, 7 wins in 20 plays gives 0.35, shown as "35.0%".
            float rate = 0;
            if (topData.PlayTimes != 0)
            {
                rate = (float)topData.WinTimes / (float)topData.PlayTimes;
            }
            RankWInRate.text = (rate * 100).ToString("0.0") + "%";
            RankLabour.text = topData.Pvp.Labour;
            // item is the prefab that gets instantiated for each hero portrait.
            SetDefendGrid(topData, item);
        }

        public void SetDefendGrid(KofTop topData, GameObject item)
        {
            // Reads a fixed three slots, so Pvp.Cards must have at least three entries. A null
            // slot is skipped but still keeps its position, because x is computed from i.
            for (int i = 0; i < 3; i++)
            {
                Card heroCard = topData.Pvp.Cards[i];
                if (heroCard != null)
                {
                    // Each call adds new children under this row and does not remove earlier ones.
                    GameObject obj = PanelTools.AddChild(gameObject, item);
                    obj.name = "herocard" + i;
                    obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    // The portraits sit at x = 110, 190 and 270 for slots 0, 1 and 2, all at y =
                    // 100.
                    obj.transform.localPosition = new Vector3(110 + 80 * i, 100, 0);
                    GridCardItem gridCard = obj.AddComponent<GridCardItem>();
                    // Pairs the network card with its CardTableData row so that the portrait name
                    // and CardProf can be read.
                    Client.Data.Card heroData = new Client.Data.Card();
                    heroData.data = Singleton<Table<CardTableData>>.me.GetById(heroCard.Id);
                    heroData.card = heroCard;
                    gridCard.SetHead(heroData.GetCard2DFigurelName(), heroCard.Quality, heroData.data.CardProf, heroCard.Level, false, false);
                    gridCard.SetStars(heroCard.Star);
                    gridCard.SetCLickBattle(false);
                }
            }
        }


    }
}
