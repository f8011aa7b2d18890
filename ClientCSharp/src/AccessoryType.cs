/// <summary>
/// Two accessory kinds, WEAPON1 and WING, numbered 0 and 1 by default.
/// </summary>
public enum AccessoryType
{
    WEAPON1,
    WING,

};
