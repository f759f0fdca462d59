// Stand-in for Unity's script attributes UnityEngine.HideInInspector, SerializeField, AddComponentMenu and
// RequireComponent (Unity engine is not part of this project): there is no editor, so they only mark the code;
// RequireComponent is honoured by AddComponent.
using System;

namespace UnityEngine
{
    // Also found on other declarations than fields in the scripts.
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        internal readonly string menuName;

        public AddComponentMenu(string menuName) { this.menuName = menuName; }
    }

    // AddComponent adds the required components first when the object lacks them.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type requiredType;

        public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
    }
}
