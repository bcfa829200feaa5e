// Stands in for UnityEngine.AudioListener: the scene's ears (only enabled is used; nothing is heard).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
    }
}
