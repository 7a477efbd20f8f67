namespace Zombie3D
{
    public enum NPCSTATE
    {
        Idle,
        Walk,
        Disappear
    }
}
