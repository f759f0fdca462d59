/*
 * Shows a 3D model on a UI texture. Awake points the model camera at a 512x512 render texture and
 * uses that texture as the UITexture's image. SwitchModel replaces the instantiated model under
 * the anchor, and OnModelClick plays one of its clips at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UiEffectParticleModel : UiCommon
{

    public Transform trModelAnchor;
    public UITexture txModelTexture;
    public Camera caModelCamera;

    //绘制的图片资源
    private RenderTexture rtModelTexture;

	//获取模型对象
    GameObject model;

	#region methods


    public void Awake()
    {
        // The null test means the render texture is created once per component.
        if (null == rtModelTexture)
        {
            rtModelTexture = new RenderTexture(512, 512, 8);
            caModelCamera.targetTexture = rtModelTexture;
            txModelTexture.mainTexture = rtModelTexture;
        }
    }

    public void OnModelClick(GameObject go)
    {
        Debuger.Log("OnModelClick");
        // Clicks are ignored while any clip other than idle is playing.
        if (model.GetComponent<Animation>().isPlaying && !model.GetComponent<Animation>().IsPlaying("idle"))
        {
            return;
        }

        //取出其中的cilp名称记录起来
        List<string> listAni = new List<string>();
        foreach (AnimationState ani in model.GetComponent<Animation>())
        {
            if (ani.name.CompareTo("death") != 0 && ani.name.CompareTo("debuff") != 0 && ani.name.CompareTo("behit") != 0 && ani.name.CompareTo("idle") != 0)
            {
                listAni.Add(ani.name);
            }
        }

        // Random.Range with int bounds excludes the upper bound, so a non-empty listAni is always
        // indexed within range.
        int index = UnityEngine.Random.Range(0, listAni.Count);
        model.GetComponent<Animation>().Play(listAni[index]);
    }

	public override void UpdateUi()
	{
	}
	
	public void SwitchModel(GameObject modelName)
	{
		if (null != model)
		{
			GameObject.Destroy(model);
		}
		model = (GameObject)GameObject.Instantiate(modelName);
		model.transform.parent = trModelAnchor;
		model.transform.localScale = Vector3.one;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.layer = 12;
		// GetComponentsInChildren<Transform>() includes the root itself, so the root and its
		// active descendants all end up on layer 12.
		Transform[] trs = model.GetComponentsInChildren<Transform>();
		foreach (Transform trChild in trs)
		{
			trChild.gameObject.layer = 12;
		}
	}

	#endregion
}
