/*
 * Serializable error that carries a message string and the zone it concerns.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellError
    {
        public string error;
        public string zoneId;
    }
}
