using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Spins a model one full turn about the up axis over duation once delay has passed, then
    /// leaves it facing as before and removes itself.
    /// </summary>
    public class RotateModel : MonoBehaviour
    {
        public float delay;
        public float duation;
        private float startTime;
        private Quaternion originRotation;

        void Start()
        {
            startTime = Time.time + delay;
            originRotation = transform.localRotation;
        }

        void Update()
        {
            if (Time.time < startTime)
            {
                return;
            }
            float t = duation > 0f ? Mathf.Clamp01((Time.time - startTime) / duation) : 1f;
            transform.localRotation = originRotation * Quaternion.Euler(0f, 360f * t, 0f);
            if (t >= 1f)
            {
                transform.localRotation = originRotation;
                Destroy(this);
            }
        }
    }
}
