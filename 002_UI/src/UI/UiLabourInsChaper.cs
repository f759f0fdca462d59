/*
 * Drives the labour instance chapter screen. On show it requests chapter data, then fills in the
 * remaining daily attempts, the chapter title, four checkpoint tiles, the cumulative damage bar
 * and the icon of the next damage reward. Each CheckPointItem wraps a child named "1" to "4" under
 * Root and uses boss HP to decide whether its tile is locked, in progress or killed. Clicking an
 * in-progress tile stores that child's name as mBossId and sends a labour/iembattle request.
 * Unless the reply holds an error, this panel is hidden and LabourInsDesc opens for that tile. The
 * reset button sends a request whose reply reruns UpdateUI; the other buttons switch panels.
 */
using System.Collections.Generic;
using Client.Data;
using UnityEngine;
using Net.Data;
using Net;
using DataMgr;

namespace UI
{
    public class UiLabourInsChaper : PanelBase
    {
        const PanelID id = PanelID.LabourInsChapter;
        

        UILabel mTimes;
        UILabel chapter;
        UISlider mDamage;
        UILabel mDamageLabel;
        UISprite bossIcon;
        UISprite mKuang;
        UISprite mDi;

        public override string GetResPath()
        {
            return "UiLabourInstanceMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsChapter;
        }

        /// <summary>
        /// Fixed at four tiles. Initimp binds each one to a child named by its 1-based position,
        /// and OnChapterClick relies on that name to index back into this array.
        /// </summary>
        CheckPointItem[] mPointItem = new CheckPointItem[4];

        protected override void Initimp(List<GameObject> prefabs)
        {
            bossIcon = PanelTools.Find<UISprite>(Root, "TuBiao/Icon");
            mKuang = PanelTools.Find<UISprite>(Root, "TuBiao/Kuang");
            mDi = PanelTools.Find<UISprite>(Root, "TuBiao/Di");

            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            mDamage = PanelTools.Find<UISlider>(Root, "ShuChuShangHai");
            chapter = PanelTools.Find<UILabel>(Root, "Name");
            mTimes = PanelTools.Find<UILabel>(Root, "TiaoZhanCiShu");
            mDamageLabel = PanelTools.Find<UILabel>(Root, "ShuChuShangHai/Label");

            UIEventListener.Get(PanelTools.Find(Root, "ChongZhiButton")).onClick = OnResetFuben;
            UIEventListener.Get(PanelTools.Find(Root, "ShangHaiButton")).onClick = HarmRanking;
            UIEventListener.Get(PanelTools.Find(Root, "ShenQingButton")).onClick = ApplySpoils;
            UIEventListener.Get(PanelTools.Find(Root, "ChaKanButton")).onClick = CheckTheReward;

            for (int i = 0; i < mPointItem.Length; i++)
            {
                // i = 0 binds the child "1", and i = 3 binds "4".
                mPointItem[i] = new CheckPointItem(PanelTools.Find(Root, (i + 1).ToString()));
            }


            SetVisible(false);

        }

        protected override void onShow()
        {
            base.onShow();

            // UpdateUI runs only as this request's callback, so the widgets are filled after the
            // reply arrives.
            DataManager.getLabourData().SendLabourChapterOpen(UpdateUI, DataManager.getLabourData().mOpenId - 300);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);

            //返回保存过的界面
            if (DataManager.getGainData().m_panelType!=PanelFromType.Null)
            {
                // Runs after the base close handling and switches both the scene and the panel, to
                // GainPanel in GameData.MainSceneName.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName, true);
            }
        }


