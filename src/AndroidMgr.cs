/*
 * Shows a long-duration Android toast with the given text, using the application context of the
 * current Unity activity; on any other platform the call does nothing.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;


public class AndroidMgr
{ 
    public static void ShowAndroidMessage(string message)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
            // makeText and show are posted with runOnUiThread so that they run on the Android UI
            // thread rather than on Unity's thread.
            jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject javaObject = Toast.CallStatic<AndroidJavaObject>("makeText", new object[]
                {
                    context,
                    message,
                    Toast.GetStatic<int>("LENGTH_LONG")
                });
                javaObject.Call("show", new object[] { });
            }));
        }
    }
}
