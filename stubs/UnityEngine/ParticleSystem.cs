// Stand-in for UnityEngine.ParticleSystem (Unity engine is not part of this project): particles are not simulated; the
// system holds its settings and play state, and has no live particles.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            readonly ParticleSystem mOwner;

            internal EmissionModule(ParticleSystem owner) { mOwner = owner; }

            public bool enabled
            {
                get { return mOwner.mEmissionEnabled; }
                set { mOwner.mEmissionEnabled = value; }
            }
        }

        internal bool mEmissionEnabled = true;
        internal bool playing = true, paused;
        float mTime;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public float startSize { get; set; }
        public int particleCount { get { return 0; } }

        public float time { get { return mTime; } set { mTime = value; } }

        public void Stop() { playing = false; paused = false; }

        public void Pause() { paused = playing; }

        public void Clear() { mTime = 0f; }

        public void Clear(bool withChildren)
        {
            Clear();
            if (withChildren)
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.Clear();
        }
    }
}
