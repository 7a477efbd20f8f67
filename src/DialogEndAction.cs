/// <summary>
/// What DialogPanel does after a dialog's last line.
/// </summary>
public enum DialogEndAction
{
    None,
    ChangeScene,
    ChangeMission,
    ActiveSelf
}
