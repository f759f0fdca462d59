/*
 * Shows one arena rank reward entry: up to four reward slots filled from an ArenaPosRewardData, a
 * claim button that sends the entry's Id to the arena data, and a claim-state display. The caller
 * sets _data, then calls InitItemUI to fill the slots and SetZhuangTaiAndPos to place the item and
 * choose which button shows. Awake must have run first, because both methods use the children it
 * caches.
 */
using UnityEngine;
using DataMgr;
using Client.Data;
using Deploy;

namespace UI
{
    public class RankRewardItem : MonoBehaviour
    {
        public ArenaPosRewardData _data;

        private UILabel labelTitle;
        private GameObject objYiLingQu;
        private GameObject objLingQU;
        private BagItem[] bagitems;
        private void Awake()
        {
            labelTitle = PanelTools.Find<UILabel>(gameObject, "Bg/Label");
            objYiLingQu = PanelTools.FindChild(gameObject, "YiLingQu");
            objLingQU = PanelTools.FindChild(gameObject, "ButtonLingQu");
            // Fixed at four slots, and InitItemUI fills them in order, so the diamond, coin and
            // non-zero items of one entry together must not exceed four.
            bagitems = new BagItem[4];
            for (int i = 0; i < 4; i++)
            {
                bagitems[i] = PanelTools.Find<BagItem>(gameObject, "RewardParent/UiBagItem" + i);
                UIEventListener.Get(objLingQU).onClick = OnLingQuClickHandle;
            }
        }
		private void OnLingQuClickHandle (GameObject go)
		{
			// The claim request uses the entry's Id, so _data must be set before the button can be
			// clicked.
			DataManager.getArenaData().SendArenaPosServer(_data.Id);
		}

        public void InitItemUI()
        {
            // k is the next free slot: diamond first, then coin, then each non-zero item. An entry
            // with a diamond and two items fills slots 0 to 2 and hides slot 3.
            int k = 0;
            labelTitle.text = _data.NeedLevel.ToString();
            if (_data.Diamond != 0)
            {
				Client.Data.Item item = Utils.CreateClientItem(_data.Diamond, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578)	,"ZuanShi01", (int)Deploy.MoneyType.DIAMOND, true);
                item.ShowName = false;
                bagitems[k].InitShow(item,true);
                k++;
            }
            if (_data.Coin != 0)
            {
                Client.Data.Item item = Utils.CreateClientItem(_data.Coin, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                item.ShowName = false;
                bagitems[k].InitShow(item, true);
                k++;
            }
            for (int i = 0; i < _data.Item.Length; i++)
            {
                // A zero id is skipped without using a slot; its count is read from ItemCount at
                // the same index.
                if (_data.Item[i] != 0)
                {
                    Client.Data.Item item = new Client.Data.Item();
                    item.ShowName = true;
                    item.count = _data.ItemCount[i];
                    item.item = Singleton<Table<ItemData>>.me.GetById(_data.Item[i]);
                    bagitems[k].InitShow(item,true);
                    k++;
                }
            }
            for (int i = k; i < 4; i++)
            {
                bagitems[i].gameObject.SetActive(false);
            }
        }

        public void SetZhuangTaiAndPos(int PosIndex)
        {
            // Items sit in a row 280 units apart starting at x = -300, so index 0 is at -300,
            // index 1 at -20 and index 2 at 260.
            gameObject.transform.localPosition = new Vector3(-300 + PosIndex * 280, 0, 0);
            int state = DataManager.getArenaData().GetArenaPosRewardType(_data);
            // State 0 shows the claim button, 2 shows the claimed marker and 1 hides both; any
            // other value leaves both objects as they were.
            switch (state)
            {
                case 0:
                    objLingQU.SetActive(true);
                    objYiLingQu.SetActive(false);
                    break;
                case 1:
                    objLingQU.SetActive(false);
                    objYiLingQu.SetActive(false);
                    break;
                case 2:
                    objLingQU.SetActive(false);
                    objYiLingQu.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }
}
