/*
 * Reward panel for a card, shown in two passes from GameData.Ins.RewardItemId. Each show rolls the
 * like number for GameData.Ins.CardId, sets the coin text and loads the figure of
 * GameData.Ins.LoveCardId. The first pass lists every reward except id 0x3e8 and keeps the list. A
 * left click in update() hides the panel, and re-shows it with showLoveReward set if an 0x3e8
 * entry exists. That second pass lists only 0x3e8 entries, then clears the list and the flag.
 */
namespace UI
{
    using Client.Data;
    using DataMgr;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIReward : PanelBase
    {
        private const PanelID id = PanelID.LoveRewardPanel;
        private List<GameObject> GoArr = new List<GameObject>();
        public UnityEngine.GameObject ItemPrefab;
        public UITexture HeadTexture;
        public UILabel CoinNum;
        public UILabel LikeNum;
        public UIGrid grid;
        /// <summary>
        /// Picks which pass onShow runs. update() sets it and onShow resets it.
        /// </summary>
        private bool showLoveReward;

        public override PanelID GetPanelID()
        {
            return PanelID.LoveRewardPanel;
        }

        public override string GetResPath()
        {
            return "UILoveReward.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            this.GoArr = new List<GameObject>();
            this.ItemPrefab = prefabs[1];
            this.LikeNum = PanelTools.FindChild(base.Root, "LPLabel").GetComponent<UILabel>();
            this.CoinNum = PanelTools.FindChild(base.Root, "CoinLabel").GetComponent<UILabel>();
            this.HeadTexture = PanelTools.FindChild(base.Root, "headTexture").GetComponent<UITexture>();
            this.grid = PanelTools.FindChild(base.Root, "Grid").GetComponent<UIGrid>();
            base.SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // The NumberRolling component is added on the first show and reused after. Both
            // branches call ItweenValueTo with the card's current Lp and Lp minus
            // GameData.Ins.LoveLikeNum.
            if (this.LikeNum.gameObject.GetComponent<NumberRolling>() == null)
            {
                this.LikeNum.gameObject.AddComponent<NumberRolling>();
                this.LikeNum.gameObject.GetComponent<NumberRolling>().ItweenValueTo(this.LikeNum.gameObject, Singleton<UserData>.me.player.Cards[GameData.Ins.CardId].Lp, Singleton<UserData>.me.player.Cards[GameData.Ins.CardId].Lp - GameData.Ins.LoveLikeNum, 2f);
            }
            else
            {
                this.LikeNum.gameObject.GetComponent<NumberRolling>().ItweenValueTo(this.LikeNum.gameObject, Singleton<UserData>.me.player.Cards[GameData.Ins.CardId].Lp, Singleton<UserData>.me.player.Cards[GameData.Ins.CardId].Lp - GameData.Ins.LoveLikeNum, 2f);
            }
            this.CoinNum.text = GameData.Ins.LoveCoinNum;
            // Loads the texture from Resources under "Cards/" plus the figure name of the card in
            // GameData.Ins.LoveCardId.
            this.HeadTexture.mainTexture = UnityEngine.Resources.Load("Cards/" + Singleton<Table<CardTableData>>.me.GetById(GameData.Ins.LoveCardId).Card2DFigure, typeof(Texture2D)) as Texture2D;
            // Icons from the previous show are destroyed before either pass builds new ones.
            for (int i = 0; i < this.GoArr.Count; i++)
            {
                UnityEngine.Object.Destroy(this.GoArr[i]);
            }
            this.GoArr.Clear();
            // The second pass shows only entries with id 0x3e8. It then empties the shared list
            // and resets the flag so the next show starts at the first pass.
            if (this.showLoveReward)
            {
                for (int j = 0; j < GameData.Ins.RewardItemId.Count; j++)
                {
                    if (GameData.Ins.RewardItemId[j].item.Id == 0x3e8)
                    {
                        GameObject item = NGUITools.AddChild(this.grid.gameObject, this.ItemPrefab);
                        this.GoArr.Add(item);
                        item.name = "reward" + j;
                        item.GetComponent<BagItem>().InitShow(GameData.Ins.RewardItemId[j], true);
                    }
                }
                this.grid.repositionNow = true;
                GameData.Ins.RewardItemId.Clear();
                this.showLoveReward = false;
            }
            else
            {
                // The first pass leaves RewardItemId intact so update() can still find an 0x3e8
                // entry in it.
                for (int k = 0; k < GameData.Ins.RewardItemId.Count; k++)
                {
                    if (GameData.Ins.RewardItemId[k].item.Id != 0x3e8)
                    {
                        GameObject obj3 = NGUITools.AddChild(this.grid.gameObject, this.ItemPrefab);
                        this.GoArr.Add(obj3);
                        obj3.name = "reward" + k;
                        obj3.GetComponent<BagItem>().InitShow(GameData.Ins.RewardItemId[k], true);
                    }
                }
                this.grid.repositionNow = true;
            }
        }

        public override void update()
        {
            // Any left mouse press while the panel updates dismisses it. If an 0x3e8 reward is
            // pending, it sets the flag and a localized coin text, and makes the panel visible
            // again for the second pass.
            if (Input.GetMouseButtonDown(0))
            {
                base.SetVisible(false);
                for (int i = 0; i < GameData.Ins.RewardItemId.Count; i++)
                {
                    if (GameData.Ins.RewardItemId[i].item.Id == 0x3e8)
                    {
                        this.showLoveReward = true;
                        GameData.Ins.LoveCoinNum = Singleton<StringManager>.me.GetById(StringIndex.Name338);
                    }
                }
                if (!this.showLoveReward)
                {
                    base.SetVisible(false);
                }
                else
                {
                    base.SetVisible(true);
                }
            }
        }
    }
}
