/*
 * Drives the main sea-route screen. Initimp binds buttons and labels from the prefab. Each show
 * subscribes to mData for new boats, builds ship items through AddShip and asks the server for the
 * island map and the boat list. Per-frame update repositions every ship and island item against a
 * full-screen rect and runs a three-second lockout on the refresh button, while
 * Game.Ins.UpdateCDTimeDo ticks the countdown labels. Clicks on islands, ships and buttons
 * register a callback on mData.MsgBackDo and send a request, and that callback switches to the
 * matching sub-panel; the my-island case first flies the camera along a Bezier path. onHide hides
 * the items, unsubscribes AddShip and cancels the repeating timer.
 */
using System.Collections.Generic;
using Common;
using DataMgr;
using Client.Data;
using Net.Data;
using UnityEngine;
using System;

namespace UI
{
    public class UIGreatRoutePanel : PanelBase
    {
        const PanelID id = PanelID.GreatRoute;
        /// <summary>
        /// Nine fixed island slots, filled in Initimp from the children UiSeawayInfo1 to
        /// UiSeawayInfo9; the loops in onShow and onHide index all nine.
        /// </summary>
        public IslandsItem[] islandItems = new IslandsItem[9];
        /// <summary>
        /// Grows through AddShip; the items are shown and hidden with the panel and repositioned
        /// every frame in update.
        /// </summary>
        public List<ShipItem> shipItems = new List<ShipItem>();

        GameObject closeButton;
        GameObject myIslandsBtn;

        GameObject husongBtn;

        GameObject PlunderShipTimeBtn;
        GameObject IslandTimeBtn;

        GameObject refAllShipBtn;
        GameObject shipItemPab;
        GameObject WarRewardBtn;
        GameObject ShopBtn;
        GameObject doubleOpenTips;
        GameObject getEffect;

        UILabel robbingTimeLab;
        UILabel occupyTimeLab;

        UILabel husongTimeDay;
        UILabel robTimeDay;

        UILabel robBoatCDLab;
        UILabel robIslandCDLab;
        UILabel husongBtnLab;
        UILabel doubleKaiqi;
        public UILabel miao;
        public UILabel arrTimeLab;
        UISprite bg;

        /// <summary>
        /// True while onShow's subscription and item setup are in effect; it stops AddShip from
        /// being subscribed twice and lets onHide undo only what was done.
        /// </summary>
        bool isEvent;
        /// <summary>
        /// Makes the first onShow roll a fresh boat list; later shows only refresh the boats
        /// already listed.
        /// </summary>
        bool isFirst = true;
        /// <summary>
        /// Original colour of the rob-boat label, captured in Initimp and put back on both
        /// countdown labels while they are running, since expiry paints them green.
        /// </summary>
        Color color;
        SeawayData mData;

        /// <summary>
        /// Remaining time last computed by the countdown handlers; OpenNoPersonIsland reads
        /// mRobIslandCD to refuse an attack while it is positive.
        /// </summary>
        int mRobBoatCD = 0;
        int mRobIslandCD = 0;
        int arrTime;
        /// <summary>
        /// Depth handed to the next ship item, cycling from 1 to 11.
        /// </summary>
        int boatIndex = 1;

        /// <summary>
        /// Time accumulated since the refresh button was used; it drives the three-second lockout
        /// in update.
        /// </summary>
        float net;
        /// <summary>
        /// Offset from the island model for the camera path's end control point in CaemeraMove.
        /// </summary>
        Vector3 endPos = new Vector3(0, 60, -60);
        Vector3 lookpos = new Vector3(0, -9, 0);

        /// <summary>
        /// 1-based island id from the last island click; mData.Islands is indexed with islandID -
        /// 1.
        /// </summary>
        int islandID = -1;

        public Dictionary<int, List<Vector3>> wayPoints = new Dictionary<int, List<Vector3>>();

        /// <summary>
        /// Full-screen rect, rebuilt on each show and passed to every item's UpdateTransform.
        /// </summary>
        Rect m_Scene;
        GameObject mSceneObj;

        CameraPathBezier cpBez;
        CameraPathBezierAnimator cpBezAnima;
        GameObject rule;

        SceneTouch touchScene;

        GameObject mCameraPath;
        /// <summary>
        /// False during the refresh lockout; HuanYiPiButtonClick clears it and update sets it back
        /// after three seconds.
        /// </summary>
        bool isCanClick = true;

