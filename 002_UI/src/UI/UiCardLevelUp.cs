/*
 * Shows the selected card's level, exp bar and last requested count beside three fixed slots for
 * the items with ids 2001–2003 and their bag counts. Clicking a slot's button spends one item on
 * the card through an "item/use" request. Holding it repeats requests once a second with growing
 * counts, driven from update with the same press timing as the bag level-up list. Every response
 * refreshes UiCardData, redraws the card panel and rebuilds this panel, so the view follows the
 * server after each request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;
using Client.Data;

namespace UI
{
    public class UICardLevelup : PanelBase
    {
        private const PanelID id = PanelID.CardLevelUpPanel;
        private List<LevelUpCarditem> m_items;
        private Item m_curItemData;
        private List<Item> _items;

        private UILabel m_cardName;
        private UILabel m_cardLevel;
        private UILabel m_costLabel;
        private UISlider m_expSlider;
        /// <summary>
        /// Count of the most recent request, shown in the cost label the next time InitList runs;
        /// it stays 0 until a request is sent.
        /// </summary>
        private int m_costNum;
        float fAddTime;
        float mCurrentTime = 0f;
        float mPreTime = 0;
        bool mPress = false;
        public override string GetResPath()
        {
            return "UiCard/UiCardLevelUpMain.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.CardLevelUpPanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            _items = new List<Item>();
            m_items= new List<LevelUpCarditem>();
            // Slot order here must match the item order InitList builds, since the two lists are
            // paired by index.
            m_items.Add(new LevelUpCarditem(PanelTools.FindChild(Root, "XiaoJinYanYao")));
            m_items.Add(new LevelUpCarditem(PanelTools.FindChild(Root, "ZhongJinYanYao")));
            m_items.Add(new LevelUpCarditem(PanelTools.FindChild(Root, "DaJinYanYao")));
            m_cardName = PanelTools.FindChild<UILabel>(Root, "Name");
            m_cardLevel = PanelTools.FindChild<UILabel>(Root, "DengJi");
            m_costLabel = PanelTools.FindChild<UILabel>(Root, "XiaoHaoShuLiang");
            m_expSlider = PanelTools.FindChild<UISlider>(Root, "JinYanTiao");
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            m_cardName.text = UiCardData.me.card.data.CardName;
            InitList();
        }
        private void InitList()
        {
            m_cardLevel.text = "Lv." + UiCardData.me.card.card.Level.ToString();
            m_costLabel.text = StringManager.me.GetById(StringIndex.Name805) + m_costNum;
            // The same exp ratio as the bag list: current exp divided by the level table's Exp for
            // this level.
            int brokenCost = Table<LevelCardData>.me.GetById(UiCardData.me.card.card.Level).Exp;
            float cost = (float)(UiCardData.me.card.card.Exp) / (float)brokenCost;
            m_expSlider.value = cost;
            _items.Clear();
            // The three items are rebuilt on every InitList so counts reflect the bag after each
            // response.
            _items.Add(GetItemDatas(2001));
            _items.Add(GetItemDatas(2002));
            _items.Add(GetItemDatas(2003));
            for (int i=0;i<_items.Count;i++)
            {
                m_items[i].UpdateItemView(_items[i], HeroClickHandle, HeroPressHandle);
            }
        }
        Item GetItemDatas(int id)
        {
            Item g = new Item();
            g.item = Table<ItemData>.me.GetById(id);
            // An item missing from the bag shows a count of 0.
            if (UserData.me.player.Bag.Item.ContainsKey(id))
            {
                g.count = UserData.me.player.Bag.Item[id];
            }
            else
            {
                g.count = 0;
            }

            return g;
        }

        void HeroClickHandle(GameObject go, Item itemData)
        {
             SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0034", AudioManager.ChannelName.Sound, false, false);
            m_curItemData = itemData;
            UpGradeLevel(1);
        }
        void HeroPressHandle(GameObject go, Item cardData, bool isPress)
        {
            m_curItemData = cardData;
            mPress = isPress;
            if (isPress)
            {
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0034", AudioManager.ChannelName.Sound, true, false);
                mPreTime = Time.time;
                mCurrentTime = Time.time;
                Debuger.Log("press");
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Sound);
                mCurrentTime = 0f;
            }
        }

        void UpGradeLevel(int count)
        {
            // Stored before sending so the cost label shows it once the callback rebuilds the
            // view.
            m_costNum = count;
            HttpMgr.me.SendMsg("item/use", UpgradCallBack, false,UrlParam.GenParams("id", m_curItemData.item.Id), UrlParam.GenParams("cardid", UiCardData.me.card.card.Id), UrlParam.GenParams("count", count));
        }
        
        /// <summary>
        /// The returned messages are not inspected; the card data is refreshed and both this panel
        /// and the card panel are redrawn from it.
        /// </summary>
        public void UpgradCallBack(List<MsgData> listData)
        {
            UiCardData.me.Refresh(UiCardData.me.index);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(true);
            InitList();
        }

        public override void update()
        {
            base.update();
            fAddTime += Time.deltaTime;
            if (fAddTime > 0.5f)
            {

                fAddTime = 0f;
            }
            if (mPress)
            {
                // The same hold schedule as the bag list: one request per second, growing from 3
                // to 5, 10 and 20 as the hold passes 1, 2, 3 and 9 seconds.
                if (Time.time - mPreTime >= 1f)
                {
                    Debuger.Log("press time = " + (Time.time - mPreTime));
                    mPreTime = Time.time;
                    if (Time.time - mCurrentTime >= 9f)
                    {
                        UpGradeLevel(20);

                    }
                    else if (Time.time - mCurrentTime >= 3f)
                    {
                        UpGradeLevel(10);
                    }
                    else if (Time.time - mCurrentTime >= 2f)
                    {

                        UpGradeLevel(5);
                    }
                    else if (Time.time - mCurrentTime >= 1f)
                    {

                        UpGradeLevel(3);
                    }
                }
            }

        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }


    /// <summary>
    /// Binds its child Button once in the constructor; UpdateItemView must have run before the
    /// button is used, since the handlers invoke the callbacks it stores.
    /// </summary>
    class LevelUpCarditem
    {
        public GameObject m_root;
        public Item m_itemData;
        Action<GameObject, Item> m_callBack;
        Action<GameObject, Item, bool> m_callBackPress;
        public LevelUpCarditem(GameObject go)
        {
            m_root = go;
            GameObject UpBtn = PanelTools.FindChild(m_root, "Button");
            UIEventListener.Get(UpBtn).onClick = onClickHandle;
            UIEventListener.Get(UpBtn).onPress = OnUpgradeLevelHandle;
        }

        /// <summary>
        /// Called on each InitList, so the handlers always pass the latest Item with its current
        /// count.
        /// </summary>
        public void UpdateItemView(Item itemData, Action<GameObject, Item> callBack, Action<GameObject, Item, bool> callBackPress)
        {
            m_itemData = itemData;
            m_callBack = callBack;
            m_callBackPress = callBackPress;
            PanelTools.FindChild<UILabel>(m_root, "Name").text = m_itemData.item.Name;
            PanelTools.FindChild<UILabel>(m_root, "MiaoShu").text = m_itemData.item.Desc;
            PanelTools.Find<UILabel>(m_root, "TuBiao/ShuLiang").text = m_itemData.count.ToString();
        }
        void onClickHandle(GameObject go)
        {
            m_callBack.Invoke(m_root, m_itemData);
        }

        void OnUpgradeLevelHandle(GameObject go, bool isPress)
        {
            m_callBackPress.Invoke(m_root, m_itemData, isPress);
        }
    }
}
