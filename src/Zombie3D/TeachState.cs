namespace Zombie3D
{
    /// <summary>
    /// Tutorial steps, as UITeach shows them: the level page's gun slot, then the upgrade button,
    /// then the start button.
    /// </summary>
    public enum TeachState
    {
        ENTER_GAME = 1,
        SELECT_GUN = 2,
        TAKE_PART_IN_NEW_BATTLE = 3,
        START_BATTLE = 4,
    }
}
