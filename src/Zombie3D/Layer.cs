namespace Zombie3D
{
    // Unity layer indices.
    public enum Layer
    {
        Enemy = 8
    }
}
