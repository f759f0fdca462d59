using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Switches the battle camera between the scene view and a skill view close on a role. The
    /// camera's anchor (its parent, or the camera itself without one) is moved: the skill camera
    /// stands before the role, on the role's side of the field (isNpc for the right side), and
    /// looks at it; after duation, or at a switch to the scene camera, the anchor goes back to
    /// where the scene had it. The component sits on the role's model until its switch is done.
    /// </summary>
    public class SwitchCamera : MonoBehaviour
    {
        private static readonly Vector3 s_vecSkillCameraOffset = new Vector3(3f, 2f, -6f);

        // The scene view, kept while a skill view shows (for the anchor of the scene it was taken
        // in: a new battle scene starts in its scene view).
        private static Transform s_trsAnchor = null;
        private static Vector3 s_vecScenePosition;
        private static Quaternion s_quaSceneRotation;

        private bool toSkillCamera;
        private bool isNpc;
        private float delay;
        private float duation;
        private float startTime;
        private bool switched;

        public static void ToSceneCamera(GameObject model, float delay, float duation)
        {
            Add(model, false, false, delay, duation);
        }

        public static void ToSkillCamera(GameObject model, float delay, float duation, bool isNpc)
        {
            Add(model, true, isNpc, delay, duation);
        }

        private static void Add(GameObject model, bool toSkillCamera, bool isNpc, float delay, float duation)
        {
            SwitchCamera sc = model.AddComponent<SwitchCamera>();
            sc.toSkillCamera = toSkillCamera;
            sc.isNpc = isNpc;
            sc.delay = delay;
            sc.duation = duation;
        }

        private static Transform GetCameraAnchor()
        {
            Transform trsCamera = BattleClientScene.GetInstance().GetBattleCamera().transform;
            return trsCamera.parent != null ? trsCamera.parent : trsCamera;
        }

        private static void BackToScene()
        {
            Transform anchor = GetCameraAnchor();
            if (anchor == s_trsAnchor)
            {
                anchor.position = s_vecScenePosition;
                anchor.rotation = s_quaSceneRotation;
            }
            s_trsAnchor = null;
        }

        void Start()
        {
            startTime = Time.time + delay;
        }

        void Update()
        {
            if (!switched && Time.time >= startTime)
            {
                switched = true;
                if (!toSkillCamera)
                {
                    BackToScene();
                    Destroy(this);
                    return;
                }
                Transform anchor = GetCameraAnchor();
                if (anchor != s_trsAnchor)
                {
                    s_vecScenePosition = anchor.position;
                    s_quaSceneRotation = anchor.rotation;
                    s_trsAnchor = anchor;
                }
                Vector3 offset = s_vecSkillCameraOffset;
                if (isNpc)
                {
                    offset.x = -offset.x;
                }
                anchor.position = transform.position + offset;
                anchor.LookAt(transform.position + Vector3.up);
            }
            if (switched && Time.time >= startTime + duation)
            {
                BackToScene();
                Destroy(this);
            }
        }
    }
}
