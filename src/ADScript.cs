using UnityEngine;
 
public class ADScript : MonoBehaviour {
    // Use this for initialization
    void Start () {

        //Add RewardedVideo Event Handlers
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        // Add Interstitial Ad Event Handlers
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
    }

    //RewardedVideo Event Handlers
// Invoked when the availability of a rewarded video changes.
    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        Debug.Log("I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
    }
    // The Rewarded Video ad view has opened. Your activity will loose focus.
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("I got RewardedVideoAdOpenedEvent");
    }
    // Indicates that the viewer has completed the video and should be rewarded.
    // The placement parameter will include the reward data.
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Debug.Log("I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
    }
    // The Rewarded Video ad view is about to be closed. Your activity will regain its focus.
    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("I got RewardedVideoAdClosedEvent");
    }
    // Invoked when the video ad starts playing.
    void RewardedVideoAdStartedEvent()
    {
        Debug.Log("I got RewardedVideoAdStartedEvent");
    }
    // Invoked when the video ad finishes playing.
    void RewardedVideoAdEndedEvent()
    {
        Debug.Log("I got RewardedVideoAdEndedEvent");
    }
    // Invoked when the video ad failed to show.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }



    // Interstitial Ad Delegates
// Invoked when Interstitial Ad is ready to be shown after load function.
    void InterstitialAdReadyEvent()
    {
        Debug.Log("I got InterstitialAdReadyEvent");
    }
    // Invoked when Interstitial Ad failed to load.
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
    }
    // Invoked when the Interstitial is Shown.
    void InterstitialAdShowSucceededEvent()
    {
        Debug.Log("I got InterstitialAdShowSucceededEvent");
    }
    // The Interstitial ad failed to show.
    void InterstitialAdShowFailEvent(IronSourceError error)
    {
        Debug.Log("I got InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    // Invoked when the end user clicked on the Interstitial ad.
    void InterstitialAdClickedEvent()
    {
        Debug.Log("I got InterstitialAdClickedEvent");
    }
    // Invoked when the Interstitial ad is opened.
    void InterstitialAdOpenedEvent()
    {
        Debug.Log("I got InterstitialAdOpenedEvent");
    }
    // Invoked when the ad is closed and the user is about to return to the application.
    void InterstitialAdClosedEvent()
    {
        Debug.Log("I got InterstitialAdClosedEvent");
    }
    // Invoked when the user completed the video and should be rewarded.
    void InterstitialAdRewardedEvent()
    {
        Debug.Log("I got InterstitialAdRewardedEvent");
    }
}
