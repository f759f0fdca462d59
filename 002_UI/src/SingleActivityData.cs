/*
 * Shows one activity entry in a list: ShowState switches between the in-progress and idle views,
 * loads both list images from the entry's ImageId, shows the huoBao marker only when Label is 1,
 * and then refreshes the red dot.
 */
using UnityEngine;
using DataMgr;

public class SingleActivityData : MonoBehaviour {
	
	public int id;
	//进行中
	public GameObject xuanZhong;
	//未进行中
	public GameObject weiXuanZhong;
	//灰色底图
	public UITexture hui;
	//选中底图
	public UITexture xuanz;
	
	//小红点
	public GameObject redPoint;
	//有否火爆
	public GameObject huoBao;
	
	public void ShowState(){
		//根据状态判断当前是否进行中
		if (DataManager.getNewActivityData().IsNowShow(id))
		{
			xuanZhong.SetActive(true);
			weiXuanZhong.SetActive(false);
		}
		else
		{
			xuanZhong.SetActive(false);
			weiXuanZhong.SetActive(true);
		}
		
		var data = DataManager.getNewActivityData().activityIds[id].mData;
		// The grey image uses the file numbered one above the selected image, so ImageId 4 loads 5
		// here and 4 on the next line.
		hui.mainTexture = Resources.Load<Texture>("UiBigPic/Word/List/" + (data.ImageId+1).ToString());
		xuanz.mainTexture = Resources.Load<Texture>("UiBigPic/Word/List/" + ( data.ImageId).ToString());
		
		huoBao.SetActive(data.Label==1);
		
		UpdateRedPoint();
	}
	
	public void UpdateRedPoint(){
		//小红点
		redPoint.SetActive(DataMgr.DataManager.getNewActivityData().CheckRedPoint((Client.Data.ActivityType)id));
	}
	
}
