// Stand-in for the Unity engine's script attributes (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    // Not Unity's: marks a stand-in component that only scripts add (AddComponent), never a
    // scene, so a placeholder does not make one on GetComponent.
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ScriptAddedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public string componentMenu { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    // Marks a non-public field that Unity serializes (so Instantiate copies it). Allowed on classes too.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class SerializeField : Attribute { }
}
