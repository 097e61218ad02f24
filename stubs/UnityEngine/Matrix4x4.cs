// Stand-in for UnityEngine's Matrix4x4 (the Unity engine is not available here): only the type of
// a field in the scripts, so no members.
namespace UnityEngine
{
    public struct Matrix4x4
    {
    }
}
