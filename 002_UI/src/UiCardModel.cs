/*
 * Shows a card's 3D model inside a UI texture: a model camera renders into a RenderTexture that
 * the UITexture displays. SwitchModel asks ActorResMgr to load a model by name. CreateModelOjbect
 * then places the loaded prefab under trModelAnchor, replacing the previous model and adding a
 * collider, an idle loop and drag rotation. Clicking the texture either opens the hero compendium
 * for mdata when enterType is 1, or plays a random non-idle clip on the model. mdata is set only
 * by UpdateUi(CardTableData).
 */
using Client.Data;
using System.Collections.Generic;
using UnityEngine;
using UI;

/// <summary>
/// 卡牌模型显示
/// </summary>

#pragma warning disable 612,618
#pragma warning disable 0114
public class UiCardModel : UiCommon
{
    public Transform trModelAnchor;
    public UITexture txModelTexture;
	public Camera caModelCamera;
	public Camera caEffectCamera;
    public bool isRt = false;
    private RenderTexture rtModelTexture;
    /// <summary>
    /// 三种状态 1 为 图鉴中  0为 卡牌界面， 2为卡牌升级状态
    /// </summary>
    /// 
    public GameObject model;
    private string currentModelName;
    public int enterType;
	public GameObject currentHero=null;
    
    public void Awake()
    {
        // Only the first Awake creates the 512x512 texture with an 8-bit depth buffer. SetRendTex
        // can later replace it with another size and a 15-degree field of view.
        if (null == rtModelTexture)
        {
            rtModelTexture = new RenderTexture(512, 512, 8);
            caModelCamera.targetTexture = rtModelTexture;
            caModelCamera.fieldOfView = 70;
            txModelTexture.mainTexture = rtModelTexture;
            UIEventListener.Get(txModelTexture.gameObject).onClick = OnModelClick;
        }
        Vector3 pos = transform.localPosition;
        pos.y = -171;
        transform.localPosition = pos;
    }
    public void SetRendTex(int x, int y, int o)
    {
        // A new texture is made on each call, and both the camera and the UI texture are pointed
        // at it so they show the same image.
        rtModelTexture = new RenderTexture( x, y, o);
        caModelCamera.targetTexture = rtModelTexture;
        caModelCamera.fieldOfView = 15;
        txModelTexture.mainTexture = rtModelTexture;
        UIEventListener.Get(txModelTexture.gameObject).onClick = OnModelClick;
    }
    List<string> listAnims = new List<string>();

    private CardTableData mdata;

    public void OnModelClick(GameObject go)
    {
        if (enterType == 1)
        {
            new VipHeroBtn(gameObject, mdata);
            DataMgr.DataManager.getHeroTuJianData().InitCardData(mdata.Id);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.UIVipDrawPanel , null, true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroTuJian, null, true);
            Debug.Log("have zhixing this method");
        }
        else
        {
            Animation ani = model.GetComponent<Animation>();
            if( ani == null )
                return;
            // A click is ignored while any clip other than idle is playing, so a running action is
            // not interrupted.
            if (ani.isPlaying && !ani.IsPlaying("idle"))
            {
                return;
            }
            listAnims.Clear();
            // Collects every clip name except idle, death, debuff, behit, fukong, jifei and
            // spell02. If only excluded clips exist, the click does nothing.
            foreach (AnimationState anim in model.GetComponent<Animation>())
            {
                if (anim.name.CompareTo("death") != 0
            && anim.name.CompareTo("debuff") != 0
            && anim.name.CompareTo("behit") != 0
            && anim.name.CompareTo("fukong") != 0
            && anim.name.CompareTo("jifei") != 0
                 && anim.name.CompareTo("spell02") != 0
            && anim.name.CompareTo("idle") != 0)
                {
                    listAnims.Add(anim.name);
                }
            }
			
			if (listAnims.Count == 0)
				return;
						
			// Random.Range with int arguments excludes the upper bound, so the index is always
			// from 0 to Count-1.
			int index = Random.Range(0, listAnims.Count);
			
			ani.Play(listAnims[index]);
			
        }
    }
    public override void UpdateUi()
    {
        SwitchModel(UiCardData.me.card.GetModelName());
    }
    public void UpdateUi(CardTableData data)
    {
        bool isFoster = false;
        mdata = data;
        if (UserData.me.player.Cards.ContainsKey(data.Id))
        {
            Net.Data.Card card = UserData.me.player.Cards[data.Id];
            // The foster model is used when the player owns the card and its foster level is above
            // zero. It is also used when the challenge flow has set isFromChanlenge, as long as
            // the player owns the card. Unowned cards always use ModelName[0].
            isFoster = (card != null && card.Foster != null && card.Foster.Level > 0) || DataMgr.DataManager.getChallengeData().isFromChanlenge;
        }
       SwitchModel(isFoster ? data.FosterModelName[0] : data.ModelName[0]);
        Vector3 pos = transform.localPosition;
        pos.y = -270;
        transform.localPosition = pos;
    }
    /// <summary>
    /// 模型创建方法，切换方法
    /// </summary>
    /// <param name="modelName"></param>
    public void SwitchModel(string modelName)
    {
        // Loading is skipped when the requested name matches the current model and one exists, so
        // repeated UpdateUi calls do not reload it.
        if (null == model || string.CompareOrdinal(currentModelName, modelName) != 0)
        {
            if (null != model)
            {
                Destroy(model);
            }
            // The name is recorded before the asynchronous load finishes, so a second request for
            // the same name during loading is also skipped.
            currentModelName = modelName;

            ModelObjectInfo tp = new ModelObjectInfo();
            tp.vecPos = new Vector3(-0.559f, -0.37f, -0.969f);
            tp.vecScale = Vector3.one;
            tp.fAngle = 0;
            tp.tranParent = trModelAnchor;
            ActorModelInfo tInfo = new ActorModelInfo();
            tInfo.objectInfo = tp;
            tInfo.callBack = CreateModelOjbect;

            ActorResMgr.me.LoadActorModel(modelName, tInfo);
        }
    }
    /// <summary>
    /// 异步创建模型，把轮转碰撞等 加载完毕
    /// </summary>
    /// <param name="objPreb"></param>
    private void CreateModelOjbect(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        // The current model is destroyed again here because the load finishes later, and another
        // model may have been created in the meantime.
        if (null != model)
        {
            Destroy(model);
        }
        model = Instantiate(objPreb) as GameObject;
        model.transform.parent = objectInfo.tranParent;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        model.transform.localPosition = objectInfo.vecPos;

        Transform[] allEffect;
        Transform tf = null;
        
        // The Effect-tagged child and every transform below it are moved to layer 12.
        tf = Extensions.FindChildWithTag(model.transform, "Effect");
        if (tf != null)
        {
            allEffect = tf.GetComponentsInChildren<Transform>();
            foreach (Transform trans in allEffect)
            {
                trans.gameObject.layer =  12;
            }
        }
	
		// The box roughly wraps a standing figure so the model can receive input. ModelRotate
		// turns it with sensitivity 4 and is given txModelTexture as its region.
		BoxCollider boxCollider = model.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0.0f, 0.82f, 0.0f);
		boxCollider.size = new Vector3(0.5f, 1.55f, 0.6f);
		LoopAnimation loop = model.AddComponent<LoopAnimation>();
		loop.m_state = "idle";
		ModelRotate rot = model.AddComponent<ModelRotate>();
		rot.sensitivity = 4;
		rot.SetRegionTexture(txModelTexture);
        model.layer = 9;
        ParameterDef.SetChildLayer(model.transform, 9);
        
    }
}
