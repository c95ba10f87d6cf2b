// Stand-in for the phone: its settings (environment variables with defaults, see the README) and the
// Java side the game calls through the Android bridge. The activity stands in for WeChat sign-in,
// visitor login and the real-name check; its answers come back as messages to the GameManager object
// on a later frame, as UnitySendMessage delivers them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using UnityEngine;

namespace StandIn
{
    public static class Phone
    {
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : fallback;

        public static string ServerUrl = Setting("ARCHERY_SERVER_URL", "http://127.0.0.1:5080");
        /// <summary>0 visitor, 1 WeChat.</summary>
        public static int LoginType = int.Parse(Setting("ARCHERY_LOGIN_TYPE", "1"));
        public static string AndroidId = Setting("ARCHERY_ANDROID_ID", "a1b2c3d4e5f60718");
        public static string Mac = Setting("ARCHERY_MAC", "02:00:00:00:00:00");
        /// <summary>The WeChat account signed in on the phone; "none" when WeChat is not installed.</summary>
        public static string WeChat = Setting("ARCHERY_WECHAT", "none");
        /// <summary>The id number given to the real-name check; empty when none is given.</summary>
        public static string IdNumber = Setting("ARCHERY_ID_NUMBER", "");
        public static string PrefsFile = Setting("ARCHERY_PREFS", "prefs.json");
        /// <summary>Null: the machine's own network state; tests may switch it like flight mode.</summary>
        public static bool? Network;

        public static bool NetworkUp() => Network ?? NetworkInterface.GetIsNetworkAvailable();

        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            ["com.unity3d.player.UnityPlayer"] = typeof(UnityPlayer),
            ["android.widget.Toast"] = typeof(Toast),
            ["android.provider.Settings$Secure"] = typeof(Secure),
            ["com.selviro.adunitylib.Unity2AndroidAD"] = typeof(Unity2AndroidAD),
        };

        internal static Type JavaClass(string name) =>
            classes.TryGetValue(name, out var type) ? type : throw new TypeLoadException("java.lang.ClassNotFoundException: " + name);

        /// <summary>The activity's onCreate: tells the game its login type and server.</summary>
        public static void Start() => Send("CallBackModifyLoginType", LoginType + "," + ServerUrl);

        internal static void Send(string method, string message) =>
            Engine.Post(() => GameObject.Find("GameManager")?.SendMessage(method, message));

        public class UnityPlayer
        {
            public static Activity currentActivity = new Activity();
        }

        public class Context { }

        public class ContentResolver { }

        public class Activity : Context
        {
            /// <summary>Views handed to the activity, such as the banner ad's.</summary>
            public static readonly List<object> ContentViews = new List<object>();

            public Context getApplicationContext() => this;
            public ContentResolver getContentResolver() => new ContentResolver();
            public void runOnUiThread(AndroidJavaRunnable runnable) => runnable();

            public void addContentView(object view)
            {
                ContentViews.Add(view);
                Debug.Log("[phone] view shown: " + view);
            }

            public void SdkLogin()
            {
                if (WeChat == "none") Send("WXUninstall", "-1");
                else Send("CallbackWxLogin", WeChat + ":" + Guid.NewGuid().ToString("N"));
            }

            public void VisitorsLogin() => Send("CallbackVisitorsLogin", Mac + "," + AndroidId);

            /// <summary>Reads the birth date in the id number: 18 or over may log in, anyone else is stopped.</summary>
            public void RealnameLogin()
            {
                if (IdNumber.Length != 18 || !DateTime.TryParseExact(IdNumber.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birth))
                {
                    Send("StopLogin", "0,实名认证,请输入有效的身份证号码完成实名认证," + LoginType);
                    return;
                }
                DateTime today = DateTime.Today;
                int age = today.Year - birth.Year - (today < birth.AddYears(today.Year - birth.Year) ? 1 : 0);
                if (age >= 18) Send("ReadyToLogin", AndroidId);
                else Send("StopLogin", "1,防沉迷提示,根据国家防沉迷规定，未满18周岁的用户不能进入游戏," + LoginType);
            }
        }

        public class Toast
        {
            public static int LENGTH_LONG = 1;
            readonly string text;
            Toast(string text) { this.text = text; }
            public static Toast makeText(Context context, string text, int duration) => new Toast(text);
            public void show() => Debug.Log("[toast] " + text);
        }

        public class Secure
        {
            public static string getString(ContentResolver resolver, string name) => name == "android_id" ? AndroidId : null;
        }

        public class Unity2AndroidAD
        {
            public string GetPhoneBaseData() => AndroidId + "," + Mac;
        }
    }
}