        public UIGreatRoutePanel()
        {
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        /// <summary>
        /// Looks up every widget by path under Root and wires the click handlers; onShow and the
        /// handlers use these references without null checks, so this must run first.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            doubleOpenTips = PanelTools.Find(Root, "CdQu/Tips");
            doubleOpenTips.SetActive(false);

            doubleKaiqi = PanelTools.Find<UILabel>(Root, "CdQu/KaiQi");
            doubleKaiqi.color = Color.white;

            getEffect = PanelTools.Find(Root, "YunSongButton/Effect");
            getEffect.SetActive(false);

            bg = PanelTools.Find<UISprite>(Root, "Sprite");

            WarRewardBtn = PanelTools.Find(Root, "JiLuButton");
            UIEventListener.Get(WarRewardBtn).onClick = OnWarRewardBtnClick;

            robBoatCDLab = PanelTools.Find<UILabel>(Root, "CdQu/QiangChuan/Time");
            robIslandCDLab = PanelTools.Find<UILabel>(Root, "CdQu/HaiDao/Time");

            // Captured before any countdown recolours the label, so the countdown handlers can
            // restore it.
            color = robBoatCDLab.color;

            IslandTimeBtn = PanelTools.Find(Root, "CdQu/HaiDao/Button");

            UIEventListener.Get(IslandTimeBtn).onClick = UpdateIslandCD;

            PlunderShipTimeBtn = PanelTools.Find(Root, "CdQu/QiangChuan/Button");
            UIEventListener.Get(PlunderShipTimeBtn).onClick = UpdateRobBoatCD;

            husongTimeDay = PanelTools.Find<UILabel>(Root, "CdQu/HuSong/CiShu");
            robTimeDay = PanelTools.Find<UILabel>(Root, "CdQu/QiangDuo/CiShu");

            husongBtnLab = PanelTools.Find<UILabel>(Root, "YunSongButton/Label");

            miao = PanelTools.Find<UILabel>(Root, "HuanYiPiButton/miao");

            refAllShipBtn = PanelTools.Find(Root, "HuanYiPiButton");
            husongBtn = PanelTools.Find(Root, "YunSongButton");

            UIEventListener.Get(refAllShipBtn).onClick = HuanYiPiButtonClick;

            // The second prefab passed in is the ship item template that AddShip clones.
            shipItemPab = prefabs[1];

            myIslandsBtn = PanelTools.Find(Root, "HaiDaoButton");
            UIEventListener.Get(myIslandsBtn).onClick = OnMyIslandsClick;

            arrTimeLab = PanelTools.Find<UILabel>(Root, "YunSongButton/Time");

            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            ShopBtn = PanelTools.Find(Root, "ShopButton");
            UIEventListener.Get(ShopBtn).onClick = OnSeawayShopClick;

            UIEventListener.Get(PanelTools.Find(Root, "CdQu/Bg")).onPress = OnDoublePress;

            for (int i = 0; i < 9; i++)
            {
                islandItems[i] = PanelTools.Find<IslandsItem>(Root, "IslandItems/UiSeawayInfo" + (i + 1));
            }

            // The camera path object is created once here; CaemeraMove recreates it if it has been
            // destroyed since.
            mCameraPath = Singleton<ResourcesPoolMgr>.me.InstantiateSeaObjectFromPathName(string.Empty, "GreatCameraPath");

            if (cpBez == null)
            {
                cpBez = mCameraPath.GetComponent<CameraPathBezier>();
                cpBezAnima = mCameraPath.GetComponent<CameraPathBezierAnimator>();
            }

            rule = PanelTools.Find(Root, "Rule");

            var openRule = PanelTools.Find(Root, "BangZhu");
            UIEventListener.Get(openRule).onClick = OnClickRule;
            var closeRule = PanelTools.Find(Root, "Rule/ButtonClose");
            UIEventListener.Get(closeRule).onClick = OnClickCloseRule;

            // The panel root starts inactive.
            Root.SetActive(false);
        }

        private void OnClickRule(GameObject go)
        {
            rule.SetActive(true);
            // Both the rule root and its scroll view get their depth set through GameUIManager.
            Singleton<GameUIManager>.me.SetUIPanelDepth(rule);
            Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(rule, "ScrollViewBody/ScrollView"));
        }

