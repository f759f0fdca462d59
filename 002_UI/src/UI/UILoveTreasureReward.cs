/*
 * Reward popup that, on each show, destroys the previous icons and builds one icon per entry in
 * GameData.Ins.RewardItemId under the grid. It then clears that shared list, so each reward batch
 * is shown once and the next show starts empty; the confirm button only hides the panel.
 */
namespace UI
{
    using Client.Data;
    using DataMgr;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class UILoveTreasureReward : PanelBase
    {
        private const PanelID id = PanelID.LoveRewardTreasurePanel;
        private List<GameObject> GoArr = new List<GameObject>();
        public UnityEngine.GameObject ItemPrefab;
        public UIGrid grid;

        public override PanelID GetPanelID()
        {
            return PanelID.LoveRewardTreasurePanel;
        }

        public override string GetResPath()
        {
            return "UILoveTreasureReward.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs[1] is the icon template, so the list needs at least two entries.
            this.ItemPrefab = prefabs[1];
            this.GoArr = new List<GameObject>();
            this.grid = PanelTools.FindChild(base.Root, "Grid").GetComponent<UIGrid>();
            UIEventListener.Get(PanelTools.FindChild(base.Root, "ConfirmBtn")).onClick = new UIEventListener.VoidDelegate(this.OnClose);
            base.SetVisible(false);
        }

        private void OnClose(GameObject go)
        {
            base.SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            for (int i = 0; i < this.GoArr.Count; i++)
            {
                UnityEngine.Object.Destroy(this.GoArr[i]);
            }
            this.GoArr.Clear();
            for (int j = 0; j < GameData.Ins.RewardItemId.Count; j++)
            {
                GameObject item = NGUITools.AddChild(this.grid.gameObject, this.ItemPrefab);
                this.GoArr.Add(item);
                item.name = "reward" + j;
                item.GetComponent<BagItem>().InitShow(GameData.Ins.RewardItemId[j], true);
            }
            // Asks the UIGrid to lay out the new children on its next update.
            this.grid.repositionNow = true;
            // Clears the shared list only after the icons are built from it.
            GameData.Ins.RewardItemId.Clear();
        }
    }
}
