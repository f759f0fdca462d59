/*
 * Stages the expedition scene shown before each battle. It plays music, asks the server for the
 * expedition state, then copies the player's lineup and the current stage's enemies from UserData.
 * If needed it loads the battle scene first, then picks one of four presentations by progress: 0
 * is the first visit, 9 the final stage, 10 finished, and any other value a regular stage. Each
 * presentation runs InitAnchor, places the anchor transforms through ResetPosPosition and the
 * camera from preset arrays, then loads models at named station transforms. Timed callbacks,
 * tweens and LerpTransform then run until ExpedPanel is shown. All steps share state through
 * fields set in OnOpenHandle, and InitAnchor must run before any presentation because it resolves
 * the anchors and re-creates the position-definition objects the presentations move.
 */
using System.Collections.Generic;
using UnityEngine;
using DataMgr;
using BattleClient;
using Client;
using Client.Data;
using Net;
using Net.Data;
using UI;

public class ExpedBeforeBattle : Singleton<ExpedBeforeBattle>
{
    /// <summary>
    /// First-visit timing: the lineup stands for 1s, is mirrored, and 0.5s later runs for 3s while
    /// the camera pans.
    /// </summary>
    private const float time_FirstStay = 1.0f;
    private const float time_FirstMove = 3f;
    private const float time_FirstMirrorStar = 0.5f;

    /// <summary>
    /// Length of the role run and of the camera move and rotation in the final-stage presentation.
    /// </summary>
    private const float time_EndMove = 4f;

    /// <summary>
    /// Delays for the first visit, counted from MirrorOver: the door opens 0.5s and closes 1.0s
    /// after that call.
    /// </summary>
    private const float time_OpenDoorleft = 0.5f;
    private const float time_CloseDoorleft = 1.0f;

    /// <summary>
    /// Delays for the final stage, counted from EndHandle: the door opens at 1.0s and closes at
    /// 3.0s.
    /// </summary>
    private const float time_OpenDoorright = 1.0f;
    private const float time_CloseDoorright = 3.0f;

    /// <summary>
    /// Scene loaded by SwitchScene when a scene switch was requested.
    /// </summary>
    private const string SCENE_NAME = "shengbeizhanzheng02";
    private ExpdEnemyCards m_TargetCards;
    private Dictionary<int, ExpdCardsInfo> m_TargetCardsInfo;

    private GameObject pCamera;
    private GameObject pMen;

    /// <summary>
    /// Camera local positions and Euler angles share indexes: 0 is the first-visit start, 1 the
    /// regular view and the first-visit end, 2 the final and finished view. Index 3 is not read in
    /// this class.
    /// </summary>
    private Vector3[] pCameraPos = new Vector3[] { new Vector3(-17f, 6f, -30f), new Vector3(0f, 6f, -30f), new Vector3(28f, 9f, -40f), new Vector3(47f, 24f, -100f) };
    private Vector3[] pCameraRos = new Vector3[] { new Vector3(11f, 0f, 0f), new Vector3(11f, 0f, 0f), new Vector3(11f, -12f, 0f), new Vector3(7f, -8f, 0f) };
    /// <summary>
    /// Six local positions for the anchor transforms. ResetPosPosition uses pPosVecs when
    /// Game.Ins.fScreenPx is above 1.35, otherwise pPosVecs1, which puts the role and monster
    /// anchors at ±2.5 instead of -3.5/3.5.
    /// </summary>
    private Vector3[] pPosVecs = new Vector3[] { new Vector3(-15.5f, 0f, -3f), new Vector3(-3.5f, 0f, -3f), new Vector3(3.5f, 0f, -3f), new Vector3(15f, 0f, -3f), new Vector3(22f, 0f, -3f), new Vector3(30f, 0f, -3f) };
    private Vector3[] pPosVecs1 = new Vector3[] { new Vector3(-15.5f, 0f, -3f), new Vector3(-2.5f, 0f, -3f), new Vector3(2.5f, 0f, -3f), new Vector3(15.5f, 0f, -3f), new Vector3(22f, 0f, -3f), new Vector3(30f, 0f, -3f) };

