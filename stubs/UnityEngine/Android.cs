// Stand-in for UnityEngine.AndroidJavaObject and UnityEngine.AndroidJavaClass (Unity engine is not part of this
// project): there is no Java here; calls do nothing and static fields read as their type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) { return default(T); }

        public void CallStatic(string methodName, params object[] args) { }
    }
}
