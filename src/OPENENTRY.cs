/// <summary>
/// Where a popup was opened from: the lobby or the dice board.
/// </summary>
public enum OPENENTRY
{
    Lobby,
    Dice,
}