    /// <summary>
    /// Lineup used on the first visit in place of the saved Embattle. It has seven slots like
    /// m_SelfCards, and 0 marks an empty slot.
    /// </summary>
    private int[] tempFirstCards = new int[] { 1035, 1001, 1040, 1010, 1003, 0, 0 };
    /// <summary>
    /// Card ids by slot. LoadSeltModels passes the slot index to LoadModel as the station index.
    /// </summary>
    private int[] m_SelfCards = new int[7];

    /// <summary>
    /// Set when progress is 0; OnSwitchSceneOver checks it before the other cases.
    /// </summary>
    private bool isFirst;
    private bool isBattleOver;//是否刚刚结算
    /// <summary>
    /// Copied from Expd.Progress and used as the index into EnemyCards and EnemyCardsInfo.
    /// </summary>
    private int currentProgress;


    /// <summary>
    /// When false, the current scene is kept and OnSwitchSceneOver is called directly.
    /// </summary>
    private bool isNeedSwitchScene;
    /// <summary>
    /// Progress 10: no enemy data is read and OverHandle is used.
    /// </summary>
    private bool isOver;
    /// <summary>
    /// Progress 9: EndHandle is used, and ResetScenePos picks the TenInBattle layout.
    /// </summary>
    private bool isEnd;

    private BattleClient.BattleData m_currentBattleData = null;
    /// <summary>
    /// Roots returned by LoadModel. ClearScene and LoadSeltModels empty selfModels, but only
    /// LoadTargetModels empties targetModels.
    /// </summary>
    private List<GameObject> selfModels = new List<GameObject>();
    private List<GameObject> targetModels = new List<GameObject>();

    /// <summary>
    /// Prefab names loaded from Resources under "BattleSystem/". InitAnchor also looks for their
    /// "(Clone)" instances left in the scene and destroys them.
    /// </summary>
    private string posMonster = "MosterPosDefine";
    private string posRole = "RolePosDefine";

    private GameObject objRoleDefinePos;
    private GameObject objMonsterDefinePos;

    /// <summary>
    /// Anchors found under the object tagged BattleInformations. ResetPosPosition moves them for
    /// each stage type.
    /// </summary>
    private Transform trsBeginPos;
    private Transform trsMonsterPos;
    private Transform trsRolePos;
    private Transform trsEndPos;
    public Transform trsWinPos;
    private Transform trsBattleInformation;
    /// <summary>
    /// Set later by CreateMuBeiModelOjbect, because the model loads through a callback.
    /// </summary>
    private GameObject mubeiBox;

    /// <summary>
    /// Layouts for ResetPosPosition. Each later type moves the four anchors one step further along
    /// the six preset positions.
    /// </summary>
    private enum PosType
    {
        OneToNine,
        TenBeforBattle,
        TenInBattle,
    }
    /// <summary>
    /// Public entry point. The flag is stored here and read in SwitchScene once the "expd/open"
    /// response reaches OnOpenHandle.
    /// </summary>
    public void StartExpedMain(bool isNeedSwitchScene)
    {
        SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/shengbeizhanzheng", AudioManager.ChannelName.BgMusic, true, false);
        SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("expd/open", OnOpenHandle, false, new UrlParam[0]);
        this.isNeedSwitchScene = isNeedSwitchScene;
    }

