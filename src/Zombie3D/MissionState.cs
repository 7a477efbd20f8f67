/*
 * The progress of a mission, running through these three steps in order.
 */
namespace Zombie3D
{
    public enum MissionState
    {
        NotStarted,
        OnGoing,
        Completed
    }
}
