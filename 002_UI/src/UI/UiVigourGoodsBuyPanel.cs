/*
 * Shows the player's counts of three items, 6003, 6002 and 6001, and lets the player choose one to
 * use or go buy more. onShow clears any selection and refreshes the labels from the bag
 * dictionary. A click selects an item only if its label is not "0", and the use button then opens
 * VigourGoodsUsePanel with the matching entry from BagList. Holding an item shows its tips with
 * the owned count, and releasing hides them.
 */
namespace UI
{
    using System.Collections.Generic;
    using Client.Data;
    using UnityEngine;

    public class UiVigourGoodsBuyPanel : PanelBase
    {
        private static Dictionary<string, int> agr;
        private UILabel num1;
        private UILabel num2;
        private UILabel num3;
        private UiItemTips tips;
        /// <summary>
        /// Button names double as item ids, and their order matches num1, num2 and num3; itemBtn
        /// needs one slot per name.
        /// </summary>
        private string[] vigourBtnName = new string[] { "6003", "6002", "6001" };
        private GameObject[] itemBtn = new GameObject[3];
        /// <summary>
        /// -1 means nothing usable is selected.
        /// </summary>
        private int itemid = -1;
        private const PanelID id = PanelID.VigourGoodsBuy;

        /// <summary>
        /// Returns num unless the label reads "0". For example, a label of "5" with 6002 gives
        /// 6002, while "0" gives -1.
        /// </summary>
        private int _itemid(string str, int num)
        {
            int num1 = -1;
            if (str != "0")
            {
                num1 = num;
            }
            return num1;
        }

        /// <summary>
        /// Searches BagList.mBags in order for the first entry whose item id matches, and returns
        /// null when none does.
        /// </summary>
        private Item _item(int id)
        {
            Item item1 = null;
            List<Item> bags = Singleton<BagList>.me.mBags;
            for (int i = 0; i < bags.Count; i++)
            {
                if (bags[i].item.Id ==  id)
                {
                    item1 = bags[i];
                    break;
                }
            }
            return item1;
        }

        public override PanelID GetPanelID()
        {
            return PanelID.VigourGoodsBuy;
        }

        public override string GetResPath()
        {
            return "UiVigourGoodsBuy.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            this.mIsCanEase = true;
            this.num1 = PanelTools.Find<UILabel>(this.Root, "6003/Label");
            this.num2 = PanelTools.Find<UILabel>(this.Root, "6002/Label");
            this.num3 = PanelTools.Find<UILabel>(this.Root, "6001/Label");
            for (int i = 0; i < this.vigourBtnName.Length; i++)
            {
                this.itemBtn[i] = PanelTools.Find(this.Root, this.vigourBtnName[i]);
                UIEventListener.Get(this.itemBtn[i]).onClick = new UIEventListener.VoidDelegate(this.OnItemClick);
                UIEventListener.Get(this.itemBtn[i]).onPress = new UIEventListener.BoolDelegate(this.OnItemPress);
            }
            this.m_clostBtn = PanelTools.Find(this.Root, "ButtonClose");
            UIEventListener.Get(PanelTools.Find(this.Root, "GouMaiButton")).onClick = new UIEventListener.VoidDelegate(this.OnBuyClick);
            UIEventListener.Get(PanelTools.Find(this.Root, "ShiYongButton")).onClick = new UIEventListener.VoidDelegate(this.OnUseVigourClick);
            this.Root.SetActive(false);
        }

        private void OnBuyClick(GameObject go)
        {
            GameData.Ins.ShowVigourPanel();
            this.SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            this.SetVisible(false);
        }

        private void OnItemClick(GameObject go)
        {
            string name = go.name;
            if (name == "6003")
            {
                this.itemid = this._itemid(this.num1.text, 6003);
            }
            else if (name == "6002")
            {
                this.itemid = this._itemid(this.num2.text, 6002);
            }
            else if (name == "6001")
            {
                this.itemid = this._itemid(this.num3.text, 6001);
            }
            // Clears every selection mark before showing the clicked one, so only one is marked;
            // an unrecognised name leaves itemid unchanged.
            this.ResBtn();
            PanelTools.Find(go, "XuanZhong").SetActive(true);
        }

        private void OnItemPress(GameObject go, bool boolen)
        {
            Item item = new Item();
            // Parses the button name as the item id, and a temporary Item wraps the table row for
            // the tips panel.
            item.item = Singleton<Table<ItemData>>.me.GetById(int.Parse(go.name));
            this.tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (boolen)
            {
                // Items missing from the bag dictionary show a count of 0.
                int num = !Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.item.Id) ? 0 : Singleton<UserData>.me.player.Bag.Item[item.item.Id];
                this.tips.Display(num, item.item, go, 0, 40);
            }
            else
            {
                this.tips.Hide();
            }
        }

        private void OnUseVigourClick(GameObject go)
        {
            // Reached when no item was picked or the picked item's label read "0".
            if (this.itemid < 0)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name710), ErrorID.Def);
            }
            else
            {
                this.SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsUsePanel, null, true);
                // The counts come from the UserData bag dictionary, but the Item passed here comes
                // from BagList.mBags, found by the selected id.
                PanelManage.me.GetPanel<UiVigourGoodsUsePanel>(PanelID.VigourGoodsUsePanel).UpdateUI(this._item(this.itemid), true);
            }
        }

        private void ResBtn()
        {
            for (int i = 0; i < this.itemBtn.Length; i++)
            {
                PanelTools.Find(this.itemBtn[i], "XuanZhong").SetActive(false);
            }
        }

        private void UpdateUI()
        {
            // Labels start at "0" and are overwritten only for items present in the bag, which is
            // what makes _itemid reject absent items.
            this.num1.text = 0.ToString();
            this.num2.text = 0.ToString();
            this.num3.text = 0.ToString();
            if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(6001))
            {
                this.num3.text = Singleton<UserData>.me.player.Bag.Item[6001].ToString();
            }
            if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(6002))
            {
                this.num2.text = Singleton<UserData>.me.player.Bag.Item[6002].ToString();
            }
            if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(6003))
            {
                this.num1.text = Singleton<UserData>.me.player.Bag.Item[6003].ToString();
            }
        }

        protected override void onShow()
        {
            base.onShow();
            this.ResBtn();
            // Resetting the selection on every show keeps a choice from an earlier opening from
            // carrying over.
            this.itemid = -1;
            this.UpdateUI();
        }
    }
}
