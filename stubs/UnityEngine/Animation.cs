// Stand-in for UnityEngine.Animation, AnimationState, AnimationCullingType and Animator (Unity engine is not part of
// this project): a holder of animation states by clip name that tracks which one plays and for how long. No animation
// data is held (clips are blank), so a state plays for its clip's length, and unknown names have no state. The clips a
// model holds (Unity's serialized m_Animations, set in a prefab) each get a state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        internal float startTime;
        string mName;

        internal AnimationState(string name, AnimationClip clip) { mName = name; this.clip = clip; speed = 1f; }

        public string name { get { return mName; } }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float speed { get; set; }

        public float time
        {
            get { return playing ? (Time.time - startTime) * speed : 0f; }
            set { startTime = Time.time - (speed != 0f ? value / speed : 0f); }
        }

        internal bool IsRunning { get { return playing && time < length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> mStates = new List<AnimationState>();
        AnimationClip mClip;
        [SerializeField] AnimationClip[] m_Animations;

        // The clips set in the prefab become states when the states are first used.
        void TakeClips()
        {
            if (m_Animations == null) return;
            AnimationClip[] clips = m_Animations;
            m_Animations = null;
            foreach (AnimationClip c in clips)
                if (c != null && this[c.name] == null) mStates.Add(new AnimationState(c.name, c));
        }

        public AnimationCullingType cullingType { get; set; }

        // The default clip.
        public AnimationClip clip
        {
            get { return mClip; }
            set
            {
                mClip = value;
                if (value != null && this[value.name] == null) mStates.Add(new AnimationState(value.name, value));
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                TakeClips();
                foreach (AnimationState s in mStates) if (s.name == name) return s;
                return null;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public bool isPlaying
        {
            get
            {
                TakeClips();
                foreach (AnimationState s in mStates) if (s.IsRunning) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.IsRunning;
        }

        public bool Play() { return mClip != null && Play(mClip.name); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in mStates) s.playing = false;
            state.playing = true;
            state.startTime = Time.time;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            TakeClips();
            foreach (AnimationState s in mStates) s.playing = false;
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.playing = false;
        }

        public IEnumerator GetEnumerator()
        {
            TakeClips();
            return mStates.ToArray().GetEnumerator();
        }
    }

    // The state-machine animator: no controller is held, so it keeps only its playback speed (1 is normal).
    public class Animator : Behaviour
    {
        float mSpeed = 1f;

        public float speed
        {
            get { return mSpeed; }
            set { mSpeed = value; }
        }
    }
}
