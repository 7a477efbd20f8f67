/// <summary>
/// Outcome of an ad play, cast from the third field of U3DAdResultCallback's message.
/// </summary>
public enum AdPlayResultCode
{
    成功,
    失败,
}
