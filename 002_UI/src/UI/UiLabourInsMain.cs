/*
 * Lists the labour instance chapters with their progress. Showing the panel sends a labour open
 * request, and its callback sets isHuiZhang when the player's member entry has Profession 2. The
 * callback then builds one LabourInsItem row per id in insId on the first pass and only refreshes
 * those rows afterwards. Each row object is named with its chapter id, and a challenge click
 * parses that name back into mOpenId before switching to the chapter panel. LabourInsItem works
 * out openness from the previous chapter's clear flag and progress from boss HP, then chooses
 * which of three buttons to show.
 */
using Net;
using System;
using System.Collections.Generic;
using DataMgr;
using Net.Data;
using UnityEngine;

namespace UI
{
    public class UiLabourInsMain : PanelBase
    {
        const PanelID id = PanelID.LabourInsMainPanel;
        private GameObject mGrid;
        private UIScrollView mScroll;

        private GameObject ItemPrefab;

        /// <summary>
        /// Rows built so far. An empty list is what makes UpdateScroll build rather than refresh,
        /// so rows are built only once per panel instance.
        /// </summary>
        private List<LabourInsItem> Items = new List<LabourInsItem>();
        

        public override string GetResPath()
        {
            return "UiLabourInstanceChapter.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsMainPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            UIEventListener.Get(PanelTools.Find(Root, "GuiZeButton"))
                .onClick = OnRuleClcik;
            mScroll = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            UIEventListener.Get(PanelTools.Find(Root, "FenPeiButton"))
                .onClick = OnFenPeiClick;
            mGrid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            ItemPrefab = prefabs[1];
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Common.GameUIManager.me.SetUIPanelDepth(mScroll.gameObject);
            SendOpenLabourIns();
        }
        private void OnRuleClcik(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsRulePanel);
        }

        public void SendOpenLabourIns()
        {
            DataManager.getLabourData().SendLabourOpen(OpenLabourBack);
        }

        private void OpenLabourBack(List<MsgData> data)
        {
            // The flag is reset first so it ends up false whenever the player is missing from
            // Members or has another Profession.
            DataManager.getLabourData().isHuiZhang = false;
            if (Singleton<Client.Data.UserData>.me.player.Labour.Members.ContainsKey(Singleton<Client.Data.UserData>.me.player.User.Pid))
            {
                var member = Singleton<Client.Data.UserData>.me.player.Labour.Members[Singleton<Client.Data.UserData>.me.player.User.Pid];
                if (member.Profession == 2)
                {
                    DataManager.getLabourData().isHuiZhang = true;
                }
            }
            UpdateScroll();
        }

        private void UpdateScroll()
        {
            if (Items.Count == 0)
            {
                AddItem();
            }
            else
            {
                UpdateItem();
            }
            // SpringPanel moves the scroll view's panel toward local position zero with strength
            // 8, bringing the list back after a build or refresh.
            SpringPanel.Begin(mScroll.gameObject, new Vector3(0, 0, 0), 8);
        }

        private void AddItem()
        {
            // GetIds has to fill insId before the loop reads it.
            DataManager.getLabourData().GetIds();

            for (int i = 0; i < DataManager.getLabourData().insId.Count; i++)
            {
                GameObject item = PanelTools.AddChild(mGrid, ItemPrefab);
                LabourInsItem insitem = new LabourInsItem();
                insitem.id = DataManager.getLabourData().insId[i];
                // The first row leaves lastId at its default 0, which UpdateShow treats as always
                // open.
                if (i != 0)
                {
                    insitem.lastId = DataManager.getLabourData().insId[i - 1];
                }
                // The object name carries the chapter id so that OnTiaoZhanClick can parse it.
                item.name = insitem.id.ToString();
                // Rows are 120 units apart starting at y = 29, so i = 2 sits at y = -211.
                item.transform.localPosition = new Vector3(13, -i * 120 + 29, 0);
                insitem.Init(item,OnTiaoZhanClick);
                // isFirst is true only here, so the name, icon and topHp are computed once per
                // row.
                insitem.UpdateShow(true);
                Items.Add(insitem);
            }

        }

