/*
 * Builds and drives one row of a growth reward list. It spawns the row prefab under a grid, fills
 * its labels from a UiGrowthData, and sends the row's claim button click back to the owner's
 * callback with that data. The row's look follows status, but setting status alone changes nothing
 * on screen until UpdataShow is called. The constructor does this once, with HasNotBuy.
 */
using System;
using UnityEngine;

namespace UI
{
	internal class GrowthItem
	{
        public GrowthItem(GameObject Grid, GameObject ItemPrefab, UiGrowthData Data, Vector3 localPosition, Action<UiGrowthData> CallBack)
        {
            mClickHandle = CallBack;
            data = Data;
            item = NGUITools.AddChild(Grid, ItemPrefab);
            item.transform.localPosition = localPosition;
            uiItem = item.GetComponent<UiGrowthItem>();
            // The title and level labels each append a localized string to NeedLevel; the diamond
            // label reads, for example, X50 for Diamond 50.
            uiItem.title.text = Data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name160);
            uiItem.level.text = Data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name20);
            uiItem.diamonds.text = "X" + Data.Diamond;
            uiItem.teamLevel = Data.NeedLevel;
            UIEventListener.Get(uiItem.LingQuButton).onClick = OnClickHandle;

            status = GrowthItemStatus.HasNotBuy;
            UpdataShow();
        }

        public GrowthItemStatus status { get; set; }

        private Action<UiGrowthData> mClickHandle;

        private UiGrowthItem uiItem;
        private GameObject item;

        private UiGrowthData data;

        private void OnClickHandle(GameObject go)
        {
            // A null callback makes clicks do nothing.
            if (mClickHandle != null)
            {
                mClickHandle.Invoke(data);
            }
        }

        public void UpdataShow()
        {
            // Only CanReceive shows the claim button. HasNotBuy and CannotReceive look the same,
            // and Receiveed shows the claimed mark. Any other value leaves the widgets as they
            // were.
            switch (status)
            {
                case GrowthItemStatus.Receiveed:
                    {
                        uiItem.HasLingQu.SetActive(true);
                        uiItem.CannotLingQu.SetActive(false);
                        uiItem.LingQuButton.SetActive(false);
                    }
                    break;
                case GrowthItemStatus.CanReceive:
                    {
                        uiItem.HasLingQu.SetActive(false);
                        uiItem.CannotLingQu.SetActive(false);
                        uiItem.LingQuButton.SetActive(true);
                    }
                    break;
                case GrowthItemStatus.CannotReceive:
                    {
                        uiItem.HasLingQu.SetActive(false);
                        uiItem.CannotLingQu.SetActive(true);
                        uiItem.LingQuButton.SetActive(false);
                    }
                    break;
                case GrowthItemStatus.HasNotBuy:
                    {
                        uiItem.HasLingQu.SetActive(false);
                        uiItem.CannotLingQu.SetActive(true);
                        uiItem.LingQuButton.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
