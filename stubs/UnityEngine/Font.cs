// Stands in for UnityEngine.Font: a font asset (no glyphs are held).
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
