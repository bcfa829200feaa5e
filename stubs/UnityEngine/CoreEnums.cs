// Stands in for small UnityEngine enums used by the object model (SendMessageOptions, HideFlags), and declares the
// UnityEngine.AI namespace, which src imports without using anything from it (NavMeshAgent lives in UnityEngine);
// a namespace only exists in a compiled assembly if a type is in it, hence the empty marker class.
using System;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}

namespace UnityEngine.AI
{
    internal static class NamespaceMarker { }
}
