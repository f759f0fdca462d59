using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Sets the battle's play speed factor (BattleClient.SetTimeScale) once delay has passed,
    /// then removes itself; a later TimeScale command sets it back.
    /// </summary>
    public class TimeScale : MonoBehaviour
    {
        public float delay;
        public float timescale = 1f;
        private float startTime;

        void Start()
        {
            startTime = Time.time + delay;
        }

        void Update()
        {
            if (Time.time >= startTime)
            {
                Singleton<BattleClient>.me.SetTimeScale(timescale);
                Destroy(this);
            }
        }
    }
}
