/*
 * Wraps Unity Ads for one rewarded-video zone. Init must run first so that ShowRewardedVideo finds
 * the SDK initialized. ShowRewardedVideo reports its outcome through the caller's callback in
 * every case: later from the ad's result, or at once when no ad can be shown.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Utils
{
    public static class UnityAdsUtil
    {
        private const string GameId = "YOUR_UNITY_ADS_GAME_ID";
        private const string RewardedVideoZoneId = "rewardedVideoZone";

        public static void Init()
        {
            if (Advertisement.isSupported)
            {
                // Precaching lets the SDK fetch ads ahead of time, so isReady can become true
                // before the first show request. The second Initialize argument turns test mode
                // off.
                Advertisement.allowPrecache = true;
                Advertisement.Initialize(GameId, false);
            }
            else
            {
                Debug.Log("[UnityAds] not supported, can't init");
            }
        }

        public static void ShowRewardedVideo(Action<bool> completedCallback)
        {
            Debug.Log("[UnityAds] not supported, can't init");

            // All three checks must pass. isReady is checked per zone, so an SDK can be
            // initialized and still have no ad ready for this zone.
            if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.isReady(RewardedVideoZoneId))
            {
                ShowOptions options = new ShowOptions
                {
                    pause = false,
                    resultCallback = result =>
                    {
                        Debug.Log("[UnityAds] show result: " + result);
                        // Only a fully watched ad counts as earned; skipped and failed results
                        // both pass false.
                        completedCallback(result == ShowResult.Finished);
                    }
                };

                Advertisement.Show(RewardedVideoZoneId, options);

                Debug.Log("[UnityAds] starting...");
            }
            else
            {
                Debug.Log(String.Format("[UnityAds] can't show ads. isSupported: {0}, isInitialized: {1}, isReady: {2}",
                                        Advertisement.isSupported, Advertisement.isInitialized,
                                        Advertisement.isReady(RewardedVideoZoneId)));

                // This call runs synchronously, so callers must handle the callback firing before
                // ShowRewardedVideo returns.
                completedCallback(false);
            }
        }
    }
}
