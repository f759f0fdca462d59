/*
 * Fills one NGUI item cell from an Item. InitShow resets the cell, picks the background from the
 * item's quality, then shows either a card portrait with its stars or an item icon, and decides
 * whether the count, equipment level and equipment stars appear. EncodeRewardShow and
 * GreatRewardShow reuse the same cell as a plain reward icon with a number in the name label.
 * UIBag writes dataIndex so that clicks can be matched to list positions.
 */
using System;
using UnityEngine;
using Client.Data;
using UI;

/// <summary>
/// 背包中Item的逻辑信息
/// </summary>
public class BagItem : UiCommon
{
	public UILabel equiplevel;
	public UISprite mSpriteIcon;
	public UILabel ItemNumLabel;
	public UILabel MyNameLabel;
	public Item ItemData;	
	public UISprite BgBox;
	public GameObject EquipTag;
	public GameObject SelectTag;
	public bool SelectBool = false;
	public long EquipId = 0;
	public int Quality = 0;//物品品质
	public GameObject WhiteMask;//白色遮罩
	public GameObject FirstShowObj;
	public Equip m_EquipItem;
	public GameObject suiPian;
	public ItemData mItemData;
	public int mNum;
	
	/// <summary>
	/// List position of this cell, -1 until UIBag.onItemBack assigns it; UIBag compares it with the
	/// last clicked index.
	/// </summary>
	public int dataIndex = -1;
	
	public CardTableData godData;
	
