/// <summary>
/// Kind of an actor (cActor.charType): the hero, hero classes, bosses, the mode objects
/// (defence, offence), pets and pots.
/// </summary>
public enum CharType
{
    PLAYER,
    CHAR0,
    ARCHER0,
    WARRIOR,
    BOSS0,
    BOSS1,
    DEFENCE,
    OFFENCE,
    PET,
    POT,
    Player = PLAYER,
}