    /// <summary>
    /// Flags are set first because SetCrusaData, FillCards and the presentation handlers all read
    /// them.
    /// </summary>
    private void OnOpenHandle(List<MsgData> listData)
    {
        isBattleOver = false;
        currentProgress = UserData.me.player.Expd.Progress;
        isFirst = (currentProgress == 0);
        isEnd = currentProgress == 9;
        isOver = currentProgress == 10;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.ActivityMainScenePanel);
        SetCrusaData();
        FillCards();
        SwitchScene();
    }



    /// <summary>
    /// Copies the current stage's enemy cards and their info into the crusade data. At progress 10
    /// nothing is copied.
    /// </summary>
    private void SetCrusaData()
    {
        if (isOver) return;
        int id = UserData.me.player.Expd.Progress;
        // Progress is the index into the per-stage enemy arrays; for example, progress 3 selects
        // EnemyCards[3].
        DataManager.getCrusadeData().mExpdEnemyCards = UserData.me.player.Expd.EnemyCards[id];
        DataManager.getCrusadeData().mExpdEnemyCardsHP = UserData.me.player.Expd.EnemyCardsInfo[id];
        DataManager.getCrusadeData().mId = id;
        DataManager.getCrusadeData().mFlag = 0;
    }

    private void FillCards()
    {
        // On the first visit the tempFirstCards array itself is assigned. Otherwise Embattle is
        // cloned, so m_SelfCards is a separate array from the saved lineup.
        m_SelfCards = isFirst ? tempFirstCards : (UserData.me.player.Expd.Embattle.Clone() as int[]);
        // The lineup is filled even at progress 10, because OverHandle still shows the player's
        // models.
        if (isOver) return;
        int id = UserData.me.player.Expd.Progress;
        m_TargetCards = UserData.me.player.Expd.EnemyCards[id];
        m_TargetCardsInfo = UserData.me.player.Expd.EnemyCardsInfo[id];
    }

    /// <summary>
    /// With a switch, persistent objects are kept, the load callback is registered, and a
    /// BattleData is built so SceneResPreLoad can start before the scene loads. OnSwitchSceneOver
    /// removes the callback.
    /// </summary>
    private void SwitchScene()
    {
        if (isNeedSwitchScene)
        {
            Game.Ins.DontDestroyOnloadObject();
            Game.Ins.RegisterSceneLoadOver(OnSwitchSceneOver);
            m_currentBattleData = CreateBattleData();
            SceneResPreLoad.me.StartUp(m_currentBattleData);
            Game.Ins.LoadSceneByName(m_currentBattleData.battleSceneForOnlyOneWave, true);
        }
        else OnSwitchSceneOver();
    }
    /// <summary>
    /// Minimal battle data: seven empty role slots, one wave, the expedition battle type and the
    /// scene name. Here it only feeds the preloader and the scene load.
    /// </summary>
    private BattleClient.BattleData CreateBattleData()
    {
        BattleClient.BattleData battleData = new BattleClient.BattleData();
        battleData.Reset();
        battleData.roles = new BattleInterface.RoleData[7];
        battleData.battleType = BattleInterface.BattleType.BattleType_Exped;
        battleData.waveCount = 1;
        battleData.battleSceneForOnlyOneWave = SCENE_NAME;
        return battleData;
    }



    /// <summary>
    /// Picks the layout and presentation from the flags. For example, progress 9 is not first or
    /// over, so isEnd selects TenBeforBattle and EndHandle.
    /// </summary>
    private void OnSwitchSceneOver()
    {
        if (isNeedSwitchScene)
            Game.Ins.UnRegisterSceneLoadOver(OnSwitchSceneOver);
        InitAnchor();

        if (isFirst)
        {
            ResetPosPosition(PosType.OneToNine);
            FirstHandle();
        }
        else
        {
            if (isOver)
            {
                ResetPosPosition(PosType.TenBeforBattle);
                OverHandle();
            }
            else if (isEnd)//9->10
            {
                ResetPosPosition(PosType.TenBeforBattle);
                EndHandle();
            }
            else//n->n+1
            {
                ResetPosPosition(PosType.OneToNine);
                OtherHanle();
            }
        }


    }
    /// <summary>
    /// Order matters. ClearScene first destroys the previous definition objects. Then the anchors
    /// are found in the current scene, leftover clones are removed by name, and fresh definition
    /// objects are created under RolePos and MonsterPos with their local transforms reset.
    /// </summary>
    private void InitAnchor()
    {
        ClearScene();
        pCamera = GameObject.Find("CameraAnchor1");
        pMen = GameObject.Find("men");
        trsBattleInformation = GameObject.FindGameObjectWithTag("BattleInformations").transform;
        trsBeginPos = trsBattleInformation.FindChild("BeginPos");
        trsRolePos = trsBattleInformation.FindChild("RolePos");
        trsMonsterPos = trsBattleInformation.FindChild("MonsterPos");
        trsEndPos = trsBattleInformation.FindChild("EndPos");
        trsWinPos = trsBattleInformation.FindChild("WinPos");
        //RolePosDefine(Clone)
        Transform objRolePos = trsBattleInformation.FindChild("RolePosDefine(Clone)");
        // The role clone is searched directly under BattleInformations, the monster clone under
        // MonsterPos.
        Transform objMonsterPos = trsBattleInformation.FindChild("MonsterPos").FindChild("MosterPosDefine(Clone)");
        if (objRolePos != null)
        {
            GameObject.DestroyImmediate(objRolePos.gameObject);
        }
        if (objMonsterPos != null)
        {
            GameObject.DestroyImmediate(objMonsterPos.gameObject);
        }
        ClearBox();
        objRoleDefinePos = (GameObject)GameObject.Instantiate(Resources.Load("BattleSystem/" + posRole));
        objRoleDefinePos.transform.parent = trsRolePos;
        objRoleDefinePos.transform.ResetLocal();
        objMonsterDefinePos = (GameObject)GameObject.Instantiate(Resources.Load("BattleSystem/" + posMonster));
        objMonsterDefinePos.transform.parent = trsMonsterPos;
        objMonsterDefinePos.transform.ResetLocal();


    }
    /// <summary>
    /// Destroys both definition objects and empties selfModels. targetModels is left as it is.
    /// </summary>
    public void ClearScene()
    {
        if (objRoleDefinePos != null)
        {
            GameObject.DestroyImmediate(objRoleDefinePos);
            objRoleDefinePos = null;
        }
        if (objMonsterDefinePos != null)
        {
            GameObject.DestroyImmediate(objMonsterDefinePos);
            objMonsterDefinePos = null;
        }
        selfModels.Clear();
    }
    public void ClearBox()
    {
        if (mubeiBox != null)
        {
            GameObject.DestroyImmediate(mubeiBox);
            mubeiBox = null;
        }
    }

    /// <summary>
    /// First visit: roles start at BeginPos with the camera at preset 0. After time_FirstStay the
    /// chain goes on through StayOver and MirrorOver.
    /// </summary>
    private void FirstHandle()
    {
        objRoleDefinePos.transform.position = trsBeginPos.position;
        pCamera.transform.localPosition = pCameraPos[0];
        pCamera.transform.localEulerAngles = pCameraRos[0];
        LoadSeltModels();
        Game.Ins.InvokeFun(StayOver, time_FirstStay);

    }
    /// <summary>
    /// Mirrors the lineup, then waits time_FirstMirrorStar before the run starts.
    /// </summary>
    private void StayOver()
    {
        MirrorSelfModels();
        Game.Ins.InvokeFun(MirrorOver, time_FirstMirrorStar);
    }
    /// <summary>
    /// Starts the run, the camera pan and the left-door timing together.
    /// </summary>
    private void MirrorOver()
    {
        RoleMoveFirst();
        MoveCameraFirst();
        ShowDoor(time_OpenDoorleft, time_CloseDoorleft);
    }
    /// <summary>
    /// Negates the z scale of each loaded root. First-visit models are loaded with z scale -1, so
    /// this turns them to +1. A null entry is logged with the lineup string.
    /// </summary>
    private void MirrorSelfModels()
    {
        for (int i = 0; i < selfModels.Count; i++)
        {
            GameObject obj = selfModels[i];
            if (obj != null)
            {
                Vector3 scal = obj.transform.localScale;
                scal.z = -1.0f * scal.z;
                obj.transform.localScale = scal;
            }
            else
            {
                string strSelfCards = GetShowSelfCards();
                UnityEngine.Debug.LogWarning("Error MirrorSelfModels:num(" + i + "),strSelfCards(" + strSelfCards + "),selfModels(" + selfModels.Count + ")");
            }
        }
    }
    /// <summary>
    /// Builds a comma-joined list of the nonzero ids in slots 0 to Length-2. For example, {1035,
    /// 1001, 0, …} gives "1035,1001,".
    /// </summary>
    private string GetShowSelfCards()
    {
        string strSelfCards = string.Empty;
        for (int i = 0; i < m_SelfCards.Length - 1; i++)
        {
            if (m_SelfCards[i] != 0)
            {
                strSelfCards = strSelfCards + m_SelfCards[i].ToString() + ",";
            }
        }
        return strSelfCards;
    }
    /// <summary>
    /// A new TweenPosition is added on each call. CameraMoveFinishFirst removes it when it
    /// finishes.
    /// </summary>
    private void MoveCameraFirst()
    {
        TweenPosition tweePos = pCamera.AddComponent<TweenPosition>();
        tweePos.from = pCamera.transform.localPosition;
        tweePos.to = pCameraPos[1];
        tweePos.duration = time_FirstMove;
        tweePos.AddOnFinished(CameraMoveFinishFirst);
        tweePos.PlayForward();
    }
    /// <summary>
    /// Snaps the camera to the exact target, then loads the enemies, which starts their approach
    /// and leads to the panel.
    /// </summary>
    private void CameraMoveFinishFirst()
    {
        pCamera.transform.localPosition = pCameraPos[1];
        UnityEngine.Object.Destroy(pCamera.GetComponent<TweenPosition>());
        LoadTargetModels();
    }
    /// <summary>
    /// Adds ModelPlayAnimation to each model's first child, playing "run" then "idle" over the move
    /// time.
    /// </summary>
    private void RoleMoveFirst()
    {
        float time = time_FirstMove;
        for (int i = 0; i < selfModels.Count; i++)
        {
            GameObject objModel = selfModels[i];
            if (objModel != null)
            {
                ModelPlayAnimation modelAnimation = objModel.transform.GetChild(0).gameObject.AddComponent<ModelPlayAnimation>();
                modelAnimation.Begin("run", "idle", 0f, time);
            }
        }
        objRoleDefinePos.transform.position = trsBeginPos.position;
        // Moves the role definition object from BeginPos to RolePos over the same time as the run
        // animation.
        LerpTransform.Begin(objRoleDefinePos, trsBeginPos, trsRolePos, time, 0f, true);
    }

    /// <summary>
    /// Regular stage: the camera is placed at preset 1, own models load in place, and the enemies
    /// walk in before the panel opens.
    /// </summary>
    private void OtherHanle()
    {
        pCamera.transform.localPosition = pCameraPos[1];
        pCamera.transform.localEulerAngles = pCameraRos[1];
        LoadSeltModels();
        LoadTargetModels();
    }

    /// <summary>
    /// Final stage: roles run from BeginPos to MonsterPos while the camera moves to preset 2. The
    /// enemies stand at EndPos without walking in, and the right-door timing applies.
    /// </summary>
    private void EndHandle()
    {
        objRoleDefinePos.transform.position = trsBeginPos.position;
        objMonsterDefinePos.transform.position = trsEndPos.position;
        pCamera.transform.localPosition = pCameraPos[1];
        pCamera.transform.localEulerAngles = pCameraRos[1];
        LoadSeltModels();
        RoleMoveEnd();
        LoadDragonModel();
        MoveCameraEnd();
        ShowDoor(time_OpenDoorright, time_CloseDoorright);
    }
    private void RoleMoveEnd()
    {
        float time = time_EndMove;
        for (int i = 0; i < selfModels.Count; i++)
        {
            GameObject objModel = selfModels[i];
            if (objModel != null)
            {
                ModelPlayAnimation modelAnimation = objModel.transform.GetChild(0).gameObject.AddComponent<ModelPlayAnimation>();
                modelAnimation.Begin("run", "idle", 0f, time);
            }
        }
        objRoleDefinePos.transform.position = trsBeginPos.position;
        LerpTransform.Begin(objRoleDefinePos, trsBeginPos, trsMonsterPos, time, 0f, true);
    }
    /// <summary>
    /// Two tweens with the same duration. Only the position tween has a finished callback, and that
    /// callback removes both.
    /// </summary>
    private void MoveCameraEnd()
    {
        TweenRotation tweenRot = pCamera.AddComponent<TweenRotation>();
        tweenRot.from = pCamera.transform.localEulerAngles;
        tweenRot.to = pCameraRos[2];
        tweenRot.duration = time_EndMove;
        tweenRot.PlayForward();

        TweenPosition tweePos = pCamera.AddComponent<TweenPosition>();
        tweePos.from = pCamera.transform.localPosition;
        tweePos.to = pCameraPos[2];
        tweePos.duration = time_EndMove;
        tweePos.AddOnFinished(CameraMoveFinishEnd);
        tweePos.PlayForward();
    }
    /// <summary>
    /// Snaps both position and rotation to preset 2 before removing the tweens and showing
    /// ExpedPanel.
    /// </summary>
    private void CameraMoveFinishEnd()
    {
        pCamera.transform.localPosition = pCameraPos[2];
        pCamera.transform.localEulerAngles = pCameraRos[2];
        UnityEngine.Object.Destroy(pCamera.GetComponent<TweenPosition>());
        UnityEngine.Object.Destroy(pCamera.GetComponent<TweenRotation>());
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ExpedPanel);
    }

    /// <summary>
    /// Finished expedition: roles stand at MonsterPos, no enemies are loaded, and the panel opens
    /// at once.
    /// </summary>
    private void OverHandle()
    {
        objRoleDefinePos.transform.position = trsMonsterPos.position;
        pCamera.transform.localPosition = pCameraPos[2];
        pCamera.transform.localEulerAngles = pCameraRos[2];
        LoadSeltModels();
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ExpedPanel);
    }

    /// <summary>
    /// Used when the lineup has no cards. The model loads through ActorResMgr, and
    /// CreateMuBeiModelOjbect places it under CoinBox1.
    /// </summary>
    private void LoadMuBeiModels()
    {
        Transform tran = trsBattleInformation.FindChild("CoinBox1");
        ModelObjectInfo objInf = new ModelObjectInfo();
        objInf.vecPos = Vector3.zero;
        objInf.vecScale = Vector3.one;
        objInf.tranParent = tran;
        var info = new ActorModelInfo();
        info.objectInfo = objInf;
        info.callBack = CreateMuBeiModelOjbect;
        Singleton<ActorResMgr>.me.LoadActorModel("g001_mubei", info);
    }
    private void CreateMuBeiModelOjbect(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        mubeiBox = GameObject.Instantiate(objPreb) as GameObject;
        mubeiBox.transform.parent = objectInfo.tranParent;
        mubeiBox.transform.ResetLocal();        
    }


    /// <summary>
    /// Reads slots 0 to Length-2, so slots 0–5 of the seven. The model name is the table's first
    /// ModelName, replaced by the owned card's GetModelName when the player has that card.
    /// </summary>
    private void LoadSeltModels()
    {
        selfModels.Clear();
        // On the first visit, while isBattleOver is false, models load with z scale -1, and
        // MirrorSelfModels later flips them.
        int isMirror = (isFirst && !isBattleOver) ? -1 : 1;
        bool isLoad = false;
        for (int i = 0; i < m_SelfCards.Length - 1; i++)
        {
            if (m_SelfCards[i] != 0)
            {
                CardTableData tempData = Singleton<Table<CardTableData>>.me.GetById(m_SelfCards[i]);
                string strRes = tempData.ModelName[0];
                Client.Data.Card card = Client.Data.CardList.me.GetSingleCard(m_SelfCards[i]);
                if (card != null)
                    strRes = card.GetModelName();
                selfModels.Add(LoadModel(i, isMirror, strRes, tempData.ModelScale));
                isLoad = true;
            }
        }
        // If every slot read is 0, the box model is shown instead.
        if (!isLoad) LoadMuBeiModels();
    }


    /// <summary>
    /// Places the final-stage enemies without movement. They are not added to targetModels, so
    /// ClearRoleModels does not hide them.
    /// </summary>
    private void LoadDragonModel()
    {
        for (int i = 0; i < m_TargetCards.Cards.Length; i++)
        {
            // Cards with no info entry are left out, as in LoadTargetModels. Only enemies with
            // HP above zero are shown.
            if (m_TargetCards.Cards[i] != null && m_TargetCardsInfo.ContainsKey(m_TargetCards.Cards[i].Id) && m_TargetCardsInfo[m_TargetCards.Cards[i].Id].Hp > 0)
            {
                CardTableData tempData = Singleton<Table<CardTableData>>.me.GetById(m_TargetCards.Cards[i].Id);
                string strRes = GetCardModelName(m_TargetCards.Cards[i]);
                // Enemy slot i uses station 9 + i, so slot 0 goes to station 9. Because LoadModel
                // negates x scale above index 8, enemies face the other way.
                LoadModel(9 + i, 1, strRes, tempData.ModelScale);
            }
        }
    }

    /// <summary>
    /// Uses the same filter as LoadDragonModel but keeps the roots in targetModels, then starts
    /// their walk-in through RoleMove.
    /// </summary>
    private void LoadTargetModels()
    {
        targetModels.Clear();
        for (int i = 0; i < m_TargetCards.Cards.Length; i++)
        {
            if (m_TargetCards.Cards[i] != null && m_TargetCardsInfo.ContainsKey(m_TargetCards.Cards[i].Id) && m_TargetCardsInfo[m_TargetCards.Cards[i].Id].Hp > 0)
            {
                CardTableData tempData = Singleton<Table<CardTableData>>.me.GetById(m_TargetCards.Cards[i].Id);
                string strRes = GetCardModelName(m_TargetCards.Cards[i]);
                targetModels.Add(LoadModel(9 + i, 1, strRes, tempData.ModelScale));
            }
        }
        RoleMove();
    }
    /// <summary>
    /// When Foster is present with Level above 0, the first FosterModelName is used; otherwise the
    /// first ModelName.
    /// </summary>
    private string GetCardModelName(Net.Data.Card cardInfo)
    {
        CardTableData tempData = Singleton<Table<CardTableData>>.me.GetById(cardInfo.Id);
        string strRes = tempData.ModelName[0];
        if (cardInfo.Foster != null && cardInfo.Foster.Level > 0)
            strRes = tempData.FosterModelName[0];
        return strRes;
    }

    /// <summary>
    /// Builds an empty "Model" root, instantiates the prefab under it with an idle LoopAnimation,
    /// strips "(Clone)" from its name, and parents the root to the station object. For example, an
    /// enemy at index 10 with scale 1.2 gets (-1.2, 1.2, 1.2), and a first-visit own model with
    /// scale 1 gets (1, 1, -1).
    /// </summary>
    private GameObject LoadModel(int posIndex, int isMirror, string strModelName,float fModelScale)
    {
        GameObject initModelRoot = new GameObject("Model");
        GameObject prefab = Singleton<ActorResMgr>.me.GetActorRes(strModelName);
        GameObject modelInstance = GameObject.Instantiate(prefab) as GameObject;
        LoopAnimation iloop = modelInstance.AddComponent<LoopAnimation>();
        iloop.m_state = "idle";
        modelInstance.transform.parent = initModelRoot.transform;
        modelInstance.transform.ResetLocal();
        modelInstance.name = modelInstance.name.Replace("(Clone)", string.Empty);
        // The int index is cast to Stations, and its ToString name must match a child object under
        // BattleInformations.
        Transform tran = GetRoleTransform((BattleInterface.Stations)posIndex);
        initModelRoot.transform.parent = tran;
        // Indexes 9 and up are enemy stations, so x is negated for them.
        int posScale = posIndex > 8 ? -1 : 1;
        initModelRoot.transform.localScale = new Vector3(posScale * fModelScale, fModelScale, isMirror * fModelScale);
        initModelRoot.transform.localPosition = Vector3.zero;
        initModelRoot.transform.localRotation = Quaternion.identity;
        return initModelRoot;
    }

    /// <summary>
    /// Finds the station object by name anywhere under trsBattleInformation.
    /// </summary>
    private Transform GetRoleTransform(BattleInterface.Stations station)
    {
        GameObject posObj = Utils.FindGameObjectInChildren(station.ToString(), trsBattleInformation);
        return posObj.transform;
    }
    /// <summary>
    /// Only hides the roots; both lists keep their entries.
    /// </summary>
    public void ClearRoleModels()
    {
        for (int i = 0; i < selfModels.Count; i++)
        {
            if (selfModels[i] != null)
            {
                selfModels[i].SetActive(false);
            }
        }
        for (int i = 0; i < targetModels.Count; i++)
        {
            if (targetModels[i] != null)
            {
                targetModels[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Enemies run for 2s while the monster definition object moves from EndPos to MonsterPos.
    /// MoveOverHandle fires at the same 2s mark.
    /// </summary>
    private void RoleMove()
    {
        float time = 2f;
        for (int i = 0; i < targetModels.Count; i++)
        {
            ModelPlayAnimation modelAnimation = targetModels[i].transform.GetChild(0).gameObject.AddComponent<ModelPlayAnimation>();
            modelAnimation.Begin("run", "idle", 0f, time);
        }
        objMonsterDefinePos.transform.position = trsEndPos.position;
        LerpTransform.Begin(objMonsterDefinePos, trsEndPos, trsMonsterPos, time, 0f, true);
        // The panel is scheduled for the same moment the movement ends.
        Game.Ins.InvokeFun(MoveOverHandle, time);
    }
    private void MoveOverHandle()
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ExpedPanel);
    }

    /// <summary>
    /// Public entry after a lost battle: sets the flag, then reopens the expedition without loading
    /// a scene.
    /// </summary>
    public void ToFailHandle()
    {
        isBattleOver = true;
        StartExpedMain(false);
    }


    /// <summary>
    /// Both delays count from the same call, so the door closes after it opens only when time2 is
    /// larger than time1. The door is open while the "men" object is inactive.
    /// </summary>
    private void ShowDoor(float time1 = 0f, float time2 = 0f)
    {

        Game.Ins.InvokeFun(OpenDoor, time1);
        Game.Ins.InvokeFun(CloseDoor, time2);
    }
    private void OpenDoor()
    {
        pMen.SetActive(false);
    }
    private void CloseDoor()
    {
        pMen.SetActive(true);
    }

    /// <summary>
    /// Destroys the definition objects and the box, applies TenInBattle at the final stage and
    /// OneToNine otherwise, and shows the door again.
    /// </summary>
    public void ResetScenePos()
    {
        UnityEngine.Debug.Log("ResetScenePos:");
        GameObject.DestroyImmediate(objRoleDefinePos);
        GameObject.DestroyImmediate(objMonsterDefinePos);
        if (mubeiBox != null)
        {
            GameObject.DestroyImmediate(mubeiBox);
            mubeiBox = null;
        }
        if (isEnd)
        {
            ResetPosPosition(PosType.TenInBattle);
        }
        else
        {
            ResetPosPosition(PosType.OneToNine);
        }
        pMen.SetActive(true);
    }

    /// <summary>
    /// Writes the anchors' local positions from the preset table chosen by screen ratio.
    /// </summary>
    private void ResetPosPosition(PosType type)
    {
        // Above a ratio of 1.35 the wider pPosVecs is used; for example, RolePos lands at x = -3.5
        // instead of -2.5.
        Vector3[] pPoss = Game.Ins.fScreenPx > 1.35f ? (pPosVecs.Clone() as Vector3[]) : (pPosVecs1.Clone() as Vector3[]);
        // OneToNine uses indexes 0–3 for Begin, Role, Monster and End, and puts WinPos at the
        // origin.
        if (type == PosType.OneToNine)
        {
            trsBeginPos.transform.localPosition = pPoss[0];
            trsRolePos.transform.localPosition = pPoss[1];
            trsMonsterPos.transform.localPosition = pPoss[2];
            trsEndPos.transform.localPosition = pPoss[3];
            trsWinPos.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (type == PosType.TenBeforBattle)
        {
            // Moves every anchor one index on. WinPos is left where it was.
            trsBeginPos.transform.localPosition = pPoss[1];
            trsRolePos.transform.localPosition = pPoss[2];
            trsMonsterPos.transform.localPosition = pPoss[3];
            trsEndPos.transform.localPosition = pPoss[4];
        }
        else if (type == PosType.TenInBattle)
        {
            // Moves every anchor two indexes on and puts WinPos at x = 16.
            trsBeginPos.transform.localPosition = pPoss[2];
            trsRolePos.transform.localPosition = pPoss[3];
            trsMonsterPos.transform.localPosition = pPoss[4];
            trsEndPos.transform.localPosition = pPoss[5];
            trsWinPos.transform.localPosition = new Vector3(16, 0, 0);
        }
    }
}
