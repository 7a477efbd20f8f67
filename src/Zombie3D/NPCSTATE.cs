namespace Zombie3D
{
    public enum NPCSTATE
    {
        Idle,
        Walk,
        Disappear,
        // Stands at a path point until its dialog or enemy wave is over, then takes leaveState.
        Wait
    }
}
