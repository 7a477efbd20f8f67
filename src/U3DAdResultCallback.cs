using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Receives the result of one ad. Its GameObject name is handed to the Java side, which answers by
/// sending OnAdResult a message "result;type;code;time", e.g. "1;0;0;30".
/// </summary>
public class U3DAdResultCallback : MonoBehaviour
{
    public Action<bool, PushType, AdPlayResultCode, float> OnResultEvt;

    void OnAdResult(string message)
    {
        string[] parts = message.Split(';');
        if (OnResultEvt != null)
        {
            OnResultEvt(parts[0] == "1", (PushType)int.Parse(parts[1]), (AdPlayResultCode)int.Parse(parts[2]), float.Parse(parts[3], CultureInfo.InvariantCulture));
        }
    }
}
