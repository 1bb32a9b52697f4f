using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The platform services the game talks to (GameController.platformUtils): analytics, rewarded
/// ads, local notifications, store review, sign-in and coupons, plus the persisted
/// PlatformUtilItems. This headless build has none of those services, so the stand-in behaviour
/// lives here, in memory, and nothing goes over the network:
/// - analytics events are only recorded in sentEvents;
/// - a rewarded ad is never watched, so its callback always gets false;
/// - notifications are never scheduled (the requests are recorded);
/// - no review dialog opens, there is no sign-in id, and a coupon grants nothing.
/// Nothing here ever answers "watched" or "paid".
/// </summary>
public class PlatformUtils
{
    /// <summary>
    /// One analytics event as the game sent it.
    /// </summary>
    public class SentEvent
    {
        public string name;
        public string param;
        public string value;
        public bool flag;
    }

    public bool goingToBackgroundForAd;
    public PlatformUtilItems items;

    public readonly List<SentEvent> sentEvents = new List<SentEvent>();
    public readonly List<string> notificationRequests = new List<string>();

    /// <summary>
    /// No sign-in service, so there is never an id; Help shows "Not Connected".
    /// </summary>
    public string PlayFabId
    {
        get { return null; }
    }

    public static PlatformUtils Load()
    {
        PlatformUtils platformUtils = new PlatformUtils();
        platformUtils.items = PersistancePays.LoadPlatformUtils() ?? new PlatformUtilItems();
        return platformUtils;
    }

    /// <summary>
    /// Nothing is sent while the player has opted out of tracking.
    /// </summary>
    public void SendEvent(string name, string param = null, string value = null, bool flag = true)
    {
        if (Singleton<GameController>.Instance.gameState.trackFacebookOff)
        {
            return;
        }
        sentEvents.Add(new SentEvent { name = name, param = param, value = value, flag = flag });
    }

    /// <summary>
    /// The ad is not watched: onDone gets false and no reward follows.
    /// </summary>
    public void PlayVideoAd(Action<bool> onDone, string placement)
    {
        Debug.Log("No rewarded ad available for " + placement);
        onDone(false);
    }

    public void SetupNotifications()
    {
        notificationRequests.Add("SetupNotifications");
    }

    /// <summary>
    /// Would schedule (or, when done, cancel) the "special mine unlocked" notification.
    /// </summary>
    public void SetUnlockNotif(double secondsLeft, bool done)
    {
        notificationRequests.Add("SetUnlockNotif " + secondsLeft + " " + done);
    }

    public void AskForReviewNow()
    {
        Debug.Log("Store review is not available here");
    }

    public void UseCoupon(string code)
    {
        Debug.Log("Coupon service is not available, nothing granted for " + code);
    }

    /// <summary>
    /// Persists the privacy consent that HighGUI.AgreedPrivacy has just set.
    /// </summary>
    public void SavePPI()
    {
        items.showedPrivacy = Singleton<GameController>.Instance.gui.showedPrivacy;
        PersistancePays.SavePlatformUtils(items);
    }
}
