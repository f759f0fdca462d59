/*
 * Drives one god portrait button in a list. Init caches the button, red point and selection
 * marker, and must run before UpdateIcon, UpdateState and UpdateRedPoint, which refresh those
 * cached objects from the shared god data.
 */
using UnityEngine;
using DataMgr;

public class MyGodItem : MonoBehaviour {
    public int cardid;
    GameObject redPoint;
    UIButton icon;
    GameObject select;
	// Use this for initialization
	public void Init (int cardid) {
        this.cardid = cardid;
        icon = gameObject.GetComponent<UIButton>();
        redPoint = UI.PanelTools.Find(gameObject, "RedPoint");
        select = UI.PanelTools.Find(gameObject, "Sprite");
	}

    public void UpdateIcon()
    { 
        icon.normalSprite = "TouXiang/"+IconId();
    }

    public void UpdateState()
    {
        // The selection marker shows only on the item whose cardid equals the god currently shown.
        select.SetActive(DataManager.getGodData().showGodId == cardid);
    }

    string IconId()
    {
        string id = string.Empty;
        // Only these three card ids get a suffix, each with separate owned and unowned suffixes,
        // so the portrait changes once the god is acquired.
        switch (cardid)
        {
            case 100001 :
                if (DataManager.getGodData().IsHaveGod(cardid))
                    id = "01";
                else
                    id = "02";
                break;
            case 100002 :
                if (DataManager.getGodData().IsHaveGod(cardid))
                    id = "05";
                else
                    id = "06";
                break;
            case 100003:
                if (DataManager.getGodData().IsHaveGod(cardid))
                    id = "03";
                else
                    id = "04";
                break;
        }
        return id;
    }

    public void UpdateRedPoint()
    {
         redPoint.SetActive(DataManager.getGodData().CheckRed(cardid));
    }

    public void UpdateRedPoint(bool isShow)
    {
        redPoint.SetActive(isShow);
    }


	
}
