/*
 * Lets the player feed one of three fixed experience items to the current god card. Initimp binds
 * the buttons of rows Item1 to Item3 to one handler. That handler finds the row by the button's
 * parent and sends that row's item id with the card id and a count of one. On the reply, the god
 * data reloads the card, the god screen refreshes, and this panel redraws the name, level,
 * experience bar and bag counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using Client.Data;
using DataMgr;

namespace UI
{
    /// <summary>
    /// Raises the god animal on show with experience items (2101, 2102, 2103, the ones GodData.IsHaveExpItem looks
    /// for): each row shows an item and how many the bag holds, its button spends one on the animal (item/use), and the
    /// reply redraws this screen and the god screen.
    /// </summary>
    public class UiGodLevelUpPanel : PanelBase
    {
        private const PanelID id = PanelID.GodLevelUpPanel;
        /// <summary>
        /// Entry i pairs with row object Item(i+1) in mItems, so both arrays must keep the same
        /// length and order.
        /// </summary>
        private readonly int[] mItemIds = { 2101, 2102, 2103 };
        private GameObject[] mItems = new GameObject[3];
        private UILabel mName;
        private UILabel mLevel;
        private UISlider mExpSlider;

        public override string GetResPath()
        {
            return string.Empty;
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GodLevelUpPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mName = PanelTools.Find<UILabel>(Root, "Name");
            mLevel = PanelTools.Find<UILabel>(Root, "DengJi");
            mExpSlider = PanelTools.Find<UISlider>(Root, "JinYanTiao");
            for (int i = 0; i < mItems.Length; i++)
            {
                mItems[i] = PanelTools.Find(Root, "Item" + (i + 1));
                // All three buttons share OnUseClick, which tells them apart by their parent
                // object.
                UIEventListener.Get(PanelTools.Find(mItems[i], "Button")).onClick = OnUseClick;
            }
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateUi();
        }

        private void UpdateUi()
        {
            Card god = DataManager.getGodData().mCardData;
            mName.text = god.data.CardName;
            mLevel.text = "Lv." + god.card.Level;
            // The bar fill is current experience over the level's required experience from
            // LevelAnimalData. The float cast keeps, for example, 300 of 1200 at 0.25 instead of
            // truncating to 0.
            mExpSlider.value = (float)god.card.Exp / Table<LevelAnimalData>.me.GetById(god.card.Level).Exp;
            for (int i = 0; i < mItems.Length; i++)
            {
                int count;
                // TryGetValue leaves count at 0 when the bag has none of the item, so the row
                // shows 0.
                UserData.me.player.Bag.Item.TryGetValue(mItemIds[i], out count);
                PanelTools.Find<UILabel>(mItems[i], "Name").text = Table<ItemData>.me.GetById(mItemIds[i]).Name;
                PanelTools.Find<UILabel>(mItems[i], "ShuLiang").text = count.ToString();
            }
        }

        private void OnUseClick(GameObject go)
        {
            // The clicked Button's parent is the row object, and its index in mItems picks the
            // item id from mItemIds.
            int index = System.Array.IndexOf(mItems, go.transform.parent.gameObject);
            HttpMgr.me.SendMsg("item/use", OnUseBack, false, UrlParam.GenParams("id", mItemIds[index]), UrlParam.GenParams("cardid", DataManager.getGodData().mCardData.card.Id), UrlParam.GenParams("count", 1));
        }

        private void OnUseBack(List<MsgData> listData)
        {
            // The card is reloaded by its Id, so the level and experience read afterwards by the
            // god screen and UpdateUi reflect the use.
            DataManager.getGodData().SetMCardData(DataManager.getGodData().mCardData.card.Id);
            UiNewGodPanel godPanel = PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel);
            godPanel.updateGodProperty();
            godPanel.UpdateCommon();
            UpdateUi();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
