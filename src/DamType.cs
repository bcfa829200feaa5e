/// <summary>
/// Kind of a hit, which decides how the target reacts (push, knock-down, miss, …).
/// </summary>
public enum DamType
{
    NORMAL,
    IMPACT,
    ARROW,
    SKILL,
    PET,
    JUMP2,
    JUMP3,
    ThrowAxe,
    UpAtkDamage,
    UpAtkRoll,
    WEAKEN,
    NoPush,
    Miss,
}
