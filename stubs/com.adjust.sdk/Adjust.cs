// Stand-in for the Adjust attribution SDK (com.adjust.sdk), headless: events are recorded in memory, sent nowhere.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public readonly string eventToken;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }
    }

    public class Adjust : MonoBehaviour
    {
        /// <summary>Stand-in record: the token of every tracked event, in order.</summary>
        public static readonly List<string> TrackedTokens = new List<string>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            TrackedTokens.Add(adjustEvent.eventToken);
        }
    }
}
