/*
 * Shows the panel for raising one card's quality: the stat bonus gained, up to three required
 * material slots, the coin cost and, at some tiers, the skill that the next quality unlocks. Every
 * value on it is read from the UiCardData singleton on each show, and a few display flags are
 * written back to that singleton. The activate button and OneStepJinJie both go through
 * onClickHandle, which sets flags on UiCardData and then calls its msgQualityUp. Material slots
 * are created on first use, kept for reuse, and hidden whenever the panel is hidden. Clicking a
 * material slot opens the gain panel for that item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI {
    /// <summary>
    /// The layout changes with the data: a tall layout that includes the skill preview, or a
    /// compact layout without it.
    /// </summary>
    public class UIQualityDetails : PanelBase {
        private const PanelID id = PanelID.CardQualityPanel;
        public override string GetResPath() {
            return "UiCardAdvancedLight.prefab";
        }

        public override PanelID GetPanelID() {
            return PanelID.CardQualityPanel;
        }

        private UILabel needCoin;

        private UIWidget bg2;
        private UIWidget bg;
        private GameObject jihuoBtn;
        private GameObject mItem;
        private GameObject mSkillPanel;
        private UISprite mSkillIcon;
        private UILabel mSkillDesc;
        private UILabel mPropertyLabel;
        private GameObject mMaterialGroups;
        private UILabel quaNeedLevel;
        /// <summary>
        /// Fixed pool of three material slots; onShow takes one slot per entry of m_items, so
        /// m_items can hold at most three entries.
        /// </summary>
        private GameObject[] m_ItemsGo = new GameObject[3];

        /// <summary>
        /// Indexed by UiCardData.m_extraKey, so that key must lie between 0 and 13.
        /// </summary>
        public String[] mPropertys = new String[] {
            Singleton<StringManager>.me.GetById(StringIndex.Name93), Singleton<StringManager>.me.GetById(StringIndex.Name109), Singleton<StringManager>.me.GetById(StringIndex.Name110), Singleton<StringManager>.me.GetById(StringIndex.Name111), Singleton<StringManager>.me.GetById(StringIndex.Name197), Singleton<StringManager>.me.GetById(StringIndex.Name113), Singleton<StringManager>.me.GetById(StringIndex.Name114), Singleton<StringManager>.me.GetById(StringIndex.Name223), Singleton<StringManager>.me.GetById(StringIndex.Name116), Singleton<StringManager>.me.GetById(StringIndex.Name117), Singleton<StringManager>.me.GetById(StringIndex.Name118), Singleton<StringManager>.me.GetById(StringIndex.Name119), Singleton<StringManager>.me.GetById(StringIndex.Name120), Singleton<StringManager>.me.GetById(StringIndex.Name199)
        };

        /// <summary>
        /// Stays null until the first onShow, which sets it to jihuoBtn and attaches the click
        /// handler one time.
        /// </summary>
        public GameObject mQualityupBtn;

        protected override void Initimp(List<GameObject> prefabs) {
            // The second prefab passed in is the template for each material slot.
            mItem = prefabs[1];
            mSkillPanel = PanelTools.FindChild(Root, "JiHuoJiNeng");
            mSkillIcon = PanelTools.Find<UISprite>(mSkillPanel, "SkillIcon/skillIcon");
            mSkillDesc = PanelTools.FindChild<UILabel>(mSkillPanel, "desLabel");
            mPropertyLabel = PanelTools.Find<UILabel>(Root, "JiHuoShuXing/ShuXing");
            mMaterialGroups = PanelTools.FindChild(Root, "CaiLiao");
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            bg2 = PanelTools.Find<UIWidget>(Root, "Bg/Bg 2");
            bg = PanelTools.Find<UIWidget>(Root, "Bg/Bg");
            jihuoBtn = PanelTools.FindChild(Root, "JiHuoButton");
            quaNeedLevel = PanelTools.Find<UILabel>(Root, "QueNeedLevel");
            needCoin = PanelTools.Find<UILabel>(Root, "Label");
            // This runs the SetVisible override below; no slots exist yet, so only the base call
            // has any effect.
            SetVisible(false);
        }

        protected override void onShow() {
            base.onShow();

            if (Singleton<Client.Data.UiCardData>.me.isShowNeedLevel) {
                quaNeedLevel.gameObject.SetActive(true);
                quaNeedLevel.text = "(" + Singleton<Client.Data.UiCardData>.me.QuaNeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name475) + ")";
            } else { quaNeedLevel.gameObject.SetActive(false); }

            jihuoBtn.SetActive(Singleton<Client.Data.UiCardData>.me.jiHuoBtnShow);
            // With a positive bonus the label shows the stat name with its value. The same text,
            // joined with "+", is stored as mShowAddPro and mIsShow is set for code outside this
            // panel; with no bonus only the stat name is shown.
            if (Singleton<Client.Data.UiCardData>.me.m_extraVal > 0) {
                mPropertyLabel.text = mPropertys[Singleton<Client.Data.UiCardData>.me.m_extraKey] + ": " + Singleton<Client.Data.UiCardData>.me.m_extraVal;
                
                Singleton<Client.Data.UiCardData>.me.mShowAddPro = mPropertys[Singleton<Client.Data.UiCardData>.me.m_extraKey] + "+" + Singleton<Client.Data.UiCardData>.me.m_extraVal;
                Singleton<Client.Data.UiCardData>.me.mIsShow = true;
            }
            else
                mPropertyLabel.text = mPropertys[Singleton<Client.Data.UiCardData>.me.m_extraKey];
            // Slots are reused by index and placed 100 units apart along x, so the third material
            // sits at x = 200.
            for (int idx = 0; idx < Singleton<Client.Data.UiCardData>.me.m_items.Count; idx++) {
                GameObject cloneGo = GetPoolGo(idx);
                cloneGo.SetActive(true);
                cloneGo.GetComponent<BagSubItem>().Init(Singleton<Client.Data.UiCardData>.me.m_items[idx], onItemClickHandle);
                cloneGo.transform.localPosition = new Vector3(idx * 100, 0, 0);
            }
            if (mQualityupBtn == null) {
                mQualityupBtn = jihuoBtn;
                UIEventListener.Get(mQualityupBtn).onClick = onClickHandle;
            }
            // The skill preview can only appear when m_openQualityNum is 4. The switch then uses
            // the next quality, Quality + 1, and handles only 2, 4 and 7, the same unlock levels
            // UIQualityTotalDetails gives its Green, Blue and Purple buttons.
            if (Singleton<Client.Data.UiCardData>.me.m_openQualityNum == 4) {
                mSkillPanel.SetActive(true);
                bg2.height = 376;

                bg2.transform.localPosition = new Vector3(0, 0, 0);
                bg.height = 480;
                bg.transform.localPosition = new Vector3(0, -49, 0);
                jihuoBtn.transform.localPosition = new Vector3(0, -249, 0);
                needCoin.transform.localPosition = new Vector3(-78, -207, 0);

                // Example: a card at quality 3 gives case 4, which shows the passive data of
                // skills[3]. Quality 1 uses the active data of skills[1], and quality 6 uses the
                // passive data of skills[4].
                switch (Singleton<Client.Data.UiCardData>.me.card.card.Quality + 1) {
                    case 2:
                        mSkillDesc.text = Singleton<Client.Data.UiCardData>.me.card.skills[1].data.SkillName + "\n" + Singleton<Client.Data.UiCardData>.me.card.skills[1].data.GetNewDesc();
                        mSkillIcon.spriteName = Singleton<Client.Data.UiCardData>.me.card.skills[1].data.Icon;
                        break;
                    case 4:
                        mSkillDesc.text = Singleton<Client.Data.UiCardData>.me.card.skills[3].passData.SkillName + "\n" + Singleton<Client.Data.UiCardData>.me.card.skills[3].passData.GetNewDesc();
                        mSkillIcon.spriteName = Singleton<Client.Data.UiCardData>.me.card.skills[3].passData.Icon;
                        break;
                    case 7:
                        mSkillDesc.text = Singleton<Client.Data.UiCardData>.me.card.skills[4].passData.SkillName + "\n" + Singleton<Client.Data.UiCardData>.me.card.skills[4].passData.GetNewDesc();
                        mSkillIcon.spriteName = Singleton<Client.Data.UiCardData>.me.card.skills[4].passData.Icon;
                        break;
                    // Any other next quality undoes the tall layout set above, using the same
                    // compact values as the branch for m_openQualityNum not equal to 4.
                    default:
                        mSkillPanel.SetActive(false);
                        bg2.height = 102;
                        bg2.transform.localPosition = new Vector3(0, -23, 0);
                        bg.height = 364;
                        bg.transform.localPosition = new Vector3(0, 9, 0);

                        jihuoBtn.transform.localPosition = new Vector3(0, -138, 0);
                        needCoin.transform.localPosition = new Vector3(-78, -93, 0);
                        break;
                }

            }
            else {
                // Compact layout with no skill preview; the heights and positions match the
                // default case above.
                mSkillPanel.SetActive(false);
                bg2.height = 102;
                bg2.transform.localPosition = new Vector3(0, -23, 0);
                bg.height = 364;
                bg.transform.localPosition = new Vector3(0, 9, 0);

                jihuoBtn.transform.localPosition = new Vector3(0, -138, 0);
            needCoin.transform.localPosition = new Vector3(-78, -93, 0);
            }

            // The cost text is rebuilt on every show, after the layout branch has placed the
            // label.
            needCoin.text = Singleton<StringManager>.me.GetById(StringIndex.Name668) + Singleton<Client.Data.UiCardData>.me.cardQualityNeedCoin.ToString();
        }

        protected override void onInitView() {
            if (isInit) { }
        }

        /// <summary>
        /// 一键进阶
        /// </summary>
        public bool OneStepJinJie()
        {
            // Compares each required material with the amount in the player's bag, counting items
            // absent from the bag as 0. The upgrade is sent only when every material has enough,
            // and the return value tells the caller whether it was sent.
            bool isok = true;
            for (int idx = 0; idx < Singleton<Client.Data.UiCardData>.me.m_items.Count; idx++)
            {
                int count = 0;
                if (Singleton<Client.Data.UserData>.me.player.Bag.Item.ContainsKey(Singleton<Client.Data.UiCardData>.me.m_items[idx].item.Id))
                {
                    count = Singleton<Client.Data.UserData>.me.player.Bag.Item[Singleton<Client.Data.UiCardData>.me.m_items[idx].item.Id];
                }
                if (count < Singleton<Client.Data.UiCardData>.me.m_items[idx].count)
                {
                    isok = false;

                }
               
            }
            if (isok)
            {

                // A null GameObject is passed, so the mGo stored on UiCardData is null when the
                // upgrade comes from this path.
                onClickHandle(null);
               
            }
            return isok;
        }


        /// <summary>
        /// All the flags and the source GameObject are written to UiCardData before msgQualityUp
        /// runs, because they are set on the shared object that msgQualityUp is called on.
        /// </summary>
        public void onClickHandle(GameObject go) {
            Singleton<Client.Data.UiCardData>.me.isClick = true;

            // isClick has just been set to true, so mGoIsClick is set to true here.
            if (Singleton<Client.Data.UiCardData>.me.isClick)
            {
                Singleton<Client.Data.UiCardData>.me.mGoIsClick=true;
            }
            else
            {
                Singleton<Client.Data.UiCardData>.me.mGoIsClick = false;
            }
            Singleton<Client.Data.UiCardData>.me.isClickQuality = true;
            Singleton<Client.Data.UiCardData>.me.mGo = go;

            Singleton<Client.Data.UiCardData>.me.msgQualityUp();
            
        }

        /// <summary>
        /// Creates the slot on first request, from the mItem template under the material group, and
        /// adds the bag item prefab inside it. Later calls return the same object, which keeps any
        /// state from earlier shows.
        /// </summary>
        private GameObject GetPoolGo(int index) {
            if (m_ItemsGo[index] == null) {
                m_ItemsGo[index] = PanelTools.AddChild(mMaterialGroups, mItem);
                m_ItemsGo[index].SetActive(true);
                PanelTools.AddChild(m_ItemsGo[index], Game.Ins.mBagItemPrefab);
            }
            return m_ItemsGo[index];
        }

        /// <summary>
        /// Click callback passed to each BagSubItem; it receives the item id and opens the gain
        /// panel with no panel to return to (PanelID.Null).
        /// </summary>
        private void onItemClickHandle(int id) {
            int itemId = id;
            UIHeroGain gainPanel = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
            DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.Tab.GrowUpArea, PanelID.Null);
            // ItemType 1 puts the gain panel in hero mode (0) with the id as a hero id. Every
            // other type, including 101, uses item mode (1) with the id as an item id.
            switch (Singleton<Table<ItemData>>.me.GetById(itemId).ItemType) {
                case 1:
                    gainPanel.m_GainTypeNum = 0;
                    gainPanel.m_GainHeroid = itemId;
                    break;
                case 101:
                    gainPanel.m_GainTypeNum = 1;
                    gainPanel.m_GainItemId = itemId;
                    break;
                default:
                    gainPanel.m_GainTypeNum = 1;
                    gainPanel.m_GainItemId = itemId;
                    break;
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
        }

        /// <summary>
        /// Same routing as the int overload, but it reads the id from the BagSubItem on the object
        /// and records CardQualityPanel as the panel to return to.
        /// </summary>
        private void onItemClickHandle(GameObject go) {
            BagSubItem clickItem = go.GetComponent<BagSubItem>();
            int itemId = clickItem.m_itemData.item.Id;
            UIHeroGain gainPanel = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
            DataMgr.DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.Tab.GrowUpArea, PanelID.CardQualityPanel);
            switch (Singleton<Table<ItemData>>.me.GetById(itemId).ItemType) {
                case 1:
                    gainPanel.m_GainTypeNum = 0;
                    gainPanel.m_GainHeroid = itemId;
                    break;
                case 101:
                    gainPanel.m_GainTypeNum = 1;
                    gainPanel.m_GainItemId = itemId;
                    break;
                default:
                    gainPanel.m_GainTypeNum = 1;
                    gainPanel.m_GainItemId = itemId;
                    break;
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
        }

        protected override void onHide() {
            base.onHide();
        }

        protected override void OnCloseBtnClick(GameObject go) {
            SetVisible(false);
        }

        /// <summary>
        /// Hiding also deactivates every created material slot. This way a later show with fewer
        /// materials does not leave slots from the earlier show visible.
        /// </summary>
        public override void SetVisible(bool value) {
            base.SetVisible(value);
            if (value == false) {
                for (int i = 0; i < m_ItemsGo.Length; i++) {
                    if (m_ItemsGo[i] != null)
                        m_ItemsGo[i].SetActive(false);
                }
            }
        }
    }
}
