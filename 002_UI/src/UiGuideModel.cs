/*
 * Shows a guide character in a 512 by 512 render texture and plays a random non-idle action on it.
 * SwitchModel loads a new model when the name changes and otherwise just plays a random action.
 * The load callback CreateModelOjbect sets the pose, moves the weapon effect children to layer 12,
 * and plays a random action straight away. randomPlay does nothing while a non-idle clip is
 * playing or while battle playback is paused.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleClient;

public class UiGuideModel : UiCommon {
    //人物模型挂点
    public  Transform trModelAnchor;
    //展示模型的图片
    public UITexture txModelTexture;
    //渲染模型的摄像机
    public Camera caModelCamera;

   //展示模型的特效摄像机
    public Camera caEffectCamera;
    //渲染纹理
    private RenderTexture rtModelTexture;
    //创建的模型对象
    private GameObject model;
    //模型动作列表
    List<string> listAnims = new List<string>();

    public void Awake() {
        //设置高度
        if (null == rtModelTexture) {
            // Created only when missing; the third argument is the depth buffer bit count, and the
            // camera's field of view is set to 70.
            rtModelTexture = new RenderTexture(512, 512, 8);
            //设置摄像机目标
            caModelCamera.targetTexture = rtModelTexture;
            caModelCamera.fieldOfView = 70f;
            //设置UITexture
            txModelTexture.mainTexture = rtModelTexture;
        }
        // Only the vertical local position is forced, to -171.
        Vector3 pVec = transform.localPosition;
        pVec.y = -171f;
        transform.localPosition = pVec;
    }

    /// <summary>
    /// Needs a loaded model, because the model's Animation is read first. Only idle is left out
    /// here, and with no other clip it returns without playing anything.
    /// </summary>
    public void randomPlay()
    {
        //防止在播放动画的时候被点击
        Animation anim = model.GetComponent<Animation>();
        if (anim == null)
        {
            return;
        }
        if (anim.isPlaying && !anim.IsPlaying("idle"))
        {
            return;
        }
        //如果正在战斗就不播放
        if (BattleClient.BattleClient.me.playpause == BattlePlayPause.Pause)
        {
            return;
        }


        listAnims.Clear();
        //获取该模型上所有的动作
        foreach (AnimationState state in model.GetComponent<Animation>())
        {
            if (state.name.CompareTo("idle").Equals(0) == false)
            {
                listAnims.Add(state.name);
            }
        }
        if (listAnims.Count == 0)
        {
            return;
        }
        int index = Random.Range(0, listAnims.Count);
        anim.Play(listAnims[index]);
    }

    /// <summary>
    /// 切换模型
    /// </summary>
    /// <param name="modelName">模型名</param>
    public void SwitchModel(string modelName) {

        // This differs from the other model views: asking again for the same name keeps the model
        // and plays a random action instead of reloading.
        if(null == model ||model.name.CompareTo(modelName).Equals(0)== false) {
            if(null != model) {
                Destroy(model);
            }

            ModelObjectInfo objInfo = new ModelObjectInfo();
            objInfo.vecPos = new Vector3(0.13f, 0f, -0.220f);
            objInfo.vecScale = new Vector3(1.5f, 1.5f, 1.5f);
            // The angle is used as a y rotation in CreateModelOjbect, turning the model about 6.8
            // degrees; the scale is 1.5 on every axis.
            objInfo.fAngle = -6.836151f;
            objInfo.tranParent = trModelAnchor;

            ActorModelInfo actorModelInfo = new ActorModelInfo();
            actorModelInfo.objectInfo = objInfo;
            actorModelInfo.callBack = CreateModelOjbect;
            //请求加载
            ActorResMgr.me.LoadActorModel(modelName, actorModelInfo);
        }
        else
        {
            randomPlay();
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
        model.transform.localRotation = Quaternion.Euler(new Vector3(0, objectInfo.fAngle, 0));
        //设置缩放
        model.transform.localScale = objectInfo.vecScale;
        //设置位置
        model.transform.localPosition = objectInfo.vecPos;


        //处理武器特效遮罩问题
        Transform[] weapon= null;
        // Every transform under the child tagged Effect is moved to layer 12. Without such a child
        // the layers are left unchanged.
        Transform effect = model.transform.FindChildWithTag("Effect"); //怪物特效挂点
        if (effect != null)
        {
            weapon = effect.GetComponentsInChildren<Transform>();
        }
        if (weapon != null)
        {
            foreach (Transform obj in weapon)
            {
                obj.gameObject.layer = 12;
            }
        }

        // The root's layer 9 and the SetChildLayer call come after the layer 12 step above.
        model.AddComponent<LoopAnimation>().m_state = "idle";
        model.layer = 9;
        ParameterDef.SetChildLayer(model.transform, 9);

        // Plays a random action straight after loading, under the same checks as any other call.
        randomPlay();
    }
}
