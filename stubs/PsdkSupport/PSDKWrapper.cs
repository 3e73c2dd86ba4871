// Stand-in for the ad/publishing SDK wrapper: no ads, banners or store pages are shown. Each call
// logs what it did and settles at once; the rewarded video plays to its end.
using System;
using System.Globalization;
using RSG;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    public enum SessionStateState
    {
        Pending,
        PendingView,
        Viewed,
    }

    /// <summary>One instance, made on first use and kept across scenes.</summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }

    public class PSDKWrapper : Singleton<PSDKWrapper>
    {
        public enum PSDKLocation
        {
            sessionStart,
        }

        static bool coreInitialized;

        public static bool IsPsdkReady;
        public static bool AppIsReady;

        public static event Action PSDKReadyEvent;
        public static event Action<bool> BlockTouchesEvent;

        public SessionStateState SessionStartState { get; private set; }

        /// <summary>True on the first call in the process, which makes the SDK ready.</summary>
        public bool InitializePSDKCore()
        {
            if (coreInitialized)
            {
                return false;
            }

            coreInitialized = true;
            IsPsdkReady = true;
            SessionStartState = SessionStateState.PendingView;
            Debug.Log("PSDK::Core initialized");
            PSDKReadyEvent?.Invoke();
            return true;
        }

        public IPromise<bool> ShowLocation(PSDKLocation location, bool force)
        {
            if (location == PSDKLocation.sessionStart)
            {
                SessionStartState = SessionStateState.Viewed;
            }
            return Show("location " + location);
        }

        public IPromise<bool> ShowInterstitialPostLevel() => Show("interstitial post level");

        public IPromise<bool> ShowRewardedVideo() => Show("rewarded video, watched to its end");

        public void ShowBanner() => Debug.Log("PSDK::Banner shown");

        public void ReportAppIsReady() => Debug.Log("PSDK::App is ready reported");

        public void RequestRateUs() => Debug.Log("PSDK::Rate us requested");

        public void RequestRateUsNeverShow() => Debug.Log("PSDK::Rate us never show requested");

        // Touches are blocked while something shows.
        static IPromise<bool> Show(string what)
        {
            BlockTouchesEvent?.Invoke(true);
            Debug.Log("PSDK::Show " + what);
            BlockTouchesEvent?.Invoke(false);

            var promise = new Promise<bool>();
            promise.Resolve(true);
            return promise;
        }
    }
}

public static class TTPlayerPrefs
{
    public static void SetDateTime(string key, DateTime value) => PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
}
