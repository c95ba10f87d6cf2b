/*
 * Shows the splash ad through the GDT SDK with Constants.splashPosId. When the ad closes, or fails to
 * load, GameManager.TheSplashShow goes on to the login choice.
 */
using UnityEngine;

using Tencent.GDT;

public class SplashExample : MonoBehaviour
{
    private GameManager gameManager;
    private SplashAd ad;
    void Start()
    {
        // The listener reaches GameManager only through this field, found by the manager object's
        // tag, so it must be set before an ad calls back.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    public void LoadSplash()
    {
        Debug.Log("优量会开屏加载显示");
        // Each call builds a new ad and listener; the field keeps only the latest ad.
        ad = new SplashAd(Constants.splashPosId);
        ad.SetListener(new ExampleSplashListener(this));
        ad.LoadAndShowAd();
    }

    /// <summary>
    /// A nested class, so it can read the private gameManager field of the SplashExample it is
    /// given.
    /// </summary>
    private class ExampleSplashListener : ISplashAdListener
    {
        private SplashExample splashExample;
        public ExampleSplashListener(SplashExample s)
        {
            splashExample = s;
        }

        /// <summary>
        /// Loading and exposure only log; the game moves on only from a close or an error.
        /// </summary>
        public void OnAdLoaded()
        {
            Debug.unityLogger.Log(Constants.tagForLog, "OnAdLoaded");
        }

        public void OnAdExposured()
        {
            Debug.unityLogger.Log(Constants.tagForLog, "OnAdExposured");
        }

        public void OnAdClosed()
        {
            Debug.unityLogger.Log(Constants.tagForLog, "OnAdClosed");
            splashExample.gameManager.TheSplashShow();
        }

        public void OnError(AdError error)
        {
            Debug.unityLogger.Log(Constants.tagForLog, "OnError" + error.GetErrorMsg());
            splashExample.gameManager.TheSplashShow();
        }
    }
}
