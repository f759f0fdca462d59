/*
 * Shows six damage reward tiers for the open labour chapter and handles the reset action. Each
 * show builds reward ids from mOpenId and lets each LabourPersonRewardItem show its needed damage,
 * reached marker and item. It then decides from the stored last refresh time whether a reset is
 * allowed and swaps the button sprite to match. A reset goes through a confirm dialog and the
 * damage reset request. On reply it refreshes this panel and the chapter panel's accumulated
 * damage.
 */
using System.Collections.Generic;
using DataMgr;
using Net;
using UnityEngine;

namespace UI
{
    public class UiLabourInsPersonalRew : PanelBase
    {
        const PanelID id = PanelID.LabourInsPersonalRew;
        GameObject ResBtn;
        /// <summary>
        /// Fixed at six slots, matching the Reward1 to Reward6 objects found in Initimp.
        /// </summary>
        LabourPersonRewardItem[] rewards = new LabourPersonRewardItem[6];
        /// <summary>
        /// Set by UpdateUI and read by the reset click; it is false until a differing refresh time
        /// is found.
        /// </summary>
        bool isCanRes = false;

        public override string GetResPath()
        {
            return "UiLabourInstancePersonalReward.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsPersonalRew;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            for (int i = 0;i < 6;i++)
            {
                rewards[i] = new LabourPersonRewardItem();
                rewards[i].Init(PanelTools.Find(Root, "Reward" + (i+1)));
            }
            ResBtn = PanelTools.Find(Root, "ChongZhiButton");
            UIEventListener.Get(ResBtn).onClick = OnChongZhiClcik;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateUI();
        }

        void UpdateUI()
        {
            for (int i = 0;i < 6; i++)
            {
                // Reward ids are mOpenId * 100 plus the slot number, so mOpenId 301 gives 30101
                // through 30106.
                var id = DataManager.getLabourData().mOpenId*100 + i + 1;
                rewards[i].UpdateUI(id);
            }
            isCanRes = false;
            // A reset is allowed only when the player's LastRefTime entry under mOpenId minus 300
            // exists and differs from the chapter's LastResetTime. A missing entry keeps it
            // disallowed.
            if (Singleton<Client.Data.UserData>.me.player.Labour.InstanceData.LastRefTime.ContainsKey(DataManager.getLabourData().mOpenId - 300))
            {
                var lastRes = Singleton<Client.Data.UserData>.me.player.Labour.InstanceData.LastRefTime[DataManager.getLabourData().mOpenId - 300];
                if (lastRes != DataManager.getLabourData().mInsChapterData.LastResetTime)
                {
                    isCanRes = true;
                }

            }

            // Only the sprite changes and the click stays wired, so OnChongZhiClcik checks
            // isCanRes again.
            ResBtn.GetComponent<UIButton>().normalSprite = isCanRes ? "Button14" : "ButtonHui";

        }


        void OnChongZhiClcik(GameObject go)
        {
            if (!isCanRes)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name856), ErrorID.Def);
                return;
            }

            // SendResMsg is passed as the dialog's callback, so the request is sent from the
            // dialog rather than from here.
            PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name854), ErrorID.Def, SendResMsg,null,true);
        }

        void SendResMsg()
        {
            DataManager.getLabourData().SendLabourDamagerReset(CallBack, DataManager.getLabourData().mOpenId - 300);
        }

        private void CallBack(List<MsgData> data)
        {
            UpdateUI();
            // After the reset reply, the chapter panel is told to refresh its accumulated damage.
            PanelManage.me.GetPanel<UiLabourInsChaper>(PanelID.LabourInsChapter)
                .UpdateLeiJiDam();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            // Closing only hides this panel instead of running the base close handling.
            SetVisible(false);
        }

    }

    class LabourPersonRewardItem
    {
        UILabel shanghai;
        GameObject dacheng;
        UISprite mIcon;
        UISprite mKuang;
        UISprite mDi;
        UILabel mCount;

        Client.Data.Item mItem;
        GameObject suiPian;

        public void Init(GameObject go)
        {
            shanghai = PanelTools.Find<UILabel>(go, "ShangHai");
            dacheng = PanelTools.Find(go, "YiDaCheng");
            mIcon = PanelTools.Find<UISprite>(go, "TuBiao/Icon");
            mKuang = PanelTools.Find<UISprite>(go, "TuBiao/Kuang");
            mDi = PanelTools.Find<UISprite>(go, "TuBiao/Di");
            mCount = PanelTools.Find<UILabel>(go, "ShuLiang");
            suiPian = PanelTools.Find(go, "TuBiao/SuiPian");
            // The press handler sits on the whole reward slot and reads mItem, which UpdateItem
            // sets.
            UIEventListener.Get(go).onPress = OnItemPress;
           
        }

        public void UpdateUI(int id)
        {
            dacheng.SetActive(false);
            var data = Singleton<Table<LabourDamageRewardData>>.me.GetById(id);
            shanghai.text = data.NeedDamage.ToString();
           // The reached marker is hidden first and shown only when IsReach accepts NeedDamage, so
           // a slot refreshed for another id does not keep an old marker.
           if (DataManager.getLabourData().IsReach(data.NeedDamage))
            {
                dacheng.SetActive(true);
            }
            UpdateItem(DataManager.getLabourData().getItem(data));
        }
        void UpdateItem(Client.Data.Item item)
        {
            mItem = item;
            mIcon.spriteName = item.item.Icon;
            // For m_BgQuality, Quality is treated as 1-based, so Quality 3 reads index 2. The
            // frame sprite name appends the raw value, giving "itemquality/pinzhi_0003".
            mDi.spriteName = GameData.m_BgQuality[item.item.Quality - 1];
            mKuang.spriteName = "itemquality/pinzhi_000" + item.item.Quality;
            mCount.text = item.count.ToString();

            // The suiPian overlay is shown only for ItemType 9.
            suiPian.SetActive(item.item.ItemType == 9 ? true : false);
        }

        private void OnItemPress(GameObject go, bool b)
        {
            UiItemTips uiTips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                // The owned count comes from the player's bag and is 0 when the item id is absent.
                var count = Singleton<Client.Data.UserData>.me.player.Bag.Item.ContainsKey(mItem.item.Id) ? Singleton<Client.Data.UserData>.me.player.Bag.Item[mItem.item.Id] : 0;
                uiTips.Display(count, mItem.item, go, 0, 40);
            }
            else
            {
                uiTips.Hide();
            }
        }




    }
}
