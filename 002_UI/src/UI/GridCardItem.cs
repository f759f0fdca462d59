/*
 * Drives one card cell in a lineup list. Awake looks up all child objects only when Type is 1, so
 * Type must be set before Awake. InitData stores the Card and click callback. SetHead draws the
 * head, frame, level, stars and class icon, and can flag the card as recommended for the current
 * grid mode. The other setters toggle the battle, escort and island markers and the star row.
 */
using System;
using UnityEngine;
using Client.Data;
using UI;
using Client;

namespace UI
{
    public class GridCardItem : MonoBehaviour
    {
        /// <summary>
        /// 1 is the full cell with frame, level, stars and markers; other values resolve only the
        /// head sprite and the recommendation marker.
        /// </summary>
        public int Type = 1;
        /// <summary>
        /// OnClickCard invokes this only once InitData has set both a callback and a Card.
        /// </summary>
        public UIGrid1Item.ClickDelegate OnClickDefine;//选择Item回调界面的方法
        GameObject TipsIcon;//交战中
        GameObject HeadSp;//头像
        GameObject BgSp;//一块底图
        GameObject[] stars;//星星
        UISprite cardPro;//职业图片
        GameObject DiTu;
        GameObject LevelObj;
        UILabel levelLab;
        GameObject StarParent;
        GameObject seawayState;
        UILabel seawayStateLab;
        GameObject tuiJian;
        [HideInInspector]
        public bool IsHuSong = false; //true表示 已在护送中
        [HideInInspector]
        public bool IsShouDao = false; //true表示 在收岛
        [HideInInspector]
        public Card Card;//传过来的卡牌数据
        [HideInInspector]
        public int id;
        [HideInInspector]
        public bool IsBattle;
        private CardTableData m_CurrentCard = null;//当前选择Item上的卡牌
        void Awake()
        {
            
            tuiJian = PanelTools.FindChild(this.gameObject, "TuiJian");
            // Fields not found here stay null for other Types, so SetCLickBattle, SetIsDeIsland
            // and SetIsDeBoat need Type 1.
            if (Type == 1)
            {
                TipsIcon = PanelTools.FindChild(this.gameObject, "tipsIcon");
                HeadSp = PanelTools.FindChild(gameObject, "ItemHead"); ;
                BgSp = PanelTools.FindChild(this.gameObject, "Sprite");
                cardPro = PanelTools.FindChild<UISprite>(this.gameObject, "ProIcon");
                DiTu = PanelTools.FindChild(this.gameObject, "DiTu");
                stars = new GameObject[6];
                LevelObj = PanelTools.FindChild(this.gameObject, "Level");
                levelLab = PanelTools.Find<UILabel>(this.gameObject, "Level/lvLbl");
                seawayStateLab = PanelTools.Find<UILabel>(this.gameObject, "HuSongZhong/WenZi");
                seawayState = PanelTools.Find(this.gameObject, "HuSongZhong");
                StarParent = PanelTools.FindChild(this.gameObject, "Stars");
                for (int i = 0; i < 6; i++)
                {
                    // Children are expected to be named Star0 through Star5 under Stars.
                    stars[i] = PanelTools.FindChild(StarParent, "Star" + i);
                }
            }
            else
            {
                HeadSp = PanelTools.FindChild(this.gameObject, "ItemHead"); ;
            }
        }
        void Start()
        {
		
        }
        