        private void OnClickCloseRule(GameObject go)
        {
            rule.SetActive(false);
        }

        public override string GetResPath()
        {
            return "UiSeawayMain.prefab";
        }

        /// <summary>
        /// Shows the tips while the pointer is held on CdQu/Bg and hides them on release; the
        /// activeSelf checks skip redundant SetActive calls.
        /// </summary>
        void OnDoublePress(GameObject go, bool ispress)
        {
            if (ispress)
            {
                if (!doubleOpenTips.activeSelf)
                {
                    doubleOpenTips.SetActive(true);
                }
            }
            else
            {
                if (doubleOpenTips.activeSelf)
                {
                    doubleOpenTips.SetActive(false);
                }
            }
        }

        protected override void onShow()
        {
            Game.Ins.SetMainSceneShow(true);

            // Rebuilt on every show so the items are placed against the current screen size.
            m_Scene = new Rect(0, 0, Screen.width, Screen.height);

            base.onShow();

            mData = DataManager.getSeawayData();
            mData.showPanelID = id;

            // Only the first show after a hide subscribes AddShip and re-inits the items, so a
            // repeated onShow without onHide does not add the handler twice.
            if (!isEvent)
            {
                mData.OnBoatAdd += AddShip;
                UpdateDalityTimes();

                for (int i = 0; i < 9; i++)
                {
                    islandItems[i].Init(i);
                }

                for (int j = 0; j < shipItems.Count; j++)
                {
                    shipItems[j].Show();
                }

                isEvent = true;
            }

            // Gets or adds the SceneTouch on this panel's own root, looked up by id, and resets it
            // for this panel.
            touchScene = Utils.getComponentSingleton<SceneTouch>(PanelManage.me.getPanelById(PanelID.GreatRoute).Root);
            touchScene.boolen = true;
            touchScene.Reset(PanelID.GreatRoute);

            mData.SendOpenIslandMapMsg();

            // On the first show, requests a rolled boat list and island changes; on later shows,
            // asks for updates of the known boats, and skips that when StrBoatList returns an
            // empty string.
            if (isFirst)
            {
                mData.isRollBoats = true;
                mData.SendRollBoatsMsg();
                mData.SendGetIslandChanged();
                isFirst = false;
            }
            else
            {
                if (mData.StrBoatList() != string.Empty)
                {
                    mData.SendUpdateBoatsMsg(mData.StrBoatList());
                }
            }

            Singleton<GuideManager>.me.ActivityTextTips();
            // Re-arms both cooldown countdowns on every show, because their handlers unsubscribe
            // themselves once they expire.
            UpdateCDTimeEvent();
            IslandBoxColliderController(true);
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription of each handler, because removing
        /// an absent handler from a C# delegate does nothing; InvokeRepet then starts the repeating
        /// tick.
        /// </summary>
        public void UpdateCDTimeEvent()
        {
            Game.Ins.UpdateCDTimeDo -= UpdateRobIslandCDTime;
            Game.Ins.UpdateCDTimeDo -= UpdateRobBoatCDTime;
            Game.Ins.UpdateCDTimeDo += UpdateRobIslandCDTime;
            Game.Ins.UpdateCDTimeDo += UpdateRobBoatCDTime;
            Game.Ins.InvokeRepet();
        }

        public void UpdateDalityTimes()
        {
            husongTimeDay.text = Singleton<UserData>.me.player.Seaway.SailTimes.ToString();
            robTimeDay.text = Singleton<UserData>.me.player.Seaway.RobTimes.ToString();
        }

        /// <summary>
        /// Asks for confirmation before resetting the rob-boat cooldown. The number in the text
        /// grows by ten with each reset already made and stays at 50 from the fifth on:
        /// ResetRobCDTimes 0 gives 10, 3 gives 40, 4 and 7 give 50.
        /// </summary>
        private void UpdateRobBoatCD(GameObject go)
        {
            string str = string.Empty;

            if (Singleton<UserData>.me.player.Seaway.ResetRobCDTimes < 5)
            {
                str = Singleton<StringManager>.me.GetById(StringIndex.Name527) + (Singleton<UserData>.me.player.Seaway.ResetRobCDTimes + 1) * 10 + Singleton<StringManager>.me.GetById(StringIndex.Name528);
            }
            else
            {
                str = Singleton<StringManager>.me.GetById(StringIndex.Name527) + 50 + Singleton<StringManager>.me.GetById(StringIndex.Name528);
            }

            PanelManage.me.ShowCommonTips_3(str, ErrorID.Def, mData.SendResetRobCDMsg);
        }

        public void ChangOpenShow(bool isOpen)
        {
            doubleKaiqi.text = isOpen ? Singleton<StringManager>.me.GetById(StringIndex.Name738) : Singleton<StringManager>.me.GetById(StringIndex.Name739);
        }

        /// <summary>
        /// Same confirmation flow as UpdateRobBoatCD, counted by ResetAttackIslandCDTimes, and it
        /// sends the island reset on confirm.
        /// </summary>
        private void UpdateIslandCD(GameObject go)
        {
            string str = string.Empty;

            if (Singleton<UserData>.me.player.Seaway.ResetAttackIslandCDTimes < 5)
            {
                str = Singleton<StringManager>.me.GetById(StringIndex.Name527) + (Singleton<UserData>.me.player.Seaway.ResetAttackIslandCDTimes + 1) * 10 + Singleton<StringManager>.me.GetById(StringIndex.Name528);
            }
            else
            {
                str = Singleton<StringManager>.me.GetById(StringIndex.Name527) + 50 + Singleton<StringManager>.me.GetById(StringIndex.Name528);
            }

            PanelManage.me.ShowCommonTips_3(str, ErrorID.Def, mData.SendResetattackIslandCDMsg);
        }

        /// <summary>
        /// Besides the base close, this hides the root and turns the main scene off, matching the
        /// SetMainSceneShow(true) in onShow.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            Root.SetActive(false);
            Game.Ins.SetMainSceneShow(false);
        }

