/*
 * Runs a card-reveal sequence. reset stores the drawn card id, plays the "shangkan" clip and
 * enables the camera controller. AnimationComplete shows the effect, hides the 3D scene, arms two
 * timers and plays a sound chosen by the reward data's callType. Update polls the timers: the
 * 2.6-second one loads the card's model through ActorResMgr, whose callback CreateModelOjbect
 * builds it, and the 6-second one plays a closing sound and switches panels. A cardId of -1 sends
 * that last step to CallRewardPanel, and any other id opens AccquireTalkPanel and restores the
 * camera, effect, scene and model.
 */
using Client.Data;
using UI;
using UnityEngine;

public class CallCardAnimationEvent : MonoBehaviour
{
    private string audioName;
    public GameObject m_camera;
    public CallCardController m_callCardCtl;
    public GameObject m_effect;
    public GameObject m_modelTransform;
    /// <summary>
    /// Holds the latest instance built by CreateModelOjbect and stays null until the load callback
    /// has run.
    /// </summary>
    private GameObject model;
    public GameObject m_3dScene;
    /// <summary>
    /// -1 means no card, and Update uses it to choose between the two closing panels.
    /// </summary>
    private int cardId = -1;
    /// <summary>
    /// Both timers are armed in AnimationComplete and polled in Update: 2.6 s until the model load
    /// and 6 s until the panel switch.
    /// </summary>
    private BattleClient.TimePoint timeToCompleteState = new BattleClient.TimePoint();
    private BattleClient.TimePoint timeToShowHeroteState = new BattleClient.TimePoint();

    public void AnimationComplete()
    {
        m_effect.SetActive(true);
        m_3dScene.SetActive(false);
        timeToCompleteState.Reset(6f);
        timeToShowHeroteState.Reset(2.6f);
        if (DataMgr.DataManager.getCallRewardData().callType)
        {
            audioName = "Audios/ui/U_0013";
        }
        else
        {
            audioName = "Audios/ui/U_0014";
        }
        SingletonMonoBehaviour<AudioManager>.me.Play(audioName, AudioManager.ChannelName.TiShi, false, false);
    }

    public void reset(int id)
    {
        // Must be set before the 2.6-second timer fires, because Update reads this id to pick the
        // model from the card table.
        cardId = id;
        Debuger.Log(base.gameObject.GetComponent<Animation>().isPlaying);
        base.gameObject.GetComponent<Animation>().Play("shangkan");
        this.m_camera.GetComponent<CameraController>().enabled = true;
    }

    private void Start()
    {
        m_effect.SetActive(false);
    }

    private void Update()
    {
        if (timeToShowHeroteState.Try())
        {
            this.LoadModel(Singleton<Table<CardTableData>>.me.GetById(this.cardId).ModelName[0], this.m_modelTransform.transform, this.cardId);
        }
        if (timeToCompleteState.Try())
        {
            Debuger.Log("---------------------------------------" + timeToCompleteState.Try());
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0015", AudioManager.ChannelName.TiShi, false, false);
            if (this.cardId != -1)
            {               
                PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = null;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel, null, true);
                // Clearing the id and then resetting the camera, effect and scene undoes what
                // reset and AnimationComplete set up.
                this.cardId = -1;
                base.gameObject.GetComponent<CallCardAnimationEvent>().m_callCardCtl = null;
                this.m_camera.GetComponent<CameraController>().enabled = false;
                Quaternion localRotation = this.m_camera.transform.localRotation;
                this.m_camera.transform.localRotation = new Quaternion(0f, 180f, 0f, localRotation.w);
                this.m_camera.transform.localPosition = Vector3.zero;
                this.m_effect.SetActive(false);
                this.m_3dScene.SetActive(true);
                // The model can be missing if the load has not called back yet, and only the
                // instance held in model is destroyed.
                if (this.model != null)
                {
                    UnityEngine.Object.Destroy(this.model);
                }
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallRewardPanel, null, true);
            }
        }
    }

    private void LoadModel(string modelName, Transform trans, int id)
    {
        ModelObjectInfo info = new ModelObjectInfo
        {
            vecPos = Vector3.zero,
            vecScale = Vector3.one,
            fAngle = 0f,
            tranParent = trans,
            strModelName = modelName
        };
        ActorModelInfo info2 = new ActorModelInfo();
        info2.objectInfo = info;
        info2.callBack = new ActorModelInfo.CallBack(this.CreateModelOjbect);
        ActorModelInfo infoModel = info2;
        Singleton<ActorResMgr>.me.LoadActorModel(modelName, infoModel);
    }

    private void CreateModelOjbect(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        // Rotation, scale and position are set locally after parenting, so the model sits at the
        // anchor's origin; vecPos is zero as built by LoadModel.
        model = UnityEngine.Object.Instantiate(objPreb) as GameObject;
        model.transform.parent = objectInfo.tranParent;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        model.transform.localPosition = objectInfo.vecPos;
        model.name = objectInfo.strModelName;
        AnimPlayCtrl ctrl = model.AddComponent<AnimPlayCtrl>();
        ctrl.StartAnim = "win";
        ctrl.LoopAnim = "idle";
        ctrl.Init();
    }
}
