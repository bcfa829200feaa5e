/// <summary>
/// How the dice board is entered (nui_dice.StartPlate_idx): fresh, reset, rebuilt, or back from a
/// battle, a boss fight or the tutorial.
/// </summary>
public enum DEntity
{
    None,
    Normal,
    Reset,
    ReCreatePlate,
    Battle_Progress,
    Boss_Progress,
    Tutorial,
}
