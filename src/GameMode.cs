/// <summary>
/// Level page modes, in the order of UILevel.modeSelect. The name is also the PlayerPrefs key of
/// the mode's "just unlocked" flag.
/// </summary>
public enum GameMode
{
    NORMAL,
    REWARD,
    DEFEND,
    ENDLESS,
}
