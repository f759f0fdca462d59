/*
 * Popup panel that lays out a list of reward items in a grid of up to six per row and sizes its
 * background to fit. Initimp takes the item prefab from the second loaded prefab, finds the
 * background and grid, and hides the panel. UpdateUIList destroys the previous item objects, shows
 * the panel and creates one BagItem per entry.
 */
namespace UI
{
    using Client;
    using Client.Data;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UiInstanceBoxTips : PanelBase
    {
        public UiInstanceBoxTips.DeleClick deleClick;
        private UnityEngine.GameObject grid;
        private List<UnityEngine.GameObject> GoArr;
        private UnityEngine.GameObject mItemPrefab;
        private UISprite Bg;
        private const UI.PanelID id = UI.PanelID.InstanceBoxTips;

        public void ClearUI()
        {
            // Destroys the item objects created by the last UpdateUIList and empties the list that
            // tracked them.
            PanelTools.DestroyGameObject(GoArr);
            GoArr.Clear();
        }

        public override UI.PanelID GetPanelID()
        {
            return UI.PanelID.InstanceBoxTips;
        }

        public override string GetResPath()
        {
            return "InstanceBaoXiangTips.prefab";
        }

        protected override void Initimp(List<UnityEngine.GameObject> prefabs)
        {
            this.mItemPrefab = prefabs[1];
            GoArr = new List<UnityEngine.GameObject>();
            Bg = PanelTools.Find<UISprite>(Root, "Bg");
            grid = PanelTools.Find(Root, "gridPos/Grid");
            SetVisible(false);
        }

        /// <summary>
        /// Items sit 100 apart in x and 120 apart in y, six per row. Example with 8 items: the
        /// background height is ((7/6)+1)*120+50 = 290 and the width is 6*100+20 = 620. The grid
        /// then moves to (-250, 60), so the rows are centred.
        /// </summary>
        public void UpdateUIList(List<Item> mItemList)
        {
            ClearUI();
            if (!Root.activeSelf)
            {
                SetVisible(true);
            }
            List<Item> item = mItemList;
            for (int i = 0; i < item.Count; i++)
            {
                UnityEngine.GameObject goPre = PanelTools.AddChild(grid, mItemPrefab);
                GoArr.Add(goPre);
                goPre.GetComponent<BagItem>().InitShow(item[i], true);
                goPre.transform.localPosition = new Vector3((float) ((i % 6) * 100), (float) (-(i / 6) * 120), 0f);
            }
            this.Bg.height = ((((item.Count - 1) / 6) + 1) * 120) + 50;
            this.Bg.width = ((item.Count > 6) ? 6 : item.Count) * 100;
            this.Bg.width += 20;
            Debuger.Log((int) (((this.Bg.height - 50) - 120) / 2));
            grid.transform.localPosition = new Vector3((float) (-(this.Bg.width - 20) / 2) + 50f, (float) (((this.Bg.height - 50) - 120) / 2), 0f);
        }

        public delegate void DeleClick();
    }
}
