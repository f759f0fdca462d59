/*
 * Renders a 3D character model into a UI texture for a dialog view. Awake sends the camera's
 * output to a render texture and shows it on txModelTexture. SwitchModel asks ActorResMgr to load
 * a model by name, and CreateModelOjbect, the load callback, instantiates it under the anchor and
 * places it by this object's name and the model name. OnModelClick plays a random action on the
 * loaded model.
 */
using UnityEngine;
using System.Collections.Generic;
public class UiDialogModel : UiCommon {
    //人物模型挂点
    public  Transform trModelAnchor;
    //展示模型的图片
    public UITexture txModelTexture;
    //渲染模型的摄像机
    public Camera caModelCamera;
    //渲染纹理
    private RenderTexture rtModelTexture;
    //创建的模型对象
    private GameObject model;
    //模型动作列表
    List<string> listAnims = new List<string>();
    /// <summary>
    /// The texture is created only once, so calling this again does not replace it. The third
    /// constructor argument is the depth buffer bit count.
    /// </summary>
    public void Awake() {
        if (null == rtModelTexture) {
            rtModelTexture = new RenderTexture(1024, 1024, 8);
            //设置摄像机目标
            caModelCamera.targetTexture = rtModelTexture;

            caModelCamera.fieldOfView = 70f;
            //设置UITexture
            txModelTexture.mainTexture = rtModelTexture;
        }
        Vector3 pVec = transform.localPosition;
        // Only the vertical local position is forced, to -171; x and z stay as they are.
        pVec.y = -171f;
        transform.localPosition = pVec;
    }

    /// <summary>
    /// 模型点击
    /// </summary>
    /// <param name="go"></param>
    public void OnModelClick(GameObject go) {
        //防止在播放动画的时候被点击
        if (model == null) {
            return;
        }
        Animation anim = model.GetComponent<Animation>();
        // Also reached before any model has loaded; a tap before the load callback returns above.
        if (anim == null) {
            return;
        }
        // Taps are ignored while any clip other than idle is playing, so an action is not cut off.
        if (anim.isPlaying && !anim.IsPlaying("idle")) {
            return;
        }
        // The candidate list is rebuilt on each tap. Death, debuff, behit and idle are left out,
        // and Random.Range with int arguments excludes its upper bound, so every remaining clip
        // can be picked.
        listAnims.Clear();
        //获取该模型上所有的动作
        foreach (AnimationState state in model.GetComponent<Animation>()) {
            if (!state.name.CompareTo("death").Equals(0)
                && !state.name.CompareTo("debuff").Equals(0)
                && !state.name.CompareTo("behit").Equals(0)
                && !state.name.CompareTo("idle").Equals(0)) {
                listAnims.Add(state.name);
            }
        }
        int index = Random.Range(0, listAnims.Count);
        anim.Play(listAnims[index]);
    }

    /// <summary>
    /// 切换模型
    /// </summary>
    /// <param name="modelName">模型名</param>
    public void SwitchModel(string modelName) {
        // A new load is requested only when no model exists or the current model's name differs
        // from modelName; the old model is destroyed right away, before the new one arrives.
        if(null == model || !model.name.CompareTo(modelName).Equals(0)) {
            if(null != model) {
                Destroy(model);
                model = null;
            }

            ModelObjectInfo objInfo = new ModelObjectInfo();
            // This position is what CreateModelOjbect gives the model. The vecScale set here is
            // not used, because the scale comes from GetScaleByModelName instead.
            objInfo.vecPos = new Vector3(-0.559f, -0.370f, -0.969f);
            objInfo.vecScale = Vector3.one;
            objInfo.fAngle = 0f;
            objInfo.tranParent = trModelAnchor;
            objInfo.strModelName = modelName;

            ActorModelInfo actorModelInfo = new ActorModelInfo();
            actorModelInfo.objectInfo = objInfo;
            actorModelInfo.callBack = CreateModelOjbect;
            //请求加载
            ActorResMgr.me.LoadActorModel(modelName, actorModelInfo);
        }
    }

    /// <summary>
    /// 创建模型对象
    /// </summary>
    /// <param name="objPreb"></param>
    /// <param name="objectInfo"></param>
    private void CreateModelOjbect(GameObject objPreb, ModelObjectInfo objectInfo) {
        //设置模型父节点
        model = GameObject.Instantiate(objPreb) as GameObject;
        model.transform.parent = objectInfo.tranParent;

        //九尾特殊处理
        if (!objectInfo.strModelName.Contains("g001_jiuwei"))
        {
            if (gameObject.name.Contains("Right"))
            {
                trModelAnchor.localPosition = new Vector3(-0.467f, -0.56f, 1.71f);
                trModelAnchor.localRotation = Quaternion.Euler(new Vector3(9.2f, 167, 0));
            }
            else if (gameObject.name.Contains("Left"))
            {
                trModelAnchor.localPosition = new Vector3(0.3f, -0.57f, 1.95f);
                trModelAnchor.localRotation = Quaternion.Euler(new Vector3(4.14f, 116.85f, -2.27f));
            }
            else
            {
                trModelAnchor.localPosition = new Vector3(-0.2f, -0.7f, 1.95f);
            }
        }

        //模型旋转设置
        model.transform.localRotation = Quaternion.identity;
        //设置缩放
        model.transform.localScale = GetScaleByModelName(objectInfo.strModelName);
        //设置位置
        model.transform.localPosition = objectInfo.vecPos;

        // On the right-hand view, the jiuwei model alone is turned 90 degrees about y.
        if (gameObject.name.Contains("Right") && objectInfo.strModelName.Contains("g001_jiuwei"))
        {
            model.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }


        // The model hierarchy is put on layer 9 and given a fixed box collider about 1.55 tall,
        // centred 0.82 up. The LoopAnimation component is set to idle.
        ParameterDef.SetChildLayer(model.transform, 9);
        BoxCollider bc = model.AddComponent<BoxCollider>();
        bc.center = new Vector3(0, 0.82f, 0);
        bc.size = new Vector3(0.5f, 1.55f, 0.6f);
        model.AddComponent<LoopAnimation>().m_state = "idle";
    }

    /// <summary>
    /// Returns 0.8 on every axis for three named models and unit scale for any other name.
    /// </summary>
    private Vector3 GetScaleByModelName(string modelName)
    {
        Vector3 vec = Vector3.one;
        switch (modelName)
        {
            case "m101_napolun": vec = new Vector3(0.8f, 0.8f, 0.8f); break;
            case "m001_baihuzi": vec = new Vector3(0.8f, 0.8f, 0.8f); break;
            case "m101_guanyunchang": vec = new Vector3(0.8f, 0.8f, 0.8f); break;
        }
        return vec;
    }

}
