// Stand-in for the iTween tweening plugin (an outside Unity SDK, not part of this project). iTween is a MonoBehaviour
// that MoveTo/ScaleTo/RotateTo/RotateBy/ValueTo add to the target GameObject; it really animates over the engine
// stand-in's Time (StandIn.RunFrame) and, when done, calls "oncomplete" on "oncompletetarget" (default: the target).
// Arguments read from the Hashtable (iTween.Hash): "position"/"scale"/"rotation"/"amount" or "x"/"y"/"z", "time"
// (default 1 s), "delay", "easetype" (only EaseType.linear is named; without one the curve eases out exponentially),
// "islocal", "oncomplete"/"oncompletetarget"/"oncompleteparams", and for ValueTo "from"/"to" (numbers) with
// "onupdate"/"onupdatetarget". A callback is a method name (called on every script of the target object that has it,
// with the parameter when the method takes one) or a delegate. Tweens on one object run side by side
// until done or stopped. Not here: paths, speed, loops, colours, audio, shakes, punches and the other iTween calls.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
    }

    enum Kind { Move, Scale, Rotate, RotateBy, Value }

    Kind mKind;
    Hashtable mArgs;
    float mDelay, mDuration, mElapsed;
    bool mBegun, mDone;
    bool mLocal, mIntValue;
    Vector3 mFrom, mTo;
    float mFromValue, mToValue;
    bool mLinear;

    // ---- the calls ----

    // A Hashtable from key, value, key, value, ...
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs an even number of arguments (key, value, ...)");
            return null;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == null) { Debug.LogError("iTween.Hash: a key is null"); continue; }
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    // Adds "amount" (or "x"/"y"/"z") in full turns to the rotation.
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }

    // Tweens a number from "from" to "to", handing each value to "onupdate".
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    // Stops every tween on the object where it stands; no oncomplete is called.
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Halt();
    }

    // One frame's step of value towards target: the gap shrinks by speed * deltaTime of itself (never past target).
    public static float FloatUpdate(float currentValue, float targetValue, float speed)
    {
        float k = speed * Time.deltaTime;
        if (k > 1f) k = 1f;
        if (k < 0f) k = 0f;
        return currentValue + (targetValue - currentValue) * k;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) { Debug.LogError("iTween: the target GameObject is null"); return; }
        Hashtable copy = new Hashtable();
        if (args != null)
            foreach (DictionaryEntry e in args)
                if (e.Key is string) copy[((string)e.Key).ToLowerInvariant()] = e.Value;
        iTween tween = target.AddComponent<iTween>();
        if (tween == null) return;
        tween.mKind = kind;
        tween.mArgs = copy;
        tween.mDuration = Number(copy, "time", 1f);
        tween.mDelay = Number(copy, "delay", 0f);
        tween.mLocal = copy["islocal"] is bool && (bool)copy["islocal"];
        object ease = copy["easetype"];
        tween.mLinear = ease is EaseType || (ease is string && string.Equals((string)ease, "linear", StringComparison.OrdinalIgnoreCase));
    }

    void Halt()
    {
        mDone = true;
        Destroy(this);
    }

    // ---- running ----

    void Update()
    {
        if (mDone || mArgs == null) return;
        float dt = Time.deltaTime;
        if (!mBegun)
        {
            mDelay -= dt;
            if (mDelay > 0f) return;
            dt = -mDelay;
            Begin();
            mBegun = true;
        }
        mElapsed += dt;
        float t = mDuration <= 0f ? 1f : Mathf.Clamp01(mElapsed / mDuration);
        Apply(t >= 1f ? 1f : Ease(t));
        if (t < 1f) return;
        mDone = true;
        Destroy(this);
        object target = mArgs.ContainsKey("oncompletetarget") ? mArgs["oncompletetarget"] : gameObject;
        Call(target as GameObject, mArgs["oncomplete"], mArgs["oncompleteparams"], mArgs.ContainsKey("oncompleteparams"));
    }

    float Ease(float t)
    {
        if (mLinear) return t;
        return 1f - (float)Math.Pow(2.0, -10.0 * t);
    }

    // Reads where the tween starts (now, after the delay) and where it ends.
    void Begin()
    {
        Transform tr = transform;
        switch (mKind)
        {
            case Kind.Move:
                mFrom = mLocal ? tr.localPosition : tr.position;
                mTo = Target("position", mFrom, delegate (Transform o) { return mLocal ? o.localPosition : o.position; });
                break;
            case Kind.Scale:
                mFrom = tr.localScale;
                mTo = Target("scale", mFrom, delegate (Transform o) { return o.localScale; });
                break;
            case Kind.Rotate:
                mFrom = mLocal ? tr.localEulerAngles : tr.eulerAngles;
                mTo = Target("rotation", mFrom, delegate (Transform o) { return mLocal ? o.localEulerAngles : o.eulerAngles; });
                // each axis turns the short way round
                mTo = new Vector3(mFrom.x + Turn(mFrom.x, mTo.x), mFrom.y + Turn(mFrom.y, mTo.y), mFrom.z + Turn(mFrom.z, mTo.z));
                break;
            case Kind.RotateBy:
                mFrom = mLocal ? tr.localEulerAngles : tr.eulerAngles;
                mTo = mFrom + Target("amount", Vector3.zero, null) * 360f;
                break;
            case Kind.Value:
                object from = mArgs["from"], to = mArgs["to"];
                if (!IsNumber(from) || !IsNumber(to))
                {
                    Debug.LogError("iTween.ValueTo: \"from\" and \"to\" must be numbers");
                    mDone = true;
                    Destroy(this);
                    return;
                }
                mFromValue = Convert.ToSingle(from);
                mToValue = Convert.ToSingle(to);
                mIntValue = from is int && to is int;
                break;
        }
    }

    static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    // The end vector from args[key] (a Vector3 or a Transform), else from "x"/"y"/"z" over the start value.
    Vector3 Target(string key, Vector3 start, Func<Transform, Vector3> ofTransform)
    {
        object v = mArgs[key];
        if (v is Vector3) return (Vector3)v;
        if (v is Transform && ofTransform != null) return ofTransform((Transform)v);
        return new Vector3(Number(mArgs, "x", start.x), Number(mArgs, "y", start.y), Number(mArgs, "z", start.z));
    }

    void Apply(float e)
    {
        if (mKind == Kind.Value)
        {
            float value = mFromValue + (mToValue - mFromValue) * e;
            object arg = mIntValue ? (object)(int)Math.Round(value) : value;
            object target = mArgs.ContainsKey("onupdatetarget") ? mArgs["onupdatetarget"] : gameObject;
            Call(target as GameObject, mArgs["onupdate"], arg, true);
            return;
        }
        Vector3 v = mFrom + (mTo - mFrom) * e;
        Transform tr = transform;
        switch (mKind)
        {
            case Kind.Move:
                if (mLocal) tr.localPosition = v; else tr.position = v;
                break;
            case Kind.Scale:
                tr.localScale = v;
                break;
            default:
                if (mLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
                break;
        }
    }

    // ---- helpers ----

    static bool IsNumber(object o)
    {
        return o is int || o is float || o is double || o is long || o is short || o is byte || o is decimal;
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        object o = args[key];
        return IsNumber(o) ? Convert.ToSingle(o) : fallback;
    }

    // Calls a callback: a delegate (with the argument when it takes one), or a method name on every script of the
    // object that has a method of that name (nothing happens when none has it).
    static void Call(GameObject target, object callback, object arg, bool hasArg)
    {
        if (callback == null) return;
        Delegate d = callback as Delegate;
        if (d != null)
        {
            try
            {
                d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? new object[0] : new object[] { arg });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return;
        }
        string name = callback as string;
        if (name == null || target == null) return;
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            if (mb is iTween || mb == null) continue;
            MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] call = new object[ps.Length];
            if (ps.Length == 1) call[0] = Fit(arg, ps[0].ParameterType);
            try
            {
                m.Invoke(mb, call);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }
    }

    static MethodInfo FindMethod(Type type, string name, bool hasArg)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                int n = m.GetParameters().Length;
                if (n == 1 && hasArg) return m;
                if (n == 0 && none == null) none = m;
            }
            if (none != null) return none;
        }
        return null;
    }

    static object Fit(object arg, Type type)
    {
        if (arg == null || type.IsInstanceOfType(arg)) return arg;
        if (arg is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
        {
            if (IsNumber(arg) && (type == typeof(int) || type == typeof(long) || type == typeof(short)))
                arg = Math.Round(Convert.ToDouble(arg));
            return Convert.ChangeType(arg, type);
        }
        return arg;
    }
}
