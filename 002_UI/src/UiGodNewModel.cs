/*
 * Shows a 3D model for the god-beast view through a render texture, using the same load flow as
 * the dialog model. Clicking the texture plays a random action, and the loaded model gets a
 * ModelRotate component that uses the texture as its region. SwitchModel picks scale and position
 * from an optional id, and the load callback CreateModelOjbect applies them.
 */
using UnityEngine;
using System.Collections.Generic;
public class UiGodNewModel : UiCommon {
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

    /// <summary>
    /// Setup runs only while no render texture exists, so the click handler is assigned once and
    /// replaces any handler already on the texture object.
    /// </summary>
    public void Awake() {
        if (null == rtModelTexture) {
            rtModelTexture = new RenderTexture(1024, 1024, 8);
            //设置摄像机目标
            caModelCamera.targetTexture = rtModelTexture;

            //设置UITexture
            txModelTexture.mainTexture = rtModelTexture;

            UIEventListener.Get(txModelTexture.gameObject).onClick = this.OnModelClick;
        }
    }

    /// <summary>
    /// 模型点击
    /// </summary>
    /// <param name="go"></param>
    public void OnModelClick(GameObject go) {
        //防止在播放动画的时候被点击


        Debuger.Log("OnModelClick");

        if (model == null)
        {
            return;
        }

        // While a clip other than idle is playing, the click does nothing.
        if (model.GetComponent<Animation>().isPlaying && !model.GetComponent<Animation>().IsPlaying("idle"))
        {
            return;
        }

        // Death, debuff, behit and idle are left out. Random.Range with int arguments never
        // returns the count itself.
        List<string> listAnims = new List<string>();
        //获取该模型上所有的动作
        foreach (AnimationState state in model.GetComponent<Animation>())
        {
            if (!state.name.CompareTo("death").Equals(0)
                && !state.name.CompareTo("debuff").Equals(0)
                && !state.name.CompareTo("behit").Equals(0)
                && !state.name.CompareTo("idle").Equals(0))
            {
                listAnims.Add(state.name);
            }
        }
        int index = Random.Range(0, listAnims.Count);

        model.GetComponent<Animation>().Play(listAnims[index]);
    }

    /// <summary>
    /// 切换模型
    /// </summary>
    /// <param name="modelName">模型名</param>
    public void SwitchModel(string modelName,int ShenShouId = 0) {
        // The current model is destroyed as soon as a different name is requested; the new one
        // appears when the load callback runs.
        if(null == model || !model.name.CompareTo(modelName).Equals(0)) {
            if(null != model) {
                Destroy(model);
            }

            Vector3 vecScale = Vector3.one;
            Vector3 vecPos = Vector3.zero;

            // Only ids 100002 and 100003 are shrunk to 0.3, with y at -0.6 and -0.35. Any other
            // id, including the default 0, uses unit scale at the anchor's origin.
            if(ShenShouId == 100002)
            {
                vecScale = new Vector3(0.3f, 0.3f, 0.3f);
                vecPos = new Vector3(-0.559f, -0.6f, -0.969f);
            }
            else if (ShenShouId == 100003)
            {
                vecScale = new Vector3(0.3f, 0.3f, 0.3f);
                vecPos = new Vector3(-0.559f, -0.35f, -0.969f);
            }

            ModelObjectInfo objInfo = new ModelObjectInfo();
            objInfo.vecPos = vecPos;
            objInfo.vecScale = vecScale;
            objInfo.fAngle = 0f;
            objInfo.tranParent = trModelAnchor;
          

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

        //模型旋转设置
        model.transform.localRotation = Quaternion.identity;
        //设置缩放
        model.transform.localScale = objectInfo.vecScale;
        //设置位置
        model.transform.localPosition = objectInfo.vecPos;
        ParameterDef.SetChildLayer(model.transform, 9);
        BoxCollider bc = model.AddComponent<BoxCollider>();
        bc.center = new Vector3(0, 0.82f, 0);
        bc.size = new Vector3(0.5f, 1.55f, 0.6f);


        model.AddComponent<LoopAnimation>().m_state = "idle";

        // Rotation input is limited to the model texture's region, with sensitivity 4.
        ModelRotate scp = model.AddComponent<ModelRotate>();
        scp.sensitivity = 4;
        scp.SetRegionTexture(txModelTexture);
    }

}
