/*
 * Shows a 3D god model inside a UI texture. Awake points a dedicated camera at a 1024x1024 render
 * texture and displays that texture on txModelTexture. SwitchModel loads a model by name through
 * ActorResMgr unless the same one is already shown. The load callback places the model under
 * trModelAnchor, loops m_curState on it and adds drag rotation over the texture. Clicking the
 * texture plays a random animation whose name is in m_canShowState.
 */
using Common;
using UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

public class UIGodModel : UiCommon
{
	public Transform trModelAnchor;
	public UITexture txModelTexture;
	public Camera caModelCamera;
    public  string m_curState = "idle01";
   
    /// <summary>
    /// Created once in Awake; the camera and the UI texture share it.
    /// </summary>
    RenderTexture rtModelTexture = null;

    GameObject model = null;
    
     /// <summary>
     /// Clickable animation names for the current model; filled on the first click and cleared when
     /// a new model is created.
     /// </summary>
     private List<string> anims;

     public Dictionary<string, int> m_canShowState;

    public void Awake()
    {
        anims = new List<string>();
        if (null == rtModelTexture)
        {
            rtModelTexture = new RenderTexture(1024, 1024, 8);
            caModelCamera.targetTexture = rtModelTexture;

            txModelTexture.mainTexture = rtModelTexture;
            UIEventListener.Get(txModelTexture.gameObject).onClick = OnModelClick;
        }
    }

    public void OnModelClick(GameObject go)
    {
        Debuger.Log("OnModelClick");
        // Clicks are ignored while an animation other than m_curState is playing, so a shown
        // action is not cut short.
        if (model.GetComponent<Animation>().isPlaying && !model.GetComponent<Animation>().IsPlaying(m_curState))
        {
            return;
        }
        if (anims.Count == 0)
        {
            foreach (AnimationState anim in model.GetComponent<Animation>())
            {
                if (m_canShowState.ContainsKey(anim.name))
                {
                    anims.Add(anim.name);
                }
            }
        }
        model.GetComponent<Animation>().Play(anims[UnityEngine.Random.Range(0, anims.Count)]);
    }

     public bool IsShow(string modelName)
     {
         if (model == null)
         {
             return false;
         }
         
         return model.name == modelName;
     }

    public void SwitchModel(string modelName)
    {
        StartCoroutine(DelayNextFrame(modelName));
    }

    IEnumerator DelayNextFrame(string modelName)
    {
        // Loads only when no model exists or the name differs. The old model is destroyed here,
        // and the new one appears when ActorResMgr calls CreateModelOjbect.
        if (null == model || model.name.CompareTo(modelName) != 0)
        {
            if (null != model)
            {
                Destroy(model);
            }

            ModelObjectInfo objectInfo = new ModelObjectInfo();
            objectInfo.vecPos = new Vector3(-2.7f, -0.1f, -5.8f);
            objectInfo.vecScale = Vector3.one;
            objectInfo.fAngle = 0.0f;
            objectInfo.tranParent = trModelAnchor;
            objectInfo.strModelName = modelName;

            ActorModelInfo modelInfo = new ActorModelInfo();
            modelInfo.objectInfo = objectInfo;
            modelInfo.callBack = CreateModelOjbect;
            Singleton<ActorResMgr>.me.LoadActorModel(modelName, modelInfo);

            yield return new WaitForEndOfFrame();
        }
    }

    void CreateModelOjbect(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        model = Instantiate(objPreb) as GameObject;
        anims.Clear();

        model.transform.parent = objectInfo.tranParent;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        model.transform.localPosition = objectInfo.vecPos;
        model.AddComponent<LoopAnimation>().m_state = m_curState;
        // The name is set to the requested model name so IsShow and the next SwitchModel can
        // compare against it.
        model.name = objectInfo.strModelName;

        ParameterDef.SetChildLayer(model.transform, 9);
        ModelRotate _modelRotate = model.AddComponent<ModelRotate>();
        _modelRotate.sensitivity = 4;
        _modelRotate.SetRegionTexture(txModelTexture);
    }
}
