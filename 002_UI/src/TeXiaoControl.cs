/*
 * While enabled, hides each child of Root named OpenSystemEffectActivity(Clone) every frame; on
 * disable, sets each texiaoList object active from the texiaoState entry at the same index, so
 * texiaoState needs at least as many entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeXiaoControl : MonoBehaviour {

	public List<bool> texiaoState;
	public GameObject Root;
	public List<GameObject> texiaoList;

	bool isShow=false;

	void OnEnable()
	{
		isShow = true;
	}



	void Update()
	{
		if (isShow) {
			for (int i = 0; i < Root.transform.childCount; i++) {
				if (Root.transform.GetChild (i).name == "OpenSystemEffectActivity(Clone)") {
					Root.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
		}
	}
	
	//判断移动端是否显示特效
	void OnDisable()
	{
		isShow = false;

		for (int i=0; i<texiaoList.Count; i++) {
			texiaoList[i].gameObject.SetActive(texiaoState[i]);
		}
	}
}
