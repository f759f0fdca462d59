/*
 * Prepares the player's ship before a voyage. It shows five quality icons, the reward items the
 * ship carries, the current blessing buff, the free rolls left and the sail count. While visible,
 * the panel listens to mboat's quality, content and buff events; onShow subscribes and onHide
 * unsubscribes. Server replies are pushed into mboat through CheckBoat. Rolling for a new quality
 * sends a request and locks the buttons for 1.5 s; the reply starts a ten-step highlight sweep
 * before the real quality is applied. Blessing, rules and start each send a request or switch
 * panels; start leads to the route panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client;
using Client.Data;
using Common;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UIGreatMyShipPanel : PanelBase
    {
        public UnityEngine.GameObject refreshBtn;
        public UnityEngine.GameObject startBtn;
        public UnityEngine.GameObject ruleBtn;
        private UnityEngine.GameObject JiangLi;
        private UnityEngine.GameObject jiangliItem;
        public UnityEngine.GameObject storeIcon;
        private UnityEngine.GameObject qifuBtn;
        private UILabel BuffShow;
        private UIGrid jiangliGrid;
        public UILabel timesShowLab;
        public UILabel baoZangLab;
        public UILabel remainTimes;
        public UILabel refQualityTimes;
        /// <summary>
        /// Index i holds the icon for quality i + 1. The icons are built from children "1" to "5",
        /// and each starts dimmed.
        /// </summary>
        public Boaticon[] boatIcon = new Boaticon[5];
        public UnityEngine.GameObject tipsQizhangqi;
        /// <summary>
        /// Receives server boat data through CheckBoat, and the panel reacts to its
        /// OnQualityChanged, OnContentChanged and OnBuffChanged events.
        /// </summary>
        public ClientBoat mboat = new ClientBoat();
        private UISprite PinZhiIcon;
        private UnityEngine.GameObject Effect;
        /// <summary>
        /// The last quality received. A value of 5 stops further refresh attempts.
        /// </summary>
        private int mQuality = 0;
        /// <summary>
        /// The icon lit in the current step of the roll animation. It is reset to 0 before each
        /// roll and again halfway through the sweep.
        /// </summary>
        private int index = 0;
        private int times = 0;
        /// <summary>
        /// Starts true and is cleared by the first quality change this panel handles. That first
        /// change lights its icon without the tween or effect; later changes play both.
        /// </summary>
        private bool isOnShow = true;
        /// <summary>
        /// False for 1.5 s after a refresh request. While false, both refresh and start clicks are
        /// ignored.
        /// </summary>
        private bool isCanClick = true;
        private const PanelID id = PanelID.GreatMyShip;
        public override PanelID GetPanelID()
        {
            return PanelID.GreatMyShip;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // Reward item template. prefabs must hold at least two entries.
            jiangliItem = prefabs[1];
            JiangLi = PanelTools.Find(Root, "JiangLi/Grid");
            jiangliGrid = JiangLi.GetComponent<UIGrid>();
            storeIcon = PanelTools.Find(Root, "ShuaXinZuanShi");
            

            ruleBtn = PanelTools.Find(Root, "GuiZeButton");
            UIEventListener.Get(ruleBtn).onClick = OnRuleBtnClick;
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            refreshBtn = PanelTools.Find(Root, "ShuaXinButton");
            UIEventListener.Get(refreshBtn).onClick = OnRefreshBtnClick;
            startBtn = PanelTools.Find(Root, "StartButton");
            UIEventListener.Get(startBtn).onClick = OnStartBtnClick;
            qifuBtn = PanelTools.Find(Root, "QiFu/Button");
            UIEventListener.Get(qifuBtn).onClick = OnQiFuBtnClick;
            BuffShow = PanelTools.Find<UILabel>(Root, "QiFu/XiaoGuo");
            Effect = PanelTools.Find(Root, "QiFu/UI_Effect_GongJiJiaCheng");
            Effect.SetActive(false);
            for (int i = 1; i <= 5; i++)
            {
                // Children "1" to "5" each supply a boat sprite, a text sprite and an effect under
                // the boat. Resert dims the boat once so no quality looks selected yet.
                boatIcon[i - 1] = new Boaticon(PanelTools.Find<UISprite>(Root, i + "/boat"), PanelTools.Find<UISprite>(Root, i + "/wenzi"),PanelTools.Find(Root, i+"/boat/UI_Effect_ShuaXinChuan"));
                boatIcon[i - 1].Resert();

            }
            PinZhiIcon = PanelTools.Find<UISprite>(Root, "DangQianPinZhi/PinZhi");
            remainTimes = PanelTools.Find<UILabel>(Root, "YunSongCiShu");
            refQualityTimes = PanelTools.Find<UILabel>(Root, "ShuaXinCiShu");
            Root.SetActive(false);
        }

        public override string GetResPath()
        {
            return "UiSeawayCarry.prefab";
        }

        protected override void onShow()
        {
            base.onShow();
            // Runs before the subscriptions, so the roll counter and cost label are current even
            // if no boat event arrives.
            UpdateQualityTimes();
            // Subscribed on every show and removed in onHide, so handlers are not stacked across
            // repeated shows.
            mboat.OnQualityChanged += OnQualityChanged;
            mboat.OnContentChanged += OnContentChanged;
            mboat.OnBuffChanged += OnBuffChanged;
            // The sail count is shown over a fixed total of 2.
            remainTimes.text = StringManager.me.GetById(StringIndex.Name516) + UserData.me.player.Seaway.SailTimes + "/2";
        }
        private void OnQiFuBtnClick(GameObject go)
        {
            // Removing before adding keeps a single msgBackDo subscription across repeated
            // blessing clicks.
            DataMgr.DataManager.getSeawayData().MsgBackDo -= msgBackDo;
            DataMgr.DataManager.getSeawayData().MsgBackDo += msgBackDo;
            DataMgr.DataManager.getSeawayData().SendBoatBuffMsg();
        }
        private void msgBackDo()
        {
            // Pushes the updated server boat into mboat. Switching the effect off and then on
            // restarts it even if it was already playing.
            mboat.CheckBoat(DataMgr.DataManager.getSeawayData().myBoat.boat);
            Effect.SetActive(false);
            Effect.SetActive(true);
        }
        protected override void onHide()
        {
            base.onHide();
            Game.Ins.StopCoroutine(UpdateQuality());
            Effect.SetActive(false);
            ResEffect();
            // Unsubscribing here pairs with onShow, so a hidden panel ignores boat events.
            mboat.OnQualityChanged -= OnQualityChanged;
            mboat.OnContentChanged -= OnContentChanged;
            mboat.OnBuffChanged -= OnBuffChanged;
        }

        /// <summary>
        /// Lights the icon at Quality - 1 and dims all the others. For example, Quality 3 lights
        /// boatIcon[2] and shows sprite "Word/Hai/PinZhi003". A quality outside 1 to 5 dims all
        /// five.
        /// </summary>
        private void OnQualityChanged(Net.Data.Boat newboat)
        {
            mQuality = newboat.Quality;
            PinZhiIcon.spriteName = "Word/Hai/PinZhi00" + newboat.Quality.ToString();
            for (int i = 0; i < 5; i++)
            {
                if (newboat.Quality == i + 1)
                {
                    boatIcon[i].SetColor();
                    if (isOnShow)
                    {
                        isOnShow = false;
                    }
                    else
                    {
                        // Needs a UITweener on the boat sprite's object. PlayForward runs it from
                        // its start toward its end state.
                        boatIcon[i].boat.GetComponent<UITweener>().PlayForward();
                        boatIcon[i].PlayEffect();
                    }
                }
                else
                {
                    boatIcon[i].Resert();
                }
            }

        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
        }

        public void OnRuleBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatBoatRule);
        }

        public void OnRefreshBtnClick(GameObject go)
        {
            if (!isCanClick)
            {
                return;
            }
            // At the top quality no roll request is sent; only a tip appears.
            if (mQuality == 5)
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name517), ErrorID.Def);
                return;
            }
            // Clears the icon effects and restarts the sweep at the first icon before asking the
            // server to roll.
            ResEffect();
            index = 0;
            // Removing before adding keeps UpdateUI subscribed once no matter how often the button
            // is pressed.
            DataMgr.DataManager.getSeawayData().MsgBackDo -= UpdateUI;
            DataMgr.DataManager.getSeawayData().MsgBackDo += UpdateUI;
            DataMgr.DataManager.getSeawayData().SendRollQualityMsg();
            // The 1.5 s lock starts when the request is sent, whether or not a reply has arrived.
            Game.Ins.StartCoroutine(ChnagState());
        }
        private void ResEffect()
        {
             for (int i = 0; i < boatIcon.Length; i++)
             {
                 boatIcon[i].ResEffect();
             }
        }
        private IEnumerator ChnagState()
        {
            isCanClick = false;
            yield return new WaitForSeconds(1.5f);
            isCanClick = true;
        }
        private void UpdateUI()
        {
            Game.Ins.StartCoroutine(UpdateQuality());
        }
        /// <summary>
        /// Ten steps, 0.1 s apart. Because index resets to 0 at step 5, the highlight runs over
        /// icons 0 to 4 twice, with a tick sound each step. After the last step the final quality
        /// is applied.
        /// </summary>
        private IEnumerator UpdateQuality()
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == 5)
                {
                    index = 0;
                }
                for (int x = 0; x < 5; x++)
                {
                    if (x == index)
                    {
                        boatIcon[x].SetColor();
                    }
                    else
                    {
                        boatIcon[x].Resert();
                    }
                }
                AudioManager.me.Play("Audios/ui/U_0036", AudioManager.ChannelName.Sound, false);
                yield return new WaitForSeconds(0.1f);
                index++;
                if (i + 1 == 10)
                {
                    // Sets the local quality to 0, a value that never equals a real quality of 1
                    // to 5, before applying the server boat data.
                    mboat.boat.Quality = 0;
                    mboat.CheckBoat(DataMgr.DataManager.getSeawayData().myBoat.boat);
                    // Refreshes the roll counter after the roll, since the server-side count in
                    // RollBoatTimes drives it.
                    UpdateQualityTimes();
                    AudioManager.me.Play("Audios/ui/U_0042", AudioManager.ChannelName.Sound, false);
                    Game.Ins.StopCoroutine(UpdateQuality());
                }
            }
        }
        private void UpdateQualityTimes()
        {
            // Three free rolls. For example, RollBoatTimes 1 gives 2 free rolls and shows the
            // counter label.
            times = 3 - UserData.me.player.Seaway.RollBoatTimes;
            if (times > 0)
            {
                storeIcon.SetActive(false);
                refQualityTimes.gameObject.SetActive(true);
                refQualityTimes.text = StringManager.me.GetById(StringIndex.Name518) + times + StringManager.me.GetById(StringIndex.Name297);
            }
            else
            {
                refQualityTimes.gameObject.SetActive(false);
                storeIcon.SetActive(true);
                // Once free rolls are used, the cost label shows 5 times (overuse + 1).
                // RollBoatTimes 3 gives 5, 5 gives 15 and 8 gives 30. Beyond that, from 9 rolls
                // on, it stays fixed at "30".
                if (Mathf.Abs(times) <= 5)
                {
                    PanelTools.FindChild<UILabel>(storeIcon, "Label").text = (5 * (Mathf.Abs(times) + 1)).ToString();
                }
                else
                {
                    PanelTools.FindChild<UILabel>(storeIcon, "Label").text = "30";
                }
            }

        }

        private void OnBuffChanged(Net.Data.Boat newboat)
        {
            // Buff value bands choose the label colour: (0, 1000] uses SetColor(2), up to 2000
            // uses 3, up to 4000 uses 4, and up to 6000 uses 5. Zero, negative or above 6000 fall
            // back to white.
            if (newboat.Buff.Value <= 1000 && newboat.Buff.Value > 0)
                BuffShow.color = SetColor(2);
            else if (newboat.Buff.Value <= 2000 && newboat.Buff.Value > 1000)
                BuffShow.color = SetColor(3);
            else if (newboat.Buff.Value <= 4000 && newboat.Buff.Value > 2000)
                BuffShow.color = SetColor(4);
            else if (newboat.Buff.Value <= 6000 && newboat.Buff.Value > 4000)
                BuffShow.color = SetColor(5);
            else
                BuffShow.color = SetColor(1);
            
            // Types 1 to 4 each prefix their own text to Value / 100 as a percentage, so 1500
            // reads "15%". Any other type shows one fixed text with no value.
            switch (newboat.Buff.Type)
            {
                
                case 1:
                    BuffShow.text = StringManager.me.GetById(StringIndex.Name751) + (newboat.Buff.Value / 100).ToString("0") + "%";
                    break;
                case 2:
                    BuffShow.text = StringManager.me.GetById(StringIndex.Name752) + (newboat.Buff.Value / 100).ToString("0") + "%";
                    break;
                case 3:
                    BuffShow.text = StringManager.me.GetById(StringIndex.Name753) + (newboat.Buff.Value / 100).ToString("0") + "%";
                    break;
                case 4:
                    BuffShow.text = StringManager.me.GetById(StringIndex.Name754) + (newboat.Buff.Value / 100).ToString("0") + "%";
                    break;
                default:
                    BuffShow.text = StringManager.me.GetById(StringIndex.Name755);
                    break;
            }

        }
        /// <summary>
        /// Levels 2 to 5 map to fixed RGB colours at full alpha. Every other value, including 1,
        /// returns white.
        /// </summary>
        private Color SetColor(int quality)
        {
            Color c = Color.white;
            switch (quality)
            {
                case 2:
                    c = new Color(36f / 255, 174f / 255, 66f / 255, 1);
                    break;
                case 3:
                    c = new Color(28f / 255, 85f / 255, 221f / 255, 1);
                    break;
                case 4:
                    c = new Color(183f / 255, 37f / 255, 170f / 255, 1);
                    break;
                case 5:
                    c = new Color(234f / 255, 173f / 255, 12f / 255, 1);
                    break;
                default:
                    c = Color.white;
                    break;
            }
            return c;
        }
        private void OnContentChanged(Net.Data.Boat newboat)
        {
            PanelTools.DestroyGameObject(JiangLi);
            int[] contents = newboat.Content;
            // Slot 0, 1, 2 and 3 of Content each map to a fixed item id, name and icon. Zero
            // amounts are skipped, and slots past 3 never match, so they add nothing. Icons appear
            // in slot order.
            for (int i = 0; i < contents.Length; i++)
            {
                Item _item = new Item();
                bool have = false;
                    if (i == 3 && contents[i] != 0)
                    {
                        _item = Utils.CreateClientItem(contents[i], 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                        have = true;
                    }
                    if (i == 1 && contents[i] != 0)
                    {
                        _item = Utils.CreateClientItem(contents[i], 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                        have = true;
                    }
                    if (i == 0 && contents[i] != 0)
                    {
                        _item = Utils.CreateClientItem(contents[i], 100005, StringManager.me.GetById(StringIndex.Name580), "100001", 10000, true);
                        have = true;
                    }
                    if (i == 2 && contents[i] != 0)
                    {
                        _item = Utils.CreateClientItem(contents[i], 100007, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
                        have = true;
                    }
                    if (have)
                    {
                        GameObject item = PanelTools.AddChild(JiangLi, jiangliItem);
                        // Holding an item shows its tip, and releasing hides it.
                        UIEventListener.Get(item).onPress = onPressTips;
                        item.transform.localScale = Vector3.one * 0.8f;
                        
                        _item.ShowName = false;
                        item.GetComponent<BagItem>().InitShow(_item, true);
                }
                
            }
            // The grid is laid out in a later frame than the rebuild, so Reposition sees the newly
            // added children.
            Game.Ins.StartCoroutine(UpdateGrid());

        }
        private void onPressTips(GameObject go,bool b)
        {
            UiItemTips panel = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                Item item = go.GetComponent<BagItem>().ItemData;
                // The owned count comes from the bag and is 0 when the item id is not present.
                int count = UserData.me.player.Bag.Item.ContainsKey(item.item.Id) ? UserData.me.player.Bag.Item[item.item.Id] : 0;
                panel.Display(count, item.item, go,0,40);
            }
            else
            {
                panel.Hide();
            }
        }

        private IEnumerator UpdateGrid()
        {
            yield return new WaitForSeconds(0.01f);
            jiangliGrid.Reposition();


        }

        /// <summary>
        /// Ignored during the refresh lock. It clears the back-jump record and marks GreatLuXian as
        /// current before switching to the route panel.
        /// </summary>
        public void OnStartBtnClick(GameObject go)
        {
            if (!isCanClick)
            {
                return;
            }
            Game.Ins.BackJumpInitNull();
            DataMgr.DataManager.getSeawayData().showPanelID = PanelID.GreatLuXian;
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLuXian);
        }
    }

    /// <summary>
    /// One quality icon. It dims by subtracting a fixed colour and undims by adding it back, and
    /// ishaveRe keeps either change from being applied twice.
    /// </summary>
    public class Boaticon
    {
        public UISprite boat;
        public UISprite wenzi;
        public GameObject Effect;
        /// <summary>
        /// Offset that takes 0.85 from alpha only. For example, white (1,1,1,1) becomes
        /// (1,1,1,0.15) when dimmed.
        /// </summary>
        Color color = new Color(0f, 0f, 0f, 0.85f);

        /// <summary>
        /// True while the boat sprite is dimmed. Resert and SetColor check it, so repeated calls
        /// keep the colour stable.
        /// </summary>
        bool ishaveRe = false;
        public Boaticon(UISprite boat, UISprite wenzi,GameObject effect)
        {
            this.boat = boat;
            this.wenzi = wenzi;
            Effect = effect;
        }
        public void Resert()
        {
            if (!ishaveRe)
            {
                boat.color -= color;
                ishaveRe = true;
            }
        }
        public void SetColor()
        {
            if (ishaveRe)
            {
                boat.color += color;
                ishaveRe = false;
            }
        }
        /// <summary>
        /// Turning the effect off before on restarts it from the beginning even when it is already
        /// active.
        /// </summary>
        public void PlayEffect()
        {
            Effect.SetActive(false);
            Effect.SetActive(true);
        }
        public void ResEffect()
        {
            Effect.SetActive(false);
        }
    }
}
