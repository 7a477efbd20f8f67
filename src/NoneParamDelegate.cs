/// <summary>
/// Callback with no arguments, used for TimeMgr's ticks and BaseUI's close callback.
/// </summary>
public delegate void NoneParamDelegate();