        public void SetHead(string id, int quality,int cardpro,int cardLevel,bool isHide, bool isShowTuiJian = false)
        {
            // The marker is cleared first so a reused cell does not keep an earlier
            // recommendation.
            if (tuiJian != null)
            {
                tuiJian.SetActive(false);
            }
            UISprite headSp = HeadSp.GetComponent<UISprite>();
            if (isShowTuiJian)
            {
                // The card id is parsed from the object name after its first 11 characters.
                // Substring throws if the name is shorter, and int.Parse throws if the remainder
                // is not a number.
                UpdateTuiJian(int.Parse(this.gameObject.name.Substring(11)));

            }
            if (Type == 1)
            {
                // Same four-digit padding as GridItem: quality 7 becomes kapaipinzhi_0007 and
                // quality 10 becomes kapaipinzhi_0010.
                string spriteName = quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";

                UISprite bg = BgSp.GetComponent<UISprite>();
                bg.spriteName = spriteName + quality;

                if (isHide)
                {
                    DiTu.SetActive(false);
                    LevelObj.SetActive(false);
                }
                else
                {
                    DiTu.SetActive(true);
                    LevelObj.SetActive(true);
                    levelLab.text = cardLevel.ToString();
                }

                // Cards whose table Type is 2 show no star row; a null Card keeps the row visible.
                if (Card != null && Card.data.Type == 2)
                {
                    StarParent.SetActive(false);
                }
                else
                {
                    StarParent.SetActive(true);
                }

                setProIcon(quality);
            }

            headSp.spriteName = id;
        }
        private void setProIcon(int quality)
        {
            // Once Card is set the icon is reactivated below, so -1 leaves it hidden only when
            // Card is null.
            if(quality == -1)
            {
                cardPro.gameObject.SetActive(false);
            }
            if (Card == null)
            {
                return;
            }
            cardPro.gameObject.SetActive(true);
            ClassesData _data;
            int num=0;
            // Quality 1 uses CardProf, and 2-3, 4-6 and 7-10 pick CardQualityProf[0], [1] and [2].
            // 11 and above also use [2], and values below 1 fall through with num 0.
            if (quality >= 1 && quality < 2)
            {
                num = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                num = 0;
            }
            else if (quality >= 4 && quality < 7)
            {
                num = 1;
            }
            else if (quality >= 7 && quality < 11)
            {
                num = 2;
            }
            else if (quality >= 11)
            {
                num = 11;
            }
            if (num == -1)
            {
                _data=Singleton<Table<ClassesData>>.me.GetById(Card.data.CardProf);
            }
            else if (num == 11)
            {
                _data = Singleton<Table<ClassesData>>.me.GetById(Card.data.CardQualityProf[2]);
            }
            else
            {
                _data = Singleton<Table<ClassesData>>.me.GetById(Card.data.CardQualityProf[num]);
            }
            if (_data != null)
            {
                cardPro.spriteName = "Occupation/" + _data.Icon.ToString();
            }
        }
        /// <summary>
        /// 设置IsBattle状态 true 为交战中  false 不显示交战
        /// </summary>
        /// <param name="b"></param>
        public void SetCLickBattle(bool b)
        {        
            this.IsBattle = b;
            this.TipsIcon.SetActive(b);
        }
        /// <summary>
        /// 收岛状态
        /// </summary>
        /// <param name="b"></param>
        public void SetIsDeIsland(bool b)
        {
            this.IsShouDao = b;
            this.seawayState.SetActive(b);
            // The label text is set even when b is false and the overlay is hidden.
            seawayStateLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name780);
        }
        /// <summary>
        /// 一座战船状态
        /// </summary>
        /// <param name="b"></param>
        public void SetIsDeBoat(bool b)
        {
            this.IsHuSong = b;
            this.seawayState.SetActive(b);
            // Shares the seawayState overlay with SetIsDeIsland, so whichever is called last
            // decides its text.
            seawayStateLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name781);
        }
        /// <summary>
        /// 星星显示
        /// </summary>
        /// <param name="num"></param>
        public void SetStars(int num)
        {
            // For Types other than 1, stars is null after Awake, so this returns early.
            if (Type != 1)
            {
                if (stars == null) return;
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(false);
                }
                return;
            }
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }

            // num must not exceed stars.Length (6); e.g. 3 lights Star0 to Star2.
            for (int i = 0; i < num; i++)
            {
                stars[i].SetActive(true);
            }
        }
        /// <summary>
        /// 初始化卡牌数据
        /// pCard 卡牌数据，onClick点击回调方法
        /// </summary>
        /// <param name="pCard"></param>
        /// <param name="onClick"></param>
        public void InitData(Card pCard, UIGrid1Item.ClickDelegate onClick)
        {
            OnClickDefine = onClick;
            Card = pCard;
            UIEventListener.Get(this.gameObject).onClick = OnClickCard;          
        }

        /// <summary>
        /// 点击卡牌Item
        /// </summary>
        /// <param name="go"></param>
        void OnClickCard(GameObject go)
        {
            if (OnClickDefine != null && Card != null)
            {
                // The third argument is always false here; IsBattle passes the current battle
                // flag.
                OnClickDefine(this.gameObject,id,false,IsBattle);
            }               
        }
        /// <summary>
        /// 更新推荐点数
        /// </summary>
        public void UpdateTuiJian(int cardid)
        {
            tuiJian.SetActive(false);
            // Only instance, trial, train, god-animal and labour grids have recommendations; other
            // types leave the marker hidden.
            switch (DataMgr.DataManager.getGridData().m_gridType)
            {
                case GridType.None:
                    break;
                case GridType.InstanceGrid:
                case GridType.TrialGrid:
                case GridType.TrainGrid:
                case GridType.GodAnimalGrid:
                    TuiJian(DataMgr.DataManager.getInstaceDescData().curretInstanceId, cardid);
                    break;
                case GridType.LabourIns:
                    // Same open id times 100 plus boss id formula as UiCheckTeamData.
                    TuiJian(DataMgr.DataManager.getLabourData().mOpenId * 100 + DataMgr.DataManager.getLabourData().mBossId, cardid);

                    break;
                default: break;
            }
        }
        private void TuiJian(int instanceId, int cardid)
        {
            BattleClient.InstanceData _data = Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId); ;
            // Stops at the first matching id; a null BestHeros list shows no marker.
            if (_data.BestHeros != null)
            {
                for (int i = 0; i < _data.BestHeros.Length; i++)
                {
                    if (_data.BestHeros[i] == cardid)
                    {
                        tuiJian.SetActive(true);
                        break;
                    }
                }
            }
        }

    }
}
