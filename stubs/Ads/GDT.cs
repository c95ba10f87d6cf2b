// Stand-in for the ad SDK (Tencent.GDT) and the toast plug-in (ToastPlugin). Ads load on a later frame
// and call their listeners in the SDK's order; with no network they report an error instead.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace Tencent.GDT
{
    public class AdSize
    {
        public readonly int width, height;
        public AdSize(int width, int height) { this.width = width; this.height = height; }
    }

    public class AdError
    {
        readonly int code;
        readonly string message;
        public AdError(int code, string message) { this.code = code; this.message = message; }
        public int GetErrorCode() => code;
        public string GetErrorMsg() => message;
    }

    static class Network
    {
        // Runs the load on the next frame: the error callback without a network, else the loaded one.
        internal static void Load(System.Action<AdError> failed, System.Action loaded) =>
            Engine.Post(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable) failed(new AdError(5004, "no network"));
                else loaded();
            });
    }

    public interface ISplashAdListener
    {
        void OnAdLoaded();
        void OnAdExposured();
        void OnAdClosed();
        void OnError(AdError error);
    }

    /// <summary>A full-screen ad shown at start; it closes by itself after three seconds.</summary>
    public class SplashAd
    {
        readonly string posId;
        ISplashAdListener listener;
        public SplashAd(string posId) { this.posId = posId; }
        public void SetListener(ISplashAdListener listener) { this.listener = listener; }

        public void LoadAndShowAd() => Network.Load(listener.OnError, () =>
        {
            listener.OnAdLoaded();
            Debug.Log("[ad] splash shown: " + posId);
            listener.OnAdExposured();
            Engine.Post(listener.OnAdClosed, 3);
        });
    }

    public interface IUnifiedBannerAdListener
    {
        void OnAdLoaded();
        void OnError(AdError error);
        void OnAdExposured();
        void OnAdClosed();
    }

    /// <summary>A banner whose view the game hands to the activity; it is exposed once loaded and shown there.</summary>
    public class UnifiedBannerAd
    {
        readonly string posId;
        readonly AndroidJavaObject view;
        IUnifiedBannerAdListener listener;
        bool closed;

        public UnifiedBannerAd(string posId, AdSize size)
        {
            this.posId = posId;
            view = new AndroidJavaObject(typeof(BannerView), new BannerView { size = size, posId = posId });
        }

        public void SetListener(IUnifiedBannerAdListener listener) { this.listener = listener; }
        public AndroidJavaObject GetAndroidNativeView() => view;

        public void LoadAndShowAd() => Network.Load(listener.OnError, () =>
        {
            if (closed) return;
            listener.OnAdLoaded();
            if (Phone.Activity.ContentViews.Contains(view.instance)) listener.OnAdExposured();
        });

        public void CloseAd()
        {
            closed = true;
            Phone.Activity.ContentViews.Remove(view.instance);
            listener?.OnAdClosed();
        }

        class BannerView
        {
            public AdSize size;
            public string posId;
            public override string ToString() => $"banner {posId} {size.width}x{size.height}";
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();
        void OnVideoCached();
        void OnAdShown();
        void OnAdExposured();
        void OnVideoCompleted();
        void OnRewarded(Dictionary<string, string> rewardData);
        void OnAdClosed();
        void OnError(AdError error);
    }

    /// <summary>A reward video: once shown it plays for two seconds, rewards the verified user and closes.</summary>
    public class RewardVideoAd
    {
        readonly string posId;
        IRewardVideoAdListener listener;
        string userId = "", customData = "";
        bool loaded;

        public RewardVideoAd(string posId) { this.posId = posId; }
        public void SetListener(IRewardVideoAdListener listener) { this.listener = listener; }
        public void SetVideoMuted(bool muted) { }
        public void SetServerSideVerificationOptions(string userId, string customData) { this.userId = userId; this.customData = customData; }
        /// <summary>The price of the ad; the stand-in has none to give.</summary>
        public int GetECPM() => -1;
        public string GetECPMLevel() => "";

        public void LoadAd() => Network.Load(listener.OnError, () =>
        {
            loaded = true;
            listener.OnAdLoaded();
            listener.OnVideoCached();
        });

        public void ShowAD()
        {
            if (!loaded) { listener.OnError(new AdError(4014, "ad not loaded")); return; }
            loaded = false;
            Engine.Post(() =>
            {
                Debug.Log("[ad] reward video playing: " + posId);
                listener.OnAdShown();
                listener.OnAdExposured();
            });
            Engine.Post(() =>
            {
                listener.OnVideoCompleted();
                listener.OnRewarded(new Dictionary<string, string> { ["userId"] = userId, ["customData"] = customData });
                listener.OnAdClosed();
            }, 2);
        }
    }
}

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string message, bool longDuration) => Debug.Log("[toast] " + message);
    }
}
