/*
 * Loads and shows rewarded video ads through the Tencent GDT SDK, and passes reward and close
 * events to the GetToken component on the object tagged GameManager. ShowRewardVideoAd starts a
 * load when no ad is ready and sets isshow, so that the nested listener's OnAdLoaded shows the ad
 * as soon as it arrives. Closing an ad reports to GetToken and starts loading the next ad at once.
 * Start must run before any load, because loading reads gettoken.openid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tencent.GDT;
using ToastPlugin;
public class RewardVideo : MonoBehaviour
{
    GetToken gettoken;
    RewardVideoAd rewardVideoAd = null;
    /// <summary>
    /// Static, so every RewardVideo instance shares it; only OnAdLoaded sets it to true, and each
    /// load resets it.
    /// </summary>
    private static bool isLoaded = false;
    /// <summary>
    /// Records a show request that came in before an ad was ready; OnAdLoaded clears it and tries
    /// the show again.
    /// </summary>
    private bool isshow = false;
    void Start()
    {
        // Requires an object tagged GameManager that has a GetToken component, or later calls
        // through gettoken fail.
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
    }
    public void ReceiveDaoJu()
    {
        gettoken.Modifydaoju();
    }
    public void CloseAdvert(string pt)
    {
        gettoken.CallbackCloseAdvert(pt);
    }
    private bool volumeOn = true;
    public void LoadRewardVideoAd()
    {
        Debug.Log("优量会激励加载");
        // Reset before the new ad is created, so a show call made during loading takes the
        // load-and-wait path.
        isLoaded = false;
        rewardVideoAd = new RewardVideoAd(Constants.rewardVideoPosId);
        rewardVideoAd.SetListener(new ExampleRewardVideoADListener(this));
        // volumeOn starts as true and nothing here changes it, so the video plays unmuted.
        rewardVideoAd.SetVideoMuted(!volumeOn);
        // Passes the player's openid and a custom data string for server-side reward verification.
        rewardVideoAd.SetServerSideVerificationOptions(gettoken.openid, "oizjxiuv98jdCustomData");
        rewardVideoAd.LoadAd();
    }

    public void ShowRewardVideoAd()
    {
        // A missing ad or an unfinished load both lead to a fresh load, and the show is deferred
        // until OnAdLoaded.
        if (rewardVideoAd == null || !isLoaded)  
        {
            Debug.Log("优量会激励为空去加载");
            LoadRewardVideoAd();
            isshow = true;
            string message = ("请先加载广告");
            if (!isLoaded)
            {
                message = ("等待广告加载完成");
            }
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
            return;
        }
        Debug.Log("优量会激励显示");
        Debug.unityLogger.Log(Constants.tagForLog, "ecpm=" + rewardVideoAd.GetECPM());
        Debug.unityLogger.Log(Constants.tagForLog, "ecpm level=" + rewardVideoAd.GetECPMLevel());
        rewardVideoAd.ShowAD();
    }
    private sealed class ExampleRewardVideoADListener : IRewardVideoAdListener
    {
        private RewardVideo rewardvideo;
        public ExampleRewardVideoADListener(RewardVideo r)
        {
            rewardvideo = r;
        }

        public void OnAdLoaded()
        {
            isLoaded = true;
            string message = "OnAdLoaded";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
            // The flag is cleared before the retry, so the retried show call does not set up
            // another deferred show.
            if (rewardvideo.isshow)
            {
                rewardvideo.isshow = false;
                rewardvideo.ShowRewardVideoAd();
            }
        }

        public void OnVideoCached()
        {
            string message = "OnVideoCached";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
        }
        public void OnAdShown()
        {
            string message = "OnAdShown";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
        }

        public void OnAdExposured()
        {
            string message = "OnAdExposured";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
        }

        public void OnRewarded(Dictionary<string, string> rewardData)
        {
            string message = "OnRewarded";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
            foreach (KeyValuePair<string, string> kv in rewardData)
            {
                Debug.unityLogger.Log(Constants.tagForLog, kv.Key + "=" + kv.Value);
            }
            // The item is granted on the SDK's reward callback, not when the video completes or
            // the ad closes.
            rewardvideo.ReceiveDaoJu();
        }

        public void OnAdClicked()
        {
            string message = "OnAdClicked";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
        }

        public void OnVideoCompleted()
        {
            string message = "OnVideoCompleted";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
        }

        public void OnAdClosed()
        {
            // The close is reported first, then the next ad is preloaded for the following show.
            rewardvideo.CloseAdvert("1");
            string message = "OnAdClosed";
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
            Debug.Log("优量会激励关闭去加载");
            rewardvideo.LoadRewardVideoAd();

        }

        public void OnError(AdError error)
        {
            error.GetErrorCode();
            string errorMsg = error.GetErrorMsg();
            string message = "OnError" + errorMsg;
            ToastHelper.ShowToast(message, false);
            Debug.unityLogger.Log(Constants.tagForLog, message);
        }
    }
}
