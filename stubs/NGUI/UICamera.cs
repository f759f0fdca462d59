// Replacement for NGUI's UICamera (NGUI is not part of this project): the component on the camera that sends UI events.
// Nothing reads real input here; the event state the scripts read (the current camera and touch, the hovered object)
// is plain static values, and Notify delivers an event message (OnClick, OnPress, OnDrag...) to an object's scripts,
// which is how a test clicks, presses or drags a widget.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum EventType
    {
        World_3D,
        UI_3D,
        World_2D,
        UI_2D,
    }

    // One mouse button or finger: how far it has moved since the press and what it drags.
    public class MouseOrTouch
    {
        public Vector2 totalDelta;
        public GameObject dragged;
    }

    // What this camera's events are meant for.
    public EventType eventType = EventType.UI_3D;

    // The camera that sent (or is sending) the UI events: set by the first enabled UICamera, or by the scripts.
    public static Camera currentCamera;
    // The UICamera that handles events.
    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;
    // Receives the events that hit no widget.
    public static GameObject fallThrough;

    // True while the touch is over a UI object (a hovered object that is not the fall-through receiver).
    public static bool isOverUI
    {
        get { return hoveredObject != null && hoveredObject != fallThrough; }
    }

    void OnEnable()
    {
        if (current == null) current = this;
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    void OnDisable()
    {
        if (current == this) current = null;
        if (currentCamera != null && currentCamera == GetComponent<Camera>()) currentCamera = null;
    }

    // Sends the event to every script on the object: a method of that name taking the argument (or taking nothing) is
    // called; a coroutine it returns is started. Inactive objects get nothing, as in NGUI.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy || string.IsNullOrEmpty(funcName)) return;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null) continue;
            MethodInfo m = FindHandler(mb.GetType(), funcName, obj);
            if (m == null) continue;
            object result;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { obj });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                continue;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null) mb.StartCoroutine(routine);
        }
    }

    static MethodInfo FindHandler(Type type, string name, object arg)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo noArgs = null;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && Accepts(ps[0].ParameterType, arg)) return m;
                if (ps.Length == 0 && noArgs == null) noArgs = m;
            }
        }
        return noArgs;
    }

    static bool Accepts(Type parameterType, object arg)
    {
        if (arg == null) return !parameterType.IsValueType;
        return parameterType.IsInstanceOfType(arg);
    }
}
