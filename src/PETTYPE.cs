/// <summary>
/// Element of a pet (cPet.m_pet_type), one per pet class: cPet_Normal, _light, _ice, _fire,
/// _elect and _dark.
/// </summary>
public enum PETTYPE
{
    NORMAL,
    LIGHT,
    ICE,
    FIRE,
    ELECT,
    DARK,
}
