// Stands in for UnityEngine.SkinnedMeshRenderer: a renderer for a skinned mesh (inert; nothing is skinned).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        // No bones move here, so the baked mesh is the shared mesh as it stands.
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null || sharedMesh == null) return;
            mesh.vertices = sharedMesh.vertices;
            mesh.triangles = sharedMesh.triangles;
            mesh.uv = sharedMesh.uv;
        }
    }
}
