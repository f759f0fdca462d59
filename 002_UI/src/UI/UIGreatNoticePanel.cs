/*
 * Popup that reports a seaway event. The caller sets noticeType to IslandLevel, IslandLose or
 * BoatArr, then calls UpdateUI with the message. UpdateUI empties both item grids, then per type
 * sets the text, moves the item blocks, close button and background into a fixed layout, and fills
 * the gains grid from notice.gifts and, for losses, the loss grid from notice.lose. When there is
 * nothing to list, ChangeItem switches to a compact layout. Otherwise the grids are repositioned
 * after a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client;
using Common;
using UnityEngine;
using Client.Data;

namespace UI
{
    public class UIGreatNoticePanel : PanelBase
    {
        /// <summary>
        /// Read by UpdateUI, OnContentChanged and ChangeItem. It must be set before UpdateUI is
        /// called.
        /// </summary>
        public NoticeType noticeType;
        /// <summary>
        /// Saved by the level and loss layouts. OnContentChanged reads its lose array and
        /// ChangeItem reads its Level and Nick.
        /// </summary>
        private NoticeMessage mNotice;
        public GameObject daoJuItem;
        public UIGrid daojugrid;
        public UIGrid losedaojugrid;
        public UILabel xinxiLab;
        private UISprite bg;
        private GameObject wupin;
        private GameObject leftwupin;
        private GameObject losewupin;

        private UILabel goodWenZi;

        private const PanelID id = PanelID.GreatNotice;

        public override PanelID GetPanelID()
        {
            return PanelID.GreatNotice;
        }

        public override string GetResPath()
        {
            return "UiSeawayNotice.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "Button");
            Root.SetActive(false);
            // Item template shared by both grids. prefabs must hold at least two entries.
            daoJuItem = prefabs[1];
            leftwupin = PanelTools.Find(Root, "LeftWuPin");
            daojugrid = PanelTools.Find<UIGrid>(Root, "LeftWuPin/DaoJu/Grid");
            losedaojugrid = PanelTools.Find<UIGrid>(Root, "LoseWuPin/DaoJu/Grid");
            goodWenZi = PanelTools.Find<UILabel>(Root, "LeftWuPin/Label");
            losewupin = PanelTools.Find(Root, "LoseWuPin");
            xinxiLab = PanelTools.Find<UILabel>(Root, "Notice");
            m_clostBtn = PanelTools.Find(Root, "Button");
            bg = PanelTools.Find<UISprite>(Root,"Bg/bg");

        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
        }

        public void UpdateUI(NoticeMessage notice)
        {
            // Both grids are emptied first. The three type checks are independent, so a type
            // matching none of them leaves an empty panel with the previous text.
            PanelTools.DestroyGameObject(daojugrid.gameObject);
            PanelTools.DestroyGameObject(losedaojugrid.gameObject);
            if (noticeType == NoticeType.IslandLevel)
            {
                IslandLevelShow(notice);
            }
            if (noticeType == NoticeType.IslandLose)
            {
                IslandLoseShow(notice);
            }
            if (noticeType == NoticeType.BoatArr)
            {
                BoatArrShow(notice);
            }
        }


        private void IslandLevelShow(NoticeMessage notice)
        {
            mNotice = notice;
            xinxiLab.text = StringManager.me.GetById(StringIndex.Name519);
            goodWenZi.text = StringManager.me.GetById(StringIndex.Name767);
            // Level layout: only the gains block is shown, with a background 354 high.
            leftwupin.transform.localPosition = new Vector3(0f, -19.1f, 0f);
            m_clostBtn.transform.localPosition = new Vector3(0f, -190.37f, 0f);
            PanelTools.Find(Root, "Bg/bg").transform.localPosition = new Vector3(0f, -51f, 0f);
            PanelTools.Find<UIWidget>(Root, "Bg/bg").height = 354;
            
            losewupin.SetActive(false);
            leftwupin.SetActive(true);
            OnContentChanged(notice.gifts);
        }

        private void IslandLoseShow(NoticeMessage notice)
        {
            // mNotice is set before OnContentChanged because that method checks mNotice.lose for
            // this type.
            mNotice = notice;
            goodWenZi.text = StringManager.me.GetById(StringIndex.Name768);
            leftwupin.transform.localPosition = new Vector3(0f, -113.91f, 0f);
            m_clostBtn.transform.localPosition = new Vector3(0f, -290.7f, 0f);
            PanelTools.Find(Root, "Bg/bg").transform.localPosition = new Vector3(0f, -99f, 0f);
            PanelTools.Find<UIWidget>(Root, "Bg/bg").height = 450;
            // Loss layout: the gains block is placed lower above the loss block, with a background
            // 450 high.
            losewupin.SetActive(true);
            leftwupin.SetActive(true);
            // Message is built as fixed text + level + nick + fixed text.
            xinxiLab.text = StringManager.me.GetById(StringIndex.Name520) + notice.Level + notice.Nick + StringManager.me.GetById(StringIndex.Name522);  
            // Gains are handled before losses, because OnContentChanged may switch to the compact
            // layout, which hides both blocks.
            OnContentChanged(notice.gifts);
            OnLoseChanged(notice.lose);
                
        }
        /// <summary>
        /// Compact layout when there is nothing to list: text cut at the first full-width comma, item
        /// blocks hidden and the background shrunk to 208.
        /// </summary>
        private void ChangeItem()
        {
            if (noticeType == NoticeType.IslandLevel)
            {
                // Split returns the whole string when there is no full-width comma, so the text
                // then stays uncut.
                xinxiLab.text = StringManager.me.GetById(StringIndex.Name519).Split('，')[0];
            }
            if (noticeType == NoticeType.IslandLose)
            {
                // Only the trailing string is cut at the comma; the level and nick parts stay
                // whole.
                xinxiLab.text = StringManager.me.GetById(StringIndex.Name520) + mNotice.Level + mNotice.Nick + StringManager.me.GetById(StringIndex.Name522).Split('，')[0];
            }
            losewupin.SetActive(false);
            leftwupin.SetActive(false);
            bg.transform.localPosition = new Vector3(0f,48f,0f);
            bg.height = 208;
            m_clostBtn.transform.localPosition = new Vector3(-1f, -25.83f, 0f);
        }

        /// <summary>
        /// No layout changes and no mNotice update here. Null gifts are skipped. If all gifts are
        /// zero, ChangeItem still compacts the layout but sets no text for this type, so the
        /// arrival text stays.
        /// </summary>
        private void BoatArrShow(NoticeMessage notice)
        {
            xinxiLab.text = StringManager.me.GetById(StringIndex.Name523);
            if (notice.gifts != null)
            {
                OnContentChanged(notice.gifts);
            }
        }

        /// <summary>
        /// Same slot mapping as the ship panel: slots 0 to 3 each give a fixed item, zero amounts
        /// are skipped, and count ends at 0 to 4.
        /// </summary>
        private void OnContentChanged(int[] gifts)
        {
            int count = 0;
            for (int i = 0; i < gifts.Length; i++)
            {
                Item _item = null;
                if (i == 3 && gifts[i] != 0)
                {
                    _item = Utils.CreateClientItem(gifts[i], 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                    count++;
                }
                if (i == 1 && gifts[i] != 0)
                {
                    _item = Utils.CreateClientItem(gifts[i], 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    count++;
                }
                if (i == 0 && gifts[i] != 0)
                {
                    _item = Utils.CreateClientItem(gifts[i], 100005, StringManager.me.GetById(StringIndex.Name580), "100001", 10000, true);
                    count++;
                }
                if (i == 2 && gifts[i] != 0)
                {
                    _item = Utils.CreateClientItem(gifts[i], 100007, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
                    count++;
                }
                if (_item != null)
                {
                    GameObject item = PanelTools.AddChild(daojugrid.gameObject, daoJuItem);
                    BagItem bagitem = item.GetComponent<BagItem>();
                    _item.ShowName = false;
                    bagitem.InitShow(_item, true);


                }
            }
            // No gains at all switches to the compact layout, but for a loss notice only when
            // nothing was lost either.
            if (count == 0 && (noticeType != NoticeType.IslandLose || System.Array.TrueForAll(mNotice.lose, value => value == 0)))
            {
                ChangeItem();
                return;
            }
            // Reached only when something was listed or something was lost.
            Game.Ins.StartCoroutine(UpdateGrid());
        }
        /// <summary>
        /// Fills the loss grid with the same slot mapping. It never changes the layout; that choice
        /// is made in OnContentChanged.
        /// </summary>
        private void OnLoseChanged(int[] lose)
        {
            int count = 0;
            for (int i = 0; i < lose.Length; i++)
            {
                Item _item = null;
                if (i == 3 && lose[i] != 0)
                {
                    _item = Utils.CreateClientItem(lose[i], 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                    count++;
                }
                if (i == 1 && lose[i] != 0)
                {
                    _item = Utils.CreateClientItem(lose[i], 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    count++;
                }
                if (i == 0 && lose[i] != 0)
                {
                    _item = Utils.CreateClientItem(lose[i], 100005, StringManager.me.GetById(StringIndex.Name580), "100001", 10000, true);
                    count++;
                }
                if (i == 2 && lose[i] != 0)
                {
                    _item = Utils.CreateClientItem(lose[i], 100007, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
                    count++;
                }
                if (_item != null)
                {
                    GameObject item = PanelTools.AddChild(losedaojugrid.gameObject, daoJuItem);
                    BagItem bagitem = item.GetComponent<BagItem>();
                    _item.ShowName = false;
                    bagitem.InitShow(_item, true);
                }
            }
            // With nothing lost, no repositioning is scheduled here.
            if (count == 0)
            {
                return;
            }
            Game.Ins.StartCoroutine(UpdateGrid());
        }


        /// <summary>
        /// Both the gains grid and the loss grid are repositioned here.
        /// </summary>
        private IEnumerator UpdateGrid()
        {

            // Waiting lets the grids lay out in a later frame than the one that added their
            // children.
            yield return new WaitForSeconds(0.01f);
            daojugrid.Reposition();
            losedaojugrid.Reposition();

        }
    }
}
