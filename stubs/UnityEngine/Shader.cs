// Stands in for UnityEngine.Shader: a named shader (inert).
namespace UnityEngine
{
    public sealed class Shader : Object
    {
    }
}
