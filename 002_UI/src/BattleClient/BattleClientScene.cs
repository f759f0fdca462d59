using UnityEngine;
using System.Collections.Generic;
using BattleInterface;

namespace BattleClient
{
    /// <summary>
    /// The battle's stage in the loaded scene: the battle camera, the scene dressing (tagged
    /// objects, see SceneTag), and the stations the roles stand on. The stations come from the
    /// BattleInformations object (BeginPos, RolePos, MonsterPos, EndPos, WinPos), with the station
    /// sets BattleSystem/RolePosDefine under RolePos and BattleSystem/MosterPosDefine under
    /// MonsterPos, each holding one child per station named after it (PlayerIndex0, ...). An
    /// anchor the scene lacks is made empty at its parent's origin.
    /// </summary>
    public class BattleClientScene : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; null until the component on the battle system object has awakened.
        /// </summary>
        private static BattleClientScene instance = null;

        public Transform trsBeginPos;           // 队伍入场起点
        public Transform trsRolePos;            // 队伍站位
        public Transform trsEndPos;             // 队伍离场终点
        public GameObject objRoleDefinePos;     // 我方站位（随队伍移动）
        public GameObject objMonsterDefinePos;  // 敌方站位（每波重建）

        private Transform trsBattleInformation;
        private Transform trsMonsterPos;
        private Transform trsWinPos;

        private Camera m_BattleCamera;
        private Color m_CameraInitBKColor;
        private float m_fCameraInitFov;

        private GameObject m_objSceneModels;    // 场景模型
        private GameObject m_objSceneModels1;   // 神灵出场时的场景模型
        private GameObject m_objSceneEffects;   // 场景特效

        // Big-skill effects left at their targets until the step ends.
        private List<GameObject> m_listBigDestEffects = new List<GameObject>();

        public static BattleClientScene GetInstance()
        {
            return instance;
        }

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Finds the camera, dressing and anchors of the scene just loaded. The team's station set
        /// is made once and kept (the roles stand on it between waves); the enemy set is made
        /// again whenever the previous wave's was destroyed.
        /// </summary>
        public void InitBattleScene(BattleType battleType)
        {
            Debuger.Log("BattleClientScene.InitBattleScene:battleType(" + battleType + ")");
            InitCamera();
            m_objSceneModels = GameObject.FindGameObjectWithTag(SceneTag.Scene.ToString());
            m_objSceneModels1 = GameObject.Find("Scene1");
            m_objSceneEffects = GameObject.FindGameObjectWithTag(SceneTag.Effect.ToString());

            GameObject objInformation = GameObject.FindGameObjectWithTag("BattleInformations");
            if (objInformation == null)
            {
                objInformation = new GameObject("BattleInformations");
                objInformation.tag = "BattleInformations";
            }
            trsBattleInformation = objInformation.transform;
            trsBeginPos = FindOrAddChild(trsBattleInformation, "BeginPos");
            trsRolePos = FindOrAddChild(trsBattleInformation, "RolePos");
            trsMonsterPos = FindOrAddChild(trsBattleInformation, "MonsterPos");
            trsEndPos = FindOrAddChild(trsBattleInformation, "EndPos");
            trsWinPos = FindOrAddChild(trsBattleInformation, "WinPos");

            if (objRoleDefinePos == null)
            {
                objRoleDefinePos = CreateStations("RolePosDefine", trsRolePos);
            }
            if (objMonsterDefinePos == null)
            {
                objMonsterDefinePos = CreateStations("MosterPosDefine", trsMonsterPos);
            }
            ClearBigDestEffects();
        }

        private void InitCamera()
        {
            m_BattleCamera = null;
            GameObject objCamera = GameObject.FindGameObjectWithTag(SceneTag.Camera.ToString());
            if (objCamera != null)
            {
                m_BattleCamera = objCamera.GetComponent<Camera>();
            }
            if (m_BattleCamera == null)
            {
                m_BattleCamera = Camera.main;
            }
            if (m_BattleCamera == null)
            {
                // A scene without a camera gets one under a camera anchor of its own.
                GameObject objAnchor = new GameObject(SceneTag.CameraAnchor.ToString());
                objAnchor.transform.parent = transform;
                GameObject objNew = new GameObject(SceneTag.Camera.ToString());
                objNew.transform.parent = objAnchor.transform;
                m_BattleCamera = objNew.AddComponent<Camera>();
            }
            m_CameraInitBKColor = m_BattleCamera.backgroundColor;
            m_fCameraInitFov = m_BattleCamera.fieldOfView;
        }

        private GameObject CreateStations(string strDefine, Transform parent)
        {
            GameObject objStations = (GameObject)GameObject.Instantiate(Resources.Load("BattleSystem/" + strDefine));
            objStations.name = strDefine;
            objStations.transform.parent = parent;
            objStations.transform.ResetLocal();
            return objStations;
        }

        private static Transform FindOrAddChild(Transform parent, string name)
        {
            GameObject objFind = Utils.FindGameObjectInChildren(name, parent);
            if (objFind != null)
            {
                return objFind.transform;
            }
            GameObject objNew = new GameObject(name);
            objNew.transform.parent = parent;
            objNew.transform.ResetLocal();
            return objNew.transform;
        }

