/*
 * Shows a banner ad through the GDT SDK and reports each exposure to GetToken. LoadAndShowBanner
 * closes any current banner and builds a new one with Constants.bannerPosId. It then attaches a
 * listener that holds this component and passes the ad's native view to AndroidDemoUtils.ShowView.
 * The listener shows a toast and logs every callback, and its exposure callback goes back through
 * AddAdvert to GetToken.ToAddAdvert.
 */
using UnityEngine;

using Tencent.GDT;

public class BannerExample : MonoBehaviour
{
    /// <summary>
    /// Looked up on the GameManager-tagged object in Start, so AddAdvert needs Start to have run
    /// first.
    /// </summary>
    private GetToken gettoken;
    public UnifiedBannerAd ad;
    void Start()
    {
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
    }

    public void AddAdvert(int gg, int pt,string bs)
    {
        gettoken.ToAddAdvert(gg, pt, bs);
    }

    public void LoadAndShowBanner()
    {
        Debug.Log("优量会banner加载显示");
        // Closing first leaves only one banner open when this is called repeatedly; the old ad
        // stays in the field until the next line replaces it.
        CloseBannerAdView();
        // Requests a 375 by 60 banner.
        ad = new UnifiedBannerAd(Constants.bannerPosId, new AdSize(375, 60));
        ad.SetListener(new ExampleBannerListener(this));
        ad.LoadAndShowAd();
        AndroidDemoUtils.ShowView(ad.GetAndroidNativeView(),true);
    }


    public void CloseBannerAdView()
    {
        // Covers the first call, before any banner exists; closing does not clear ad, so a second
        // call closes the same ad again.
        if (ad == null) { return; }
        ad.CloseAd();
    }


    private class ExampleBannerListener : IUnifiedBannerAdListener
    {
        private BannerExample bannerExample;
        public ExampleBannerListener(BannerExample s)
        {
            bannerExample = s;
        }
        /// <summary>
        /// Every callback shows a toast and writes a log entry under Constants.tagForLog.
        /// </summary>
        public void OnAdLoaded()
        {
            string msg = "OnAdLoaded";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
            Debug.Log("优量会banner加载");
        }

        public void OnError(AdError error)
        {
            string msg = "OnError" + error.GetErrorMsg();
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
            Debug.Log("优量会banner错误");
        }

        public void OnAdExposured()
        {
            // Each exposure is reported once to GetToken through the outer component.
            bannerExample.AddAdvert(2, 2, Constants.bannerPosId);
            string msg = "OnAdExposured";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);

        }

        public void OnAdClicked()
        {
            string msg = "OnAdClicked";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnAdLeaveApp()
        {
            string msg = "OnAdLeaveApp";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnAdClosed()
        {
            string msg = "OnAdClosed";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
            Debug.Log("优量会banner关闭");
        }

        public void OnDetailPageShown()
        {
            string msg = "OnDetailPageShown";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnDetailPageClosed()
        {
            string msg = "OnDetailPageClosed";
            ToastPlugin.ToastHelper.ShowToast(msg, false);
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }
    }
}
