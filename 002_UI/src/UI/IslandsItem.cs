/*
 * Keeps a UI label for one island pinned over that island's 3D model, and fills the label from the
 * island's owner info. Init finds the route panel, turns the zero-based index into a one-based
 * IslandId, caches the island info, and calls Show. Show subscribes UpdateItem to the info's
 * change event and redraws once at the start or when the info is flagged as changed.
 * UpdateTransform and StartShowItemPos project the model's world position through the main camera
 * and then into UI camera space. UpdateTransform also shows or hides the label against a rect
 * through IsShow. Hide removes the change handler.
 */
#define DebugState
using UnityEngine;
using System;
using Client;
using DataMgr;
namespace UI
{
    public class IslandsItem : MonoBehaviour
    {
        public int IslandId;
        public UILabel islandName;
        public GameObject islandIcon;
        public UISprite icon;
        public UISprite m_frameHead;

        public UILabel islandTeamLevel;


        public GameObject islandModel;
        private Vector3 pos;
        private Vector3 pos2;
        UIGreatRoutePanel mGreatRoutePanel;
        public Client.Data.ClientIslandInfo islandInfo;
        private bool isFirst = true;

        private bool isFirstShow=true;

        bool b = true;

        bool isUpdateUI = true;

        public void Init(int id)
        {
            if (mGreatRoutePanel == null)
            {
                mGreatRoutePanel = PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute);
            }
            // IslandId is one-based: Init(0) gives IslandId 1, and the model lookup then uses the
            // name HD002_dahanghai_daoyu_1.
            IslandId = id + 1;
            // The info is cached only on the first Init; a later Init with a different id keeps
            // the first island's info but still changes IslandId.
            if (isFirst)
            {
                islandInfo = DataManager.getSeawayData().Islands[id];
                isFirst = false;
            }
            Show();
        }
        private void Show()
        {
            islandInfo.OnIslandInfoChanged += UpdateItem;
            // Clearing isChanged after the redraw means a later Show skips the redraw until the
            // data flags a change again.
            if (islandInfo.isChanged || isFirstShow)
            {
                UpdateItem(islandInfo.info);
                islandInfo.isChanged = false;
                isFirstShow = false;
            }
        }
        public void UpdateTransform(Rect _rect)
        {
            // A call made before the model is found only looks the model up by its scene path and
            // returns, so positioning starts on the next call.
            if (islandModel == null)
            {
                islandModel = GameObject.Find("daoyu1/" + "HD002_dahanghai_daoyu_" + IslandId.ToString());
                return;
            }
            pos = Camera.main.WorldToScreenPoint(islandModel.transform.position);
            // Depth is zeroed so that the rect test and the UI camera conversion use only the
            // screen x and y.
            pos.z = 0;
            IsShow(_rect, pos);
            // IsShow clears isUpdateUI when it hides the object; while the island is outside the
            // rect, the label keeps its last position.
            if (!isUpdateUI)
            {//如果是不可见的，则停止更新位置。
                return;
            }
            // If NGUI has no current camera, a scene object named Camera is used instead.
            if (UICamera.currentCamera == null)
            {
                UICamera.currentCamera = GameObject.Find("Camera").GetComponent<Camera>();
            }
            // The screen point is turned into the UI camera's world space, so the label lands over
            // the spot where the main camera draws the model.
            pos2 = UICamera.currentCamera.ScreenToWorldPoint(pos);
           
            transform.position = pos2;
        }
        /// <summary>
        /// Places the label the same way as UpdateTransform but skips the rect test, so the label
        /// is placed even when it is outside the visible area.
        /// </summary>
        public void StartShowItemPos()
        {
            if(islandModel == null)
            {
                islandModel = GameObject.Find("daoyu1/"+"HD002_dahanghai_daoyu_" + IslandId.ToString());
                return;
            }
            pos = Camera.main.WorldToScreenPoint(islandModel.transform.position);
            pos.z = 0;
            if (UICamera.currentCamera == null)
            {
                UICamera.currentCamera =GameObject.Find("Camera").GetComponent<Camera>();
            }
            pos2 = UICamera.currentCamera.ScreenToWorldPoint(pos);

            transform.position=pos2;
        }
        /// <summary>
        /// The active state and isUpdateUI change only when the state actually flips; for example,
        /// a point inside the rect on an already active object changes nothing. The z of the
        /// Vector3 passed in is dropped by the Vector2 parameter.
        /// </summary>
        public void IsShow(Rect _rect, Vector2 pos)
        {
            if (_rect.Contains(pos))
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                    isUpdateUI = true;
                }
            }
            else
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                    isUpdateUI = false;
                }
            }
        }
        public void Hide()
        {
            // Detaches UpdateItem from the info's change event, so later changes no longer redraw
            // this item.
            islandInfo.OnIslandInfoChanged -= UpdateItem;
        }

        public void UpdateItem(Net.Data.IslandInfo info)
        {
            // With PID 0, only the name is set, to string 496, and the icon and team level are
            // hidden; the head and frame sprites are left untouched.
            if (info.PID == 0)
            {
                islandName.text = Singleton<StringManager>.me.GetById(496);
                islandIcon.gameObject.SetActive(false);
                islandTeamLevel.gameObject.SetActive(false);
                return;
            }
            islandIcon.gameObject.SetActive(true);
            islandTeamLevel.gameObject.SetActive(true);
            islandTeamLevel.text = info.TeamLevel.ToString();
            islandName.text = info.Nick;
            // A HeadPort of 10000000 or more carries a card id in its low seven digits. For
            // example, 10100001 gives card 100001, and that card's Foster2DFigure becomes the
            // sprite.
            if ((info.HeadPort / 10000000) > 0)
            {
                if (info.HeadPort == Singleton<Client.Data.UserData>.me.player.User.HeadPort)
                {
                    icon.spriteName = Singleton<Table<CardTableData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.User.HeadPort % 10000000).Foster2DFigure;
                }
                else
                {
                    icon.spriteName = Singleton<Table<CardTableData>>.me.GetById(info.HeadPort % 10000000).Foster2DFigure;
                }
            }
            else
            {
                // A smaller HeadPort loses its first two digits, and C00 is put in front: for
                // example, HeadPort 1205 gives the sprite C0005.
                icon.spriteName = "C00" + info.HeadPort.ToString().Substring(2);
            }
            Debuger.Log("海盗头像id："+info.HeadPort + "----");
            // The frame sprite name comes from the user data for the info's Frame value.
            m_frameHead.spriteName = Singleton<Client.Data.UserData>.me.GetFrameHead(info.Frame);
        }
    }
}
