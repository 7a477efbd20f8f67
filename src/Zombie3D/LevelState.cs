/*
 * The progress of a level, from locked to unlocked to passed.
 */
namespace Zombie3D
{
    public enum LevelState
    {
        LOCKED,
        UNLOCK,
        PASSED,
    }
}
