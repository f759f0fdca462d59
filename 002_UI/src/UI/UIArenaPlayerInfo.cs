/*
 * Shows another player's arena profile as a popup, built entirely from the arena data's
 * mArenaTipsData. It covers name, level, rank, win count, power, guild text, head and frame, and a
 * row of that player's cards. Initimp caches the widgets and the card template prefabs[1], then
 * hides the panel; releasing a press on Bg11 hides it again. Each show calls UpdateGridList, which
 * destroys the previous card clones and builds new ones from the stored record.
 */
using UnityEngine;
using System.Collections.Generic;
using EnumType;
using Net.Data;

namespace UI
{
    public class UIArenaPlayerInfo : PanelBase
    {
        private const PanelID id = PanelID.ArenaPlayerInfoPanel;
        private GameObject mGridItem;

        private UISprite mHead;
        private UISprite mHeadFrame;
        private List<GameObject> mGameObjectList;
        private UILabel mPlayerName;
        private UILabel mPlayerLv;
        private UILabel mPlayerRank;
        private UILabel mPlayerWinTimes;
        private UILabel mPlayerTotalTimes;
        private UILabel mPlayerLabour;
        private GameObject pGrid;

        public UIArenaPlayerInfo()
        {

        }

        public override string GetResPath()
        {
            return "UiArenaTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaPlayerInfoPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            //缓存预制体
            mGridItem = prefabs[1];
            mGameObjectList = new List<GameObject>();

            mHead = PanelTools.Find<UISprite>(Root, "TouXiangXinXi/TouXiang");
            mHeadFrame = PanelTools.Find<UISprite>(Root, "TouXiangXinXi/TouXiangKuang");
            mPlayerName = PanelTools.Find<UILabel>(Root, "MingZi");
            mPlayerLv = PanelTools.Find<UILabel>(Root, "DengJi/DengJi");
            mPlayerRank = PanelTools.Find<UILabel>(Root, "PaiMing/PaiMing");
            mPlayerWinTimes = PanelTools.Find<UILabel>(Root, "ShengChangShu/ShengChangShu");
            mPlayerTotalTimes = PanelTools.Find<UILabel>(Root, "ZhanDouLi/ZhanDouLi");
            mPlayerLabour = PanelTools.Find<UILabel>(Root, "LaiZiGongHui/GongHui");
            pGrid = PanelTools.FindChild(Root, "Grid");
            UIEventListener.Get(PanelTools.FindChild(Root, "Bg11")).onPress = OnPressHandle;
            this.SetVisible(false);
        }

        private void OnPressHandle(GameObject go, bool b)
        {
            if (!b)
            {
                this.SetVisible(false);
            }
        }

        protected override void onShow()
        {
            base.onShow();
            //更新文本数据
            UpdateGridList();
        }

