/*
 * Binds one row of a reward list to a RechargeRewardData entry, with the player's AllCharge.Count
 * as progress and NeedDiamond as target. Init caches the row's widgets and handlers,
 * UpdateRewardData fills the five fixed reward fields and the caption, and UpdateState picks a
 * state from the count and from the entry's bit in AllCharge.Bit. OnBtnClick acts only in state 1,
 * sending the request for this entry. mData is public, so callers can read which entry the row
 * currently shows.
 */
using DataMgr;
using Net;
using Net.Data;
using UnityEngine;

namespace UI
{
    public class CallChargeDiamondRewardItem
    {
        /// <summary>
        /// One slot per field, Reward1 through Reward5, in that order.
        /// </summary>
        BagItem[] items = new BagItem[5];

        UILabel  tiaoJian, program;
        GameObject showBtn;
        UIButton btnShow;
        UILabel btnName;
        private UISlider programSlider;

        public RechargeRewardData mData;
        /// <summary>
        /// Set by UpdateState: 1 when the target is reached and the entry's bit is clear, 2 when it
        /// is reached and the bit is set, 3 while the count is below NeedDiamond.
        /// </summary>
        int state;

        public void Init(GameObject obj, UIEventListener.BoolDelegate press)
        {
            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "Reward/UiBagItem" + (i + 1));
                // The shared press handler lets the owning panel find the BagItem from the pressed
                // GameObject.
                UIEventListener.Get(items[i].gameObject).onPress = press;
            }
            tiaoJian = PanelTools.Find<UILabel>(obj, "MingCheng");
            program = PanelTools.Find<UILabel>(obj, "JinDu/Shu");
            programSlider = PanelTools.Find<UISlider>(obj, "JinDu");

            showBtn = PanelTools.Find(obj, "Button");
            btnShow = showBtn.GetComponent<UIButton>();
            btnName = PanelTools.Find<UILabel>(showBtn, "Label");
            UIEventListener.Get(showBtn).onClick = OnBtnClick;
        }

        public void UpdateRewardData(RechargeRewardData data)
        {
            this.mData = data;

            // Each Reward field is converted separately; UpdateShow hides a slot whenever the
            // conversion yields null.
            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));
            tiaoJian.text = Singleton<StringManager>.me.GetById(StringIndex.Name960) + data.NeedDiamond;

            UpdateState();
        }

        public void UpdateState()
        {
            // The same count is read three times, for the label, the threshold check and the
            // slider ratio.
            program.text = Singleton<Client.Data.UserData>.me.player.Event.AllCharge.Count + "/" + mData.NeedDiamond;


            if (Singleton<Client.Data.UserData>.me.player.Event.AllCharge.Count >= mData.NeedDiamond)
            {
                state = 1;
                if (Utils.getBitValue(mData.Id, (int)Singleton<Client.Data.UserData>.me.player.Event.AllCharge.Bit) == true)
                {
                    state = 2;
                }
            }
            else
            {
                state = 3;
            }

            // Both widgets start hidden, and the switch then shows only the one that fits the
            // state.
            programSlider.gameObject.SetActive(false);
            showBtn.gameObject.SetActive(false);

            switch (state)
            {
                case 1:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name859);
                    btnShow.normalSprite = "Button14";
                    showBtn.SetActive(true);

                    break;
                case 2:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name858);
                    btnShow.normalSprite = "ButtonHui";
                    showBtn.SetActive(true);
                    break;
                case 3:
                    programSlider.gameObject.SetActive(true);
                    // A float division turns, for example, 400 of 1000 into a slider value of 0.4.
                    programSlider.value = (float)Singleton<Client.Data.UserData>.me.player.Event.AllCharge.Count / (float)mData.NeedDiamond;
                    break;
            }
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

        void OnBtnClick(GameObject go)
        {
            switch (state)
            {
                case 1:
                    // UIDiamondRewardTotal registers its callback first, and then the
                    // "event/charge" request goes out with this entry's Id as seqid.
                    PanelManage.me.GetPanel<UIDiamondRewardTotal>(PanelID.DiamondRechargeTotal).SetCallBack();
                    SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/charge",
                                             DataManager.getNewActivityData().MsgBack,
                                             false,
                                             UrlParam.GenParams("seqid", mData.Id)); 
                    // States 2 and 3 have no case, so a click in either state does nothing.
                    break;


            }
        }
    }
}
