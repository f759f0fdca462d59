/*
 * Head portrait widget: Init looks up the HeadTexture and BossTag children under this object,
 * caches their sprite, label and object, and stores the card data it is given.
 */
using UnityEngine;
using Client.Data;
using UI;
using DataMgr;

namespace UI
{
public class HeadCls : MonoBehaviour {
	public UISprite mHeadSprite;
	public GameObject mBossTag;
	public UILabel mNameLbl;
	public CardTableData mCardData;


    public void Init(CardTableData cardData)
    {
		mHeadSprite=PanelTools.FindChild(gameObject,"HeadTexture").GetComponent<UISprite>();
		mNameLbl=PanelTools.FindChild(gameObject,"HeadTexture").GetComponent<UILabel>();
		mBossTag=PanelTools.FindChild(gameObject,"BossTag");
		mCardData=cardData;
	}

	public void destroy()
    {
    }
}
}
