/*
 * The game's bridge to the platform, placed in each scene. Rewarded videos and interstitials
 * ("chaping") go to the IronSource stand-in; a video watched to its end, or one that could not be
 * shown, calls the ShowAds callback, or clickmovie for a video started by WInMovie, with false on the
 * next frame, as those callers read it; a video closed early calls back nothing. There is
 * no native ad network and no native store here: native ads are only logged and TouchIap1 grants
 * nothing. Every report call (analytics, level events, rating) writes one line to the log.
 */
using System;
using System.Collections;
using UnityEngine;

public class UnityForAndroid : MonoBehaviour
{
    public static UnityForAndroid _instance;

    // Gets the result of a video started by WInMovie; its callers set it after WInMovie and
    // remove it when they go away.
    public Action<bool> clickmovie;
    // The level being started, set by the level-ready panel.
    public string level;

    private bool videoShowing;
    private bool videoRewarded;
    private bool videoForClickmovie;
    private Action<bool> videoCallback;
    private bool interstitialShowing;
    private Action interstitialCallback;

    void Awake()
    {
        _instance = this;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnVideoRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnVideoClosed;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnVideoShowFailed;
        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialClosed;
        IronSourceEvents.onInterstitialAdShowFailedEvent += OnInterstitialShowFailed;
    }

