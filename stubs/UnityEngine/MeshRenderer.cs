// Stands in for UnityEngine.MeshRenderer: a renderer for a MeshFilter's mesh (inert).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
