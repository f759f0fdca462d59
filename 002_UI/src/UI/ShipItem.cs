using UnityEngine;
using Client.Data;
using Net.Data;

namespace UI
{
    /// <summary>
    /// One boat on the sea-route map: its model in the sea scene (shipModel, taken from the sea
    /// object pool) and the badge that follows the model on screen with the owner's name and team
    /// level. The boat's data (mShipData) raises change events that redraw the badge while it is
    /// shown; the badge hides while its model is off the screen rect.
    /// </summary>
    public class ShipItem : MonoBehaviour
    {
        public ClientBoat mShipData = new ClientBoat();
        public GameObject shipModel;

        UILabel mName;
        UILabel mTeamLevel;
        GameObject mChoseEffect;
        bool mShown;

        public void Init()
        {
            mName = PanelTools.Find<UILabel>(gameObject, "Name");
            mTeamLevel = PanelTools.Find<UILabel>(gameObject, "Level");
            mChoseEffect = PanelTools.Find(gameObject, "ChoseEffect");
            if (mChoseEffect != null)
            {
                mChoseEffect.SetActive(false);
            }
            if (shipModel == null)
            {
                shipModel = Singleton<ResourcesPoolMgr>.me.InstantiateSeaObjectFromPathName(string.Empty, "GreatShip");
            }
            Show();
        }

        /// <summary>
        /// Badges made later draw above earlier ones.
        /// </summary>
        public void SetDepth(int depth)
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = depth;
            }
        }

        public void Show()
        {
            if (mShown)
            {
                return;
            }
            mShown = true;
            mShipData.OnNickChanged += OnNickChanged;
            mShipData.OnTeamLevelChanged += OnTeamLevelChanged;
            if (mShipData.boat != null)
            {
                OnNickChanged(mShipData.boat);
                OnTeamLevelChanged(mShipData.boat);
            }
            if (shipModel != null)
            {
                shipModel.SetActive(true);
            }
        }

        public void Hide()
        {
            if (!mShown)
            {
                return;
            }
            mShown = false;
            mShipData.OnNickChanged -= OnNickChanged;
            mShipData.OnTeamLevelChanged -= OnTeamLevelChanged;
            if (shipModel != null)
            {
                shipModel.SetActive(false);
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Puts the badge over the model; rect is the screen, outside which the badge hides.
        /// </summary>
        public void UpdateTransform(Rect rect)
        {
            if (!mShown || shipModel == null || Camera.main == null)
            {
                return;
            }
            Vector3 pos = Camera.main.WorldToScreenPoint(shipModel.transform.position);
            pos.z = 0;
            bool inside = rect.Contains(pos);
            if (gameObject.activeSelf != inside)
            {
                gameObject.SetActive(inside);
            }
            if (!inside || UICamera.currentCamera == null)
            {
                return;
            }
            transform.position = UICamera.currentCamera.ScreenToWorldPoint(pos);
        }

        /// <summary>
        /// Marks this boat as the one chosen (the player's own, when the map looks at it).
        /// </summary>
        public void ShowChoseEffect()
        {
            if (mChoseEffect != null)
            {
                mChoseEffect.SetActive(true);
            }
        }

        void OnNickChanged(Boat boat)
        {
            if (mName != null)
            {
                mName.text = boat.Nick;
            }
        }

        void OnTeamLevelChanged(Boat boat)
        {
            if (mTeamLevel != null)
            {
                mTeamLevel.text = boat.TeamLevel.ToString();
            }
        }
    }
}
