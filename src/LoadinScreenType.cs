/// <summary>
/// Loading screen modes; WorldComplete.Close requests randomBgRandomText.
/// </summary>
public enum LoadinScreenType
{
    randomBgRandomText = 0,
    randomBgTextPair = 1
}
