/*
 * Equipment bag slot that shows an equip or material, with its stars, quality frame, icon, level
 * and name. The slot also tells a tap from a long press. OnPress sets a pressed flag, and Update
 * counts the time held in net. Holding opens the equip tips panel once, and releasing hides it
 * again. A short release instead opens the equip change tab for mEquip. Presses are ignored while
 * UiCardData.me.isCanClick is false.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using UI;
/******
 * 装备背包中的装备显示
 * ***/
public class uiEquipBagItem : MonoBehaviour {
	public EquipStrengthItem equipstrengthItem;//每组的节点属性
	public Equip equipItem;//该节点的装备
	public Item cailiaoItem;//该节点的材料
	public UISprite pKuangSprite;
	public UISprite pTuBiaoSprite;
	public UILabel pStrDengjiLabel;
	public UILabel pMingChengLabel;
	public GameObject EquipTag;
	public GameObject SelectTag;
	public bool SelectBool=false;
	public bool IsHadEquip=false; //在替换装备的时候有没有装备
	public Client.Data.Equip mEquip ;
	public GameObject[] stars = new GameObject[6];
	public GameObject CantEquipLabel;
	public UISprite pBj;
	public GameObject isCanEquip;
	void Awake(){
	}
	private bool isTipsShow=true;

	/// <summary>
	/// Press timing: while held, net grows each frame and from 0.2 seconds the tips panel opens.
	/// After release, a net under 0.14 seconds counts as a tap and calls OnEquipClick. Otherwise
	/// net is cleared and taps are armed again.
	/// </summary>
	void Update()
	{
		if(isOnpress)
		{
			net+=Time.deltaTime;
			if(net>=0.2f)
			{
				OnDropClick();
			}
		}else
		{
			// net stays nonzero until OnEquipClick handles the tap and clears it, so the tap is
			// acted on once.
			if(net!=0&&net<0.14f)
			{
				OnEquipClick();
			}else
			{
				net=0;
				isclick=true;
			}
		}
	}
	//背包中装备
	public void UpdateEquipBagItemUi(Equip equip){
		net=0;
		EquipmentData edata=equip.EquipDatas;
		ItemData idata=equip.item;
		
		// Each lit star stands for 10 points of Star, so a Star of 35 lights 3 of the 6 stars, and
		// 60 or more lights all six.
		int s = equip.equip.Star / 10;
		for (int i = 0; i < 6; i++)
		{
			if (i < s)
			{
				stars[i].GetComponent<UISprite>().spriteName = "FuBen/Xing03";
			}
			else
			{
				stars[i].GetComponent<UISprite>().spriteName = "FuBen/Xing01";
			}
		}
		// Quality counts from 1: m_BgQuality is indexed by Quality - 1, and a Quality of 3 gives
		// the frame "itemquality/pinzhi_0003".
		UI.PanelTools.FindChild<UISprite>(gameObject,"Di").spriteName = GameData.m_BgQuality[edata.Quality - 1];
		this.pKuangSprite.spriteName="itemquality/pinzhi_000"+edata.Quality;
		this.pTuBiaoSprite.spriteName=idata.Icon;
		this.pStrDengjiLabel.text= "+"+equip.equip.Level;
		this.pMingChengLabel.text=edata.Name;
		
	}
	//强化界面
	public void UpdateEquipBagItemUi(EquipStrengthItem Item){
		equipstrengthItem = Item;
		
		equipItem=equipstrengthItem.EQUIP;
		// A Level of -1 marks the entry as a material, which gets a quality frame, is kept in
		// cailiaoItem and shows no level.
		if(equipItem.equip.Level!=-1){
		
			this.pTuBiaoSprite.spriteName=equipItem.item.Icon;
			this.pStrDengjiLabel.text= "+"+equipItem.equip.Level;
			this.pMingChengLabel.text=equipItem.item.Name;
		}else{
			this.pKuangSprite.spriteName="itemquality/pinzhi_000"+equipItem.item.Quality;
			cailiaoItem=equipItem;
			this.pTuBiaoSprite.spriteName=equipItem.item.Icon;
			this.pStrDengjiLabel.text=string.Empty;
			this.pMingChengLabel.text=equipItem.item.Name;
		}
	}
	public void SetSelectTagState(bool b)
	{
		this.equipstrengthItem.isSelect=b;
		this.SelectTag.SetActive(b);
	}
	public void SetSelectTagStateInChange(bool b)
	{
		this.SelectBool=b;
		this.SelectTag.SetActive(b);
	}
	public void SetIsCanEquip(bool b)
	{
		if(b){
			this.pKuangSprite.color=Color.white;
			this.pTuBiaoSprite.alpha=1;
			pBj.color=Color.white;
			pBj.alpha=1;
			
		}else
		{
			this.pKuangSprite.color=Color.gray;
			this.pTuBiaoSprite.alpha=0.5f;
			pBj.color=Color.gray;
			pBj.alpha=0.5f;
		}
		this.CantEquipLabel.SetActive(!b);
	}
	public void SetHadEquip(bool b)
	{
		SelectBool=b;
		EquipTag.SetActive(b);
	}
	/// <summary>
	/// isTipsShow lets the tips open only once per press, although Update keeps calling this method
	/// while the press lasts; OnPress re-arms it on release.
	/// </summary>
	public void OnDropClick()
	{
		if(isTipsShow)
		{
			UI.PanelManage.me.GetPanel<UI.UiEquipTips>(UI.PanelID.EquipTips).mEquip=mEquip;
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,UI.PanelID.EquipTips,null,true);
			UI.PanelManage.me.GetPanel<UI.UiEquipTips>(UI.PanelID.EquipTips).UpdataUI();
			isTipsShow=false;
		}
		
	}
	private bool isOnpress=false;
	private float net=0;
	private bool isclick=false;
	/// <summary>
	/// Release clears the pressed flag, re-arms the tips and hides the tips panel, whether or not
	/// it was opened.
	/// </summary>
	void OnPress(bool isbool)
	{
		if(!UiCardData.me.isCanClick)
		{
			return;	
		}
		if(isbool)
		{
			isOnpress=true;
		}else
		{
			isOnpress=false;
			isTipsShow=true;
			UI.PanelManage.me.GetPanel<UI.UiEquipTips>(UI.PanelID.EquipTips).SetVisible(false);
		}
	}
	
	public void OnEquipClick()
	{
		if(!UiCardData.me.isCanClick)
		{
			return;	
		}
		// isclick is cleared here and set again by Update only after net has gone back to 0, so
		// one tap opens the change tab once.
		if(isclick)
		{
			UiCardData.me.mainPanel.isNowEquip=false;
			UiCardData.me.SetTab(UiCardData.Tab.EquipChangeArea);
			UiCardData.me.mainPanel.showEquip=mEquip;
			UiCardData.me.mainPanel.isOnEquip=false;
			// Equipment Type counts from 1, so the slot index is Type - 1.
			UiCardData.me.mainPanel.equipIndex=mEquip.EquipDatas.Type-1;
			DataMgr.DataManager.getEquipStrengthData().InitData(mEquip.equip.Id);
			UI.PanelManage.me.GetPanel<UI.UiCard>(UI.PanelID.CardPanel).UpdataRightUI();
			Singleton<GuideManager>.me.StartEquipGuide();
			isclick=false;
			net=0;
		}
	}
	
}
