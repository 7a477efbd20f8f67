/*
 * LevelCtrl's target field holds one of these, NORMAL by default.
 */
namespace Zombie3D
{
    // 关卡目标：清怪或守护
    public enum LevelTarget
    {
        NORMAL,
        DEFEND
    }
}