        public void UpdateUI(List<MsgData> msgdata)
        {
            // When the reply list holds no chapter ack, mInsChapterData keeps its previous value.
            MsgData chapterMsg = Singleton<Tools>.me.GetSingleData(Net.Convert.MsgId2Int(MsgId.ACK_LABOUR_INSTANCE_CHAPTER), msgdata);
            if (chapterMsg != null)
            {
                DataManager.getLabourData().mInsChapterData = MsgJson.JsonDeserializeObject<LabourInsChapterMsg>(chapterMsg.Data).ChapterInfo;
            }
            int cid = DataManager.getLabourData().mOpenId;
            // Remaining attempts are extra times + 2 - times used, so extra 1 and used 2 shows 1.
            // With no entry for the chapter, it shows extra + 2.
            if (UserData.me.player.Labour.InstanceData.DailyTimes.ContainsKey(cid - 300))
            {
                mTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name843) + (UserData.me.GetRelationExtTimes((int)RelationDefine.LabourInstanceCount) + 2 - UserData.me.player.Labour.InstanceData.DailyTimes[cid - 300]);
            }
            else
            {
                mTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name843) + (UserData.me.GetRelationExtTimes((int)RelationDefine.LabourInstanceCount) + 2);
            }
            InstanceChapterData chapterData = Table<InstanceChapterData>.me.GetById(cid);
            chapter.text = chapterData.Desc + " " + chapterData.Name;
            // Tile i gets the id Start + i, so Start 1201 gives 1201 to 1204.
            for (int i = 0; i < mPointItem.Length; i++)
            {
                mPointItem[i].UpdateUi(chapterData.Start + i, OnChapterClick, i);
            }
            UpdateLeiJiDam();
        }

        public void UpdateLeiJiDam()
        {
            // The sixth reward row sets the bar's total, so mOpenId 305 reads row 30506.
            LabourDamageRewardData rewData = Table<LabourDamageRewardData>.me.GetById(DataManager.getLabourData().mOpenId * 100 + 6);
            long NeedDamage = rewData.NeedDamage;
            long dataDamage = 0;
            if (UserData.me.player.Labour.InstanceData.Damage.ContainsKey(DataManager.getLabourData().mOpenId - 300))
            {
                dataDamage = UserData.me.player.Labour.InstanceData.Damage[DataManager.getLabourData().mOpenId - 300];
            }

            // Damage 3000 against 6000 gives 0.5 and the label "3000/6000".
            mDamage.value = ((float)dataDamage / (float)NeedDamage);
            mDamageLabel.text = dataDamage + "/" + (NeedDamage);
            
           UpdateGetReward();
        }

        void UpdateGetReward()
        {
            Client.Data.Item item = null;
            int mIemid = 0;
            // Picks the first reward whose NeedDamage is not reached. If 30501 and 30502 are
            // reached but 30503 is not, 30503 is shown. When all six are reached, 30506 is shown.
            for (int i = 0; i < 6; i++)//6代表总共有6个伤害奖励
            {

                LabourDamageRewardData rewData = Table<LabourDamageRewardData>.me.GetById(DataManager.getLabourData().mOpenId * 100 + i + 1);

                if (!DataManager.getLabourData().IsReach(rewData.NeedDamage))
                {
                    mIemid = DataManager.getLabourData().mOpenId * 100 + i + 1;
                    break;
                }
                mIemid= DataManager.getLabourData().mOpenId * 100 + i + 1; ;
            }
            item = DataManager.getLabourData().getItem(mIemid);
            UpdateItemIcon(item);
            
        }

        /// <summary>
        /// m_BgQuality is indexed by Quality - 1, so the item's Quality must be at least 1.
        /// </summary>
        void UpdateItemIcon(Client.Data.Item mItem)
        {
            bossIcon.spriteName = mItem.item.Icon;
            mKuang.spriteName = "itemquality/pinzhi_000" + mItem.item.Quality;
            mDi.spriteName = GameData.m_BgQuality[mItem.item.Quality - 1];
        }

        /// <summary>
        /// 重置副本
        /// </summary>
        void OnResetFuben(GameObject go)
        {
            // Profession 1 or 2 gets a confirm dialog whose confirm calls SendResetMsg. Any other
            // profession, or a user missing from Members, gets only a tip.
            if (UserData.me.player.Labour.Members.ContainsKey(UserData.me.player.User.Pid))
            {
                LabourMember mem = UserData.me.player.Labour.Members[UserData.me.player.User.Pid];
                if (mem.Profession == 2 || mem.Profession == 1)
                {
                    PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name853), ErrorID.Def, SendResetMsg, null, true);
                    return;
                }
            }

            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name844), ErrorID.Def);
            return;
        }

        void SendResetMsg()
        {
            // The reset reply goes through UpdateUI, which refreshes every widget on the screen.
            DataManager.getLabourData().SendLabourReset(UpdateUI, DataManager.getLabourData().mOpenId - 300);
        }

        /// <summary>
        /// 伤害排名
        /// </summary>
        void HarmRanking(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsRank, null, true);
        }

        void ApplySpoils(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBooty, null, true);

        }

        void CheckTheReward(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsPersonalRew, null, true);
        }

        void OnChapterClick(GameObject go)
        {
            // go is a tile bound in Initimp, so its name is "1" to "4" and mBossId is the 1-based
            // tile number.
            DataManager.getLabourData().mBossId = int.Parse(go.name);
            // Sends type 3, the chapter number (mOpenId - 300) and the tile number.
            HttpMgr.me.SendMsg("labour/iembattle", ChapterDecOpenHandle, false, UrlParam.GenParams("type", 3), UrlParam.GenParams("cid", DataManager.getLabourData().mOpenId - 300), UrlParam.GenParams("index", DataManager.getLabourData().mBossId));


        }

        void ChapterDecOpenHandle(List<MsgData> jsonList)
        {
            // Any error message in the reply aborts, leaving this panel visible and unchanged.
            for (int i = 0; i < jsonList.Count; i++)
            {
                if (jsonList[i].MsgId == Net.Convert.MsgId2Int(MsgId.ACK_ERROR))
                {
                    return;
                }
            }
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsDesc, null, true);

            // mBossId - 1 turns the stored tile number back into this array's index.
            PanelManage.me.GetPanel<UiLabourInsDesc>(PanelID.LabourInsDesc).UpdateUI(mPointItem[DataManager.getLabourData().mBossId - 1]);

        }

    }
    /// <summary>
    /// Holds the widgets of one checkpoint tile plus the HP values it last computed. The same
    /// instance is reused on every UpdateUI call.
    /// </summary>
    public class CheckPointItem
    {
        public int id;
        public int lastId;

        public UISlider progress;

        GameObject killed;

        GameObject noOpen;

        UITexture m_Tex;
        GameObject mGa;

        long mLeftHp;
        long mMaxHp;

        public CheckPointItem(GameObject go)
        {
            progress = PanelTools.Find<UISlider>(go, "JinDu");
            killed = PanelTools.Find(go, "YiJiSha");
            noOpen = PanelTools.Find(go, "WeiKaiQi");

            m_Tex = PanelTools.Find<UITexture>(go, "Tu");

            mGa = go;
        }

        public void UpdateUi(int id, UIEventListener.VoidDelegate c, int index)
        {
            // id 1201 with index 2 gives (201 / 100 - 1) * 4 + 3 = 7.
            int picId = ((id % 1000 / 100 - 1) * 4 + index + 1);
            Debuger.Log("id:" + id + "图片id:" + picId);
            m_Tex.mainTexture = Resources.Load<Texture>("UiBigPic/Labour/FuBenTu/" + picId);
            this.id = id;
            // An id ending in 1 has no predecessor and is always open. 1203 depends on 1202.
            if (id % 10 != 1)
            {
                lastId = id - 1;
            }
            else
            {
                lastId = 0;
            }
            bool isOpen = false;
            bool isTongGuan = false;
            // When bossToalHp lacks this id, mLeftHp and mMaxHp keep their values from an earlier
            // call.
            if (DataManager.getLabourData().bossToalHp.ContainsKey(id))
            {
                mLeftHp = (long)DataManager.getLabourData().bossToalHp[id];
                mMaxHp = mLeftHp;
            }
            // A later tile opens only once the previous boss's HP is recorded as 0.
            if (lastId != 0)
            {
                if (UserData.me.player.Labour.Instance.BossesHp.ContainsKey(lastId) && UserData.me.player.Labour.Instance.BossesHp[lastId] == 0)
                {
                    isOpen = true;
                }
            }
            else
            {
                isOpen = true;
            }
            // HP 0 marks the boss as killed. A non-zero value replaces the left HP, and with no
            // entry the left HP equals the max HP.
            if (UserData.me.player.Labour.Instance.BossesHp.ContainsKey(id))
            {
                if (UserData.me.player.Labour.Instance.BossesHp[id] == 0)
                {
                    isTongGuan = true;
                }
                else
                {
                    mLeftHp = UserData.me.player.Labour.Instance.BossesHp[id];
                }
            }

            UpdateEvent(isOpen, isTongGuan, c);
        }

        void UpdateEvent(bool isOpen, bool isTongGuan, UIEventListener.VoidDelegate c)
        {
            // All three states are hidden first, so at most one is shown afterwards.
            noOpen.SetActive(false);
            progress.gameObject.SetActive(false);
            killed.SetActive(false);
            if (isOpen)
            {
                if (isTongGuan)
                {
                    killed.SetActive(true);
                    progress.value = 1;
                    UIEventListener.Get(mGa).onClick = OnYiJiShaClick;
                }
                else
                {
                    progress.gameObject.SetActive(true);
                    UIEventListener.Get(mGa).onClick = c;
                    // 250 left of 1000 gives a bar value of 0.75.
                    progress.value = 1f - ((float)mLeftHp / (float)mMaxHp);
                    Debuger.Log((float)mLeftHp + "/" + (float)mMaxHp + "/" + (1f - ((float)mLeftHp / (float)mMaxHp)));
                    // A living boss never shows a full bar: 1 left of 1000 gives 0.999, which is
                    // capped to 0.99.
                    if (progress.value != 1 && progress.value > 0.98f)
                    {
                        progress.value = 0.99f;
                    }
                }
            }
            else
            {
                noOpen.SetActive(true);
                UIEventListener.Get(mGa).onClick = OnWeiKaiQiClick;
            }
        }

        void OnWeiKaiQiClick(GameObject go)
        {
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name845), ErrorID.Def);
            return;
        }

        void OnYiJiShaClick(GameObject go)
        {
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name846), ErrorID.Def);
            return;
        }
    }


}
