/*
 * Holds the GDT app id, ad placement ids and the log tag. bannerPosId feeds LoadAndShowBanner, and
 * tagForLog labels every banner listener log entry. The fields are static and not readonly, so any
 * code can reassign them at runtime.
 */
using UnityEngine;

public class Constants
{

    public static string appid = "YOUR_APP_ID";
    public static string bannerPosId = "YOUR_BANNER_POS_ID";
    public static string intersititialNoVideoPosId = "YOUR_INTERSTITIAL_NO_VIDEO_POS_ID";
    public static string intersititialVideoPosId = "YOUR_INTERSTITIAL_VIDEO_POS_ID";
    public static string intersititialFullScreenVideoPosId = "YOUR_INTERSTITIAL_FULL_SCREEN_VIDEO_POS_ID";
    public static string rewardVideoPosId = "YOUR_REWARD_VIDEO_POS_ID";
    public static string nativeExpressPosId = "YOUR_NATIVE_EXPRESS_POS_ID";
    public static string nativeExpressVideoPosId = "YOUR_NATIVE_EXPRESS_VIDEO_POS_ID";
    public static string splashPosId = "YOUR_SPLASH_POS_ID";
    public static string splashVideoPosId = "YOUR_SPLASH_VIDEO_POS_ID";

    public static string tagForLog = "GDT_UNITY_LOG";
}