        /// <summary>
        /// The station a role stands on: stations below MonsterIndex0 are in the team's set, the
        /// others in the enemy set.
        /// </summary>
        public Transform GetRoleTransform(Stations station)
        {
            GameObject objStations = (int)station < (int)Stations.MonsterIndex0 ? objRoleDefinePos : objMonsterDefinePos;
            return FindOrAddChild(objStations.transform, station.ToString());
        }

        /// <summary>
        /// In a KOF battle only one role a side fights at a time (PlayerIndex0-2 against
        /// MonsterIndex0-2, one after another), so those stations are put on the middle one.
        /// </summary>
        public void ChangeKOFStationsTranform()
        {
            if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_KOF)
            {
                return;
            }
            Transform trsSelf = GetRoleTransform(Stations.PlayerIndex1);
            Transform trsTarget = GetRoleTransform(Stations.MonsterIndex1);
            for (int i = 0; i < 3; i++)
            {
                GetRoleTransform((Stations)((int)Stations.PlayerIndex0 + i)).position = trsSelf.position;
                GetRoleTransform((Stations)((int)Stations.MonsterIndex0 + i)).position = trsTarget.position;
            }
        }

        /// <summary>
        /// Where the index-th of count winners runs to: a row across WinPos.
        /// </summary>
        public Transform GetRoleWinBattleTransform(int index, int count)
        {
            string name = "Win" + count + "_" + index;
            GameObject objFind = Utils.FindGameObjectInChildren(name, trsWinPos);
            if (objFind != null)
            {
                return objFind.transform;
            }
            Transform trsWin = FindOrAddChild(trsWinPos, name);
            trsWin.localPosition = new Vector3((index - (count - 1) * 0.5f) * 1.5f, 0f, 0f);
            return trsWin;
        }

        /// <summary>
        /// Shows or hides the effects a monster station carries (a boss's aura), that is every
        /// child of the station but the role's model.
        /// </summary>
        public void SetMonsterEffectVisable(Stations station, bool visible)
        {
            ClientRole role = Singleton<BattleClient>.me.roles != null ? Singleton<BattleClient>.me.roles[(int)station] : null;
            Transform trsStation = GetRoleTransform(station);
            foreach (Transform child in trsStation)
            {
                if (role == null || child.gameObject != role.model)
                {
                    child.gameObject.SetActive(visible);
                }
            }
        }

        public Camera GetBattleCamera()
        {
            return m_BattleCamera;
        }

        public Color GetCameraInitBKColor()
        {
            return m_CameraInitBKColor;
        }

        /// <summary>
        /// How much the camera has zoomed in since the scene was set up (1 unzoomed).
        /// </summary>
        public float GetCameraScalePerNew()
        {
            if (m_BattleCamera.fieldOfView <= 0f)
            {
                return 1f;
            }
            return m_fCameraInitFov / m_BattleCamera.fieldOfView;
        }

        /// <summary>
        /// A camera colour flash (ChangeColor) hides the scene models while it shows and brings
        /// them back when it ends: each call turns them over.
        /// </summary>
        public void ChangeShowBattleBg()
        {
            if (m_objSceneModels != null)
            {
                m_objSceneModels.SetActive(!m_objSceneModels.activeSelf);
            }
        }

        public void ChangeModelsVisible(bool visible)
        {
            if (m_objSceneModels != null)
            {
                m_objSceneModels.SetActive(visible);
            }
        }

        public void ChangeModelsVisible1(bool visible)
        {
            if (m_objSceneModels1 != null)
            {
                m_objSceneModels1.SetActive(visible);
            }
        }

        public void ChangeEffectsVisible(bool visible)
        {
            if (m_objSceneEffects != null)
            {
                m_objSceneEffects.SetActive(visible);
            }
        }

        public void ChangeFogVisible(bool visible)
        {
            RenderSettings.fog = visible;
        }

        /// <summary>
        /// The dragon bosses' end: the camera closes in on the enemy side over 3 s.
        /// </summary>
        public void MoveCamera()
        {
            Transform trsCamera = m_BattleCamera.transform.parent != null ? m_BattleCamera.transform.parent : m_BattleCamera.transform;
            Vector3 posTo = Vector3.Lerp(trsCamera.position, objMonsterDefinePos.transform.position, 0.5f);
            mTweenPosition.TweenPosition(trsCamera.gameObject, 3f, trsCamera.position, posTo);
        }

        /// <summary>
        /// The dragon plays its death and is hidden when the clip ends; its aura goes at once.
        /// </summary>
        public void MoveDragon(ClientRole role)
        {
            SetMonsterEffectVisable(role.statioin, false);
            role.AddPlayAnim("death", 0f, 0f);
            SwitchModelVisible.Begin(role, role.updateRoleAnim.GetAnimLength("death"), 0f, false, true);
        }

        public void AddBigDestEffect(GameObject objEffect)
        {
            m_listBigDestEffects.Add(objEffect);
        }

        /// <summary>
        /// At the end of a step the big-skill effects left at their targets go back to the pool.
        /// </summary>
        public void ProcessCollectBigDestEffect()
        {
            ClearBigDestEffects();
        }

        private void ClearBigDestEffects()
        {
            for (int i = 0; i < m_listBigDestEffects.Count; i++)
            {
                ObjectsPoolMgr.me.ProcessEffectObjectDead(m_listBigDestEffects[i], "Effects/", false);
            }
            m_listBigDestEffects.Clear();
        }
    }
}
