// Stands in for UnityEngine.SphereCollider: a sphere shape (settings stored only).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
    }
}
