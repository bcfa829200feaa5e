/// <summary>
/// Names of the scene layers the code looks up with LayerMask.NameToLayer.
/// </summary>
public static class LAYER_NAME
{
    public const string PickGround = "PickGround";
}
