/// <summary>
/// Two avatar kinds valued 1 and 2, so a zero value matches neither member.
/// </summary>
public enum AvatarType
{
    Magical = 1,
    Physical = 2
};
