// Stand-in for the Tapjoy Unity plug-in (TapjoyPlugin): connect, user id and offer wall, with its callback events.
using System;
using System.Collections.Generic;

public class TapjoyPlugin
{
    public static event Action connectCallSucceeded;
    public static event Action connectCallFailed;
    public static event Action showOffersFailed;
    // Tap-point calls are not part of this stand-in, so these events are only subscribed to, never raised.
#pragma warning disable CS0414
    public static event Action getTapPointsFailed;
    public static event Action spendTapPointsFailed;
    public static event Action awardTapPointsSucceeded;
    public static event Action awardTapPointsFailed;
    public static event Action<int> getTapPointsSucceeded;
    public static event Action<int> spendTapPointsSucceeded;
    public static event Action<int> tapPointsEarned;
#pragma warning restore CS0414

    static string userID;
    static string connectedAppID;

    public static void SetUserID(string userID)
    {
        TapjoyPlugin.userID = userID;
        Console.WriteLine("[device] Tapjoy user id set to " + userID);
    }

    /// <summary>
    /// Succeeds or fails at once, judged only on whether the app id and secret key are empty, while
    /// the real plug-in contacts the Tapjoy service to connect.
    /// </summary>
    public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, object> flags)
    {
        if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(secretKey))
        {
            connectedAppID = null;
            Console.WriteLine("[device] Tapjoy connect failed: missing app id or secret key");
            connectCallFailed?.Invoke();
            return;
        }
        connectedAppID = appID;
        Console.WriteLine("[device] Tapjoy connected as app " + appID + " (" + (flags == null ? 0 : flags.Count) + " flags)");
        connectCallSucceeded?.Invoke();
    }

    /// <summary>
    /// Only logs here, unlike the real plug-in, which opens the offer wall on the device.
    /// </summary>
    public static void ShowOffers()
    {
        if (connectedAppID == null)
        {
            Console.WriteLine("[device] Tapjoy offer wall refused: not connected");
            showOffersFailed?.Invoke();
            return;
        }
        Console.WriteLine("[device] Tapjoy offer wall shown for user " + (userID ?? "(none)") + " in app " + connectedAppID);
    }

    /// <summary>Test helper: forgets the connection and user id and drops every handler.</summary>
    public static void Reset()
    {
        userID = null;
        connectedAppID = null;
        connectCallSucceeded = null;
        connectCallFailed = null;
        getTapPointsFailed = null;
        spendTapPointsFailed = null;
        awardTapPointsSucceeded = null;
        awardTapPointsFailed = null;
        showOffersFailed = null;
        getTapPointsSucceeded = null;
        spendTapPointsSucceeded = null;
        tapPointsEarned = null;
    }
}

public class TapjoyEvent { }

public class TapjoyEventRequest { }
