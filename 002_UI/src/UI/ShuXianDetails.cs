/*
 * Shows a read-only summary panel of a card's quality tiers and a small button helper used by
 * other panels. On show, UIQualityTotalDetails writes the current card's Fp and quality name from
 * the shared UiCardData singleton into its labels. Holding one of the tier buttons under "JinJie"
 * fills a tips popup with the ClassesData linked to that tier, and releasing the button hides it.
 * VipHeroBtn wraps a GameObject so that a click opens the hero collection for a card, or a press
 * shows and hides item tips for an item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI {
    /// <summary>
    /// Summary panel listing the quality tiers of the card held in UiCardData; every value it shows
    /// is read from that singleton, so the singleton must hold a card before the panel is shown.
    /// </summary>
    public class UIQualityTotalDetails : PanelBase {
        private const PanelID id = PanelID.CardQualityTotalPanel;
        public override string GetResPath() {
            return "UiCardAdvancedDetails.prefab";
        }

        public override PanelID GetPanelID() {
            return PanelID.CardQualityTotalPanel;
        }

        private UILabel mCurFpLabel;
        private UILabel mCurQuality;
        private GameObject mHelpBtn;
        private GameObject mHelpPanel;
        private GameObject mTipsPanel;
        private UILabel mTipsName;
        private UILabel mTipsDesc;
        private UILabel mProfName;
        private UISprite mTipsIcon;

        /// <summary>
        /// Indexed directly by the card's Quality value, so Quality must lie between 0 and 15; slot
        /// 0 is empty and slots 1 to 15 hold the localized names.
        /// </summary>
        private String[] mQualitys = new String[] {
            string.Empty, Singleton<StringManager>.me.GetById(StringIndex.Name224), Singleton<StringManager>.me.GetById(StringIndex.Name225), Singleton<StringManager>.me.GetById(StringIndex.Name226), Singleton<StringManager>.me.GetById(StringIndex.Name227), Singleton<StringManager>.me.GetById(StringIndex.Name228), Singleton<StringManager>.me.GetById(StringIndex.Name229), Singleton<StringManager>.me.GetById(StringIndex.Name230), Singleton<StringManager>.me.GetById(StringIndex.Name231), Singleton<StringManager>.me.GetById(StringIndex.Name232), Singleton<StringManager>.me.GetById(StringIndex.Name233), Singleton<StringManager>.me.GetById(StringIndex.Name234), Singleton<StringManager>.me.GetById(StringIndex.Name235), Singleton<StringManager>.me.GetById(StringIndex.Name236), Singleton<StringManager>.me.GetById(StringIndex.Name237), Singleton<StringManager>.me.GetById(StringIndex.Name238)
        };

        /// <summary>
        /// Fifteen child names, one per quality step after the blank slot of mQualitys.
        /// </summary>
        private String[] mGameobjectNames = new String[] {
            "White", "Green", "Green+1", "Blue", "Blue+1", "Blue+2", "Purple", "Purple+1", "Purple+2", "Purple+3", "Orange", "Orange+1", "Orange+2", "Orange+3", "Orange+4"
        };
        /// <summary>
        /// Paired by index with mQualityChineseNames: the button named at index i shows the name at
        /// index i in its tips.
        /// </summary>
        private String[] mQualityBtnNames = new String[] { "White", "Green", "Blue", "Purple" };
        private String[] mQualityChineseNames = new string[] { Singleton<StringManager>.me.GetById(StringIndex.Name224), Singleton<StringManager>.me.GetById(StringIndex.Name225), Singleton<StringManager>.me.GetById(StringIndex.Name227), Singleton<StringManager>.me.GetById(StringIndex.Name230) };
        /// <summary>
        /// Keyed by button name; "White" is left out because onPressHandle handles it in its own
        /// branch.
        /// </summary>
        private Dictionary<string, QualityObject> mQualityBtns = new Dictionary<string, QualityObject>();
        private GameObject[] mGameobjects;
        protected override void Initimp(List<GameObject> prefabs) {
            mIsCanEase = true;
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            mCurFpLabel = PanelTools.Find<UILabel>(Root, "DangQian/ZhanLi");
            mCurQuality = PanelTools.Find<UILabel>(Root, "DangQian/PinZhi");
            mHelpBtn = PanelTools.FindChild(Root, "HelpButton");
            mHelpPanel = PanelTools.FindChild(Root, "help");
            mTipsPanel = PanelTools.FindChild(Root, "Tips");
            mHelpPanel.SetActive(false);
            mTipsPanel.SetActive(false);
            // id picks the unlock class (CardQualityProf[id - 1]) and the tips name
            // (mQualityChineseNames[id]); quality is the card quality needed to unlock it.
            // Example: Blue is (2, 4), giving CardQualityProf[1], the third name in
            // mQualityChineseNames, and an unlock at quality 4.
            mQualityBtns.Add("Green", new QualityObject(1, 2));
            mQualityBtns.Add("Blue", new QualityObject(2, 4));
            mQualityBtns.Add("Purple", new QualityObject(3, 7));
            for (int i = 0; i < mQualityBtnNames.Length; i++) {
                // onPress fires on both press and release, so the tips stay open only while the
                // button is held.
                UIEventListener.Get(PanelTools.Find(Root, "JinJie/" + mQualityBtnNames[i])).onPress = onPressHandle;
            }
            UIEventListener.Get(mHelpBtn).onPress = onPressHelpHandle;
            mGameobjects = new GameObject[mGameobjectNames.Length];
            for (int i = 0; i < mGameobjectNames.Length; i++) {
                mGameobjects[i] = PanelTools.Find(Root, "JinJie/" + mGameobjectNames[i]);
            }
            // Init leaves the panel hidden; it is shown later through SetVisible.
            SetVisible(false);
        }

        protected override void onShow() {
            base.onShow();
            mCurFpLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name239) + Singleton<Client.Data.UiCardData>.me.card.card.Fp;
            // Quality is used as a raw index into mQualitys, so a value of 0 shows only the prefix
            // text.
            mCurQuality.text = Singleton<StringManager>.me.GetById(StringIndex.Name240) + mQualitys[Singleton<Client.Data.UiCardData>.me.card.card.Quality];
        }

        protected override void onHide() {
            base.onHide();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        private void onPressHelpHandle(GameObject go, bool state) {
            mHelpPanel.SetActive(state);
        }

        /// <summary>
        /// The White button reads the card's base CardProf and always counts as unlocked, because
        /// its required quality of 1 is passed straight to SetTips. The other buttons look up their
        /// QualityObject by the GameObject name, so a button name missing from mQualityBtns throws
        /// KeyNotFoundException.
        /// </summary>
        private void onPressHandle(GameObject go, bool state) {
            Debuger.Log(go.name);
            int itemId = 0;
            ClassesData data;
            if ("White" == go.name) {
                itemId = Singleton<Client.Data.UiCardData>.me.card.data.CardProf;
                data = Singleton<Table<ClassesData>>.me.GetById(itemId);
                SetTips(state, data, mQualityChineseNames[0], 1);
            }
            else {
                QualityObject tempQualityData = mQualityBtns[go.name];
                itemId = Singleton<Client.Data.UiCardData>.me.card.data.CardQualityProf[tempQualityData.id - 1];
                data = Singleton<Table<ClassesData>>.me.GetById(itemId);
                SetTips(state, data, mQualityChineseNames[tempQualityData.id], tempQualityData.quality);
            }
        }

        /// <summary>
        /// On release (b false) this only hides the popup. On press it finds each tips child once,
        /// caches it in a field, and then fills the icon, unlock text, class name and description
        /// from data.
        /// </summary>
        private void SetTips(bool b, ClassesData data, string name, int quality) {
            mTipsPanel.SetActive(b);
            if (b) {
                if (mTipsIcon == null) {
                    mTipsIcon = PanelTools.FindChild<UISprite>(mTipsPanel, "ZhiYeIcon");
                }
                mTipsIcon.spriteName = "Occupation/Occupation000" + data.Icon;
                if (mTipsName == null) {
                    mTipsName = PanelTools.FindChild<UILabel>(mTipsPanel, "KaiQi");
                }
                // A tier counts as unlocked once the card's current quality reaches its required
                // quality. For example, a card at quality 4 shows Blue (4) as unlocked and Purple
                // (7) with the locked text built around the tier name.
                if (quality <= Singleton<Client.Data.UiCardData>.me.card.card.Quality) {
                    mTipsName.text = Singleton<StringManager>.me.GetById(StringIndex.Name214);
                }
                else {
                    mTipsName.text = Singleton<StringManager>.me.GetById(StringIndex.Name241) + name + Singleton<StringManager>.me.GetById(StringIndex.Name242);
                }
                if (mProfName == null) {
                    mProfName = PanelTools.FindChild<UILabel>(mTipsPanel, "ZhiYeMing");
                }
                mProfName.text = data.Name;
                if (mTipsDesc == null) {
                    mTipsDesc = PanelTools.FindChild<UILabel>(mTipsPanel, "XiaoGuo");
                }
                mTipsDesc.text = data.Desc;
            }
        }

    }

    /// <summary>
    /// Holds two integers that are only read after construction: id, the tier position used for
    /// indexing, and quality, the card quality that unlocks that tier.
    /// </summary>
    class QualityObject {
        public QualityObject(int id, int quality) {
            this.id = id;
            this.quality = quality;
        }
        private int _id;
        public int id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }
        private int _quality;
        public int quality {
            get {
                return _quality;
            }
            set {
                _quality = value;
            }
        }

    }

    /// <summary>
    /// Attaches one of two behaviours to a GameObject, depending on which constructor runs. Only
    /// the field that matches that constructor is set, so each handler reads only its own data.
    /// </summary>
    public class VipHeroBtn
    {
        CardTableData cardData;
        ItemData itemData;

        GameObject _go;

        public VipHeroBtn(GameObject go, CardTableData data)
        {
            cardData = data;
            _go = go;
            UIEventListener.Get(go).onClick = OnTujianClick;
        }

        public VipHeroBtn(GameObject go,ItemData data)
        {
            itemData = data;
            _go = go;
            UIEventListener.Get(go).onPress = OnPressItemHandle;
        }

        void OnTujianClick(GameObject go)
        {
            // Loads the collection data for this card before the panel switch, so that HeroTuJian
            // opens already filled.
            DataMgr.DataManager.getHeroTuJianData().InitCardData(cardData.Id);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.UIVipDrawPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroTuJian); 
        }

        void OnPressItemHandle(GameObject go, bool isPressed)
        {
            // Display is called on press and Hide on release, so the item tips show only while the
            // button is held.
            UiItemTips tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (isPressed)
            {
                int quality = itemData.Quality;
                // Items missing from the bag count as 0 owned; the tips are placed at an offset of
                // (-200, 0) from the pressed object.
                int haveCount = Singleton<Client.Data.UserData>.me.player.Bag.Item.ContainsKey(itemData.Id) ? Singleton<Client.Data.UserData>.me.player.Bag.Item[itemData.Id] : 0;
                tips.Display(haveCount, itemData, go, -200, 0);
            }
            else
            {
                tips.Hide();
            }
        }
    }
}
