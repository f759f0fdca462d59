/*
 * Lets the player choose one of three sea routes and then start an escort, either with their guild
 * or alone. Each time the panel is shown it picks a random route and highlights it. It also sets a
 * state icon for each of the nine islands from the shared seaway data. The chosen route is kept in
 * seawayid as 0 to 2 and sent to the server as 1 to 3 when either escort button is pressed.
 * Tapping an occupied island asks the server for that island's details and opens the tips panel
 * once the reply callback fires.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UIGreatLuXianPanel : PanelBase
    {
        private const PanelID id = PanelID.GreatLuXian;

        /// <summary>
        /// Indexed 0 to 2 in the order Bei, Zhong, Nan used in Initimp. RefreshLuXian shows only
        /// the entry for the chosen route and hides the other two.
        /// </summary>
        public UnityEngine.GameObject[] seawayBtn = new UnityEngine.GameObject[3];
        public UnityEngine.GameObject[] luXianBtns = new UnityEngine.GameObject[3];
        public UnityEngine.GameObject labourHuSongBtn;
        public UnityEngine.GameObject myselfHuSongBtn;
        /// <summary>
        /// effects and dianParent run parallel to seawayBtn. Index i comes from the 1-based child
        /// names "UiSeawaySelectWay1" to "3" and "Dian/1" to "3".
        /// </summary>
        public UnityEngine.GameObject[] effects = new GameObject[3];
        public UnityEngine.GameObject[] dianParent = new GameObject[3];
        /// <summary>
        /// One icon per island child "Dao/1" to "Dao/9". Index i is paired with Islands[i] in
        /// onShow, so the seaway data must list the islands in the same order.
        /// </summary>
        public UISprite[] StateIcons = new UISprite[9];
        /// <summary>
        /// The route currently selected, 0-based. It is updated only through RefreshLuXian, and the
        /// escort handlers send it plus one.
        /// </summary>
        private int seawayid = 0;

        public override PanelID GetPanelID()
        {
            return PanelID.GreatLuXian;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            labourHuSongBtn = PanelTools.Find(Root, "GongHuiButton");
            // Both escort buttons are wired once here. Their handlers read seawayid at click time,
            // so the route chosen last is the one that is sent.
            UIEventListener.Get(labourHuSongBtn).onClick = OnLabourHuSongClick;
            myselfHuSongBtn = PanelTools.Find(Root, "ZiJiButton");
            UIEventListener.Get(myselfHuSongBtn).onClick = OnMyselfHuSongClick;

            seawayBtn[0] = PanelTools.Find(Root, "SelectWay/Bei/Di/Sprite");
            seawayBtn[1] = PanelTools.Find(Root, "SelectWay/Zhong/Di/Sprite");
            seawayBtn[2] = PanelTools.Find(Root, "SelectWay/Nan/Di/Sprite");

            // The three route roots share one handler, which tells them apart by GameObject name.
            // Renaming these children in the prefab would silently stop selection.
            UIEventListener.Get(PanelTools.Find(Root, "SelectWay/Bei")).onClick = OnLuXianBtnClick;
            UIEventListener.Get(PanelTools.Find(Root, "SelectWay/Zhong")).onClick = OnLuXianBtnClick;
            UIEventListener.Get(PanelTools.Find(Root, "SelectWay/Nan")).onClick = OnLuXianBtnClick;
            Root.SetActive(false);

            // The loop runs 1 to 3 because the child names are 1-based, and stores into index i -
            // 1. Every route effect starts hidden until RefreshLuXian turns one on.
            for (int i = 1; i < 4; i++)
            {
                effects[i - 1] = PanelTools.Find(Root, "Dian/Effects/UiSeawaySelectWay" + i);
                effects[i - 1].gameObject.SetActive(false);
                dianParent[i - 1] = PanelTools.Find(Root, "Dian/" + i);
            }
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            // All nine island buttons share OnClickTips, which turns the clicked object's name
            // ("1" to "9") back into an island index.
            for (int i = 0; i < 9; i++)
            {
                UIEventListener.Get(PanelTools.Find(Root, "Dao/" + (i + 1).ToString())).onClick = OnClickTips;
                StateIcons[i] = PanelTools.Find<UISprite>(Root, "Dao/" + (i + 1).ToString() + "/State");
            }

        }

        public override string GetResPath()
        {
            return "UiSeawaySelectWay.prefab";
        }

        protected override void onShow()
        {
            base.onShow();
            // The int overload of Random.Range excludes its upper bound, so the starting route is
            // 0, 1 or 2.
            seawayid = UnityEngine.Random.Range(0,3);
            RefreshLuXian(seawayid);
            // The loop reads Islands[0] to Islands[8], so the data must hold at least nine entries
            // or the indexing throws.
            ClientIslandInfo[] infos = DataMgr.DataManager.getSeawayData().Islands;
            for (int i = 0; i < 9; i++)
            {
                // Icon rules: a PID of 0 gets one sprite. An empty Labour, or a Labour that
                // differs from the player's, gets State002. Only a Labour whose name matches the
                // player's own guild name gets State003.
                if (infos[i].info.PID == 0)
                {
                    StateIcons[i].spriteName = "Word/Hai/State004";
                    continue;
                }

                if (infos[i].info.Labour == string.Empty)
                {
                    StateIcons[i].spriteName = "Word/Hai/State002";
                    continue;
                }

                if(infos[i].info.Labour == UserData.me.player.Labour.Name)
                    StateIcons[i].spriteName = "Word/Hai/State003";
                else
                    StateIcons[i].spriteName = "Word/Hai/State002";
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            // Closing goes back to the ship panel and records GreatMyShip as the seaway data's
            // current panel before switching.
            SetVisible(false);
            DataMgr.DataManager.getSeawayData().showPanelID = PanelID.GreatMyShip;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatMyShip);
        }

        protected override void onHide()
        {
            base.onHide();
        }

        private void OnLuXianBtnClick(GameObject go)
        {
            // A name other than Bei, Zhong or Nan leaves the selection unchanged.
            switch (go.name)
            {
                case "Bei":
                    RefreshLuXian(0);
                    break;
                case "Zhong":
                    RefreshLuXian(1);
                    break;
                case "Nan":
                    RefreshLuXian(2);
                    break;
            }
        }

        private void RefreshLuXian(int type)
        {
            seawayid = type;

            // Exactly one index, the one equal to type, ends up with its button, effect and dots
            // visible. A type outside 0 to 2 hides all three.
            for (int i = 0; i < 3; i++)
            {
                if (type == i)
                {
                    seawayBtn[i].SetActive(true);
                    effects[i].SetActive(true);
                    dianParent[i].SetActive(true);
                }
                else
                {
                    seawayBtn[i].SetActive(false);
                    effects[i].SetActive(false);
                    dianParent[i].SetActive(false);
                }
            }
        }

        private void OnLabourHuSongClick(GameObject go)
        {
            // A guild escort needs a guild (Id not 0). Without one, a tip is shown and no message
            // is sent.
            if (UserData.me.player.Labour.Id == 0 )
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name515), ErrorID.Def);
                return;
            }
            DataMgr.DataManager.getSeawayData().showPanelID = PanelID.GreatLabourConvoy;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLabourConvoy);
            SetVisible(false);
            DataMgr.DataManager.getSeawayData().SendLabourGuardsMsg();
            // The route is sent 1-based: Bei (0) goes out as 1 and Nan (2) as 3.
            DataMgr.DataManager.getSeawayData().SendSelectSeawayMsg(seawayid + 1);
        }
        private void OnMyselfHuSongClick(GameObject go)
        {
            // A solo escort sends the route, marks the grid as EscortShipDefend, and only then
            // switches to the boat-defend panel.
            DataMgr.DataManager.getSeawayData().SendSelectSeawayMsg(seawayid + 1);
            DataMgr.DataManager.getGridData().m_gridType = GridType.EscortShipDefend;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatMyBoatDefend);
            SetVisible(false);
            
        }

        private void OnClickTips(GameObject go)
        {
            // A child named "5" gives id 4, reads Islands[4] and requests island 5. int.Parse
            // throws FormatException if the name is not numeric.
            int id = int.Parse(go.name) - 1;
            if (DataMgr.DataManager.getSeawayData().Islands[id].info.PID != 0)
            {
                // Removing before adding keeps OpenTips subscribed only once however many times
                // islands are tapped. Islands with PID 0 send no request at all.
                DataMgr.DataManager.getSeawayData().MsgBackDo -= OpenTips;
                DataMgr.DataManager.getSeawayData().MsgBackDo += OpenTips;
                DataMgr.DataManager.getSeawayData().SendGetIslandInfoMsg(id + 1);
            }
        }

        /// <summary>
        /// Runs as the MsgBackDo callback after the island info request, so the tips panel opens
        /// only after the reply arrives.
        /// </summary>
        private void OpenTips()
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatSelectWayTips);
        }

    }
}