    void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnVideoRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnVideoClosed;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnVideoShowFailed;
        IronSourceEvents.onInterstitialAdClosedEvent -= OnInterstitialClosed;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= OnInterstitialShowFailed;
    }

    #region Rewarded videos
    public bool GetVideoAdIsReady()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public void ShowAds(Action<bool> onFinished)
    {
        Report("ShowAds", null);
        ShowVideo(onFinished, false);
    }

    public void WInMovie()
    {
        Report("WInMovie", null);
        ShowVideo(null, true);
    }

    private void ShowVideo(Action<bool> onFinished, bool forClickmovie)
    {
        videoCallback = onFinished;
        videoForClickmovie = forClickmovie;
        videoRewarded = false;
        videoShowing = true;
        IronSource.Agent.showRewardedVideo();
    }

    private void OnVideoRewarded(IronSourcePlacement placement)
    {
        if (videoShowing)
        {
            videoRewarded = true;
        }
    }

    private void OnVideoClosed()
    {
        if (videoShowing)
        {
            FinishVideo(videoRewarded);
        }
    }

    private void OnVideoShowFailed(IronSourceError error)
    {
        if (videoShowing)
        {
            // The callers offer a video only when one is ready, but for the one on the way out of a
            // level (PlayerController.CheckMovieOut), which waits for the call back to go on.
            FinishVideo(true);
        }
    }

    private void FinishVideo(bool callBack)
    {
        videoShowing = false;
        Action<bool> callback = videoCallback;
        videoCallback = null;
        if (callBack)
        {
            StartCoroutine(HandOverVideoResult(callback, videoForClickmovie));
        }
    }

    // The result comes on the next frame, as it does once the app has the focus back after an ad,
    // so a caller of WInMovie can set clickmovie right after the call.
    private IEnumerator HandOverVideoResult(Action<bool> callback, bool toClickmovie)
    {
        yield return null;
        if (toClickmovie)
        {
            callback = clickmovie;
        }
        if (callback != null)
        {
            callback(false);
        }
    }
    #endregion

    #region Interstitials
    public bool GetSiIronsourceIntersReady()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    // needCallback says whether onClosed is to be called once the interstitial has closed.
    public void ShowAD_chaping(Action onClosed, bool needCallback, string placement = "DefaultInterstitial")
    {
        Report("ShowAD_chaping", placement);
        ShowInterstitial(needCallback ? onClosed : null);
    }

    public void ShowChapingByAndroid(string placement)
    {
        Report("ShowChapingByAndroid", placement);
        ShowInterstitial(null);
    }

    private void ShowInterstitial(Action onClosed)
    {
        interstitialCallback = onClosed;
        interstitialShowing = true;
        IronSource.Agent.showInterstitial();
    }

    private void OnInterstitialClosed()
    {
        if (interstitialShowing)
        {
            interstitialShowing = false;
            Action callback = interstitialCallback;
            interstitialCallback = null;
            if (callback != null)
            {
                callback();
            }
        }
    }

    private void OnInterstitialShowFailed(IronSourceError error)
    {
        interstitialShowing = false;
        interstitialCallback = null;
    }
    #endregion

    #region Native ads and banners
    // No native ad network here, so a native ad is never ready and is never shown.
    public bool GetNativeADisReady()
    {
        return false;
    }

    // The native side's generic query; the only one asked is "GetIsReadyNativeAD".
    public bool DoAndroidMethodForBack(string method)
    {
        Report("DoAndroidMethodForBack", method);
        if (method == "GetIsReadyNativeAD")
        {
            return GetNativeADisReady();
        }
        return false;
    }

    public void ShowNativeAd(string placement, Action onClosed)
    {
        Report("ShowNativeAd", placement);
    }

    public void CloseNativeAD()
    {
        Report("CloseNativeAD", null);
    }

    public void ShowFBBanner()
    {
        Report("ShowFBBanner", null);
        IronSource.Agent.displayBanner();
    }

    public void CloseFBBanner()
    {
        Report("CloseFBBanner", null);
        IronSource.Agent.hideBanner();
    }

    public void HideBanner()
    {
        Report("HideBanner", null);
        IronSource.Agent.hideBanner();
    }
    #endregion

    #region Purchases
    // The legacy native purchase: there is no native store, so nothing is bought and nothing
    // calls back.
    public void TouchIap1(string product)
    {
        Report("TouchIap1", product);
    }

    public void FinishedIap(string product)
    {
        Report("FinishedIap", product);
    }
    #endregion

    #region Reports
    public void CustonFullary(string eventKey)
    {
        Report("CustonFullary", eventKey);
    }

    public void CustonFullarys(string eventKey, string value)
    {
        Report("CustonFullarys", eventKey + "," + value);
    }

    public void UnityReportDictionary(string json)
    {
        Report("UnityReportDictionary", json);
    }

    public void ErrorMes(string message)
    {
        Report("ErrorMes", message);
    }

    public void Run(string levelName)
    {
        Report("Run", levelName);
    }

    public void TouchGuanQia(string levelName)
    {
        Report("TouchGuanQia", levelName);
    }

    public void LevelPass(string levelAndDeaths)
    {
        Report("LevelPass", levelAndDeaths);
    }

    public void LevelFailed(string position)
    {
        Report("LevelFailed", position);
    }

    public void OutFailedPanel(string position)
    {
        Report("OutFailedPanel", position);
    }

    public void CallToGetCoin(string minutesToNext)
    {
        Report("CallToGetCoin", minutesToNext);
    }

    public void PushToFullLife(int missingLives)
    {
        Report("PushToFullLife", missingLives.ToString());
    }

    public void Failcontinue()
    {
        Report("Failcontinue", null);
    }

    public void FailQuit()
    {
        Report("FailQuit", null);
    }

    public void WinOut()
    {
        Report("WinOut", null);
    }

    public void WinContinue()
    {
        Report("WinContinue", null);
    }

    public void WinMovieNotReady()
    {
        Report("WinMovieNotReady", null);
    }

    public void RunMovieNotReady()
    {
        Report("RunMovieNotReady", null);
    }

    // Would open the store's rating page; there is no store here.
    public void Pingjia()
    {
        Report("Pingjia", null);
    }

    public void PingjiaPanelOut()
    {
        Report("PingjiaPanelOut", null);
    }

    public void Pingjia_OK()
    {
        Report("Pingjia_OK", null);
    }
    #endregion

    private void Report(string member, string args)
    {
        if (args == null)
        {
            Debug.Log("UnityForAndroid." + member);
        }
        else
        {
            Debug.Log("UnityForAndroid." + member + ": " + args);
        }
    }
}
