/*
 * Runs interstitial, rewarded-video and banner ads across IronSource and AdMob, and tracks a
 * reward quota for each time window. InitAdManager must run first. It starts both SDKs, sets up
 * the interstitial rotation and the button list, and stores the persisted AdVideoInfo that later
 * checks read and write. ShowIntersitial rotates networks in a fixed cycle and falls back to the
 * other network when the chosen one has nothing loaded. Rewarded videos go through IronSource.
 * Each reward updates and saves the quota, and Update re-enables the buttons when the window ends.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GarmeRen
{
    [System.Serializable]
    public struct AdMobInfo
    {
        public string appID;
        public string interID;
        public string bannerID;

        /// <summary>
        /// Logs a message and returns false when any of the three IDs equals string.Empty.
        /// InitAdMob requires both the Android and the iOS sets to pass.
        /// </summary>
        public bool IsAllReady()
        {
            if (appID == string.Empty || interID == string.Empty || bannerID == string.Empty)
            {
                Debug.Log("Admob Info is NOT ready!");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Persisted quota state. todayAdCount counts rewards in the current window and resetTime is
    /// when that window ends. While isFirstShowAd is true, the next reward opens a new window.
    /// </summary>
    [System.Serializable]
    public class AdVideoInfo
    {
        public bool isFirstShowAd;
        public int todayAdCount;
        public DateTime resetTime;

        public AdVideoInfo()
        {
        }

        public void InitAdVidoeInfo(bool isFirst, int todayAdCnt, DateTime resetTime)
        {
            this.isFirstShowAd = isFirst;
            this.todayAdCount = todayAdCnt;
            this.resetTime = resetTime;
        }

        public override string ToString()
        {
            return "isFIrst: " + isFirstShowAd + ", adCNT " + todayAdCount + ", resetTime: " + resetTime;
        }
    }

    [System.Serializable]
    public class RewardVideoEvent : UnityEvent<IronSourcePlacement>
    {
        public RewardVideoEvent() { }
    }

    [System.Serializable]
    public class AdCoolTimeReset : UnityEvent<AdVideoInfo>
    {
        public AdCoolTimeReset() { }
    }

    public class AdManager : Singleton<AdManager>
    {
        public bool isShowVideo;
        public bool isShowInter;
        public bool isShowBanner;
        public bool isDebug;
        public string ironAndAppId;
        public string ironIosAppId;

        public string ironInterPlacement = "DefaultInterstitial";
        public string ironRewardPlacement = "DefaultRewardedVideo";

        public AdMobInfo admobAndInfo;
        public AdMobInfo admobIosInfo;

        /// <summary>
        /// One interstitial cycle is showAdmobByOneCycle + showIronByOneCycle calls, and admobFirst
        /// decides which network fills the front of the cycle.
        /// </summary>
        public int showAdmobByOneCycle = 1;
        public int showIronByOneCycle = 1;
        public bool admobFirst = true;

        /// <summary>
        /// Rewards allowed per window, and the window length in hours. Buttons stay disabled from
        /// the moment todayAdCount reaches adCountMax until resetTime passes.
        /// </summary>
        public int adCountMax;
        public int adCoolTimeHour;

        public UnityEvent startAdEvnets;
        public UnityEvent endAdEvents;
        public AdCoolTimeReset adCoolTimeReset;
        public RewardVideoEvent rewardVideoEvent;

        /// <summary>
        /// CoolTimeButton adds itself to this list. The list is created in InitAdManager, so that
        /// call must come before any button registers.
        /// </summary>
        public List<AdTimeListener> adTimeButtonList { get; private set; }
        public bool isInterOn { get; private set; }

        private bool isInit;
        /// <summary>
        /// Blocks a second ShowRewardedVideo while one is on screen. The rewarded, closed and
        /// show-failed IronSource events each clear it.
        /// </summary>
        private bool isRewardVideoPlaying;

        private int totalOneCycle;
        private int curInterCnt;

        private InterstitialAd adMobInter;
        private BannerView admobBanner;
        private AdVideoInfo adVideoCache;

        void Awake()
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// Until isInit is set here, Update, ShowIntersitial, ShowRewardedVideo and the banner
        /// methods return early.
        /// </summary>
        public void InitAdManager(AdVideoInfo adVideoCache)
        {
            InitIronSource();
            InitAdMob();

            totalOneCycle = showAdmobByOneCycle + showIronByOneCycle;
            curInterCnt = 0;

            adTimeButtonList = new List<AdTimeListener>();
            this.adVideoCache = adVideoCache;
            Debug.Log(adVideoCache.ToString());
            isInit=true;
        }

        #region IronSource
        private void InitIronSource()
        {
            IronSource.Agent.init(Application.platform == RuntimePlatform.IPhonePlayer ? ironIosAppId : ironAndAppId, GetIronSourceAdUnits());

            if (isShowInter)
                IronSource.Agent.loadInterstitial();

            if (isDebug)
            {
                IronSource.Agent.validateIntegration();
                IronSource.Agent.setAdaptersDebug(true);
            }

            IronSourceEvents.onInterstitialAdClosedEvent += OnIntersitialClose;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardViedeoEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += () => isRewardVideoPlaying = false;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += (IronSourceError error) => isRewardVideoPlaying = false;
            IronSource.Agent.loadInterstitial();
        }
        #endregion

        #region AdMob
        private void InitAdMob()
        {
            // AdMob is skipped unless both platform ID sets are filled. adMobInter then stays
            // null, and ShowAdMobInter checks for that.
            if (!admobAndInfo.IsAllReady() || !admobIosInfo.IsAllReady())
            {
                Debug.LogError("AdMob Init Failed!!");
                isInit = false;
                //no admob
                return;
            }

            RequestAdMobIntersitial();

            if (isShowBanner)
                RequestBannerView();
        }

        private void RequestAdMobIntersitial()
        {
            AdRequest request = new AdRequest.Builder().AddKeyword("game").Build();
            adMobInter = new InterstitialAd(Application.platform == RuntimePlatform.IPhonePlayer ? admobIosInfo.interID : admobAndInfo.interID);
            // Each load builds a new InterstitialAd with its own close handler. ShowAdMobInter
            // calls this right after Show so the next ad starts loading.
            adMobInter.OnAdClosed += (object sender, EventArgs e) => OnIntersitialClose();
            adMobInter.LoadAd(request);
        }

        private void RequestBannerView()
        {
            if (admobBanner == null)
            {
                AdRequest request = new AdRequest.Builder().AddKeyword("game").Build();
                admobBanner = new BannerView(Application.platform == RuntimePlatform.IPhonePlayer ? admobIosInfo.bannerID : admobAndInfo.bannerID, AdSize.Banner, AdPosition.Bottom);
                admobBanner.LoadAd(request);
            }
        }
        #endregion

        #region CoolTime
        public void UpdateAdCoolTimeButtons()
        {
            if (!CanShowAdVideo())
            {
                for (int iterIdx = 0; iterIdx < adTimeButtonList.Count; iterIdx++)
                {
                    adTimeButtonList[iterIdx].ButtonEnable(false);
                }
            }
        }

        private void Update()
        {
            if (!isInit)
                return;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Fires once the clock is at least one second past resetTime. A new window of
                // adCoolTimeHour hours starts, the count returns to 0, the state is saved, and
                // every registered button is enabled.
                if ((DateTime.Now - adVideoCache.resetTime).TotalSeconds >= 1)
                {
                    adVideoCache.resetTime = DateTime.Now.AddHours(adCoolTimeHour);
                    adVideoCache.todayAdCount = 0;

                    global::Singleton<PlayerPrefsManager>.Instance.SetAdVideoInfo(adVideoCache); //재시작 유도하기위해 호출
                    for (int iterIdx = 0; iterIdx < adTimeButtonList.Count; iterIdx++)
                    {
                        adTimeButtonList[iterIdx].ButtonEnable(true);
                    }
                }
            }
        }
        #endregion

        #region Intersitial
        public void ShowIntersitial()
        {
            if (!isInit)
                return;
            //반환되는 시점이 연이어 발생할 수 있으므로
            isInterOn = false; //시작하면 바로 닫음

            // The admobFirst network is the default. Once the calls left in the cycle are fewer
            // than the other network's share, the choice switches to that network. Example: with 2
            // AdMob, 1 IronSource and admobFirst true, the cycle is 3. Call 1 leaves 2 and picks
            // AdMob, call 2 leaves 1 and picks AdMob, and call 3 leaves 0 and picks IronSource.
            // The counter then resets to 0.
            InterType interType = admobFirst ? InterType.Admob : InterType.Iron;

            curInterCnt++;
            if ((totalOneCycle - curInterCnt) < (admobFirst ? showIronByOneCycle : showAdmobByOneCycle))
            {
                interType = admobFirst ? InterType.Iron : InterType.Admob;
            }

            Debug.Log("[DBG] SHOW INTER: " + interType);

            switch (interType)
            {
                case InterType.Iron:
                    ShowIronInter(false);
                    break;
                case InterType.Admob:
                    ShowAdMobInter(false);
                    break;
            }

            if (curInterCnt >= totalOneCycle)
            {
                curInterCnt = 0;
            }
        }

        public IEnumerator ShowIntersitial_Co()
        {
            ShowIntersitial();
            // Waits only while isInterOn is true. Only an IronSource show, or an AdMob show on
            // iOS, sets it, so otherwise this finishes at once.
            while (isInterOn)
                yield return null;
        }

        private void ShowIronInter(bool isFirstCheckAdMob)
        {
            IronSource.Agent.loadInterstitial();
            if (IronSource.Agent.isInterstitialReady())
            {
                isInterOn = true;
                IronSource.Agent.showInterstitial(ironInterPlacement);
                OnIntersitialOpen();
                IronSource.Agent.loadInterstitial();
            }
            else
            {
                // Falls back to AdMob once. The true flag stops AdMob from bouncing back here, so
                // when neither network is ready nothing is shown.
                if (!isFirstCheckAdMob)
                {
                    ShowAdMobInter(true);
                }
            }
        }

        private void ShowAdMobInter(bool isFirstCheckIron)
        {
            if (adMobInter != null && adMobInter.IsLoaded())
            {
                // Only on iOS does an AdMob show set isInterOn and fire startAdEvnets before
                // showing.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    //ios only
                    isInterOn = true;
                    OnIntersitialOpen();
                }
                adMobInter.Show();
                RequestAdMobIntersitial();
            }
            else
            {
                if (!isFirstCheckIron)
                {
                    ShowIronInter(true);
                }
            }
        }

        private void OnIntersitialOpen()
        {
            startAdEvnets.Invoke();
        }

        /// <summary>
        /// Close handler shared by both networks. Clearing isInterOn lets ShowIntersitial_Co
        /// finish.
        /// </summary>
        private void OnIntersitialClose()
        {
            isInterOn = false;

            endAdEvents.Invoke();
        }
        #endregion

        #region rewardVideo
        public void ShowRewardedVideo()
        {
            if (!isInit) return;

            if (isRewardVideoPlaying) //리워드 가 실행중이면 리턴
                return;

            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                IronSource.Agent.showRewardedVideo(ironRewardPlacement);
                startAdEvnets.Invoke();

                isRewardVideoPlaying = true;
            }
        }

        private void OnRewardViedeoEvent(IronSourcePlacement obj)
        {
            isRewardVideoPlaying = false;
            // The first reward starts a cool-down window of adCoolTimeHour hours and counts as 1.
            // Later rewards just add to the count.
            if (adVideoCache.isFirstShowAd)
            {
                adVideoCache.isFirstShowAd = false;
                adVideoCache.resetTime = DateTime.Now.AddHours(adCoolTimeHour);
                adVideoCache.todayAdCount = 1;
            }
            else
            {
                adVideoCache.todayAdCount++;
            }

            // Buttons are disabled as soon as the count reaches adCountMax. The state is saved
            // before endAdEvents and the reward listeners run.
            if (!CanShowAdVideo())
            {
                for (int iterIdx = 0; iterIdx < adTimeButtonList.Count; iterIdx++)
                {
                    adTimeButtonList[iterIdx].ButtonEnable(false);
                }
            }

            global::Singleton<PlayerPrefsManager>.Instance.SetAdVideoInfo(adVideoCache);
            endAdEvents.Invoke();

            rewardVideoEvent.Invoke(obj);
        }
        #endregion

        #region Banner
        public void ShowBanner()
        {
            if (!isInit || !isShowBanner)
                return;

            if (admobBanner == null)
                RequestBannerView();

            if (admobBanner != null)
                admobBanner.Show();
        }

        public void HideBanner()
        {
            if (!isInit || !isShowBanner)
                return;

            if (admobBanner != null)
                admobBanner.Hide();
        }
        #endregion


        #region AdVideoInfo
        public string GetDiffResetTime()
        {
            // Before resetTime the difference is negative, so each component is negated for
            // display. Example: 1 h 30 min 5 s left gives Hours -1, Minutes -30 and Seconds -5,
            // shown as "1:30:5". There is no zero padding, and whole days are dropped.
            TimeSpan remainTime = DateTime.Now - adVideoCache.resetTime;
            return -remainTime.Hours + ":" + -remainTime.Minutes + ":" + -remainTime.Seconds;
        }
        #endregion


        private string[] GetIronSourceAdUnits()
        {
            var list = new List<string>();
            if (isShowVideo) list.Add(IronSourceAdUnits.REWARDED_VIDEO);
            if (isShowInter) list.Add(IronSourceAdUnits.INTERSTITIAL);

            return list.ToArray();
        }

        public bool CanShowAdVideo()
        {
            return adVideoCache.todayAdCount < adCountMax;
        }
    }

}
