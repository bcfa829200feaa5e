/// <summary>
/// Extra effect a hit carries: none, a freeze or damage over time.
/// </summary>
public enum DamEffType
{
    NORMAL,
    Ice,
    Dot,
}
