// Stands in for UnityEngine.RuntimeAnimatorController: an animator's controller asset (its states are not read).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
