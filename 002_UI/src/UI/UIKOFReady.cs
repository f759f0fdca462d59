/*
 * Runs the pre-fight screen of the KOF mode. Both sides' three cards appear as grid items and as
 * six background models, next to each side's name, level, head and frame, with a countdown and a
 * start button. Initimp looks up the nodes once and subscribes to grid drag-drop events. onShow
 * rebuilds and fills both grids, sets the models and restarts the timer, and update counts down
 * and sends the fight itself at zero. The m_bIsCanIntobattle flag, shared by the button handler
 * and update, allows one fight request per showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client;
using DataMgr;
using SLG;
using Client.Data;

namespace UI
{
    public class UIKOFReady : PanelBase
    {
        const PanelID id = PanelID.KOFReadyPanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFPrepare.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFReadyPanel;
        }


        
        /// <summary>
        /// Grid item prefab, taken from prefabs[1] in Initimp and cloned three times per side on
        /// every show.
        /// </summary>
        GameObject m_gPrefabItem;

        //背景模型
        List<UiKofModel> m_models = null;

        #region ui

        //格子
        List<GameObject> SelfUpGridCard = null;
        /// <summary>
        /// Self and target grid items are rebuilt on every onShow; item i stands for ready slot i.
        /// </summary>
        List<GameObject> TargetUpGridCard = null;
        /// <summary>
        /// Placeholder nodes named "1" to "3" under each ZhenRong node; the grid items copy their
        /// local positions.
        /// </summary>
        List<GameObject> SelfUpGridCardPos = null;
        List<GameObject> TargetUpGridCardPos = null;

        GameObject SelfContent;
        GameObject TargetContent;

        //战报的层级要低级UI的层级
        GameObject pDragContain;

        //计时 准备界面最大显示30S
        float StartCountDownTime = 0;
        /// <summary>
        /// Tens and units digits of the countdown, drawn as sprites named "KOF/" plus the digit.
        /// </summary>
        UISprite m_sCountDown1;
        UISprite m_sCountDown2;
        /// <summary>
        /// Set once the fight request is sent, by click or by timeout. It stops the countdown and
        /// makes later clicks return early, and only onShow clears it.
        /// </summary>
        bool m_bIsCanIntobattle = false;

        //己方信息
        UILabel SelfName;
        UILabel SelfLevel;
        UILabel SelfVip;
        UISprite SelfHead;
        UISprite SelfHeadBox;

        //对方信息
        UILabel TargetName;
        UILabel TargetLevel;
        UILabel TargetVip;
        UISprite TargetHead;
        UISprite TargetHeadBox;

        //开始战斗按纽
        GameObject m_objKaiShiButton;
        BoxCollider m_colliderKaishi;
        #endregion

        /// <summary>
        /// Runs once: the node lookups and the event subscription stay for the panel's life, and
        /// the panel starts hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
           
            m_models = new List<UiKofModel>();

            SelfUpGridCard = new List<GameObject>();
            TargetUpGridCard = new List<GameObject>();

            SelfUpGridCardPos = new List<GameObject>();
            TargetUpGridCardPos = new List<GameObject>();

            // prefabs[1] is the grid item prefab, so the list must hold at least two entries.
            m_gPrefabItem = prefabs[1];
            pDragContain = PanelTools.FindChild(Root, "DragAndDropPanel");
            // UiModel_1..3 on the left become indices 0-2 (own cards) and UiModel_4..6 on the
            // right become indices 3-5 (opponent), the indices SetModel uses.
            for (int i = 1; i <= 3; i++)
            {
                m_models.Add(PanelTools.Find<UiKofModel>(Root, "AnchorLeft/model/UiModel_" + i));
            }

            for (int i = 4; i <= 6; i++)
            {
                m_models.Add(PanelTools.Find<UiKofModel>(Root, "AnchorRight/model/UiModel_" + i));
            }

            SelfContent = PanelTools.Find(Root, "AnchorLeft/WoFang/ZhenRong");
            for (int i = 1; i <= 3; i++)
            {
                SelfUpGridCardPos.Add(PanelTools.FindChild(SelfContent, "" + i));
            }

            TargetContent = PanelTools.Find(Root, "AnchorRight/DiFang/ZhenRong");
            for (int i = 1; i <= 3; i++)
            {
                TargetUpGridCardPos.Add(PanelTools.FindChild(TargetContent, "" + i));
            }

            //计数
            m_sCountDown1 = PanelTools.Find<UISprite>(Root, "Time/ShiWei");
            m_sCountDown2 = PanelTools.Find<UISprite>(Root, "Time/GeWei");


            //现有信息
            SelfName = PanelTools.FindChild<UILabel>(SelfContent.transform.parent.gameObject, "Name");
            SelfLevel = PanelTools.FindChild<UILabel>(SelfContent.transform.parent.gameObject, "Lv");
            SelfHead = PanelTools.Find<UISprite>(SelfContent.transform.parent.gameObject, "TouXiang/Icon");
            SelfHeadBox = PanelTools.Find<UISprite>(SelfContent.transform.parent.gameObject, "TouXiang/Kuang");

            //对手信息
            TargetName = PanelTools.FindChild<UILabel>(TargetContent.transform.parent.gameObject, "Name");
            // The opponent's labels are found under the parent of the right ZhenRong node,
            // mirroring the own side.
            TargetLevel = PanelTools.FindChild<UILabel>(TargetContent.transform.parent.gameObject, "Lv");
            TargetHead = PanelTools.Find<UISprite>(TargetContent.transform.parent.gameObject, "TouXiang/Icon");
            TargetHeadBox = PanelTools.Find<UISprite>(TargetContent.transform.parent.gameObject, "TouXiang/Kuang");

            //开始战斗
            m_objKaiShiButton = PanelTools.FindChild(Root, "KaiShiButton");
            m_colliderKaishi = m_objKaiShiButton.GetComponent<BoxCollider>();
            //开始战斗
            {
                //当宽高比小余1:1.35时
                if (Game.Ins.fScreenPx > 1.35f)
                {

                    //没事
                }
                else
                {
                    //模型往左偏移一点
                    GameObject model = PanelTools.Find(Root, "AnchorLeft/model");
                    // Reached only when fScreenPx is at most 1.35. The left model, number and
                    // picture move 60 units left and the right ones 60 units right, spreading the
                    // two sides apart.
                    if (model != null)
                    {
                        Vector3 localP = model.transform.localPosition;
                        localP.x -= 60;
                        model.transform.localPosition = localP;

                        GameObject name = PanelTools.Find(Root, "AnchorLeft/WoFang/ShuZi");
                        Vector3 nameP = name.transform.localPosition;
                        nameP.x -= 60;
                        name.transform.localPosition = nameP;

                        GameObject photo = PanelTools.Find(Root, "AnchorLeft/TuPian");
                        Vector3 photoP = photo.transform.localPosition;
                        photoP.x -= 60;
                        photo.transform.localPosition = photoP;

                    } 

                    //模型往右偏移一点
                    model = PanelTools.Find(Root, "AnchorRight/model");
                    if (model != null)
                    {
                        Vector3 localP = model.transform.localPosition;
                        localP.x += 60;
                        model.transform.localPosition = localP;

                        GameObject name = PanelTools.Find(Root, "AnchorRight/ShuZi");
                        Vector3 nameP = name.transform.localPosition;
                        nameP.x += 60;
                        name.transform.localPosition = nameP;

                        GameObject photo = PanelTools.Find(Root, "AnchorRight/TuPian");
                        Vector3 photoP = photo.transform.localPosition;
                        photoP.x += 60;
                        photo.transform.localPosition = photoP;
                    }
                   
                }

                // Clicks go through OnStartFightHandle, the same path the countdown takes at zero.
                UIEventListener.Get(m_objKaiShiButton).onClick = OnStartFightHandle;

            }


            // Fires after any grid drag-drop; the handler ignores it while the panel is hidden.
            SLG.GlobalEventSet.SubscribeEvent(SLG.eEventType.GridDragDrop, OnGridDrogLaterUpdate);

            SetVisible(false);
        }

        /// <summary>
        /// Sends the fight request at most once per showing. The first call sets the flag, disables
        /// the button's collider and calls FightToServer, and a call 2 s later turns the collider
        /// back on. While the flag stays set, later clicks return here without effect and update
        /// stops calling it. go is unused, so update passes null.
        /// </summary>
        void OnStartFightHandle(GameObject go)
        {

            if (m_bIsCanIntobattle)
            {
                return;
            }
            m_bIsCanIntobattle = true;
            m_colliderKaishi.enabled = false;
            DataManager.getKofData().FightToServer();

            Game.Ins.InvokeFun(ResetReadyButtion, 2f);

        }

        /// <summary>
        /// Re-enables the start button's collider; called 2 s after a send and at the end of
        /// onShow.
        /// </summary>
        void ResetReadyButtion()
        {
            m_colliderKaishi.enabled = true;
        }

        /// 当拖动格子操作后刷新UI
        bool OnGridDrogLaterUpdate(SLG.EventArgs msg)
        {
            // A drag only changes the own side, so only its grid, a sound and models 0-2 are
            // refreshed; the grid reads the player's Kof data and the models read the KOF data's
            // ReadyCards. The return value is always true.
            if (IsVisible())
            {
                UpdateUpGridHero();
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0041", AudioManager.ChannelName.Sound, false, false);
                SetModel(0, GetCardModelName(Singleton<CardList>.me.GetSingleCard(DataMgr.DataManager.getKofData().GetKofData.ReadyCards[0])));
                SetModel(1, GetCardModelName(Singleton<CardList>.me.GetSingleCard(DataMgr.DataManager.getKofData().GetKofData.ReadyCards[1])));
                SetModel(2, GetCardModelName(Singleton<CardList>.me.GetSingleCard(DataMgr.DataManager.getKofData().GetKofData.ReadyCards[2])));
            }

            return true;
        }

        //更新上阵武将信息
        void UpdateUpGridHero()
        {
            // Needs the three items built by SetSelfGridItem. A nonzero card id fills slot i and
            // gives its item the index i, while 0 marks an empty slot that is reset and made
            // undraggable. For example, ReadyCards {12, 0, 7} fills items 0 and 2 and empties item
            // 1.
            for (int i = 0; i < 3; i++)
            {

                if (Singleton<UserData>.me.player.Kof.ReadyCards[i] != 0)
                {
                    Card gridCard = Singleton<CardList>.me.GetSingleCard(Singleton<UserData>.me.player.Kof.ReadyCards[i]);
                    SelfUpGridCard[i].GetComponent<UIGrid1Item>().id = i;

                    InitUpGrid(gridCard, SelfUpGridCard[i], true);
                }
                else
                {
                    InitUpGrid(null, SelfUpGridCard[i], false);
                }
            }
        }

        //初始化格子信息
        void InitUpGrid(Card gridCard, GameObject go, bool showOrHide)
        {
            // With showOrHide true, gridCard must be non-null because its data type is read. The
            // drag flag is toggled only when a drag item exists, which holds for own-side items;
            // opponent items have none.
            UIGrid1Item grid = go.GetComponent<UIGrid1Item>();
            if (showOrHide)
            {
                if(go.GetComponent<UiKofGridDragDropItem>())
                {
                    go.GetComponent<UiKofGridDragDropItem>().IsDragDrop = true;
                }
                grid.Card = gridCard;
                grid.Type = gridCard.data.Type;

                grid.SetShow(gridCard, false);
            }
            else
            {
                if (go.GetComponent<UiKofGridDragDropItem>())
                {
                    go.GetComponent<UiKofGridDragDropItem>().IsDragDrop = false;
                }
                grid.ResetForDrag();
            }
        }

        /// <summary>
        /// Destroys the previous own items and clones three new ones at the slot positions, scaled
        /// to 0.58. Each gets a drop surface and a drag item that drags a clone, so own cards can
        /// be rearranged.
        /// </summary>
        void SetSelfGridItem()
        {
            PanelTools.DestroyGameObject(SelfUpGridCard);
            SelfUpGridCard.Clear();
            for (int i = 0; i < 3; i++)
            {
                GameObject item = PanelTools.AddChild(SelfContent, m_gPrefabItem);
                item.transform.localScale = new Vector3(0.58f, 0.58f, 0.58f);
                item.name = "herocard" + i;
                item.transform.localPosition = SelfUpGridCardPos[i].transform.localPosition;

                UIGrid1Item grid = item.GetComponent<UIGrid1Item>();
                grid.ResetForDrag();
                grid.SetCLickBattle(false);

                // add component that implements IDragDropSurface
                item.AddComponent<ExampleDragDropSurface>();

                // add cloneOnDrag component to get a copy on the cursor instead of the original object
                UiKofGridDragDropItem dragItem = item.AddComponent<UiKofGridDragDropItem>();
                dragItem.cloneOnDrag = true;
                dragItem.IsClick = true;
                SelfUpGridCard.Add(item);
            }
        }



        void UpdateTargetUpGridHero()
        {
            for (int i = 0; i < 3; i++)
            {

                // Opponent cards are assembled here from the server cache rather than taken from
                // CardList. The id, quality, star and level are copied and the table data is
                // looked up by id; id 0 marks an empty slot.
                if (DataMgr.DataManager.getKofData().mKofReadyData.PvpCache.Target[i].Id != 0)
                {
                    Card gridCard = new Card();
                    gridCard.card = new Net.Data.Card();

                    gridCard.card.Quality = DataMgr.DataManager.getKofData().mKofReadyData.PvpCache.Target[i].Quality;
                    gridCard.card.Star = DataMgr.DataManager.getKofData().mKofReadyData.PvpCache.Target[i].Star;
                    gridCard.card.Level = DataMgr.DataManager.getKofData().mKofReadyData.PvpCache.Target[i].Level;
                    gridCard.data = Singleton<Table<CardTableData>>.me.GetById(DataMgr.DataManager.getKofData().mKofReadyData.PvpCache.Target[i].Id);
                    TargetUpGridCard[i].GetComponent<UIGrid1Item>().id = i;

                    InitUpGrid(gridCard, TargetUpGridCard[i], true);
                }
                else
                {
                    InitUpGrid(null, TargetUpGridCard[i], false);
                }
            }
        }

        /// <summary>
        /// Same layout as the own side but without drag components, so the opponent's cards can be
        /// neither dragged nor dropped on.
        /// </summary>
        void SetTargetGridItem()
        {
            PanelTools.DestroyGameObject(TargetUpGridCard);
            TargetUpGridCard.Clear();

            for (int i = 0; i < 3; i++)
            {
                GameObject item = PanelTools.AddChild(TargetContent, m_gPrefabItem);
                item.transform.localScale = new Vector3(0.58f, 0.58f, 0.58f);
                item.name = "tarHerocard" + i;
                item.transform.localPosition = TargetUpGridCardPos[i].transform.localPosition;

                UIGrid1Item grid = item.GetComponent<UIGrid1Item>();
                grid.ResetForDrag();
                grid.SetCLickBattle(false);
                TargetUpGridCard.Add(item);
            }
        }


        protected override void onShow()
        {
            base.onShow();
            // Clearing the flag re-arms both the countdown and the start button for this showing.
            m_bIsCanIntobattle = false;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(pDragContain);
            // Raises the drag container's depth and removes any children it still holds before new
            // drags start.
            ParameterDef.RemoveChildrenNodes(pDragContain);

            //倒计时
            StartCountDownTime = Time.unscaledTime;


            //init bg
            {
                // Models 0-2 use the own ready cards through CardList; if GetSingleCard returns
                // null, the model name is null and that model is hidden.
                Net.Data.Kof kofServerData = DataMgr.DataManager.getKofData().GetKofData;
                SetModel(0, GetCardModelName(Singleton<CardList>.me.GetSingleCard(kofServerData.ReadyCards[0])));
                SetModel(1, GetCardModelName(Singleton<CardList>.me.GetSingleCard(kofServerData.ReadyCards[1])));
                SetModel(2, GetCardModelName(Singleton<CardList>.me.GetSingleCard(kofServerData.ReadyCards[2])));


                Net.Data.KofReady kofReadyServerData = DataMgr.DataManager.getKofData().mKofReadyData;
                BattleClient.PVPServerBattleData pvpData = kofReadyServerData.PvpCache;
                // Models 3-5 use the opponent's server cards; GetServerCardModelName picks the
                // model by table id and break state.
                SetModel(3, GetServerCardModelName(pvpData.Target[0]));
                SetModel(4, GetServerCardModelName(pvpData.Target[1]));
                SetModel(5, GetServerCardModelName(pvpData.Target[2]));

                //基础信息
                SelfName.text = Singleton<UserData>.me.player.User.Nick;
                SelfLevel.text = Singleton<UserData>.me.player.TeamLevel + "";
                SelfHead.spriteName = Singleton<UserData>.me.GetHeadPort();
                SelfHeadBox.spriteName = Singleton<UserData>.me.GetFrameHead(Singleton<UserData>.me.player.User.Frame);
                TargetName.text = kofReadyServerData.Target.Nick;
                TargetLevel.text = kofReadyServerData.Target.Level + "";
                TargetHead.spriteName = Singleton<UserData>.me.GetHeadPort(kofReadyServerData.Target.Head);
                TargetHeadBox.spriteName = Singleton<UserData>.me.GetFrameHead(kofReadyServerData.Target.Frame);


            }

            //计算卡牌上阵
            SetSelfGridItem();
            // Each grid is built before it is filled, because the Update methods index the item
            // lists that the Set methods create.
            UpdateUpGridHero();

            SetTargetGridItem();
            UpdateTargetUpGridHero();


            // The collider may still be off from a send in an earlier showing, so it is re-enabled
            // here.
            ResetReadyButtion();
        }

        public override void update()
        {
            if (!m_bIsCanIntobattle)
            {
                // Seconds left out of 15, based on unscaled time so time scale changes don't
                // affect it. Convert.ToInt32 rounds to the nearest integer: 3.4 s elapsed gives
                // 11.6, shown as 12, and 14.6 s gives 0.4, shown as 0.
                int curTime = Convert.ToInt32(15 - (Time.unscaledTime - StartCountDownTime));
                // At zero the fight is sent automatically; the flag then stops the countdown on
                // later frames, while this frame still draws "00".
                if (curTime <= 0)
                {
                    OnStartFightHandle(null);
                }

                String ret;
                // Pads to two characters so each digit sprite gets one, e.g. 7 becomes "07",
                // giving sprites KOF/0 and KOF/7.
                if (curTime < 10)
                {
                    ret = "0" + curTime.ToString();
                }
                else
                {
                    ret = curTime.ToString();
                }
                char[] nums = ret.ToCharArray();
                m_sCountDown1.spriteName = "KOF/" + nums[0];
                m_sCountDown2.spriteName = "KOF/" + nums[1];
            }
        }

        /// <summary>
        /// Returns null when the id has no table row, which hides the model. A card with Break set
        /// uses the first FosterModelName instead of the first ModelName.
        /// </summary>
        string GetServerCardModelName(BattleClient.BattleServerCard cardServer)
        {
            CardTableData card = Singleton<Table<CardTableData>>.me.GetById(cardServer.Id);
            if (card == null)
            {
                return null;
            }
            string modelName = card.ModelName[0];
            if (cardServer.Break)
            {
                modelName = card.FosterModelName[0];
            }

            return modelName;
        }

        string GetCardModelName(Card card)
        {
            return card == null ? null : card.GetModelName();
        }

        /// <summary>
        /// Index 0-2 is the own side and 3-5 the opponent; a null name deactivates the model
        /// instead of switching it.
        /// </summary>
        void SetModel(int index, string modelName)
        {
            m_models[index].gameObject.SetActive(modelName != null);
            if (modelName != null)
            {
                m_models[index].SwitchModel(modelName);
            }
        }
    }
}