        /// <summary>
        /// Makes a ship item for each boat mData reports and appends its boat to mData.Boats. The
        /// item list only grows here; nothing in this class removes items.
        /// </summary>
        public void AddShip(Boat newboat)
        {
            Debuger.Log(newboat.PID);
            var obj = PanelTools.AddChild(Root, shipItemPab);
            ShipItem temp = obj.GetComponent<ShipItem>();
            temp.Init();
            // Depth cycles from 1 to 11: after the eleventh ship, boatIndex reaches 12 and wraps
            // to 1, so the twelfth ship gets depth 1 again, like the first.
            temp.SetDepth(boatIndex);
            temp.mShipData.CheckBoat(newboat);
            shipItems.Add(temp);
            // The item's ship data, after CheckBoat has loaded the boat into it, is what gets
            // added to mData.Boats.
            mData.Boats.Add(temp.mShipData);
            boatIndex++;
            if (boatIndex == 12)
            {
                boatIndex = 1;
            }
        }

        /// <summary>
        /// Stops the repeating tick and clears the touched boat. The isEvent guard pairs the item
        /// Hide calls and the AddShip unsubscribe with the setup in onShow.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            Game.Ins.CancleInvokeDo();
            touchScene.boat = null;

            if (isEvent)
            {
                for (int i = 0; i < 9; i++)
                {
                    islandItems[i].Hide();
                }

                for (int j = 0; j < shipItems.Count; j++)
                {
                    shipItems[j].Hide();
                }

                mData.OnBoatAdd -= AddShip;
                isEvent = false;
            }
        }

        public override void update()
        {
            base.update();
            // Shows the my-island button and widens the background while mData reports an owned
            // island, and reverses both when it does not; the activeSelf checks make this act only
            // on a change, not every frame.
            if (mData.ishaveMyIsland == true && myIslandsBtn.activeSelf == false)
            {
                myIslandsBtn.SetActive(true);
                SetBg(true);
            }
            else if (mData.ishaveMyIsland == false && myIslandsBtn.activeSelf == true)
            {
                myIslandsBtn.SetActive(false);
                SetBg(false);
            }

            // Refresh lockout countdown: net 0.4 shows (3), 1.2 shows (2), 2.9 shows (1); at 3 or
            // more, clicks are allowed again and net resets.
            if (!isCanClick)
            {
                net += Time.deltaTime;

                if (!miao.gameObject.activeSelf)
                {
                    miao.gameObject.SetActive(true);
                }

                miao.text = "(" + (3 - (int)net).ToString() + ")";

                if (net >= 3)
                {
                    isCanClick = true;
                    net = 0;
                }
            }
            else if (miao.gameObject.activeSelf)
            {
                miao.gameObject.SetActive(false);
            }

            // Every ship and island item repositions against m_Scene each frame.
            for (int i = 0; i < shipItems.Count; i++)
            {
                shipItems[i].UpdateTransform(m_Scene);
            }

            for (int i = 0; i < islandItems.Length; i++)
            {
                islandItems[i].UpdateTransform(m_Scene);
            }
        }

        /// <summary>
        /// Ticked by UpdateCDTimeDo while the own boat has State 1. The label shows 1800 minus the
        /// time since SailTime; SailTime 1000 with serverTime 1600 leaves 1200. When the result is
        /// zero or less, the label keeps its previous text. Any other state hides the label and
        /// removes this handler.
        /// </summary>
        void UpdateBoatArriveTime()
        {
            if (mData.myBoat.boat.State == 1)
            {
                arrTime = Convert.ToInt32((1800L - (Singleton<ServerTime>.me.serverTime - mData.myBoat.boat.SailTime)));

                if (!arrTimeLab.gameObject.activeSelf)
                {
                    arrTimeLab.gameObject.SetActive(true);
                }

                if (arrTime > 0)
                {
                    arrTimeLab.text = Utils.GetTimeSeawayTime(arrTime) + Singleton<StringManager>.me.GetById(StringIndex.Name740);
                }
            }
            else
            {
                if (arrTimeLab.gameObject.activeSelf)
                {
                    arrTimeLab.gameObject.SetActive(false);
                }

                Game.Ins.UpdateCDTimeDo -= UpdateBoatArriveTime;
            }
        }

        /// <summary>
        /// Remaining rob-island cooldown is 600 minus the time since RobIslandCD; 100 elapsed
        /// leaves 500. While it is zero or more, the reset button shows and the label keeps the
        /// saved colour. Once negative, the label turns into a green string, the button hides and
        /// the handler unsubscribes until UpdateCDTimeEvent adds it again.
        /// </summary>
        void UpdateRobIslandCDTime()
        {
            mRobIslandCD = Convert.ToInt32((600L - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.Seaway.RobIslandCD)));

            if (mRobIslandCD >= 0)
            {
                if (!IslandTimeBtn.activeSelf)
                {
                    IslandTimeBtn.SetActive(true);
                }

                robIslandCDLab.text = Utils.GetTimeSeawayTime(mRobIslandCD);
                robIslandCDLab.color = color;
            }
            else
            {
                robIslandCDLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name93);
                robIslandCDLab.color = Color.green;

                if (IslandTimeBtn.activeSelf)
                {
                    IslandTimeBtn.SetActive(false);
                }

                Game.Ins.UpdateCDTimeDo -= UpdateRobIslandCDTime;
            }
        }

        /// <summary>
        /// Works like UpdateRobIslandCDTime for RobBoatCD, but the running branch needs a value
        /// above zero, so exactly zero already counts as finished.
        /// </summary>
        void UpdateRobBoatCDTime()
        {
            mRobBoatCD = Convert.ToInt32(600L - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.Seaway.RobBoatCD));

            if (mRobBoatCD > 0)
            {
                if (!PlunderShipTimeBtn.activeSelf)
                {
                    PlunderShipTimeBtn.SetActive(true);
                }

                robBoatCDLab.text = Utils.GetTimeSeawayTime(mRobBoatCD);
                robBoatCDLab.color = color;
            }
            else
            {
                robBoatCDLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name93);
                robBoatCDLab.color = Color.green;

                if (PlunderShipTimeBtn.activeSelf)
                {
                    PlunderShipTimeBtn.SetActive(false);
                }

                Game.Ins.UpdateCDTimeDo -= UpdateRobBoatCDTime;
            }
        }

        /// <summary>
        /// Two fixed layouts for the background: width 522 at x 197 when the my-island button is
        /// visible, width 424 at x 246 when it is hidden.
        /// </summary>
        void SetBg(bool b)
        {
            if (b == true)
            {
                bg.width = 522;
                bg.transform.localPosition = new Vector3(197, -256, 0);
            }
            else if (b == false)
            {
                bg.width = 424;
                bg.transform.localPosition = new Vector3(246, -256, 0);
            }
        }

        private void OnWarRewardBtnClick(GameObject go)
        {
            mData.SendBattleLogMsg();
        }

        /// <summary>
        /// With an owned island, this registers OpenMyIslandPanel on mData.MsgBackDo before sending
        /// the request, so the handler is in place when mData invokes it; without one, only a tip
        /// is shown. The null default lets OnIslandModelClick call it directly.
        /// </summary>
        void OnMyIslandsClick(GameObject go = null)
        {
            if (mData.ishaveMyIsland)
            {
                mData.MsgBackDo += OpenMyIslandPanel;
                mData.SendMyIslandMsg();
            }
            else
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name529), ErrorID.Def);
            }
        }

        void OpenMyIslandPanel()
        {
            mData.showPanelID = PanelID.GreatMyIsland;
            camerago();
        }

        /// <summary>
        /// Disables scene touch and hides the panel before the camera flight starts.
        /// </summary>
        void camerago()
        {
            touchScene.boolen = false;
            SetVisible(false);
            CaemeraMove();
        }

        /// <summary>
        /// Flies the main camera from its current position to endPos above the chosen island
        /// (mData.mIslandIndex), aimed at the island model. The animator is stopped before its
        /// control points move, and island colliders are off during the flight. ShowMyIsland is
        /// attached to AnimationFinished so the panel switches when the flight ends.
        /// </summary>
        void CaemeraMove()
        {
            Camera.main.fieldOfView = 20;

            // Unity's null check is also true for a destroyed object, so a path lost since Initimp
            // is recreated here.
            if (mCameraPath == null)
            {
                mCameraPath = Singleton<ResourcesPoolMgr>.me.InstantiateSeaObjectFromPathName(string.Empty, "GreatCameraPath");
            }

            if (cpBez == null)
            {
                cpBez = mCameraPath.GetComponent<CameraPathBezier>();
                cpBezAnima = mCameraPath.GetComponent<CameraPathBezierAnimator>();
            }

            cpBezAnima.Stop();
            cpBez.controlPoints[0].transform.position = Camera.main.transform.position;
            cpBez.controlPoints[1].transform.position = islandItems[mData.mIslandIndex].islandModel.transform.position + endPos;
            cpBez.target = islandItems[mData.mIslandIndex].islandModel.transform;

            cpBezAnima.animationTarget = Camera.main.gameObject.transform;

            IslandBoxColliderController(false);

            cpBezAnima.Play();
            cpBezAnima.AnimationFinished += ShowMyIsland;
        }

        /// <summary>
        /// Turns the BoxCollider of each existing island model on or off; slots with no model are
        /// skipped.
        /// </summary>
        void IslandBoxColliderController(bool isopen)
        {
            for (int i = 0; i < islandItems.Length; i++)
            {
                if (islandItems[i].islandModel != null)
                {
                    islandItems[i].islandModel.GetComponent<BoxCollider>().enabled = isopen;
                }
            }
        }

        void ShowMyIsland()
        {
            mData.showPanelID = PanelID.GreatMyIsland;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatMyIsland, null, true);
        }

        /// <summary>
        /// Shows a tip once SailTimes reaches 2; otherwise registers OpenMyBoatBack on MsgBackDo
        /// and requests the player's own boat.
        /// </summary>
        void OnHuSongBtnClick(GameObject go)
        {
            if (Singleton<UserData>.me.player.Seaway.SailTimes >= 2)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name530), ErrorID.Def);
            }
            else
            {
                DataManager.getSeawayData().MsgBackDo += OpenMyBoatBack;
                DataManager.getSeawayData().SendOpenBoatMsg(Singleton<UserData>.me.player.User.Pid);
            }
        }

        /// <summary>
        /// Switches to the my-ship panel, then fetches that panel, loads the own boat into its
        /// mboat, and hides this panel and the main scene.
        /// </summary>
        void OpenMyBoatBack()
        {
            mData.showPanelID = PanelID.GreatMyShip;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatMyShip, null, true);

            ClientBoat temp = PanelManage.me.GetPanel<UIGreatMyShipPanel>(PanelID.GreatMyShip).mboat;
            temp.CheckBoat(DataManager.getSeawayData().myBoat.boat);
            SetVisible(false);
            Game.Ins.SetMainSceneShow(false);
        }

        /// <summary>
        /// Marks the player's own ship model as the touched boat, with its selection effect shown,
        /// and then shows a tip.
        /// </summary>
        public void OnYunSongZhongBtnClick(GameObject go)
        {
            touchScene.boat = GetShipModel(Singleton<UserData>.me.player.User.Pid, true);
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name531), ErrorID.Def);
        }

        /// <summary>
        /// 获得船模型
        /// </summary>
        /// <param name="pid">船只PID</param>
        /// <param name="isMyBoat">是不是自己的船</param>
        /// <returns>船模型</returns>
        public GameObject GetShipModel(Int64 pid, bool isMyBoat)
        {
            // Linear search that returns the first item whose boat PID matches; items without a
            // boat are skipped, and the result is null when nothing matches.
            GameObject temp = null;

            for (int i = 0; i < shipItems.Count; i++)
            {
                if (shipItems[i].mShipData.boat == null)
                {
                    continue;
                }

                if (shipItems[i].mShipData.boat.PID == pid)
                {
                    temp = shipItems[i].shipModel;
                    if (isMyBoat)
                    {
                        shipItems[i].ShowChoseEffect();
                    }

                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// When mData.isCanGetReward is true, the call only clears it; when it is false, the call
        /// sets mData.req and opens the reward panel.
        /// </summary>
        public void GetBoatReward(GameObject go)
        {
            if (mData.isCanGetReward)
            {
                mData.isCanGetReward = false;
            }
            else
            {
                mData.req = "seaway/getboatreward";
                ShowReward();
            }
        }

        void ShowReward()
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatGetBoatReward, null, true);
        }

        /// <summary>
        /// Same mapping as the int overload, with the state taken from the Boat.
        /// </summary>
        void OnMyBoatStateChanged(Boat newboat)
        {
            getEffect.SetActive(false);

            switch (newboat.State)
            {
                case 0:
                    husongBtnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name534);
                    UIEventListener.Get(husongBtn).onClick = OnHuSongBtnClick;
                    break;
                case 1:
                    husongBtnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name533);
                    UIEventListener.Get(husongBtn).onClick = OnYunSongZhongBtnClick;
                    Game.Ins.UpdateCDTimeDo -= UpdateBoatArriveTime;
                    Game.Ins.UpdateCDTimeDo += UpdateBoatArriveTime;

                    if (!Game.Ins.isDoing)
                    {
                        Game.Ins.InvokeRepet();
                    }
                    break;
                case 2:
                    husongBtnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name532);
                    UIEventListener.Get(husongBtn).onClick = GetBoatReward;
                    getEffect.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Rebinds the main button by boat state. State 0 binds OnHuSongBtnClick. State 1 binds
        /// OnYunSongZhongBtnClick and starts the arrival countdown. State 2 binds GetBoatReward and
        /// shows the effect. Any other state only hides the effect and leaves the button as it was.
        /// </summary>
        public void OnMyBoatStateChanged(int state)
        {
            getEffect.SetActive(false);

            switch (state)
            {
                case 0:
                    husongBtnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name534);
                    UIEventListener.Get(husongBtn).onClick = OnHuSongBtnClick;
                    break;
                case 1:
                    husongBtnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name533);
                    UIEventListener.Get(husongBtn).onClick = OnYunSongZhongBtnClick;
                    // Remove-then-add keeps a single subscription; the repeater is started only
                    // when Game.Ins.isDoing is false.
                    Game.Ins.UpdateCDTimeDo -= UpdateBoatArriveTime;
                    Game.Ins.UpdateCDTimeDo += UpdateBoatArriveTime;

                    if (!Game.Ins.isDoing)
                    {
                        Game.Ins.InvokeRepet();
                    }
                    break;
                case 2:
                    husongBtnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name532);
                    UIEventListener.Get(husongBtn).onClick = GetBoatReward;
                    getEffect.SetActive(true);
                    break;
            }
        }

        #region OpenRobIsland

        /// <summary>
        /// id is the 1-based island number as a string; "3" reads mData.Islands[2], and int.Parse
        /// throws on non-numeric text. PID 0 marks an unowned island: a player who owns an island
        /// gets a tip, and others get a confirmation whose text depends on IslandCoinOrDio and that
        /// leads to OpenNoPersonIsland. The player's own island goes to OnMyIslandsClick. Anyone
        /// else's island has its info requested unless the player already owns one.
        /// </summary>
        public void OnIslandModelClick(string id)
        {
            touchScene.boat = null;
            islandID = int.Parse(id);
            ClientIslandInfo temp = mData.Islands[islandID - 1];

            if (temp.info.PID == 0)
            {
                if (mData.ishaveMyIsland)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name524), ErrorID.Def);
                    return;
                }

                string str = string.Empty;
                if (DataManager.getSeawayData().IslandCoinOrDio(islandID - 1))
                {
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name741);
                }
                else
                {
                    str = Singleton<StringManager>.me.GetById(StringIndex.Name742);
                }

                PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name535) + str, ErrorID.Def, OpenNoPersonIsland);
            }
            else if (temp.info.PID == Singleton<UserData>.me.player.User.Pid)
            {
                OnMyIslandsClick();
            }
            else
            {
                if (mData.ishaveMyIsland)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name524), ErrorID.Def);
                    return;
                }

                SendResolveBack();
            }
        }

        /// <summary>
        /// Blocks the attack with a remaining-time tip while mRobIslandCD is positive; the value is
        /// whatever the last countdown tick stored.
        /// </summary>
        void OpenNoPersonIsland()
        {
            if (mRobIslandCD > 0)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name743) + Utils.GetTimeSeawayTime1(mRobIslandCD) + Singleton<StringManager>.me.GetById(StringIndex.Name744), ErrorID.Def);
            }
            else
            {
                // Remove-then-add, so repeated confirmations leave a single Openmyisland
                // subscription.
                mData.MsgBackDo -= Openmyisland;
                mData.MsgBackDo += Openmyisland;
                mData.SendAttackIslandStartMsg(islandID, 1);
            }
        }

        void Openmyisland()
        {
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0035", AudioManager.ChannelName.Sound);

            mData.showPanelID = PanelID.GreatMyIsland;
            camerago();
        }

        void SendResolveBack()
        {
            OpenGridIslandAttack();
        }

        void OpenGridIslandAttack()
        {
            // Registers OpenRobIsland before asking for the island's info, so the callback is set
            // when mData invokes MsgBackDo.
            mData.MsgBackDo += OpenRobIsland;
            mData.SendGetIslandInfoMsg(islandID);
        }

        /// <summary>
        /// Switches to the rob-island panel, then loads the clicked island's info from
        /// mData.Islands[islandID - 1] into it.
        /// </summary>
        void OpenRobIsland()
        {
            mData.showPanelID = PanelID.GreatRobIsland;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatRobIsland, null, true);

            UIGreatRobIslandPanel temp = PanelManage.me.GetPanel<UIGreatRobIslandPanel>(PanelID.GreatRobIsland);
            temp.mIsland.ChenckInfoData(mData.Islands[islandID - 1].info);
        }

        #endregion

        #region OpenRobPanel

        /// <summary>
        /// id is a boat PID as a string. The method sets the detail panel's index, stores the ship
        /// model (null when no item has that PID), requests the boat and records updatePid;
        /// long.Parse throws on non-numeric text.
        /// </summary>
        public void OnShipModelClick(string id)
        {
            touchScene.boat = null;
            mData.MsgBackDo += OpenRobPanel;
            PanelManage.me.GetPanel<UIGreatBoatDetail>(PanelID.GreatBoatDetail).index = long.Parse(id);
            mData.shipmodel = GetShipModel(long.Parse(id), false);
            mData.SendOpenBoatMsg(long.Parse(id));
            mData.updatePid = long.Parse(id);
        }

        void OpenRobPanel()
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatBoatDetail, null, true);
        }

        #endregion

        #region 一键换一批

        /// <summary>
        /// Rolls a new boat list only when the lockout is off, after clearing the touched boat and
        /// the stored ship model; update lifts the lockout after three seconds.
        /// </summary>
        void HuanYiPiButtonClick(GameObject go)
        {
            if (isCanClick)
            {
                touchScene.boat = null;
                mData.shipmodel = null;
                mData.isRollBoats = true;
                mData.SendRollBoatsMsg();
                isCanClick = false;
            }
        }

        #endregion

        #region 获得船商店

        /// <summary>
        /// Sets the shop type before switching to the shop panel, then hides this panel with the
        /// main scene turned off.
        /// </summary>
        void OnSeawayShopClick(GameObject go)
        {
            Game.Ins.SetMainSceneShow(false);
            UIShopManager.mType = ShopType.Seaway;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel, null, true);
            SetVisible(false);
        }

        #endregion
    }
}
