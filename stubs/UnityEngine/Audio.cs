// Stand-in for UnityEngine.AudioSource and UnityEngine.AudioListener (Unity engine is not part of this project): no
// sound is output; the source holds its settings and plays for its clip's length (blank clips last no time) or, when
// looping, until stopped.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float mVolume = 1f, mPitch = 1f;
        bool mPlaying, mPaused;
        float mStart;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
        public float pitch { get { return mPitch; } set { mPitch = value; } }

        public bool isPlaying
        {
            get
            {
                if (!mPlaying || mPaused || clip == null) return false;
                return loop || (Time.time - mStart) * Math.Abs(mPitch) < clip.length;
            }
        }

        public void Play()
        {
            mPlaying = true;
            mPaused = false;
            mStart = Time.time;
        }

        public void Pause() { mPaused = true; }

        public void Stop()
        {
            mPlaying = false;
            mPaused = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
