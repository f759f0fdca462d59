/*
 * Mirrors the four equipment slots of UiCardData.me.mainPanel onto four UiEquipItem widgets, plays
 * slot effects through Game.Ins coroutines, and moves the selection mark between slots.
 */
using UnityEngine;
/****
 * 装备信息
 * **/ 
public class UiEquipsBg : UiCommon {
	public UiEquipItem[] equips;
	public GameObject[] pEquipsBg =new GameObject[4];
	
	public override void UpdateUi(){
		for (int i = 0; i < 4; ++i) {
			Client.Data.Equip cEquip=Client.Data.UiCardData.me.mainPanel.equips[i];
			UiEquipItem item= this.equips[i];
			item.SetEquip(cEquip);	
		}
	}
	public void EffectPlay(System.Collections.Generic.List<int> eqid){
		for (int i = 0; i < eqid.Count; ++i){
			if(Client.Data.UiCardData.me.mainPanel.equips[eqid[i]]!=null)
			{
				// Equipment Type counts from 1, so an equip of Type 3 plays the effect on
				// equips[2], whatever panel slot the list entry named.
				Game.Ins.starupStartCoroutine(this.equips[Client.Data.UiCardData.me.mainPanel.equips[eqid[i]].EquipDatas.Type-1].playEffect());
			}
		}
	}
	/// <summary>
	/// Only the slot at index gets the mark; an index outside 0..3 clears all four.
	/// </summary>
	public void UpdateSelectDis(int index){
		for(int i=0;i<4;i++){
			if(i==index){
				this.equips[i].SetSelectDis(true);
			}else{
				this.equips[i].SetSelectDis(false);
			}
		}
		
	}
	public void ResSelectDis(){
		for(int i=0;i<4;i++){
			this.equips[i].SetSelectDis(false);
		}
	}
}
