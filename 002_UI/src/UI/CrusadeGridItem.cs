/*
 * Fills one card slot from a Card: stars, frame, portrait, profession icon, level, and HP and MP
 * bars taken from the player's expedition state. InitData is the entry point. It also sets the
 * dead flag and wires the click to OnClickDefine, which receives the slot id, the dead flag and
 * the battle flag. A null card clears the bars, the level and the battle mark.
 */
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class CrusadeGridItem : MonoBehaviour
    {
        public UIGrid1Item.ClickDelegate OnClickDefine;
        public Card Card;

        public int id;

        /// <summary>
        /// Set by InitData when the HP ratio is exactly 0.
        /// </summary>
        private bool Isdead = false;

        public bool IsBattle = false;
        #region event

        public void InitData(Card pCard, UIGrid1Item.ClickDelegate onClick)
        {
            OnClickDefine = onClick;
            // Assigned before the setters below, since SetStars and setProIcon read Card.
            Card = pCard;

            if (pCard != null)
            {
                PanelTools.FindChild(gameObject, "Hp").SetActive(true);
                PanelTools.FindChild(gameObject, "Mp").SetActive(true);
                PanelTools.FindChild(gameObject, "Level").SetActive(true);
                SetStars(Card.card.Star);
                SetHead(pCard.GetCard2DFigurelName(), pCard.card.Quality, pCard.data.CardProf, false);
                PanelTools.Find(gameObject, "Level/lvLbl").GetComponent<UILabel>().text = pCard.card.Level.ToString();
                float value = 0;
                // Cards with saved expedition state use its HP and MP; MP is divided by 1000, so
                // 500 fills half the bar. Cards without saved state start at full HP and empty MP.
                if (Singleton<UserData>.me.player.Expd.CardsInfo.ContainsKey(pCard.card.Id))
                {
                    var info = Singleton<UserData>.me.player.Expd.CardsInfo[pCard.card.Id];

                    value = (float)info.Hp / (float)pCard.data.FinalHp;
                    PanelTools.FindChild(gameObject, "Hp").GetComponent<UISlider>().value = value;
                    float mp = info.Mp / 1000.0f;
                    PanelTools.FindChild(gameObject, "Mp").GetComponent<UISlider>().value = mp;
                }
                else
                {
                    value = 1;
                    PanelTools.FindChild(gameObject, "Hp").GetComponent<UISlider>().value = value;
                    float mp = 0;
                    PanelTools.FindChild(gameObject, "Mp").GetComponent<UISlider>().value = mp;
                }

				GameObject obj = PanelTools.FindChild(gameObject, "ZhenWang");
				Isdead = false;
				// Only an exact zero ratio counts as dead; the ZhenWang marker is then shown and
				// both bars hidden.
				if (value == 0)
				{
					Isdead = true;
					if(obj != null)
						obj.SetActive(true);
					PanelTools.FindChild(gameObject, "Hp").SetActive(false);
					PanelTools.FindChild(gameObject, "Mp").SetActive(false);
				}
				else if(obj != null)
				{
					obj.SetActive(false);
				}

                // The listener stays on the object if InitData is later called with null; the null
                // check in OnClickCard covers that case.
                UIEventListener.Get(gameObject).onClick = OnClickCard;
            }
            else
            {
                PanelTools.FindChild(gameObject, "Hp").SetActive(false);
                PanelTools.FindChild(gameObject, "Mp").SetActive(false);
                PanelTools.FindChild(gameObject, "Level").SetActive(false);
                SetFlag(false);
            }
        }

        private void OnClickCard(GameObject go)
        {
            if (OnClickDefine != null)
            {
                if (Card == null)
                {
                    return;
                }
                else
                {
                    OnClickDefine(gameObject, id, Isdead, IsBattle);
                }
            }

        }

        public void SetFlag(bool flag)
        {
            IsBattle = flag;
            PanelTools.Find(gameObject, "tipsIcon/MaskHead").SetActive(flag);
        }
		public void SetDeadFlag(bool flag)
		{
			PanelTools.FindChild(gameObject, "ZhenWang").SetActive(flag);
		}
        public void SetHead(string id, int quality, int cardpro, bool s)
        {
            string qualityid;
            // Single-digit qualities get one more zero, so quality 5 gives kapaipinzhi_0005 and
            // quality 12 gives kapaipinzhi_0012.
            if (quality < 10)
            {
                qualityid = "cardquality/kapaipinzhi_000";
            }
            else
            {
                qualityid = "cardquality/kapaipinzhi_00";
            }
            PanelTools.FindChild(gameObject, "Sprite").GetComponent<UISprite>().spriteName = qualityid + quality;
            PanelTools.FindChild(gameObject, "ItemHead").GetComponent<UISprite>().spriteName = id;


            GameObject DiTu = PanelTools.FindChild(gameObject, "DiTu");
            if (s)
            {
                DiTu.SetActive(false);
            }
            else
            {
                DiTu.SetActive(true);
            }

            setProIcon(quality);
        }

        private void setProIcon(int quality)
        {
            if (quality == -1)
            {
                PanelTools.FindChild(gameObject, "ProIcon").SetActive(false);
            }

            if (Card == null)
            {
                return;
            }
            PanelTools.FindChild(gameObject, "ProIcon").SetActive(true);
            ClassesData data;
            int index = 0;

            // Quality picks the profession entry: 1 uses CardProf, 2 to 3 use CardQualityProf[0],
            // 4 to 6 use [1], and 7 or more use [2]. A quality below 1 keeps index 0; quality 5,
            // for example, gives index 1.
            if (quality >= 1 && quality < 2)
            {
                index = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                index = 0;
            }
            else if (quality >= 4 && quality < 7)
            {
                index = 1;
            }
            else if (quality >= 7 && quality < 11)
            {
                index = 2;
            }
            else if (quality >= 11)
            {
                index = 11;
            }

            if (index == -1)
            {
                data = Singleton<Table<ClassesData>>.me.GetById(Card.data.CardProf);
            }
            else if (index == 11)
            {
                data = Singleton<Table<ClassesData>>.me.GetById(Card.data.CardQualityProf[2]);
            }
            else
            {
                data = Singleton<Table<ClassesData>>.me.GetById(Card.data.CardQualityProf[index]);
            }
            if (data != null)
            {
                PanelTools.FindChild<UISprite>(gameObject, "ProIcon").spriteName = "Occupation/" + data.Icon.ToString();
            }
        }

        public void SetCLickBattle(bool b)
        {
            IsBattle = b;
            PanelTools.Find(gameObject, "tipsIcon/MaskHead").SetActive(b);
        }

        public void SetStars(int num)
        {
            // Cards of type 2 get no star row.
            if (Card != null && Card.card.Type == 2)
            {
                PanelTools.Find(gameObject, "Stars").SetActive(false);
                return;
            }
            else
            {
                PanelTools.Find(gameObject, "Stars").SetActive(true);
            }

            // Star i is shown while num > i: num 4 lights Star0 to Star3, and any num of 6 or more
            // lights all six.
            for (int i = 0; i < 6; ++i)
            {
                if (num > i)
                {
                    PanelTools.Find(gameObject, "Stars/Star" + i).SetActive(true);
                }
                else
                {
                    PanelTools.Find(gameObject, "Stars/Star" + i).SetActive(false);
                }
            }
        }
        #endregion
    }
}
