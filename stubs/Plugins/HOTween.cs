// Stand-in for the HOTween tweening library (Holoville; an outside Unity SDK, not part of this project): the calls the
// scripts make. HOTween.To(target, duration, parms) tweens the named properties or fields of the target over the
// engine stand-in's Time (StandIn.RunFrame): a Vector3 along a PlugVector3Path (PathType.Curved: a smooth curve through
// every point, at an even pace along it), or straight to a Vector3 or float end value; Ease picks the curve (linear
// when none is given); OnStepComplete is called when the tween has run its course. HOTween.Kill(target) stops the
// target's tweens where they stand. A hidden "HOTween" object runs the tweens each frame (made again after
// StandIn.Reset). Not here: loops, sequences, relative tweens, the other plugins, ease types and callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        EaseInOutQuart,
    }

    public enum PathType
    {
        Curved,
    }

    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    // What to tween and how: chained calls.
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal bool hasEase;
        internal EaseType ease;
        internal TweenDelegate.TweenCallback onStepComplete;

        // The property (or field) to tween and its end value: a Vector3, a float, or a PlugVector3Path.
        public TweenParms Prop(string p_propName, object p_endValOrPlugin)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endValOrPlugin));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            hasEase = true;
            ease = p_easeType;
            return this;
        }

        public TweenParms OnStepComplete(TweenDelegate.TweenCallback p_function)
        {
            onStepComplete = p_function;
            return this;
        }
    }

    // One running tween (returned by HOTween.To).
    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal TweenParms parms;
        internal MemberInfo[] members;
        internal object[] starts;
        internal bool done;

        internal void Step(float dt)
        {
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            float e = t >= 1f ? 1f : Eased(t);
            for (int i = 0; i < members.Length; i++)
            {
                object end = parms.props[i].Value;
                object value;
                PlugVector3Path path = end as PlugVector3Path;
                if (path != null) value = path.At(e);
                else if (end is Vector3) value = Vector3.Lerp((Vector3)starts[i], (Vector3)end, e);
                else value = (float)starts[i] + (Convert.ToSingle(end) - (float)starts[i]) * e;
                HOTween.Set(target, members[i], value);
            }
            if (t < 1f) return;
            done = true;
            if (parms.onStepComplete != null)
            {
                try { parms.onStepComplete(); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        float Eased(float t)
        {
            if (!parms.hasEase) return t;
            // EaseInOutQuart
            if (t < 0.5f) return 8f * t * t * t * t;
            float u = -2f * t + 2f;
            return 1f - u * u * u * u / 2f;
        }
    }

    public class HOTween
    {
        static readonly List<Tweener> sTweens = new List<Tweener>();
        static HOTweenRunner sRunner;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            if (p_target == null || p_parms == null)
            {
                Debug.LogError("HOTween.To: the target and the parms are needed");
                return null;
            }
            Tweener tw = new Tweener();
            tw.target = p_target;
            tw.duration = p_duration;
            tw.parms = p_parms;
            int n = p_parms.props.Count;
            tw.members = new MemberInfo[n];
            tw.starts = new object[n];
            for (int i = 0; i < n; i++)
            {
                string name = p_parms.props[i].Key;
                object end = p_parms.props[i].Value;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
                MemberInfo m = (MemberInfo)p_target.GetType().GetProperty(name, flags) ?? p_target.GetType().GetField(name, flags);
                Type type = m is PropertyInfo ? ((PropertyInfo)m).PropertyType : m is FieldInfo ? ((FieldInfo)m).FieldType : null;
                bool fits = type != null && (((end is Vector3 || end is PlugVector3Path) && type == typeof(Vector3))
                    || (type == typeof(float) && (end is float || end is int || end is double)));
                if (!fits)
                {
                    Debug.LogError("HOTween.To: " + p_target.GetType().Name + " has no tweenable " + name + " for " + end);
                    return null;
                }
                tw.members[i] = m;
                tw.starts[i] = m is PropertyInfo ? ((PropertyInfo)m).GetValue(p_target, null) : ((FieldInfo)m).GetValue(p_target);
            }
            if (sRunner == null)
            {
                GameObject go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sRunner = go.AddComponent<HOTweenRunner>();
                sTweens.Clear();
            }
            sTweens.Add(tw);
            return tw;
        }

        // Stops the target's tweens where they stand; returns how many were stopped.
        public static int Kill(object p_target)
        {
            int count = 0;
            foreach (Tweener tw in sTweens)
            {
                if (tw.done || !ReferenceEquals(tw.target, p_target)) continue;
                tw.done = true;
                count++;
            }
            sTweens.RemoveAll(delegate (Tweener tw) { return tw.done; });
            return count;
        }

        internal static void Set(object target, MemberInfo m, object value)
        {
            PropertyInfo p = m as PropertyInfo;
            if (p != null) p.SetValue(target, value, null);
            else ((FieldInfo)m).SetValue(target, value);
        }

        internal static void StepAll(float dt)
        {
            foreach (Tweener tw in sTweens.ToArray())
            {
                if (tw.done) continue;
                UnityEngine.Object uo = tw.target as UnityEngine.Object;
                if (!ReferenceEquals(uo, null) && uo == null) { tw.done = true; continue; }
                tw.Step(dt);
            }
            sTweens.RemoveAll(delegate (Tweener tw) { return tw.done; });
        }
    }

    internal class HOTweenRunner : MonoBehaviour
    {
        void Update() { HOTween.StepAll(Time.deltaTime); }
    }
}

namespace Holoville.HOTween.Plugins
{
    // A path of points for a Vector3 property.
    public class PlugVector3Path
    {
        readonly Vector3[] mPoints;
        readonly float[] mAt;   // where each point falls along the path, 0..1
        readonly PathType mType;   // Curved, the one kind the scripts use

        public PlugVector3Path(Vector3[] p_path, PathType p_type)
        {
            mPoints = p_path == null ? new Vector3[0] : (Vector3[])p_path.Clone();
            mType = p_type;
            mAt = new float[mPoints.Length];
            float total = 0f;
            for (int i = 1; i < mPoints.Length; i++)
            {
                total += Vector3.Distance(mPoints[i - 1], mPoints[i]);
                mAt[i] = total;
            }
            for (int i = 1; i < mAt.Length; i++) mAt[i] = total > 0f ? mAt[i] / total : (float)i / (mAt.Length - 1);
        }

        // The point at fraction t of the way along the path.
        internal Vector3 At(float t)
        {
            int n = mPoints.Length;
            if (n == 0) return Vector3.zero;
            if (n == 1 || t <= 0f) return mPoints[0];
            if (t >= 1f) return mPoints[n - 1];
            int i = 1;
            while (i < n - 1 && mAt[i] < t) i++;
            float span = mAt[i] - mAt[i - 1];
            float u = span > 0f ? (t - mAt[i - 1]) / span : 1f;
            // Catmull-Rom through p1 -> p2, the end points repeated
            Vector3 p0 = mPoints[Math.Max(i - 2, 0)], p1 = mPoints[i - 1], p2 = mPoints[i], p3 = mPoints[Math.Min(i + 1, n - 1)];
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }
}
