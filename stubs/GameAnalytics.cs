// Stand-in for the GameAnalytics SDK: Initialize prints that analytics started.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");
    }
}
