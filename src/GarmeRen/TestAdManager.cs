/*
 * Debug buttons that forward straight to the AdManager singleton for interstitials, rewarded video
 * and turning the banner on or off. Those calls return early until InitAdManager has run.
 */
using UnityEngine;

namespace GarmeRen
{
    public class TestAdManager : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        public void OnPressedInter()
        {
            Singleton<AdManager>.Instance.ShowIntersitial();
        }

        public void OnPressedReward()
        {
            Singleton<AdManager>.Instance.ShowRewardedVideo();
        }

        public void OnPressedBannerOff()
        {
            Singleton<AdManager>.Instance.HideBanner();
        }

        public void OnPressedBannerOn()
        {
            Debug.Log("[DBG] SHOW BANNER!!");
            Singleton<AdManager>.Instance.ShowBanner();
        }

        public void HAHA()
        {
            Debug.Log("HAHA");
        }

        /// <summary>
        /// Empty body with the signature of a RewardVideoEvent listener.
        /// </summary>
        public void OnRewarded(IronSourcePlacement placement)
        {

        }
    }
}
