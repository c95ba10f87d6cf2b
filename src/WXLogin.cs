/*
 * Starts a login by calling SdkLogin on an Android activity and stores the code passed back
 * through CallbackWxLogin.
 */
using UnityEngine;

public class WXLogin : MonoBehaviour
{
    private string thecode;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void WXlogin()
    {
        // Works only in an Android player, because AndroidJavaClass needs the Java runtime.
        AndroidJavaClass up = new AndroidJavaClass("com.yf.shoot");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("SdkLogin");
    }

    public void CallbackWxLogin(string code)
    {
        thecode = code;
    }
}
