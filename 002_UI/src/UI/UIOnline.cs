/*
 * Panel that shows the player's online time and the online rewards. It toggles the claim button
 * each frame from DataManager.getOnlineData(). Reward icons come from a fixed pool of five slots
 * created lazily from Game.Ins.mBagItemPrefab. Each show hides every slot, then reactivates one
 * slot per reward. Claiming only plays a sound and calls GetReward when mIsCanGetReward is set.
 */
namespace UI
{
    using Client.Data;
    using DataMgr;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class UIOnline : PanelBase
    {
        private const PanelID id = PanelID.OnlineRewardPanel;
        private GameObject m_GetRewardBtn;
        private GameObject m_ItemList;
        /// <summary>
        /// Fixed pool of five icon slots, created on demand by GetPoolGo.
        /// </summary>
        private GameObject[] m_ItemsGo = new GameObject[5];
        private UILabel m_TimeLabel;
        private UiItemTips tips;

        public override PanelID GetPanelID()
        {
            return PanelID.OnlineRewardPanel;
        }

        public override string GetResPath()
        {
            return "UiEquipChange.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            this.mIsCanEase = true;
            this.m_clostBtn = PanelTools.FindChild(base.Root, "CloseButton");
            this.m_GetRewardBtn = PanelTools.FindChild(base.Root, "Button");
            this.m_ItemList = PanelTools.FindChild(base.Root, "ScrollViewBody");
            UIEventListener.Get(this.m_GetRewardBtn).onClick = new UIEventListener.VoidDelegate(this.OnGetRewardHandle);
            this.m_TimeLabel = PanelTools.FindChild<UILabel>(base.Root, "Time");
            base.SetVisible(false);
        }

        /// <summary>
        /// Rebuilds the icon row from the online reward data. There can be at most five rewards,
        /// because GetPoolGo indexes the five-slot array.
        /// </summary>
        private void CreateList()
        {
            this.RecoverPool();
            List<Client.Data.Item> _getData = DataManager.getOnlineData().getData();
            // With more than three rewards the whole row shifts 50 left. Four items sit at -50,
            // 50, 150 and 250; three items sit at 0, 100 and 200.
            int _num = (_getData.Count > 3) ? 1 : 0;
            for (int i = 0; i < _getData.Count; i++)
            {
                GameObject obj2 = this.GetPoolGo(i);
                obj2.SetActive(true);
                UIEventListener.Get(obj2).onPress = new UIEventListener.BoolDelegate(this.onPressTips);
                obj2.GetComponent<BagItem>().InitShow(_getData[i], true);
                obj2.transform.localPosition = new Vector3((float) ((i * 100) - (_num * 50)), 0f, 0f);
            }
        }

        /// <summary>
        /// Returns the slot at index, creating it under the list on first use. The same object is
        /// reused on later shows.
        /// </summary>
        private GameObject GetPoolGo(int index)
        {
            if (this.m_ItemsGo[index] == null)
            {
                this.m_ItemsGo[index] = PanelTools.AddChild(this.m_ItemList, Game.Ins.mBagItemPrefab);
            }
            return this.m_ItemsGo[index];
        }

        private void OnGetRewardHandle(GameObject go)
        {
            // Ignores clicks while no reward is claimable, even though the button is also disabled
            // then.
            if (DataManager.getOnlineData().mIsCanGetReward)
            {
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound, false, false);
                DataManager.getOnlineData().GetReward();
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.SetVisible(false);
        }

        private void onPressTips(GameObject go, bool b)
        {
            this.tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                Client.Data.Item item = go.GetComponent<BagItem>().ItemData;
                // The count comes from the player's bag dictionary, and is 0 when the item id is
                // absent.
                int count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.item.Id) ? Singleton<UserData>.me.player.Bag.Item[item.item.Id] : 0;
                this.tips.Display(count, item.item, go, 0, 40);
            }
            else
            {
                this.tips.Hide();
            }
        }

        protected override void onHide()
        {
            base.onHide();
            // tips is set only once a reward has been pressed, hence the null check.
            if (this.tips != null)
            {
                this.tips.Hide();
            }
        }

        protected override void onShow()
        {
            base.onShow();
            // Same refresh as update(), so the label and button are right on the first frame
            // shown.
            this.m_TimeLabel.text = Utils.GetTimeDiffFormatStringChina(DataMgr.DataManager.getOnlineData().m_onlineTime);
            if (DataMgr.DataManager.getOnlineData().mIsCanGetReward)
            {
                this.m_GetRewardBtn.GetComponent<UIButton>().isEnabled = true;
                // The button has two background children; only one is active at a time, matching
                // the enabled state.
                this.m_GetRewardBtn.transform.FindChild("Background").gameObject.SetActive(true);
                this.m_GetRewardBtn.transform.FindChild("Background 1").gameObject.SetActive(false);
            }
            else
            {
                this.m_GetRewardBtn.GetComponent<UIButton>().isEnabled = false;
                this.m_GetRewardBtn.transform.FindChild("Background").gameObject.SetActive(false);
                this.m_GetRewardBtn.transform.FindChild("Background 1").gameObject.SetActive(true);
            }
            this.CreateList();
        }

        private void RecoverPool()
        {
            for (int i = 0; i < this.m_ItemsGo.Length; i++)
            {
                if (this.m_ItemsGo[i] != null)
                {
                    this.m_ItemsGo[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Called repeatedly while shown, so the time label and claim button follow the online data
        /// live.
        /// </summary>
        public override void update()
        {
            this.m_TimeLabel.text = Utils.GetTimeDiffFormatStringChina(DataMgr.DataManager.getOnlineData().m_onlineTime);
            if (DataMgr.DataManager.getOnlineData().mIsCanGetReward)
            {
                this.m_GetRewardBtn.GetComponent<UIButton>().isEnabled = true;
                this.m_GetRewardBtn.transform.FindChild("Background").gameObject.SetActive(true);
                this.m_GetRewardBtn.transform.FindChild("Background 1").gameObject.SetActive(false);
            }
            else
            {
                this.m_GetRewardBtn.GetComponent<UIButton>().isEnabled = false;
                this.m_GetRewardBtn.transform.FindChild("Background").gameObject.SetActive(false);
                this.m_GetRewardBtn.transform.FindChild("Background 1").gameObject.SetActive(true);
            }
        }
    }
}
