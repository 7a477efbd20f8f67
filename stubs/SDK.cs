// Stand-in for the promotion SDK (GMGSDK) and the billing service: there is no store or ad server here; the promoted list is empty and a charge is unpaid unless a test sets them.
using System;
using System.Collections.Generic;

public class GameShowData
{
    public int id;
    public string packageName;
    public string icon;

    public void clickEvt(int position)
    {
        if (GMGSDK.PushEvent != null)
        {
            GMGSDK.PushEvent(this, position);
        }
    }
}

public interface SDKCallback
{
}

public class SDKCallbackImpl : SDKCallback
{
}

public static class GMGSDK
{
    public static event Action<List<GameShowData>> OnGotPackageListDataEvent;
    public static readonly List<GameShowData> Promoted = new List<GameShowData>();
    // The game points this at its ad wrapper's promotion-click report.
    public static Action<GameShowData, int> PushEvent;

    public static void Init(SDKCallback cb)
    {
        if (OnGotPackageListDataEvent != null)
        {
            OnGotPackageListDataEvent(new List<GameShowData>(Promoted));
        }
    }

    public static void GetGamePromotionData(bool isOnlyOne, int position, Action<List<GameShowData>> onGot)
    {
        List<GameShowData> list = new List<GameShowData>(Promoted);
        if (isOnlyOne && list.Count > 1)
        {
            list.RemoveRange(1, list.Count - 1);
        }
        onGot(list);
    }
}

public static class Billing
{
    public static bool Paid;

    public static void Charge(int chargeIndex, Action<bool> done)
    {
        done(Paid);
    }
}
