using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Puts a role's model back on its station once delay has passed: at the station's origin,
    /// unturned, at its scale (mirrored on X for the right side), then removes itself. The
    /// fields are read in Start, so they are set in the frame the component is added.
    /// </summary>
    public class RoleReset : MonoBehaviour
    {
        public bool isMirror;
        public float delay;
        public float scale = 1f;
        private float startTime;

        public static RoleReset Begin(ClientRole role, float delay, bool isMirror, float scale)
        {
            RoleReset reset = role.model.AddComponent<RoleReset>();
            reset.delay = delay;
            reset.isMirror = isMirror;
            reset.scale = scale;
            return reset;
        }

        void Start()
        {
            startTime = Time.time + delay;
        }

        void Update()
        {
            if (Time.time >= startTime)
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localScale = new Vector3(isMirror ? -scale : scale, scale, scale);
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// Brings a role's model back to its station over duation once delay has passed (the return
    /// after a melee attack), then removes itself.
    /// </summary>
    public class RoleComeback : MonoBehaviour
    {
        public bool isMirror;
        public float delay;
        public float scale = 1f;
        public float duation;
        private float startTime;
        private bool started;
        private Vector3 fromPosition;

        void Start()
        {
            startTime = Time.time + delay;
        }

        void Update()
        {
            if (Time.time < startTime)
            {
                return;
            }
            if (!started)
            {
                started = true;
                fromPosition = transform.localPosition;
            }
            float t = duation > 0f ? Mathf.Clamp01((Time.time - startTime) / duation) : 1f;
            transform.localPosition = Vector3.Lerp(fromPosition, Vector3.zero, t);
            if (t >= 1f)
            {
                transform.localScale = new Vector3(isMirror ? -scale : scale, scale, scale);
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// Turns a role's model by angle degrees about the up axis once delay has passed (to run
    /// back), then removes itself.
    /// </summary>
    public class RoleRotate : MonoBehaviour
    {
        public ClientRole role;
        public float delay;
        public float angle;
        private float startTime;

        void Start()
        {
            startTime = Time.time + delay;
        }

        void Update()
        {
            if (Time.time >= startTime)
            {
                role.model.transform.Rotate(0f, angle, 0f);
                Destroy(this);
            }
        }
    }
}
