// Stands in for UnityEngine.AudioClip: a sound asset (no samples are held).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
