/*
 * Serializable record of an ad's id and the zone it belongs to.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellAd
    {
        public string adId;
        public string zoneId;
    }
}
