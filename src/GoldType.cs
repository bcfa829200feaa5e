/// <summary>
/// Currency of a price.
/// </summary>
public enum GoldType
{
    Gold,
    Gem,
}
