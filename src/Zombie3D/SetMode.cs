/*
 * Chooses whether a SceneObjectState toggles its object or plays an animation.
 */
namespace Zombie3D
{
    public enum SetMode
    {
        ShowMode,
        AnimationMode
    }
}
