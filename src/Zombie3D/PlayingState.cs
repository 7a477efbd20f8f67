/*
 * Whether play is running or paused.
 */
namespace Zombie3D
{
    public enum PlayingState
    {
        GamePlaying,
        GamePause
    }
}