        /// <summary>
        /// 获取格子列表
        /// </summary>
        public void UpdateGridList()
        {

            // The nickname is cut at its first '[', so "Abc[x]" shows "Abc". Names without one are
            // shown whole.
            var index = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Nick.IndexOf('[');
            if (index != -1)
            {
                mPlayerName.text = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Nick.Substring(0, index);
            }
            else
            {
                mPlayerName.text = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Nick;
            }
            Debuger.Log(DataMgr.DataManager.getArenaData().mArenaTipsData.Position);
            mPlayerLv.text = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.TeamLevel.ToString();
            // Position is zero-based and is shown plus one.
            mPlayerRank.text = (DataMgr.DataManager.getArenaData().mArenaTipsData.Position + 1).ToString();
            mPlayerWinTimes.text = DataMgr.DataManager.getArenaData().mArenaTipsData.WinTimes.ToString();
            mPlayerTotalTimes.text = DataMgr.DataManager.getArenaData().mArenaTipsData.Fb.ToString();
            // An empty Labour string is replaced by the text for StringIndex.Name93.
            mPlayerLabour.text = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Labour == string.Empty ? Singleton<StringManager>.me.GetById(StringIndex.Name93) : DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Labour;
            int headId = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Head;
            // Only the pairing of head id 1000 with Sex 0 gets the fixed sprite name; every other
            // head goes through GetHeadPort.
            if (headId == 1000 && DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Sex == 0)
            {
                mHead.spriteName = "C0000_nv";
            }
            else
            {
                mHead.spriteName = Client.Data.UserData.me.GetHeadPort(headId);
            }

            mHeadFrame.spriteName = Client.Data.UserData.me.GetFrameHead(DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Frame);
            PanelTools.DestroyGameObject(mGameObjectList);
            mGameObjectList.Clear();
            //临时计数器
            int mTempIndex = 0;
            // Null entries in Cards are skipped without taking a position, so the shown cards stay
            // packed together.
            for (int i = 0; i < DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Cards.Length; i++)
            {
                Card card = DataMgr.DataManager.getArenaData().mArenaTipsData.Pvp.Cards[i];
                if (card != null)
                {
                    // The counter rises before it is used, so the first card sits at x -111 and
                    // each later one 80 further right.
                    mTempIndex++;
                    //根据ID获得目标数据表
                    var data = Singleton<Table<CardTableData>>.me.GetById(card.Id);

                    GameObject _tmpGo = PanelTools.AddChild(Root, mGridItem);
                    mGameObjectList.Add(_tmpGo);
                    _tmpGo.transform.localPosition = new Vector3(-191 + mTempIndex * 80, 45);

                    int id = card.Quality;

                    UISprite qPro = PanelTools.FindChild<UISprite>(_tmpGo, "Kuang");
                    // Quality is padded to two digits: 7 gives kapaipinzhi_0007 and 12 gives
                    // kapaipinzhi_0012.
                    qPro.spriteName = "cardquality/kapaipinzhi_00" + (id < 10 ? "0" + id : id.ToString());
                    UISprite head = PanelTools.FindChild<UISprite>(_tmpGo, "TouXiang");
                    head.spriteName = Utils.GetCard2DFigurelName(card.Id, card.Foster, false);
                    // God cards get an empty level label and a hidden star row; other cards show
                    // "Lv" followed by the level.
                    if (card.Type == (int)CardType.God)
                    {
                        PanelTools.FindChild<UILabel>(_tmpGo, "LvLabel").text = string.Empty;
                        PanelTools.FindChild(_tmpGo, "Stars").SetActive(false);
                    }
                    else
                    {
                        PanelTools.FindChild(_tmpGo, "Stars").SetActive(true);
                        PanelTools.FindChild<UILabel>(_tmpGo, "LvLabel").text = "Lv" + card.Level;
                    }

                    setProIcon(data, id, PanelTools.FindChild<UISprite>(_tmpGo, "ProIcon"));
                    // There are six star slots, and the first card.Star of them are turned on; 3
                    // stars light StarClone0 to StarClone2.
                    for (int p = 0; p < 6; p++)
                    {
                        if (p < card.Star)
                        {
                            PanelTools.Find(_tmpGo, "Stars/StarClone" + p).SetActive(true);
                        }
                        else
                        {
                            PanelTools.Find(_tmpGo, "Stars/StarClone" + p).SetActive(false);
                        }
                    }
                }

            }
            pGrid.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// 城内资质职业icon标示
        /// </summary>
        private void setProIcon(CardTableData datas, int quality, UISprite iconsp)
        {
            // A quality of -1 hides the icon, but the lookup below still runs when data is given.
            if (quality == -1)
            {
                iconsp.gameObject.SetActive(false);

            }
            if (datas == null)
            {
                return;
            }
            ClassesData curCode;
            // Quality picks the profession entry. 1 uses CardProf; 2 to 3 use index 0; 4 to 6 use
            // index 1; 7 to 10 and 11 or more both use index 2. Any other value leaves 0. For
            // example, quality 5 reads CardQualityProf[1].
            int newProType = 0;
            if (quality >= 1 && quality < 2)
            {
                newProType = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                newProType = 0;

            }
            else if (quality >= 4 && quality < 7)
            {
                newProType = 1;

            }
            else if (quality >= 7 && quality < 11)
            {
                newProType = 2;

            }
            else if (quality >= 11)
            {
                newProType = 11;

            }
            if (newProType == -1)
            {
                curCode = Singleton<Table<ClassesData>>.me.GetById(datas.CardProf);
            }
            else if (newProType == 11)
            {
                curCode = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[2]);

            }
            else
            {
                curCode = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[newProType]);

            }
            // When no ClassesData row is found, the sprite keeps its previous name.
            if (curCode != null)
            {
                iconsp.spriteName = "Occupation/" + curCode.Icon.ToString();

            }
        }

    }
}
