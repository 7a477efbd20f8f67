/*
 * Avatar kinds; only None, with value 0, is declared.
 */
namespace Zombie3D
{
    public enum AvatarType
    {
        None,
    }
}
