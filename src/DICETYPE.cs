/// <summary>
/// Dice in play on the dice board; the number goes to and comes from the server.
/// </summary>
public enum DICETYPE
{
    Normal = 0,
    DoubleDice = 1,
    Dice12 = 2,
}
