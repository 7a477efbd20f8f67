/// <summary>
/// Ad format; U3DAdResultCallback casts its message's second field to this.
/// </summary>
public enum PushType
{
    Interstitial,
    AppWall,
}
