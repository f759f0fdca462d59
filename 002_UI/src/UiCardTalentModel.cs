/// <summary>
/// Renders a card's 3D character into a UITexture for the talent view and lets the player tap it to
/// play a random action clip. Awake routes the model camera into a render texture shown by
/// txModelTexture and hooks the tap. UpdateUi chooses between the normal and foster model names and
/// calls SwitchModel, which destroys the old model and asks ActorResMgr to load the new one with
/// CreateModelOjbect as the callback. The callback builds and configures the instance and stores it
/// in model, which OnModelClick later reads; until the callback has run, taps do nothing.
/// </summary>
public class UiCardTalentModel : UiCommon
{
    public UnityEngine.Transform    trModelAnchor;           //模型挂点
    public UITexture                   txModelTexture;         //人物Texture
    public UnityEngine.Camera       caModelCamera;            //人物展示相机
    public UnityEngine.Camera       caEffectCamera;           //人物特效相机
    private UnityEngine.RenderTexture rtModelTexture;         //人物模型图片缓存
    private UnityEngine.GameObject  model;                    //人物模型
    private System.Collections.Generic.List<string> listAnims = new System.Collections.Generic.List<string>();
    private string                  curModelName;             //当前模型名

    public void Awake()
    {
        // The null check keeps the render texture and the click hook from being set up twice; the
        // y offset below is still applied on every Awake.
        if (null == rtModelTexture)
        {
            rtModelTexture = new UnityEngine.RenderTexture(512, 512, 8);
            caModelCamera.targetTexture = rtModelTexture;
            caModelCamera.fieldOfView = 70;
            txModelTexture.mainTexture = rtModelTexture;

            UIEventListener.Get(txModelTexture.gameObject).onClick = OnModelClick;
        }

        UnityEngine.Vector3 tempV = base.transform.localPosition;
        tempV.y = -171;
        base.transform.localPosition = tempV;
    }

    public void OnModelClick(UnityEngine.GameObject go)
    {
        if (model == null)
            return;
        UnityEngine.Animation animator = model.GetComponent<UnityEngine.Animation>();
        if (animator == null)
            return;

        // A tap is ignored while any non-idle clip is playing, so actions can't interrupt each
        // other; only idle or no playback lets a new one start.
        if (animator.isPlaying && !animator.IsPlaying("idle"))
            return;

        // listAnims is a reused buffer, rebuilt from the model's current clips on each accepted
        // tap.
        listAnims.Clear();
        foreach (UnityEngine.AnimationState ani in model.GetComponent<UnityEngine.Animation>())
        {
            // Hit, death, control and idle clips are excluded, so only the remaining action clips
            // are candidates.
            if (ani.name.CompareTo("death") != 0 &&
                ani.name.CompareTo("debuff") != 0 &&
                ani.name.CompareTo("behit") != 0 &&
                ani.name.CompareTo("fukong") != 0 &&
                ani.name.CompareTo("jifei") != 0 &&
                ani.name.CompareTo("spell02") != 0 &&
                ani.name.CompareTo("idle") != 0)
            {
                listAnims.Add(ani.name);
            }
        }

        if (listAnims.Count == 0)
            return;

        // The integer Range excludes its upper bound, so with 3 candidates the index is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, listAnims.Count);
        animator.Play(listAnims[index]);
    }

    public override void UpdateUi()
    {
        bool isMedicine = false;
        CardTableData card = Singleton<Client.Data.UiCardData>.me.card.data;
        if (Singleton<Client.Data.UserData>.me.player.Cards.ContainsKey(card.Id))
        {
            Net.Data.Card hasCard = Singleton<Client.Data.UserData>.me.player.Cards[card.Id];
            // The challenge flag is only consulted when the player owns this card; an unowned card
            // always shows the normal model.
            if ((hasCard != null && hasCard.Foster != null && hasCard.Foster.Level > 0) || DataMgr.DataManager.getChallengeData().isFromChanlenge)
            {
                isMedicine = true;
            }
        }

        // Only the first entry of each model-name array is used.
        SwitchModel(isMedicine ? card.FosterModelName[0] : card.ModelName[0]);
    }

    public void SwitchModel(string modelName)
    {
        // Reloads only when no model exists or the name differs; since model stays null until the
        // callback runs, a repeat call with the same name before then requests another load.
        if (model == null || string.CompareOrdinal(curModelName, modelName) != 0)
        {
            if (model != null)
                UnityEngine.Object.Destroy(model);
            curModelName = modelName;

            // CreateModelOjbect reads only tranParent and vecPos from this info; it resets
            // rotation and scale itself, so vecScale and fAngle have no effect there.
            ModelObjectInfo objectInfo = new ModelObjectInfo();
            objectInfo.vecPos = new UnityEngine.Vector3(-0.559f, -0.370f, -0.969f);
            objectInfo.vecScale = UnityEngine.Vector3.one;
            objectInfo.fAngle = 0;
            objectInfo.tranParent = trModelAnchor;

            ActorModelInfo actorModelInfo = new ActorModelInfo();
            actorModelInfo.objectInfo = objectInfo;
            actorModelInfo.callBack = CreateModelOjbect;
            Singleton<ActorResMgr>.me.LoadActorModel(modelName, actorModelInfo);
        }
    }

    private void CreateModelOjbect(UnityEngine.GameObject objPreb, ModelObjectInfo objectInfo)
    {
        model = UnityEngine.Object.Instantiate(objPreb) as UnityEngine.GameObject;
        model.transform.parent = objectInfo.tranParent;
        model.transform.localRotation = UnityEngine.Quaternion.identity;
        model.transform.localScale = UnityEngine.Vector3.one;
        model.transform.localPosition = objectInfo.vecPos;

        // Every transform under the tagged effect node is moved to layer 12.
        UnityEngine.Transform tranEffect = model.transform.FindChildWithTag("Effect");  //特效特殊处理
        if (tranEffect != null)
        {
            UnityEngine.Transform[] tranEffChildren = tranEffect.GetComponentsInChildren<UnityEngine.Transform>();
            foreach (UnityEngine.Transform item in tranEffChildren)
            {
                item.gameObject.layer = 12;
            }
        }

        // The collider is fixed in model-local space at 0.5 by 1.55 by 0.6 units, centred 0.82 up,
        // roughly enclosing a standing figure.
        UnityEngine.BoxCollider collider = model.AddComponent<UnityEngine.BoxCollider>();
        collider.center = new UnityEngine.Vector3(0f, 0.82f, 0f);
        collider.size = new UnityEngine.Vector3(0.5f, 1.55f, 0.6f);
        LoopAnimation loopAni = model.AddComponent<LoopAnimation>();
        loopAni.m_state = "idle";
        ModelRotate rotate = model.AddComponent<ModelRotate>();
        rotate.sensitivity = 4f;
        // The rotate component is given the same UITexture that shows the render texture.
        rotate.SetRegionTexture(txModelTexture);

        ParameterDef.SetChildLayer(model.transform, 9);
    }
}
