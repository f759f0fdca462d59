/*
 * Shows the enemy team for the current expedition stage and the stage number as "n/10". Initimp
 * caches the header widgets and the card item prefab and starts hidden. Each onShow destroys the
 * card items from the last showing and rebuilds them from the crusade data's enemy record.
 * UpdateHead fills in the portrait, level, name, guild and summed combat power. It then places up
 * to six card items with class icon, quality frame, level, HP and MP bars, a defeated marker and
 * stars. The "next" button hides all panels and switches to the crusade grid panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    public class UICrusadeList : PanelBase
    {
        private const PanelID id = PanelID.CrusadeListPanel;
        /// <summary>
        /// Card item instances created by UpdateHead; onShow destroys and clears them so items
        /// never pile up across showings.
        /// </summary>
        private List<GameObject> mGoArr;

        GameObject mItemPrefab;

        UILabel mPlayerLv;
        UILabel mPlayerName;
        UILabel mLabourName;
        UILabel mLabourPreName;
        UISprite mPlayerHead;
        UISprite mPlayerFrameHead;
        UILabel mZhanDouLi;

        public UICrusadeList()
        {
        }

        public override string GetResPath()
        {
            return "UICrusadeGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // The card item prefab is read from index 1, so the prefab list must hold at least two
            // entries.
            mItemPrefab = prefabs[1];
            mGoArr = new List<GameObject>();

            mPlayerLv = PanelTools.Find<UILabel>(Root, "ZhanDuiXinXi/DengJi/DengJi");
            mPlayerName = PanelTools.Find<UILabel>(Root, "ZhanDuiXinXi/MingCheng");
            mLabourName = PanelTools.Find<UILabel>(Root, "ZhanDuiXinXi/GongHui");
            mLabourPreName = PanelTools.Find<UILabel>(Root, "ZhanDuiXinXi/LaiZiGongHui");
            mPlayerHead = PanelTools.Find<UISprite>(Root, "ZhanDuiXinXi/TouXiangXinXi/TouXiang");
            mPlayerFrameHead = PanelTools.Find<UISprite>(Root, "ZhanDuiXinXi/TouXiangXinXi/TouXiangKuang");
            mZhanDouLi = PanelTools.Find<UILabel>(Root, "ZhanDuiXinXi/ZhanDouLi");

            UIEventListener.Get(PanelTools.FindChild(Root, "XiaYiBu")).onClick = OnnNextClick;

            if(mLabourPreName != null)
            {
            }

            SetVisible(false);
        }
        /// <summary>
        /// Before GridCrusadePanel is opened, the scene type and the grid type are written to
        /// shared game data after every open panel is hidden.
        /// </summary>
        void OnnNextClick(GameObject go)
        {
            PanelManage.me.HideAll();
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Crusade;
            DataMgr.DataManager.getGridData().m_gridType = GridType.CrusadeGrid;
            
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridCrusadePanel, null);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            PanelTools.DestroyGameObject(mGoArr);
            mGoArr.Clear();
            // The stage shown is the zero-based crusade id plus one, so mId 0 reads "1/10" and mId
            // 9 reads "10/10".
            PanelTools.Find<UILabel>(Root, "GuanKaJinDu/GuanKa").text = (DataMgr.DataManager.getCrusadeData().mId + 1) + "/10";
            
            UpdateHead();
        }

        void UpdateHead()
        {
            var expdEnemyCards = DataMgr.DataManager.getCrusadeData().mExpdEnemyCards;
            // Any other head id, or head 1000 with a sex other than 0, gets its sprite from the
            // user data lookup.
            if (expdEnemyCards.Head == 1000 && expdEnemyCards.Sex == 0)//如果是1000，而且是女的，就换个头像
            {
                mPlayerHead.spriteName = "C0000_nv";
            }
            else
            {
                mPlayerHead.spriteName = Singleton<UserData>.me.GetHeadPort(expdEnemyCards.Head);
            }
            mPlayerFrameHead.spriteName = Singleton<UserData>.me.GetFrameHead(expdEnemyCards.Frame);

            mPlayerLv.text = expdEnemyCards.TeamLevel.ToString();
            mPlayerName.text = expdEnemyCards.Nick;
            // Combat power adds Fp over every non-null entry in Cards, not just the six slots
            // drawn below; empty slots add nothing.
            int totalFp = 0;
            for (int i = 0; i < expdEnemyCards.Cards.Length; i++)
            {
                if (expdEnemyCards.Cards[i] != null)
                {
                      totalFp += expdEnemyCards.Cards[i].Fp;
                }
            }
            mZhanDouLi.text = totalFp.ToString() ;
            // A null or empty guild name shows a localized fallback string in its place.
            if (string.IsNullOrEmpty(expdEnemyCards.Labour))
                mLabourName.text = Singleton<StringManager>.me.GetById(StringIndex.Name126);
            else
                mLabourName.text = expdEnemyCards.Labour;

            // Exactly six slots are read, so Cards must hold at least six entries. Null slots and
            // cards missing from the card table are skipped, and skipping leaves that position
            // empty.
            for (int i = 0; i < 6; i++)
            {
                if (expdEnemyCards.Cards[i] != null)
                {
                    var castData = Singleton<Table<CardTableData>>.me.GetById(expdEnemyCards.Cards[i].Id);
                    if (castData == null)
                        continue;
                    GameObject showItem = PanelTools.AddChild(Root, mItemPrefab);
                    mGoArr.Add(showItem);
                    showItem.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    // Each item sits over the matching placeholder child "Touxiang1" to
                    // "Touxiang6", raised 8 units; slot index 2 uses "Touxiang3".
                    showItem.transform.localPosition = new Vector3(PanelTools.FindChild(Root, "Touxiang" + (i + 1)).transform.localPosition.x,
                                                                    PanelTools.FindChild(Root, "Touxiang" + (i + 1)).transform.localPosition.y + 8, 1);
                    setProIcon(castData, expdEnemyCards.Cards[i].Quality, PanelTools.FindChild<UISprite>(showItem, "ProIcon"));
                    var icon = PanelTools.FindChild(showItem, "ItemHead");
                    icon.GetComponent<UISprite>().spriteName = Utils.GetCard2DFigurelName(expdEnemyCards.Cards[i].Id, expdEnemyCards.Cards[i].Foster);
                    // The quality number is padded into the frame name: quality 5 gives
                    // "cardquality/kapaipinzhi_0005" and quality 12 gives
                    // "cardquality/kapaipinzhi_0012".
                    var destQua = expdEnemyCards.Cards[i].Quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";
                    PanelTools.FindChild(showItem, "Sprite").GetComponent<UISprite>().spriteName = destQua + expdEnemyCards.Cards[i].Quality;
                    PanelTools.Find(showItem, "Level/lvLbl").GetComponent<UILabel>().text = expdEnemyCards.Cards[i].Level.ToString();
                    PanelTools.Find(showItem,"tipsIcon/MaskHead").SetActive(false);

                    // The HP bar is the stored current HP divided by the full HP that the battle
                    // formula derives from the card's growth, base HP, level, star and quality.
                    // For example, 500 left of 2000 fills a quarter. Both HP and MP are looked up
                    // by card table id.
                    float hpMark = DataMgr.DataManager.getCrusadeData().mExpdEnemyCardsHP[castData.Id].Hp
                        / BattleClient.Formula.HpFormula(castData.HealthGrowth, castData.CardHp, expdEnemyCards.Cards[i].Level, expdEnemyCards.Cards[i].Star, expdEnemyCards.Cards[i].Quality);
                    PanelTools.FindChild(showItem, "Hp").GetComponent<UISlider>().value = hpMark;
                    // MP is shown against a fixed maximum of 1000, so 250 MP fills a quarter of
                    // the bar.
                    float mpMark = DataMgr.DataManager.getCrusadeData().mExpdEnemyCardsHP[castData.Id].Mp / 1000f;
                    PanelTools.FindChild(showItem, "Mp").GetComponent<UISlider>().value = mpMark;
                    var Dead = PanelTools.FindChild(showItem, "ZhenWang");
                    // The defeated marker "ZhenWang" appears only when the HP fraction is exactly
                    // zero, and it is guarded in case the item lacks that child.
                    if (hpMark == 0)
                    {
                        if (Dead != null)
                            Dead.SetActive(true);
                    }
                    else
                    {
                        if (Dead != null)
                            Dead.SetActive(false);
                    }
                    // The first Star stars are lit and the rest hidden; Star 3 lights Star0 to
                    // Star2 and hides Star3 to Star5.
                    for (int j = 0; j < 6; j++)
                    {
                        if (expdEnemyCards.Cards[i].Star > j)
                        {
                            PanelTools.Find(showItem,"Stars/Star" + j).SetActive(true);
                        }
                        else
                        {
                            PanelTools.Find(showItem, "Stars/Star" + j).SetActive(false);
                        }
                    }                                                    
                }
            }
        }
       /// <summary>
       /// Picks the class icon that matches a card's quality band and sets it on the sprite. The
       /// sprite is left unchanged when the class row isn't found.
       /// </summary>
       private void setProIcon(CardTableData datas, int quality, UISprite iconsp)
        {
            if (quality == -1)
            {
                iconsp.gameObject.SetActive(false);
            }
            if (datas == null)
                return;
            iconsp.gameObject.SetActive(true);
            ClassesData classesData;
            int className = 0;
            // Bands: quality 1 uses the card's base CardProf; 2 to 3 uses CardQualityProf[0]; 4 to
            // 6 uses [1]; 7 to 10 and 11 or more both use [2]. A quality below 1 falls through
            // with className 0 and so uses [0].
            if (quality >= 1 && quality < 2)
            {
                className = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                className = 0;
            }
            else if (quality >= 4 && quality < 7)
            {
                className = 1;
            }
            else if (quality >= 7 && quality < 11)
            {
                className = 2;
            }
            else if (quality >= 11)
            {
                className = 11;
            }

            if (className == -1)
            {
                classesData = Singleton<Table<ClassesData>>.me.GetById(datas.CardProf);
            }
            else if (className == 11)
            {
                classesData = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[2]);
            }
            else
            {
                classesData = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[className]);
            }

            if (classesData != null)
            {
                iconsp.spriteName = "Occupation/" + classesData.Icon;
            }
        }
    }
}
