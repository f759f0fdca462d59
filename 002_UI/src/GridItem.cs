/*
 * Shows one enemy card slot. UpdateEnemyDis fills the icon, class icon, quality frame, level and
 * stars from a Card and keeps that Card, so pressing the slot shows its tip panel while held and
 * hides it on release.
 */
using UnityEngine;

using UI;
using Client.Data;

public class GridItem : MonoBehaviour
{
    public UISprite cardIcon;      //卡片 Icon 
	public UISprite cardProIcon;      //卡片 职业Icon 
	public UISprite cardKuang;  //卡片 边框IConetc
    public GameObject[] pStars;
    public GameObject DuiHao;
    public UILabel levelLab;    //卡片 等级 

    private Card CurrentClickCard = new Card();

	[HideInInspector]
	public void InitEnemy()
    {
        
    }

    public void UpdateEnemyDis(Card card)
    {
        // The BossIcon child is optional; when present it follows the card's IsBoss flag.
        if(UI.PanelTools.FindChild(this.gameObject,"BossIcon")!=null)
        {
            UI.PanelTools.FindChild(this.gameObject, "BossIcon").SetActive(card.data.IsBoss);
        }
        CurrentClickCard = card;
        DuiHao.SetActive(false);
        cardIcon.spriteName = card.GetCard2DFigurelName();
        cardProIcon.gameObject.SetActive(true);
		// The class icon and the frame below both use the quality of the
		// network card.
		setProIcon(card.data,card.card.Quality,cardProIcon);
        // Frame names are padded to four digits: quality 5 gives kapaipinzhi_0005 and 12 gives
        // kapaipinzhi_0012.
        cardKuang.spriteName = card.card.Quality >= 10 ? "cardquality/kapaipinzhi_00" + card.card.Quality : "cardquality/kapaipinzhi_000" + card.card.Quality;
        levelLab.text = card.card.Level.ToString();
        int count = card.card.Star;


        // Lights the first Star icons; pStars needs at least six entries.
        for (int i = 0; i < 6; i++)
        {
            if (count > i)
            {
                pStars[i].SetActive(true);
            }
            else
            {
                pStars[i].SetActive(false);
            }
        }
        UIEventListener.Get(this.gameObject).onPress = DisPlayEnemyDis;
       
    }

    private void DisPlayEnemyDis(GameObject go, bool state)
    {
        UI.UiHeadTips _panel = UI.PanelManage.me.GetPanel<UI.UiHeadTips>(UI.PanelID.HeadTips);
        if (state)
        {
            _panel.Display(CurrentClickCard.data, CurrentClickCard.card.Level, go, 120);
        }
        else
        {
            _panel.Hide();
        }
    }
	private void setProIcon(CardTableData datas,int quality,UISprite iconsp)
	{
		// Quality -1 hides the icon, but the lookup below still runs.
		if(quality == -1)
		{
			iconsp.gameObject.SetActive(false);
		}
		if(datas == null)
		{
			return;
		}
		ClassesData _data;
		int num=0;
		// Quality 1 uses CardProf, and 2-3, 4-6 and 7-10 use CardQualityProf[0], [1] and [2]. 11
		// and up also use [2], and below 1 num stays 0 so [0] is used.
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
			_data=Singleton<Table<ClassesData>>.me.GetById(datas.CardProf);
		}
		else if (num == 11)
		{
			_data = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[2]);
		}
		else
		{
			_data = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[num]);
		}
		if (_data != null)
		{
			iconsp.spriteName = "Occupation/" + _data.Icon.ToString();
		}
	}
}
