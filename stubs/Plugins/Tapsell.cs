// Stand-in for the ad SDK's calls (the ad service can't be reached here): every request fills, a
// shown ad plays to its end and rewards, and banners are printed with their zone, size and place.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace TapsellSDK
{
    public class TapsellNativeBannerAd
    {
        public string adId;
        public string zoneId;

        public void onShown() => Debug.Log("Tapsell: native ad " + adId + " shown in zone " + zoneId);
    }

    public static class Tapsell
    {
        static string appKey;
        static int permissionHandlerConfig;
        static Action<TapsellAdFinishedResult> rewardListener;

        public static void initialize(string key) => appKey = key;
        public static void setPermissionHandlerConfig(int config) => permissionHandlerConfig = config;

        public static void requestBannerAd(string zoneId, int bannerType, int horizontalGravity, int verticalGravity,
            Action<string> onBannerRequestFilled, Action<string> onNoBannerAdAvailable, Action<TapsellError> onBannerAdError,
            Action<string> onNoNetwork, Action<string> onHideBanner)
        {
            Debug.Log("Tapsell: banner requested in zone " + zoneId + ", " + constant(typeof(BannerType), bannerType).Substring(7)
                + " at " + constant(typeof(Gravity), horizontalGravity) + " " + constant(typeof(Gravity), verticalGravity));
            onBannerRequestFilled?.Invoke(zoneId);
        }

        public static void showBannerAd(string zoneId) => Debug.Log("Tapsell: banner shown in zone " + zoneId);
        public static void hideBannerAd(string zoneId) => Debug.Log("Tapsell: banner hidden in zone " + zoneId);

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            onAdAvailable(new TapsellAd { adId = Guid.NewGuid().ToString("N"), zoneId = zoneId });
        }

        // The ad plays on its own screen; when it closes, on a later frame, the reward listener hears
        // how it ended.
        public static void showAd(TapsellAd ad, TapsellShowOptions options)
        {
            Debug.Log("Tapsell: playing ad " + ad.adId);
            new GameObject("TapsellAdScreen").AddComponent<TapsellAdScreen>().ad = ad;
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener) => rewardListener = listener;

        public static void requestNativeBannerAd(MonoBehaviour monoBehaviour, string zoneId, Action<TapsellNativeBannerAd> onRequestFilled,
            Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork)
        {
            onRequestFilled(new TapsellNativeBannerAd { adId = Guid.NewGuid().ToString("N"), zoneId = zoneId });
        }

        static string constant(Type constants, int value) =>
            constants.GetFields(BindingFlags.Public | BindingFlags.Static).First(f => (int)f.GetValue(null) == value).Name;

        class TapsellAdScreen : MonoBehaviour
        {
            public TapsellAd ad;

            void Update()
            {
                Destroy(gameObject);
                rewardListener?.Invoke(new TapsellAdFinishedResult { adId = ad.adId, zoneId = ad.zoneId, completed = true, rewarded = true });
            }
        }
    }
}