	//设置item选中效果
	public void SetSelectTagState(bool b)
	{
		// Keeps SelectBool equal to the active state of SelectTag, so callers can read the flag
		// instead of the object.
		SelectBool = b;
		SelectTag.SetActive(b);
	}
	
	
	public GameObject[] stars = new GameObject[6];
	//此函数用于初始化坐骑界面的Item显示信息,通过Item
	public void InitShow(Item item, bool showOrhideCount = true)
	{	
		// Resets suiPian and the stars first, so a recycled cell keeps nothing from its previous
		// item.
		suiPian.SetActive (false);
		for (int i = 0; i < 6; i++) {
			if(stars[i] != null){
				stars[i].SetActive(false);
			}
		}
		
		mItemData = item.item;	
		if (null != GetComponent<UIWidget>())
			GetComponent<UIWidget>().depth = 1000;
		if(WhiteMask != null)
			WhiteMask.SetActive(false);
		
		if(FirstShowObj != null)
			FirstShowObj.SetActive(item.IsFirstDrop);
		
		if(item.item==null)
			Debuger.Log(item.ToString()+"=====");
		
		Quality = item.item.Quality;//这里不写，也许会报错
		
		//初始显示
		EquipTag.SetActive (false);
		SetSelectTagState (false);
		
		// Cleared here and set again only for Equip items, so UIBag treats a non-null m_EquipItem
		// as a cell showing equipment.
		m_EquipItem = null;
		EquipId = 0;
		if (item != null) {
			this.ItemData = item;
			
			if (item.ShowName) {
				MyNameLabel.gameObject.SetActive (true);
				MyNameLabel.text = this.ItemData.item.Name;
			} else {
				MyNameLabel.gameObject.SetActive (false);
			} 
			
			//显示背景 根据品质
			PanelTools.FindChild<UISprite> (gameObject, "Di").spriteName = GameData.m_BgQuality[Quality - 1];
			
			// Quality counts from 1: Quality 3 uses m_BgQuality[2] above and the sprite
			// "itemquality/pinzhi_0003" here.
			BgBox.spriteName = "itemquality/pinzhi_000" + Quality;
			
			
			//显示物品icon
			if (item.IsCard && item.count == 1)
			{
				//卡牌显示卡牌头像
				CardTableData godData= Singleton<Table<CardTableData>>.me.GetById(item.item.Id);
				// Only a single card uses the card-head atlas; the portrait comes from the
				// player's own Card when CardList has one, else from the table row.
				mSpriteIcon.atlas=Game.Ins.atlasCardhead;
				Card cd= Singleton<CardList>.me.GetSingleCard(item.item.Id);
				if(cd!=null)
				{
					mSpriteIcon.spriteName = cd.GetCard2DFigurelName();
				}else
				{
					mSpriteIcon.spriteName = godData.Card2DFigure;
				}
				
				MyNameLabel.text = godData.CardName;	
				for (int i = 0; i < 6; i++) {
					
					
					// Lights the first godData.Star slots: Star 4 lights slots 0 to 3 and hides 4
					// and 5.
					if (i < godData.Star) {
						stars [i].SetActive (true);
					} else {
						stars [i].SetActive (false);
					}
				}
				
			} else {
				//其他物品直接用物品表
				mSpriteIcon.atlas=Game.Ins.atlasItems;
				mSpriteIcon.spriteName = item.item.Icon;
				// Only ItemType 9 turns suiPian on.
				suiPian.SetActive(item.item.ItemType == 9?true:false);
			}
			
			if (equiplevel != null) {
				equiplevel.text = string.Empty;
			}
			
			
			//显示数量
			ItemNumLabel.text = item.count.ToString ();
			// The count written just above stays only when count is positive and showOrhideCount
			// is true, so a count of 0 is never shown.
			if (item.count > 0) {
				
				if (showOrhideCount) {
					//考虑金币和钻石的显示效果
					if (item.item.ItemType == 10000 || item.item.ItemType == 10001) {
						// For types 10000 and 10001 both backgrounds are recomputed from type,
						// count and id, replacing the Quality-based choice; the result is used as
						// a 1-based quality.
						PanelTools.FindChild<UISprite> (gameObject, "Di").spriteName = GameData.m_BgQuality[Utils.UpdateCoinOrDiamondQuality (item.item.ItemType, item.count, item.item.Id) -1];
						BgBox.spriteName = "itemquality/pinzhi_000" + Utils.UpdateCoinOrDiamondQuality (item.item.ItemType, item.count, item.item.Id);
					}
					
					ItemNumLabel.text = item.count.ToString ();
				} else {	
					ItemNumLabel.text = String.Empty;				
				}
			} else {
				ItemNumLabel.text = String.Empty;
			}
			
			
			
			//装备等级特殊处理
			Equip eItem = item as Equip;
			if (eItem != null) {
				m_EquipItem = eItem;
				EquipId = eItem.equip.Id;
				if (equiplevel != null) {
					equiplevel.text = "+"+eItem.equip.Level.ToString ();
					
				}
				// Integer division: Star 35 lights three slots, Star 9 lights none.
				int startNum=eItem.equip.Star/10;
				for (int i = 0; i < 6; i++) {
					
					if (i < startNum)
					{ stars [i].SetActive (true);}
					else
					{ stars [i].SetActive (false);}
				}
				// Equipment shows "+Level" instead of a count; other items right-align the count
				// label.
				ItemNumLabel.text = string.Empty;
				ItemNumLabel.alignment = NGUIText.Alignment.Left;
				
				
			} else
				ItemNumLabel.alignment =NGUIText.Alignment.Right;
		}
	}
	public void EncodeRewardShow(Item item, int num){	
		// Shows the amount in the name label, so num 5 reads "X5"; mSpriteIcon keeps whatever
		// atlas it already had.
		ItemNumLabel.gameObject.SetActive (false);
		BgBox.gameObject.SetActive (false);

		EquipTag.gameObject.SetActive (false);
		SelectTag.gameObject.SetActive (false);
		WhiteMask.gameObject.SetActive (false);
		
		MyNameLabel.text = "X" + num;
		mSpriteIcon.spriteName = item.item.Icon;
	}
	
	public void GreatRewardShow(int num, string iconname){
		// Shows num as plain text with a caller-given sprite name, using the atlas already on the
		// icon.
		equiplevel.gameObject.SetActive (false);
		EquipTag.gameObject.SetActive (false);
		EquipTag.gameObject.SetActive (false);
		SelectTag.gameObject.SetActive (false);
		ItemNumLabel.gameObject.SetActive (false);
		
		MyNameLabel.gameObject.SetActive (true);
		MyNameLabel.text = num.ToString ();
		mSpriteIcon.spriteName = iconname;
		
	}
}
