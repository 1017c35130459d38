/*
 * Serializable result of a finished ad: its ids plus completion and reward flags.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }
}