        private void UpdateItem()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].UpdateShow();
            }
        }

        private void OnGoToInstanceClick(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsChapter);
           
        }
        private void OnTiaoZhanClick(GameObject go)
        {
            // int.Parse reads the id from the clicked button's parent, which matches the row name
            // only while the button is a direct child of the row object.
            DataManager.getLabourData().mOpenId = int.Parse(go.transform.parent.name);
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsChapter);
        }
        private void OnFenPeiClick(GameObject go)
        {
            DataManager.getLabourData().SendlootsLog(CallBack);
        }

        private void CallBack(List<MsgData> data)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsAllotRecordPanel);
            // The loot log response is handed to the record panel after switching to it.
            PanelManage.me.GetPanel<UiLabourInsAllotRecordPanel>(PanelID.LabourInsAllotRecordPanel)
                .UpdateUi(data);
        }
        public void UpdateShow()
        {
        }
    }
    class LabourInsItem
    {
        public int id;
        public int lastId;
        UILabel mInsName;
        UILabel mPrograss;
        UISprite mInsIcon;

        GameObject mTiaoZhanBtn;
        GameObject mTongGuanBtn;
        GameObject mWeiKaiQiBtn;

        /// <summary>
        /// Init wires the buttons only once, so later calls keep the first object and callback.
        /// </summary>
        bool isInit = false;

        /// <summary>
        /// Total full HP of the chapter's bosses, summed once on the first UpdateShow and used as
        /// the progress denominator.
        /// </summary>
        long topHp;
        Action<GameObject> clickDo;

        InstanceChapterData data;

        public void Init(GameObject item,Action<GameObject> c)
        {
            if (!isInit)
            {
                mInsName = PanelTools.Find<UILabel>(item, "Name");
                mPrograss = PanelTools.Find<UILabel>(item, "JinDu");
                mInsIcon = PanelTools.Find<UISprite>(item, "TuBiao/Icon");
                mTiaoZhanBtn = PanelTools.Find(item, "TiaoZhanButton");
                mTongGuanBtn = PanelTools.Find(item, "YiTongGuanButton");
                mWeiKaiQiBtn = PanelTools.Find(item, "WeiKaiQiButton");
                UIEventListener.Get(mTiaoZhanBtn).onClick = OnBtnClick;
                UIEventListener.Get(mTongGuanBtn).onClick = OnBtnClick;
                clickDo = c;
                isInit = true;
            }
           
        }

        void OnBtnClick(GameObject go)
        {
            // Both mTiaoZhanBtn and mTongGuanBtn lead here, while mWeiKaiQiBtn has no handler. A
            // chapter whose Level is above the team level shows a tip with that level and stops
            // before the callback.
            if (data.Level>Singleton<Client.Data.UserData>.me.player.TeamLevel)
            {
                GameData.Ins.ShowTips(string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name883), data.Level), 2);
                return;
            }
            if (clickDo !=null)
            {
                clickDo(go);
            }
           
        }

        public void UpdateShow(bool isFirst = false)
        {
            // data is reloaded on every call so that OnBtnClick and ResBtnState see this row's
            // current InstanceChapterData.
            data = Singleton<Table<InstanceChapterData>>.me.GetById(id);
            if (isFirst)
            {
                mInsName.text = data.Desc + ":" + data.Name;
                mInsIcon.spriteName = "FuBen/" + id;
                // Boss ids run from Start to End inclusive, so Start 10 and End 12 walk 10, 11 and
                // 12. Ids missing from bossToalHp add nothing.
                for (int i = 0;i <= data.End - data.Start;i++)
                {
                    if (DataManager.getLabourData().bossToalHp.ContainsKey(data.Start+i))
                    {
                        topHp += (long)DataManager.getLabourData().bossToalHp[data.Start + i];
                    }
                    
                }
            }
            bool isOpen = false;
            if (lastId != 0)
            {
                // A later chapter is open only if ChapterClear holds true under lastId minus 300;
                // a missing key leaves it closed.
                if (Singleton<Client.Data.UserData>.me.player.Labour.Instance.ChapterClear.ContainsKey(lastId-300))
                {
                    isOpen = Singleton<Client.Data.UserData>.me.player.Labour.Instance.ChapterClear[lastId-300];
                }
              
            }
            else
            {
                isOpen = true;
            }
            //是否通关
            bool isTongGuan = false;
            if (Singleton<Client.Data.UserData>.me.player.Labour.Instance.ChapterClear.ContainsKey(id - 300))
            {
                isTongGuan = Singleton<Client.Data.UserData>.me.player.Labour.Instance.ChapterClear[id - 300];
            }

            long curHp = 0;
            if (!isOpen)
            {
                mPrograss.text = "0/100";
            }
            else
            {
                // Bosses with an entry in BossesHp add their current HP, and the rest add their
                // full HP from bossToalHp, so bosses without an entry count as untouched.
                for (int i = 0; i <= data.End - data.Start; i++)
                {
                    if (Singleton<Client.Data.UserData>.me.player.Labour.Instance.BossesHp.ContainsKey(data.Start + i))
                    {
                        curHp += Singleton<Client.Data.UserData>.me.player.Labour.Instance.BossesHp[data.Start + i];
                    }
                    else if (DataManager.getLabourData().bossToalHp.ContainsKey(data.Start + i))
                    {
                        curHp += (long)DataManager.getLabourData().bossToalHp[data.Start + i];
                    }
                }

                Debuger.Log(curHp + "/" + topHp);
                // Progress is the damaged share rounded down: topHp 1000 with curHp 250 gives 100
                // - 25 = 75, shown as "75/100".
                var Progress = 100 - (int)((float)curHp / (float)topHp * 100);
                mPrograss.text = Progress.ToString() + "/100";
            }


            ResBtnState(isOpen, isTongGuan);

        }

        public void ResBtnState(bool isOpen, bool isTongGuan)
        {
            // All three buttons are hidden first so that exactly one ends up shown, checked in the
            // order not open, cleared flag, then challenge.
            mTiaoZhanBtn.SetActive(false);
            mTongGuanBtn.SetActive(false);
            mWeiKaiQiBtn.SetActive(false);
            if (!isOpen)
            {
                mWeiKaiQiBtn.SetActive(true);
            }
            else if(isTongGuan)
            {
                mTongGuanBtn.SetActive(true);
            }
            else
            {
                mTiaoZhanBtn.SetActive(true);
                // The challenge label switches to the level-requirement text when data.Level is
                // above TeamLevel.
                if (data.Level > Singleton<Client.Data.UserData>.me.player.TeamLevel)
                {
                    PanelTools.Find<UILabel>(mTiaoZhanBtn, "Label").text = string.Format(
                        Singleton<StringManager>.me.GetById(StringIndex.Name885), data.Level);
                }
                else
                {
                    PanelTools.Find<UILabel>(mTiaoZhanBtn, "Label").text = Singleton<StringManager>.me.GetById(StringIndex.Name884);
                }
            }
        }
    }

}
