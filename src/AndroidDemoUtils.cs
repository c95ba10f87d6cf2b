/*
 * Hands an ad's view to the current Android activity.
 */
using UnityEngine;

public class AndroidDemoUtils
{
    /// <summary>
    /// 在Android平台，显示view
    /// </summary>
    /// <param name="view"></param>
    public static void ShowView(AndroidJavaObject view, bool show)
    {
        if (!show) { return; }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            activity.Call("addContentView", view);
        }));
    }
}
