/*
 * Binds one row of a reward list to a DiamondRollRewardData entry, with the player's
 * DiamRoll.Count as progress. Init caches the row's widgets and wires handlers, and
 * UpdateRewardData fills the five reward fields and a formatted caption, then calls UpdateState.
 * UpdateState picks one of three states from the count and from the entry's bit in DiamRoll.Bit,
 * and OnBtnClick reads that shared state field. In state 1 a click sends the "event/diamondroll"
 * request; in state 3 it closes the panel and opens the main panel.
 */
using DataMgr;
using Net;
using Net.Data;
using UnityEngine;
using System;
using System.Linq;
using Client.Data;


namespace UI
{
    public class DiamondRewardItem
    {
        /// <summary>
        /// Five slots, filled from Reward1 through Reward5.
        /// </summary>
        BagItem[] items = new BagItem[5];

        UILabel TiaoJian, program;
        GameObject btn;
        UIButton btnState;
        UILabel btnName;
        UISlider programSlider;

        /// <summary>
        /// 1 means the count is at or above the target with the bit clear, 2 means the same with
        /// the bit set, and 3 means the count is below the target.
        /// </summary>
        int state;
        DiamondRollRewardData mData;

        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {
            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "Reward/UiBagItem" + (i + 1));
                // Each slot forwards presses to the owning panel's handler, which reads the slot's
                // BagItem.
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

        public void UpdateRewardData(DiamondRollRewardData data)
        {
            this.mData = data;

            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));
            // The required count is inserted into a format string from the string table, unlike
            // the other rows, which append it to the text.
            TiaoJian.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name868), data.Count);

            UpdateState();
            // Logs the bit test result, the raw bit field and the entry Id; UpdateState has
            // already run, so the row shows its final state.
            Debuger.LogWarning(Utils.getBitValue(data.Id, (int)Singleton<UserData>.me.player.Event.DiamRoll.Bit) + "/" + Singleton<UserData>.me.player.Event.DiamRoll.Bit + "/" + data.Id);
        }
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

        public void UpdateState()
        {
            // Displays "current/target", for example "12/20".
            program.text = Singleton<UserData>.me.player.Event.DiamRoll.Count + "/" + mData.Count;

            if (Singleton<UserData>.me.player.Event.DiamRoll.Count >= mData.Count)
            {
                state = 1;
                if (Utils.getBitValue(mData.Id, (int)Singleton<UserData>.me.player.Event.DiamRoll.Bit) == true)
                {
                    state = 2;
                }
            }
            else
            {
                state = 3;
            }

            // The slider and the button are both hidden before the switch, so only the widget that
            // fits the current state ends up visible.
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
                    // Float division, so 12 of 20 gives 0.6 instead of truncating to 0.
                    programSlider.value = (float)Singleton<UserData>.me.player.Event.DiamRoll.Count / (float)mData.Count;
                    break;
            }
        }

        void OnBtnClick(GameObject go)
        {
            switch (state)
            {
                case 1:
                    // UiDiamondReward's callback is registered before the request is sent, and
                    // seqid carries this entry's Id.
                    PanelManage.me.GetPanel<UiDiamondReward>(PanelID.DiamondReward).SetCallBack();
                    SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg(
                        "event/diamondroll",
                        ((UiNewActivityData)DataManager.getNewActivityData()).MsgBack,

                        false,
                        UrlParam.GenParams("seqid", mData.Id)
                    );
                    break;
                case 2:
                    break;
                // While the target is not reached, a click closes UiDiamondReward and opens the
                // main panel.
                case 3:
                    PanelManage.me.GetPanel<UiDiamondReward>(PanelID.DiamondReward).ClosePanel();
                    PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).OnShowCall(null);
                    break;
            }
        }
    }
}
