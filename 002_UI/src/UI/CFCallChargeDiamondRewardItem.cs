/*
 * Binds one row of a list to a ConsumGift entry: up to five reward slots, a caption with the
 * required count, a progress label, and either a button or a progress slider. Init looks up the
 * row's child widgets once and wires the press and click handlers. UpdateRewardData stores the
 * gift, fills the slots and then calls UpdateState. UpdateState compares the player's
 * CnfRecharge.Count with the gift's Count, checks the gift's bit in CnfRecharge.Bit, and picks one
 * of three states. OnBtnClick reads that shared state field, so Init must run before any update,
 * and an update before any click.
 */
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using UnityEngine;
using System;
using System.Linq;

namespace UI
{
    /// <summary>
    /// Class CFCallChargeDiamondRewardItem.
    /// </summary>
    public class CFCallChargeDiamondRewardItem
    {
        /// <summary>
        /// Fixed at five slots, matching the five UiBagItem children looked up in Init.
        /// </summary>
        BagItem[] items = new BagItem[5];

        UILabel TiaoJian, program;
        GameObject btn;
        UIButton btnState;
        UILabel btnName;
        UISlider programSlider;

        /// <summary>
        /// 1 means the target is reached and the gift's bit is clear, 2 means the target is reached
        /// and the bit is set, 3 means the target is not reached yet; OnBtnClick branches on this
        /// value.
        /// </summary>
        int state;
        ConsumGift mData;

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCallChargeDiamondRewardItem"/> class.
        /// </summary>
        public CFCallChargeDiamondRewardItem()
        {

        }

        /// <summary>
        /// Initializes the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="c">The c.</param>
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {
            // Every slot gets the same press handler; the owning panel then reads the BagItem from
            // the pressed GameObject.
            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "Reward/UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            TiaoJian = PanelTools.Find<UILabel>(obj, "MingCheng");
            program = PanelTools.Find<UILabel>(obj, "JinDu/Shu");
            btn = PanelTools.Find(obj, "Button");
            btnName = PanelTools.Find<UILabel>(btn, "Label");
            btnState = btn.GetComponent<UIButton>();
            programSlider = PanelTools.Find<UISlider>(obj, "JinDu");

            UIEventListener.Get(btn).onClick = OnBtnClick;
        }

        /// <summary>
        /// Updates the reward data.
        /// </summary>
        /// <param name="data">The data.</param>
        public void UpdateRewardData(ConsumGift data)
        {
            this.mData = data;
            // All slots are hidden first, so a gift with fewer rewards than the last one shown
            // leaves no stale slots visible.
            for (int i = 0; i < 5; i++)
            {
                items[i].gameObject.SetActive(false);
            }
            // Reward must hold at most five entries, because index i goes straight into the
            // five-element items array.
            for (int i = 0; i < data.Reward.Length; i++)
            {
                UpdateShow(i, Utils.RewardItem(data.Reward[i]));
            }

            TiaoJian.text = Singleton<StringManager>.me.GetById(StringIndex.Name960) + mData.Count;
            UpdateState();
        }
        /// <summary>
        /// Updates the show.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <param name="itemData">The item data.</param>
        void UpdateShow(int i, Client.Data.Item itemData)
        {
            if (itemData != null)
            {
                items[i].gameObject.SetActive(true);
                items[i].InitShow(itemData, true);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        public void UpdateState()
        {
            // Shows progress as "current/target", for example "30/100".
            program.text = Singleton<UserData>.me.player.Event.CnfRecharge.Count + "/" + mData.Count;

            // The target counts as reached when the current value is equal to or above it; the bit
            // then decides between state 1 and state 2.
            if (Singleton<UserData>.me.player.Event.CnfRecharge.Count >= mData.Count)
            {
                state = 1;
                if (Utils.getBitValue(mData.Id, (int)Singleton<UserData>.me.player.Event.CnfRecharge.Bit) == true)
                {
                    state = 2;
                }
            }
            else
            {
                state = 3;
            }
            // Both widgets are hidden first, and each state shows only the one it needs: the
            // button for states 1 and 2, the slider for state 3.
            programSlider.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
            switch (state)
            {
                case 1:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name859);
                    btnState.normalSprite = "Button14";//按钮样式
                    btn.gameObject.SetActive(true);

                    break;
                case 2:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name858);
                    btnState.normalSprite = "ButtonHui";
                    btn.gameObject.SetActive(true);
                    break;
                case 3:
                    programSlider.gameObject.SetActive(true);
                    // Both operands are cast to float so the division does not truncate; for
                    // example, 30 of 100 gives a slider value of 0.3 instead of 0.
                    programSlider.value = (float)Singleton<UserData>.me.player.Event.CnfRecharge.Count / (float)mData.Count;
                    break;
            }
        }
        /// <summary>
        /// Called when [button click].
        /// </summary>
        /// <param name="go">The go.</param>
        void OnBtnClick(GameObject go)
        {
            switch (state)
            {
                case 1:
                    // UiCfRechargePanel.UpdateList is registered with the activity data before the
                    // request is sent. The seqid parameter carries this gift's Id.
                    PanelManage.me.GetPanel<UiCfRechargePanel>(PanelID.CfRechargePanel).SetCallBack();
                    SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg(
                        "event/cfgrecharge",
                        ((UiNewActivityData)DataManager.getNewActivityData()).MsgBack,

                        false,
                        //该参数就是“消费领奖”的奖励表ID
                        UrlParam.GenParams("seqid", mData.Id)
                    );
                    break;
                case 2:
                    break;
                // While the target is not reached, the button closes this activity panel and opens
                // the main panel instead.
                case 3:
                    PanelManage.me.GetPanel<UiCfRechargePanel>(PanelID.CfRechargePanel).ClosePanel();
                    PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).OnShowCall(null);
                   break;
            }


        }
        #endregion
    }
}
