// Stand-in for UnityEngine.MonoBehaviour (Unity engine is not part of this project): the base of the scripts. The
// engine loop calls its messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) by name, and it runs
// coroutines and delayed invokes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        // Awake done, object active and script enabled: OnEnable has run and OnDisable has not.
        internal bool running;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine, null); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, null, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { Engine.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }
}
