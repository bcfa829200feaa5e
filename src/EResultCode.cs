/// <summary>
/// Result codes of the game server's replies (field 0 of every reply).
/// </summary>
public enum EResultCode
{
    SUCCESS = 1,
    ERROR_LACK_GEM = -6,
    ERROR_LACK_GOLD = -7,
    ERROR_WRONG_NICKNAME = -9,
}
