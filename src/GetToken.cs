/*
 * Talks to the game's HTTP backend for accounts, level progress, items, ranking, ranked matches
 * and ad records, and passes each result on to GameManager, Fight or RankManager. Every request
 * takes a Unix-seconds timestamp and a GUID nonce. It folds its parameters, sorted by key, into
 * one string. It then sends the uppercase MD5 hex of public id, timestamp, nonce, parameters and
 * private key as the "sign" header. A login stores the returned token, which later calls send as a
 * Bearer header. Native Android code drives several flows by calling the public Callback methods
 * with comma-separated strings, and replies land in public fields that other scripts read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;//引用MD5命名空间
using System.Text;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Linq;
using System.Net;
using System;

/// <summary>
/// Start looks up its collaborators on the object tagged "GameManager", so that object must exist
/// and carry GameManager, Fight, LevelManager and RankManager first. Every request coroutine is run
/// by this MonoBehaviour, so it stops if this GameObject is deactivated or destroyed mid-request.
/// </summary>
public class GetToken : MonoBehaviour
{
    /// <summary>
    /// Resolved once in Start; the response handlers call into them to react to server replies.
    /// </summary>
    private GameManager gameManager;
    private Fight fight;
    private LevelManager levelManager;
    private RankManager rankManager;
    public string account;
    public string password;
    public string passwordagain;
    public string email;
    string toMD5;
    /// <summary>
    /// Response code of whichever request finished last. Every handler overwrites it, so while
    /// several requests are in flight its value says nothing about one particular call; an
    /// unreadable reply in the login flows sets it to 0.
    /// </summary>
    public int code;
    /// <summary>
    /// Filled by any successful login (phone, device id, visitor or SDK code) and sent as "Bearer "
    /// + token by every later request that needs authorization; empty until a login succeeds.
    /// </summary>
    public string token;
    /// <summary>
    /// Concatenated key/value string written by GetDictionaryString and read on the very next line
    /// into a sign. It is shared by all requests, which works because each coroutine builds its
    /// sign and headers before its first yield, so no other coroutine can run in between.
    /// </summary>
    private string parameter;
    /// <summary>
    /// Shared scratch for the timestamp, nonce and sign. Like parameter, they are copied into a
    /// headers dictionary before any yield, so overlapping coroutines do not mix them up.
    /// </summary>
    private string timespan;
    private string nonce;
    private string sign;
    /// <summary>
    /// Code handed over by the native SDK login; WxLogin uses it both as a query value and as a
    /// signed parameter.
    /// </summary>
    private string wxlogincode;
    /// <summary>
    /// Filled from the age-check reply in GetModelAntiobsession; isadult decides whether login
    /// proceeds at once or goes through the native real-name flow.
    /// </summary>
    private bool isadult;
    private bool iscertification;
    /// <summary>
    /// Set by StopLogin from the first and fourth comma-separated fields of the native callback.
    /// </summary>
    public int underagetype;
    public int logintype;
    /// <summary>
    /// Cleared at the start of each SDK login and on its failure, and filled from data.openid on
    /// success.
    /// </summary>
    public string openid = "";
    /// <summary>
    /// These two bracket every sign string. publickey is also sent as the "secretid" header, while
    /// privatekey appears only inside the hashed input and never travels by itself.
    /// </summary>
    private string publickey = "YOUR_SECRET_ID";
    private string privatekey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Gate read by DelayLogin one second after ReadyToLogin. GetModelAntiobsession sets it true
    /// before asking the native side for the real-name check, and StopLogin sets it false.
    /// </summary>
    private bool normallogin = true;
    //URL地址
    public string theURL;                                                       //域名
    /// <summary>
    /// Paths relative to theURL; each is passed to its coroutine as the url argument and joined
    /// there.
    /// </summary>
    private string postregister = "/api/secret/register";                      //注册账号
    private string getloginByToken = "/api/secret/loginByToken";              //登录
    private string getUserbasic = "/api/sjscore/getUserbasic";                //用户基本数据
    private string getlistgkinfo = "/api/sjscore/getlistgkinfo";              //用户关卡情况
    private string postmodifydaoju = "/api/sjscore/modifydaoju";              //修改道具
    private string postupdateguanka = "/api/sjscore/updateguanka";            //更新关卡
    private string postupdatedaoju = "/api/sjscore/updatedaoju";              //使用道具
    private string postentermatching = "/api/sjscore/entermatching";          //对战匹配
    private string postupdatePvpUsetInfo = "/api/sjscore/updatePvpUsetInfo";  //更新排位信息
    private string getPvpResult = "/api/sjscore/getPvpResult";               //获取排位信息
    private string postcancelmatch = "/api/sjscore/cancelmatch";             //取消匹配
    private string getmodifymandaoju = "/api/sjscore/modifymandaoju";        //领取对战获得道具
    private string postupdateXinshou = "/api/sjscore/updateXinshou";         //更新成已过新手
    private string getwxlogin = "/api/secret/Wxlogin";                       //微信登录
    private string getvisitorslogin = "/api/secret/Visitorslogin";           //游客登录
    private string addadvert = "/advert/addAdvert";                          //新增一条广告记录：ad
    private string closeadvert = "/advert/CloseAdvert";                      //关闭广告信息
    private string getmodelantiobsession = "/api/secret/GetModelAntiobsession";
    private string editantiobsession = "/api/secret/EditAntiobsession";
    private string getlistrank = "/api/sjscore/getlistrank";                  //获取排行榜
    private string loginToAndroidid = "/api/secret/loginToAndroidid";            //androidid登录
    //用户数据
    public string headimg;
    public string nickname;
    private int winTimes;
    private int pvptimes;
    /// <summary>
    /// Item types and amounts from GetUserbasic's mlist, index-aligned. Only five entries fit, and
    /// a longer list throws IndexOutOfRangeException.
    /// </summary>
    private int[] propsptype = new int[5];
    private int[] propAmount = new int[5];
    public int currentoverlv;
    /// <summary>
    /// Level number and star count for each entry of the level list from GetListgkinfo. There are
    /// 150 slots, and entries beyond the latest list's length keep their older values.
    /// </summary>
    public int[] gk = new int[150];
    public int[] starlv = new int[150];
    private int[] gkvalue = new int[150];
    /// <summary>
    /// Inputs for UpdateGuanka. Set all three before calling it, because they are signed and posted
    /// exactly as they stand.
    /// </summary>
    public int updategk;
    public int updatestarlv;
    public int updategkvalue;
    //道具数据
    public int propptype;
    //匹配数据
    public string roomcode;
    public int difficulty;
    public string foeheadimg;
    public string foenickname;
    //对战数据
    public int lunshu;
    public int fenshu;
    public bool state;
    /// <summary>
    /// Opponent arrow data per shot, filled by GetPvpResult. There are five slots, so a reply with
    /// more shots throws.
    /// </summary>
    private float[] foeX = new float[5];
    private float[] foeY = new float[5];
    private float[] foeZ = new float[5];
    /// <summary>
    /// Opponent's summed score for round three; it is set to 0 whenever a result reply for another
    /// round carries shots.
    /// </summary>
    public  int score3;
    private int[] foescore = new int[5];
    /// <summary>
    /// Newcomer flag from GetUserbasic. It is forced to 1 for visitors and set to 1 after
    /// UpdateXinshou succeeds.
    /// </summary>
    public int isxinshou;//是否是新手
    public float x;
    public float y;
    public float z;
    //棋
    public int status;
    public int alreadys;
    //广告数据
    private int yxtype = 4;//游戏类型
    /// <summary>
    /// Device and ad details set by the native Callback methods below and sent with each ad record.
    /// androidid also feeds the device-id and visitor logins.
    /// </summary>
    string mac;
    string androidid;
    string ggbs;
    int pttype;
    int ggtype;
    bool ischaka;
    /// <summary>
    /// Default used until Callbackphonexitong replaces it.
    /// </summary>
    string phonexitong = "Android";//默认android可以不用传
    string phonexinghao;
    string oaid;
    string phonebanben;
    string phoneid;
    string phoneshowid;
    string phonepinpai;
    /// <summary>
    /// Record id returned by AddAdvert or RewardToAdvert and sent back by CloseAdvert, so a close
    /// always refers to the latest recorded ad.
    /// </summary>
    private string uuid;
    //排行
    public string[] rankhead=new string[10];
    public string[] ranknickname = new string[10];
    public string[] rankthrough = new string[10];
    public string [] rankstar =new string[10];
    public int ranknub;
    public string myrank;
    /// <summary>
    /// Native bridge object created in Start; GetPhoneBaseData reads device data through it.
    /// </summary>
    AndroidJavaObject _ajc;
    /// <summary>
    /// The managers are resolved before any request can run. The native object is created before
    /// GetPhoneBaseData uses it, and androidid is filled here so LoginToAndroidid has a value.
    /// </summary>
    void Start()
    {
        // 获取组件
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
        levelManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>();
        rankManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RankManager>();
        _ajc = new AndroidJavaObject("com.selviro.adunitylib.Unity2AndroidAD");
        GetPhoneBaseData();
    }
    void GetPhoneBaseData()
    {
        // The native call returns one comma-separated string. Only its first field is kept, as
        // androidid; the rest is discarded.
        string temp = _ajc.Call<string>("GetPhoneBaseData");
        string[] sArray = temp.Split(',');
        androidid = sArray[0];

    }
    /// <summary>
    /// 按Ascii升序排序
    /// </summary>
    /// <param name="keys">键</param>
    /// <param name="values">值</param>
    /// <returns></returns>
    public Dictionary<string, string> GetDictionaryString(string[] keys,string[] values)
    {
        // On a length mismatch the method logs and returns null without touching parameter. A sign
        // built right after would still carry the previous call's parameters.
        if (keys.Length != values.Length)
        {
            Debug.LogError("字典的键值数量不一致！");
            return null;
        }
        else
        {
            // Reset first because the loop below appends to it. With no keys it stays null, which
            // string concatenation into a sign treats as empty.
            parameter = null;
            Dictionary<string,string> di = new Dictionary<string,string>();
            for (int i = 0; i < keys.Length; i++)
            {
                // A repeated key makes Add throw ArgumentException, which ends the calling
                // coroutine before anything is sent.
                di.Add(keys[i], values[i]);
            }
            // Sorting makes the string independent of argument order. For example, keys ["b","a"]
            // with values ["2","1"] yield parameter "a1b2". Callers use only parameter and ignore
            // the returned dictionary.
            var sortdi = di.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
            foreach(var item in sortdi)
            {
                parameter = parameter + item.Key + item.Value;
            }
            return sortdi;
        }
    }
    /// <summary>
    /// The reply as a JSON object, or null when it is empty or no JSON object (the server could not be reached).
    /// </summary>
    static JObject ReadReply(string reply)
    {
        // Text that deserializes to something other than an object, including empty text that
        // yields null, gives null through the as cast, and malformed text is caught as
        // JsonException. Callers then fall back to code 0 and the offline message.
        try { return JsonConvert.DeserializeObject(reply) as JObject; } catch (JsonException) { return null; }
    }
    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="toMD5"></param>
    /// <returns></returns>
    public string Encryption(string toMD5)
    {
        // Hashes the UTF-8 bytes and writes each of the 16 digest bytes as two uppercase hex
        // digits, giving 32 characters. The inline hashing in the coroutines below produces
        // exactly the same format.
        MD5 md5 = MD5.Create();
        byte[] bytes = Encoding.UTF8.GetBytes(toMD5);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < buffer.Length; i++)
        {
            builder.Append(buffer[i].ToString("X2"));
        }
        return builder.ToString();

    }
    /// <summary>
    /// Reads the platform android_id through UnityPlayer's current activity, its content resolver
    /// and Settings.Secure. Any exception, or an empty value, leaves "none". The instance field
    /// androidid is filled elsewhere, by GetPhoneBaseData and Callbackandroidid.
    /// </summary>
    public static string GetAndroidID()
    {
        string androiID = "";
        if (String.IsNullOrEmpty(androiID))
        {
            androiID = "none";
            try
            {
                // Each Java object is wrapped in using, so its reference is released when its
                // block ends, even if a later call throws.
                using(AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using(AndroidJavaObject joActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using(AndroidJavaObject context = joActivity.Call<AndroidJavaObject>("getContentResolver"))
                        {
                            using(AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure"))
                            {
                                androiID = secure.CallStatic<string>("getString", context, "android_id");
                                if (String.IsNullOrEmpty(androiID))
                                {
                                    androiID = "none";
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                
            }
            return androiID;
        }
        return androiID;
    }
    //用androidid登录
    public void  LoginToAndroidid()
    {
        // Starts the device-id login; androidid must already be set by Start or by
        // Callbackandroidid.
        StartCoroutine(LoginToAndroidID(loginToAndroidid));
    }
    IEnumerator LoginToAndroidID(string url)
    {
        // Loading is shown first, and both outcomes below close it again.
        gameManager.OpenLoad();
        Debug.Log(":::" + androidid);
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        // A fresh GUID for each request, so two signs made within the same second still differ.
        nonce = Guid.NewGuid().ToString();//随机数
        // Only the side effect is used: parameter becomes "androidid" followed by the id.
        GetDictionaryString(new string[] { "androidid" }, new string[] { androidid });
        // The hashed input is public id, timestamp, nonce, parameter and private key, in that
        // order. Changing the order of any part yields a different MD5.
        sign = publickey + timespan + nonce + parameter + privatekey;
        sign = Encryption(sign);

        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;

        // The query carries the same id that was signed, appended as is without URL encoding.
        string thetUrl = theURL + url + "?androidid=" + androidid;
        WWW www = new WWW(thetUrl, null,headers);
        yield return www;
        // After the yield the download has finished, so this branch also runs when the request
        // failed. If the text is then not a JSON object, ReadReply gives null and the code falls
        // to 0.
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("登录" + returnStr);
            JObject json = ReadReply(returnStr);
            // The null-conditional chain turns a missing reply or field into "0", so int.Parse
            // always gets a number and a failed request lands in the error branch.
            code = int.Parse(json?["code"]?.ToString() ?? "0");//返回码
            string message = json?["message"]?.ToString() ?? "请连接网络";                     //返回消息
            if (code == 200)
            {
                // The token is stored before the three data requests start, because each of them
                // copies it into its Authorization header before its first yield.
                token = json["data"]["token"].ToString();
                gameManager.CloseLoad();
                gameManager.LoginSuccess();
                // These three run concurrently and each overwrites code, timespan, nonce and sign.
                // They do not clash, because each one fills its headers before it first yields.
                StartCoroutine(GetUserbasic(getUserbasic));
                StartCoroutine(GetListgkinfo(getlistgkinfo));
                StartCoroutine(Rank(getlistrank));
            }
            else
            {
                gameManager.message = message;
                gameManager.LoginRegisterError();
                gameManager.CloseLoad();
            }
            www.Dispose();
        }
    }
    //注册
    public void Register()
    {
        // Spaces are removed from all four inputs before validation, so " ab c " is checked and
        // sent as "abc".
        account = account.Replace(" ", "");
        password = password.Replace(" ", "");
        passwordagain = passwordagain.Replace(" ", "");
        email = email.Replace(" ", "");
        // Checks run in this order and only the first failure is shown: empty phone, phone not 11
        // characters, empty password, password under 8 characters, empty confirmation, mismatch,
        // empty email. The email's content is not checked beyond being non-empty.
        if (account.Length == 0)
        {
            gameManager.message = "手机号不能为空";
            gameManager.LoginRegisterError();
        }
        else if (account.Length != 11 && account != null)
        {
            gameManager.message = "请输入11位手机号";
            gameManager.LoginRegisterError();
        }

        else if (password.Length == 0)
        {
            gameManager.message = "密码不能为空";
            gameManager.LoginRegisterError();
        }
        else if (password.Length < 8 && password != null)
        {
            gameManager.message = "密码需要大于等于8位";
            gameManager.LoginRegisterError();
        }

        else if (passwordagain.Length == 0)
        {
            gameManager.message = "确认密码不能为空";
            gameManager.LoginRegisterError();
        }
        else if (password != passwordagain && passwordagain != null)
        {
            gameManager.message = "两次密码不一致";
            gameManager.LoginRegisterError();
        }
   
        else if (email.Length == 0)
        {
            gameManager.message = "邮箱不能为空";
            gameManager.LoginRegisterError();
        }
        else
        {
            // Loading opens only after every check passes, so validation errors never show it.
            gameManager.OpenLoad();
            StartCoroutine(Register(postregister));
        }

    }
    IEnumerator Register(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Sorting gives parameter "affirmpassword…email…password…userphone…", with each value
        // written after its key.
        GetDictionaryString(new string[] { "userphone", "password", "affirmpassword", "email" },new string[] { account, password, passwordagain, email});
        // A local variable here, not the shared sign field; it holds the plain string until it is
        // replaced by its hash below.
        string registersign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(registersign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));
        }
        registersign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = registersign;

        WWWForm wwform = new WWWForm();
        wwform.AddField("userphone",account);
        wwform.AddField("password", password);
        wwform.AddField("affirmpassword", passwordagain);
        wwform.AddField("email",email);
        string thetUrl = theURL + url;//服务器URL

        // Posts the same four values as form fields that were signed above.
        WWW www = new WWW(thetUrl,wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log(www.text);
            JObject json = ReadReply(returnStr);
            string responsecode = json?["code"]?.ToString() ?? "0";                          //返回码
            string message = json?["message"]?.ToString() ?? "请连接网络";                          //返回消息
            // An unreadable reply arrives here as "0" and takes the error branch.
            code = int.Parse(responsecode);
            if (code == 200)
            {
                gameManager.RegisterSuccess();
                gameManager.CloseLoad();
                // Saves the phone and the uppercase MD5 of password plus salt, which is the same
                // string Login sends. OpenLogin can therefore later send the saved value without
                // hashing it again.
                PlayerPrefs.SetString("userphone", account);
                PlayerPrefs.SetString("password", Encryption(password + "YOUR_PASSWORD_SALT"));
            }
            else
            {
                gameManager.message = message; 
                gameManager.LoginRegisterError();
                gameManager.CloseLoad();
            }
            www.Dispose();
        }
    }
    /// <summary>
    /// 账号密码登录
    /// </summary>
    public void Login()
    {
        // Strips spaces from both fields. Unlike Register, only emptiness and the 11-character
        // phone length are checked.
        account = account.Replace(" ", "");
        password = password.Replace(" ", "");

        if (account.Length == 0)
        {
            gameManager.message = "手机号不能为空";
            gameManager.LoginRegisterError();
        }
        else if (account.Length != 11)
        {
            gameManager.message = "您输入的手机号格式不正确";
            gameManager.LoginRegisterError();
        }
        else if (password.Length == 0)
        {
            gameManager.message = "密码不能为空";
            gameManager.LoginRegisterError();
        }
        else
        {
            // Loading opens here; the coroutine closes it on either outcome.
            gameManager.OpenLoad();
            StartCoroutine(Login(getloginByToken));
        }
    }
    /// <summary>
    /// Auto-login from saved preferences. Each GetString falls back to the current field when its
    /// key is missing. With a saved "password" key the value is already the hash, so Login is told
    /// not to hash it; with a missing value the login screen opens instead.
    /// </summary>
    public void OpenLogin()
    {
        account = PlayerPrefs.GetString("userphone",account);
        password = PlayerPrefs.GetString("password", password);
        Debug.Log("自动登录账号" + account);
        // Both values must be non-empty. A saved phone with no saved password uses the typed
        // field, which gets hashed because HasKey is then false.
        if (account.Length != 0 && password.Length != 0)
        {
            // A saved password is already the salted hash that the server checks.
            StartCoroutine(Login(getloginByToken, PlayerPrefs.HasKey("password")));
        }
        else
        {
            gameManager.ToLogin();
        }
    }
    public void QuitLogin()
    {
        // Clears every preference key, not only the login ones, so the newcomer flag saved by
        // UpdateXinshou is removed too.
        PlayerPrefs.DeleteAll();
        gameManager.QuitLogin();
    }

    /// <summary>
    /// Sends the phone and the password hash as query parameters, along with the signed headers and
    /// an extra "activate" header. When hashed is true the password field already holds the hash
    /// and is sent unchanged; otherwise the field is salted and hashed first.
    /// </summary>
    IEnumerator Login(string url, bool hashed = false)
    {
        // Copies of the inputs. setpassword is what hashed mode sends and what the field is
        // restored to at the end; setaccount is what gets saved on success.
        string setaccount = account;
        string setpassword = password;
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Input for the activate header: timestamp, phone and salt.
        string str = timespan + account + "YOUR_PASSWORD_SALT";
        // The field is salted in place, then replaced by its hash below, and the last step of the
        // coroutine restores the original.
        password = password + "YOUR_PASSWORD_SALT";
        MD5 md5 = MD5.Create();                      //实例化一个md5对像                                       //password这个字符串
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(password);                        //对password这个字符串,编码
        byte[] buffer = md5.ComputeHash(bytes);                                 //从字符串中取得Hash描述&加密password

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {   
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));
        }
        // In hashed mode the freshly computed hash is discarded and the saved hash is used as is.
        // Either way, the field now holds the exact value that is signed, sent and, on success,
        // saved.
        password = hashed ? setpassword : builder.ToString();
        //加密后的密码  

        MD5 md52 = MD5.Create();                      //实例化一个md5对像                                       //password这个字符串
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　 
        byte[] bytes2 = Encoding.UTF8.GetBytes(str);                        //对password这个字符串,编码
        // Second digest, over timestamp + phone + salt, which becomes the activate header.
        byte[] buffer2 = md52.ComputeHash(bytes2);                                 //从字符串中取得Hash描述&加密password

        StringBuilder builder2 = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder2.Append(buffer2[i].ToString("X2"));

        }
        // The timestamp digits are inserted after the first 13 hex characters. With hash H and
        // timestamp T, the header is H[0..13] + T + H[13..32], which is 42 characters for a
        // 10-digit T.
        string activate = builder2.ToString().Insert(13, timespan);

        // Parameter becomes "password" + hash + "userphone" + phone, because password sorts before
        // userphone.
        GetDictionaryString(new string[] { "userphone", "password" }, new string[] { account, password });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
         MD5 md53 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes3 = Encoding.UTF8.GetBytes(sign);
        byte[] buffer3 = md53.ComputeHash(bytes3);

        StringBuilder builder3 = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer3.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder3.Append(buffer3[i].ToString("X2"));

        }
        // The request sign covers the hashed password, not the plain text.
        sign = builder3.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        headers["activate"] = activate;

        // The query repeats the phone and hash exactly as they were signed.
        string thetUrl = theURL + url + "?userphone=" + account + "&password=" + password;
        WWW www = new WWW(thetUrl, null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("登录" + returnStr);
            JObject json = ReadReply(returnStr);
            string responsecode = json?["code"]?.ToString() ?? "0";                          //返回码
            string message = json?["message"]?.ToString() ?? "请连接网络";                          //返回消息
            code = int.Parse(responsecode);
            if (code == 200)
            {
                token = json["data"]["token"].ToString();
                PlayerPrefs.SetString("userphone", setaccount);
                // Stores the hash that was actually sent, which lets OpenLogin reuse it with
                // hashed set to true.
                PlayerPrefs.SetString("password", password);

                gameManager.CloseLoad();
                gameManager.LoginSuccess();
                StartCoroutine(GetUserbasic(getUserbasic));
                StartCoroutine(GetListgkinfo(getlistgkinfo));
                StartCoroutine(Rank(getlistrank));
            }
            else
            {
                gameManager.message = message;
                gameManager.LoginRegisterError();
                // A failure goes back to the login screen, so a failed auto-login from OpenLogin
                // also ends up there.
                gameManager.ToLogin();
                gameManager.CloseLoad();
            }
            www.Dispose();
            password = setpassword; // the field keeps the password as typed (or saved), so a retry hashes it afresh
        }
    }
    //微信登陆
    public void WXLogin()
    {
        Debug.Log("微信登陆");
        // Asks the current activity to run "SdkLogin". Nothing comes back from this call; the
        // server login starts only when CallbackWxLogin receives a code.
        AndroidJavaClass currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//打开类
        AndroidJavaObject jo = currentActivity.GetStatic<AndroidJavaObject>("currentActivity");//连接当前活
        jo.Call("SdkLogin");
    }
    public void CallbackWxLogin(string code)
    {
      
        // The parameter shadows the code field, so the response code is untouched here; the value
        // is kept in wxlogincode for WxLogin.
        wxlogincode = code;
        Debug.Log("拿到code" + code);
        StartCoroutine(WxLogin(getwxlogin));
    }
    public void WXUninstall(string code)
    {
        Debug.Log("没有安装微信：" + code);
        // Only logs and shows an error; no request is made.
        gameManager.ErrorTest("请安装微信");
    }

    //微信登录
    IEnumerator WxLogin(string url)
    {
        // Loading stays open through the age check that follows a successful login.
        gameManager.OpenLoad();
        Debug.Log("发送登录请求");
        //token鉴定
        string wxtimespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        string wxnonce = Guid.NewGuid().ToString();//随机数
        // Cleared so that an openid from an earlier login is never seen during this attempt.
        openid = "";
        // The literal "4" matches yxtype's default. Parameter becomes "code" + code + "yxtype4".
        GetDictionaryString(new string[] { "code","yxtype" }, new string[] { wxlogincode,"4" });
        string wxsign = publickey + wxtimespan + wxnonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(wxsign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));
        }
        wxsign = builder.ToString();

        // url is reused as the full address, with both signed values in the query.
        url = theURL + url + "?code="+ wxlogincode + "&yxtype=" + 4;
        // Unlike the WWW calls, this uses UnityWebRequest, whose error flags are checked below.
        UnityWebRequest request = UnityWebRequest.Get(url);
        //为请求添加请求头
        request.SetRequestHeader("secretid", publickey);
        request.SetRequestHeader("timespan", wxtimespan);
        request.SetRequestHeader("nonce", wxnonce);
        request.SetRequestHeader("sign", wxsign);
        yield return request.SendWebRequest();
        
        // On an HTTP or network error, only the loading panel closes; nothing is shown to the
        // player.
        if (request.isHttpError || request.isNetworkError)
        {
            openid = "";
            gameManager.CloseLoad();
            Debug.Log(request.error);
            Debug.Log("错误");
        }
        else
        {
            string result = request.downloadHandler.text;//返回的文本
            Debug.Log("微信登录" + result);
            JObject json = (JObject)JsonConvert.DeserializeObject(result);
            code = int.Parse(json["code"].ToString());                          //返回码
            string message = json["message"].ToString();                          //返回消息
            if (code == 200)             //返回码为200获取数据
            {
                token = json["data"]["token"].ToString();
                openid = json["data"]["openid"].ToString();
                Debug.Log("登录成功");
                // Success does not enter the game yet. The age check decides whether LoginSuccess
                // runs directly or the native real-name flow starts.
                StartCoroutine(GetModelAntiobsession(getmodelantiobsession));
            }
            else                       //返回码不为200结果取message弹窗提示
            {
                openid = "";
                gameManager.CloseLoad();
                gameManager.ErrorTest(message);
                Debug.Log("登录失败");
            }
        }
        request.Dispose();
    }

    //游客登录
    public void VisitorsLogin()
    {
        Debug.Log("游客登录");
        AndroidJavaClass currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//打开类
        AndroidJavaObject jo = currentActivity.GetStatic<AndroidJavaObject>("currentActivity");//连接当前活
        // Asks the current activity to run "VisitorsLogin". The server request starts only when
        // CallbackVisitorsLogin is called.
        jo.Call("VisitorsLogin");
    }
    public void CallbackVisitorsLogin(string macandandroidid)
    {
        // The text before the first comma becomes mac. The input needs a comma, since otherwise
        // IndexOf gives -1 and Substring throws. androidid is not read from this string and keeps
        // its earlier value.
        int indexof = macandandroidid.IndexOf(",");
        mac= macandandroidid.Substring(0, indexof);
        Debug.Log("游客登录回调成功"+ macandandroidid+":::"+mac+":::"+androidid);
        StartCoroutine(VisitorLogin(getvisitorslogin));
    }
    IEnumerator VisitorLogin(string url)
    {
        gameManager.OpenLoad();
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Sorting puts "androidid" before "mac" in parameter.
        GetDictionaryString(new string[] { "mac", "androidid" }, new string[] { mac, androidid });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));
        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        // Besides the signed query values, both ids are repeated as headers.
        headers["androidid"] = androidid;
        headers["mac"] = mac;

        string thetUrl = theURL + url + "?mac=" + mac + "&androidid=" + androidid;
        WWW www = new WWW(thetUrl, null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("游客登录" + returnStr);
            JObject json = ReadReply(returnStr);
            string responsecode = json?["code"]?.ToString() ?? "0";                          //返回码
            string message = json?["message"]?.ToString() ?? "请连接网络";                          //返回消息
            code = int.Parse(responsecode);
            if (code == 200)
            {
                Debug.Log("游客登录成功");
                token = json["data"]["token"].ToString();
                gameManager.CloseLoad();
                gameManager.LoginSuccess();
                StartCoroutine(GetUserbasic(getUserbasic));
                StartCoroutine(GetListgkinfo(getlistgkinfo));
                StartCoroutine(Rank(getlistrank));
            }
            else
            {
               // Failure shows the server's message, or the offline text when the reply was
               // unreadable.
               Debug.Log("游客登录失败");
               gameManager.CloseLoad();
               gameManager.ErrorTest(message);
            }
            www.Dispose();
        }
     
    }

    /// <summary>
    /// 获取用户基础数据
    /// </summary>
    /// <returns></returns>
    IEnumerator GetUserbasic(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // No parameters are signed for this call, so the input is just public id, timestamp, nonce
        // and private key.
        sign = publickey + timespan + nonce +  privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));
        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("获取用户基本数据" + returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();                          //返回码
            code = int.Parse(responsecode);
            // A non-200 reply changes nothing, and earlier values stay in place.
            if (code == 200)
            {
                headimg = json["data"]["headimg"].ToString();
                nickname = json["data"]["nickname"].ToString();
                winTimes = int.Parse(json["data"]["wintimes"].ToString());
                pvptimes = int.Parse(json["data"]["pvptimes"].ToString());
                isxinshou = int.Parse(json["data"]["isxinshou"].ToString());
                // Visitors are always treated as past the tutorial, whatever the server says.
                // IsXinshou runs after this override.
                if (gameManager.isvisitor)
                {
                    isxinshou = 1;
                }
                gameManager.IsXinshou();
                // Each entry's type picks a counter: ptype 5 to 9 go to prop1nub to prop5nub in
                // order, and other types are only stored. For example, {"ptype":7,"amount":3} sets
                // prop3nub to 3.
                JArray Mlist = JArray.Parse(json["data"]["mlist"].ToString());
                for (int i = 0; i < Mlist.Count; i++)
                {
                    JObject item = JObject.Parse(Mlist[i].ToString());
                    propsptype[i] = int.Parse(item["ptype"].ToString());
                    propAmount[i] = int.Parse(item["amount"].ToString());
                    if (propsptype[i] == 5)
                    {
                        gameManager.prop1nub = propAmount[i];
                        
                    }
                    if (propsptype[i] == 6)
                    {
                        gameManager.prop2nub = propAmount[i];
                        
                    }
                    if (propsptype[i] == 7)
                    {
                        gameManager.prop3nub = propAmount[i];
                    }
                    if (propsptype[i] == 8)
                    {
                        gameManager.prop4nub = propAmount[i];
                    }
                    if (propsptype[i] == 9)
                    {
                        gameManager.prop5nub = propAmount[i];
                    }
                }
                
            }
            www.Dispose();
        }
      
    }
    /// <summary>
    /// 更改为已经过新手
    /// </summary>
    public void UpdateXinShou()
    {
        // Marks the tutorial as done on the server.
        StartCoroutine(UpdateXinshou(postupdateXinshou));
    }
    IEnumerator UpdateXinshou(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Parameter is "nickname" plus the name filled by GetUserbasic, so this relies on that
        // request having finished.
        GetDictionaryString(new string[] { "nickname" }, new string[] {nickname});
        sign = publickey + timespan + nonce + parameter + privatekey;
        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        Debug.Log("签名加密后" + sign);
        WWWForm wwform = new WWWForm();
        wwform.AddField("nickname", nickname);
        string thetUrl = theURL + url;           //服务器URL
        WWW www = new WWW(thetUrl, wwform.data, headers);
        Debug.Log("xiugai" + "URL" + thetUrl);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("修改为已过新手" + returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();                          //返回码
            code = int.Parse(responsecode);
            // On success, the flag is also saved under "isxinshou" in preferences.
            if (code == 200)
            {
                isxinshou = 1;
                PlayerPrefs.SetInt("isxinshou",isxinshou);
            }
            www.Dispose();
        }
    }
    /// <summary>
    /// 获取关卡情况
    /// </summary>
    public void GetListgkinfo()
    {
        // Public entry to refresh the level list, for example after progress changes elsewhere.
        StartCoroutine(GetListgkinfo(getlistgkinfo));
    }
    IEnumerator GetListgkinfo(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Page and size 0 are both signed and sent in the query. The reply's totalSize becomes
        // currentoverlv.
        GetDictionaryString(new string[] { "currentPage", "pageSize"}, new string[] { "0", "0"});
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
      MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        string thetUrl = theURL + url + "?currentPage=" + 0 + "&pageSize=" + 0;           //服务器URL
        WWW www = new WWW(thetUrl, null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("获取关卡列表"+returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();                          //返回码
            code = int.Parse(responsecode);
            if (code == 200)
            {
                currentoverlv = int.Parse(json["data"]["totalSize"].ToString());
                JArray Mlist = JArray.Parse(json["data"]["mlist"].ToString());
                // Entries fill gk and starlv from index 0 in reply order; more than 150 entries
                // would throw.
                for (int i = 0; i < Mlist.Count; i++)
                {
                    JObject item = JObject.Parse(Mlist[i].ToString());
                    gk[i] = int.Parse(item["gk"].ToString());
                    starlv[i] = int.Parse(item["starlv"].ToString());
                }
                // SaveBest runs after the arrays are filled, so it sees the new list.
                gameManager.SaveBest();
            }
            www.Dispose();
        }
      
    }
    /// <summary>
    /// 获取排行榜
    /// </summary>
    public void GetRank()
    {
        StartCoroutine(Rank(getlistrank));
    }
    IEnumerator Rank(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Asks for page 1 with size 10, which matches the ten-slot rank arrays.
        GetDictionaryString(new string[] { "currentPage", "pageSize" }, new string[] { "1", "10" });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
                                                     // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
                                                     //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        string thetUrl = theURL + url + "?currentPage=" + 1 + "&pageSize=" + 10;           //服务器URL
        WWW www = new WWW(thetUrl, null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("获取排行榜" + returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();                          //返回码
            code = int.Parse(responsecode);
            if (code == 200)
            {
                JArray mlist = JArray.Parse(json["data"]["mlist"].ToString());
                // ranknub tells readers how many rows below are fresh.
                ranknub = mlist.Count;
                Debug.Log("排行榜数量" + ranknub);
                for (int i = 0; i < mlist.Count; i++)
                {
                    JObject item = JObject.Parse(mlist[i].ToString());
                    rankhead[i] = item["headimg"].ToString();
                    ranknickname[i] = item["nickname"].ToString();
                    rankthrough[i] = item["gkamount"].ToString();
                    rankstar[i] = item["staramount"].ToString();
                }
                // myrank is kept as the server's text, not parsed.
                myrank= json["data"]["rank"].ToString();
                // UpdateRank runs only on 200, after all rows and myrank have been written.
                rankManager.UpdateRank();
            }
           
               
         
            www.Dispose();
        }
    }
    /// <summary>
    /// 领取道具回调
    /// </summary>
    /// <param name="code"></param>
    public void CallbackModifydaoju(string code)
    {
      
        // The code argument is ignored; both entry points send the current propptype.
        StartCoroutine(ModifyDaoJu(postmodifydaoju));
    }
    /// <summary>
    /// 修改数据库道具
    /// </summary>
    public void Modifydaoju()
    {
        StartCoroutine(ModifyDaoJu(postmodifydaoju));
    }
    IEnumerator ModifyDaoJu(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Parameter is "ptype" followed by propptype, so a caller sets propptype before calling
        // Modifydaoju or CallbackModifydaoju.
        GetDictionaryString(new string[] { "ptype"}, new string[] { propptype.ToString()});
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        WWWForm wwform = new WWWForm();
        wwform.AddField("ptype", propptype);
        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("获取道具" + returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();           //返回码
            code = int.Parse(responsecode);
            if (code == 200)             //返回码为200获取数据
            {
                // ReceiveDaoJu runs only on 200; any other reply is just logged.
                gameManager.ReceiveDaoJu();
            }
            www.Dispose();
        }
    }
    /// <summary>
    /// 对战获得道具
    /// </summary>
    public void Modifymandaoju()
    {
        StartCoroutine(ModifymanDaoju(getmodifymandaoju));
    }
    IEnumerator ModifymanDaoju(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // As in GetUserbasic, nothing is signed beyond the fixed parts.
        sign = publickey + timespan + nonce + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("对战获取道具" + returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
          
            // The reward type comes from data.dj and replaces propptype before WinReward runs,
            // with no check of the response code.
            propptype = int.Parse(json["data"]["dj"].ToString());
            fight.WinReward();
            www.Dispose();
        }
    }
    /// <summary>
    /// 更新关卡
    /// </summary>
    public void UpdateGuanka()
    {
        StartCoroutine(UpdateGuanKa(postupdateguanka));
    }
    IEnumerator UpdateGuanKa(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        // Sorted keys are gk, gkvalue, starlv. So gk 12, starlv 3 and gkvalue 500 give parameter
        // "gk12gkvalue500starlv3".
        GetDictionaryString(new string[] { "gk","starlv","gkvalue"}, new string[] {updategk.ToString(),updatestarlv.ToString(),updategkvalue.ToString()});
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));
        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
       
        WWWForm wwform = new WWWForm();
        wwform.AddField("gk", updategk);
        wwform.AddField("starlv", updatestarlv);
        wwform.AddField("gkvalue", updategkvalue);

        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("更新关卡" + returnStr);
            // Whatever the reply, the level list is fetched again, so gk and starlv follow the
            // server's view.
            StartCoroutine(GetListgkinfo(getlistgkinfo));
         
            www.Dispose();
        }
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    public void UpdateDaoju()
    {
        StartCoroutine(UpdateDaoJu(postupdatedaoju));
    }
    IEnumerator UpdateDaoJu(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // Signs the item type about to be consumed; set propptype before calling UpdateDaoju.
        GetDictionaryString(new string[] { "ptype" }, new string[] { propptype.ToString() });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;

        WWWForm wwform = new WWWForm();
        wwform.AddField("ptype", propptype);

        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            // The reply is only logged; local item counts are not changed here.
            Debug.Log("使用道具" + returnStr);

            www.Dispose();
        }
    }

    //进入匹配
    public void EnterMatching()
    {
        StartCoroutine(EnterMatching(postentermatching));
    }
    IEnumerator EnterMatching(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // Sorting gives "difficulty" + value + "roomcode" + code. On the first call, roomcode is
        // whatever the caller set; on later polls it is the server's.
        GetDictionaryString(new string[] { "roomcode", "difficulty" }, new string[] { roomcode, difficulty.ToString() });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;

        WWWForm wwform = new WWWForm();
        wwform.AddField("roomcode", roomcode);
        wwform.AddField("difficulty", difficulty);
        Debug.Log("room" + roomcode + "di" + difficulty);                                        
        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();//返回码
            code= int.Parse(responsecode);
            if(code == 200)
            {
               // The room code is replaced with the server's value before status is read, so the
               // next poll reuses it.
               roomcode = json["data"]["roomcode"].ToString();
                gameManager.RoomCode(roomcode);
                status = int.Parse(json["data"]["status"].ToString());
                //将匹配成功返回值赋值
                if (status == 1)//状态为1匹配成功
                {
                    // On status 1, the opponent's image and name are stored before isRealFight is
                    // set and MatchSuccess is called.
                    foeheadimg = json["data"]["headimg"].ToString();
                    foenickname = json["data"]["username"].ToString();
                    fight.isRealFight = true;
                    fight.MatchSuccess();
                }
                else if(status == 2)
                {
                    // Status 2 schedules another attempt; any other status ends polling without
                    // further action.
                    StartCoroutine(Matching());
                }
            }
             www.Dispose();
        }
    }
    /// <summary>
    /// Waits one second, then resubmits only if fight.ismatch is still set, so clearing that flag
    /// stops the loop. The request's own time is added to each interval.
    /// </summary>
    IEnumerator Matching()
    {
        yield return new WaitForSeconds(1);
        if (fight.ismatch)
        {
            StartCoroutine(EnterMatching(postentermatching));
        }
    }
    /// <summary>
    /// 更新排位信息
    /// </summary>
    public void UpdatePvpUsetinfo()
    {
        // Sends this player's current round data.
        StartCoroutine(UpdatePvpUsetInfo(postupdatePvpUsetInfo));
    }
    IEnumerator UpdatePvpUsetInfo(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // Sorted keys are difficulty, fenshu, lunshu, roomcode, state, x, y, z. state's ToString
        // gives "True" or "False", and the floats use default ToString, which produces the same
        // strings the form sends below.
        GetDictionaryString(new string[] { "roomcode","lunshu","difficulty","fenshu","x","y","z","state"}, new string[] { roomcode,lunshu.ToString(), difficulty.ToString(),fenshu.ToString(),x.ToString(),y.ToString(),z.ToString(),state.ToString() });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        WWWForm wwform = new WWWForm();
        wwform.AddField("roomcode", roomcode);
        wwform.AddField("lunshu", lunshu);
        wwform.AddField("difficulty", difficulty);
        wwform.AddField("fenshu", fenshu);
        wwform.AddField("x", x.ToString());
        wwform.AddField("y", y.ToString());
        wwform.AddField("z", z.ToString());
        wwform.AddField("state", state.ToString());
        Debug.Log("提交的位置" + x + "y::" + y + "z::" + z);
        // The same text is also passed to gameManager.Error, alongside the log.
        gameManager.Error("提交的位置" + x + "y::" + y + "z::" + z);
        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("提交对战进度" + returnStr);
            gameManager.Error("提交对战进度" + returnStr);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();//返回码
            // The code is recorded, and no other action follows.
            code = int.Parse(responsecode);
            www.Dispose();
        }
    }
    /// <summary>
    /// 获取排位结果
    /// </summary>
    public void GetPvpresult()
    {
        StartCoroutine(GetPvpResult(getPvpResult));
    }
    IEnumerator GetPvpResult(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // Signs the same room, difficulty and round that go into the query below.
        GetDictionaryString(new string[] {"roomcode", "difficulty","lunshu"},new string[] {roomcode, difficulty.ToString(), lunshu.ToString()});
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
      
        string thetUrl = theURL + url+"?roomcode="+roomcode+"&difficulty="+difficulty+"&lunshu="+lunshu;           //服务器URL

        WWW www = new WWW(thetUrl,null, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("获取对战结果" + returnStr+"轮数"+lunshu);
            gameManager.Error("获取对战结果" + returnStr + "轮数" + lunshu+"对手射箭"+fight.foe_shot+"对手得分"+ score3);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();//返回码
            code = int.Parse(responsecode);
            if (code == 200)
            {
                // status is updated from every 200 reply, even one without shots.
                status = int.Parse(json["data"]["status"].ToString());//对战状态
                JArray Mlist = JArray.Parse(json["data"]["mlist"].ToString());
                // Each shot's score and position fill the foe arrays from index 0.
                for (int i = 0; i < Mlist.Count; i++)
                {
                    JObject item = JObject.Parse(Mlist[i].ToString());
                    foescore[i] = int.Parse(item["fenshu"].ToString());
                    foeX[i] = float.Parse(item["x"].ToString());
                    foeY[i] = float.Parse(item["y"].ToString());
                    foeZ[i] = float.Parse(item["z"].ToString());
                }
           
                Debug.Log("长度" + Mlist.Count);
                // With at least one shot, the shot count and the newest shot go to Fight. For
                // example, fenshu 8, 10, 9 gives hadshot_foe 3, foe_addscore 9 and, in round 3,
                // score3 27.
                if (Mlist.Count > 0)
                {
                    fight.hadshot_foe = Mlist.Count;//已经射箭了的次数
                    fight.foe_addscore = foescore[Mlist.Count - 1];
                    fight.arrow_foeX = foeX[Mlist.Count - 1];
                    fight.arrow_foeY = foeY[Mlist.Count - 1];
                    fight.arrow_foeZ = foeZ[Mlist.Count - 1];
                    // Round 3 also reads the reward type and runs WinReward, sums score3 over only
                    // the first Mlist.Count entries, and then calls TheRoundFoe.
                    if (lunshu == 3)
                    {
                        propptype = int.Parse(json["data"]["dj"].ToString());
                        fight.WinReward();
                        score3 = foescore.Take(Mlist.Count).Sum();//只加本轮的得分
                        fight.TheRoundFoe();
                    }
                    else if(lunshu !=3)
                    {
                        score3 = 0;
                    }
                    Debug.Log("调用");
                    // FoeShoot runs after all Fight fields are set, and only when the reply has
                    // shots.
                    fight.FoeShoot();
                }
            }
            www.Dispose();
        }
    }

   /// <summary>
   /// 取消匹配
   /// </summary>
    public void Cancelmatch()
    {
        // Sends the current room and difficulty so the server can drop the pending match.
        StartCoroutine(CancelMatch(postcancelmatch));
    }
    IEnumerator CancelMatch(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        GetDictionaryString(new string[] { "roomcode", "difficulty" }, new string[] { roomcode, difficulty.ToString() });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
                                                     // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        WWWForm wwform = new WWWForm();
        wwform.AddField("roomcode", roomcode);
        wwform.AddField("difficulty", difficulty);

        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            // The reply is only logged; this does not change fight.ismatch.
            Debug.Log("取消匹配" + returnStr);
            www.Dispose();
        }
    }

    //**************************************************广告接口******************************************************************//
    public void Callbackggbs(string info)//获取ggbs
    {
        // Each of these native callbacks stores one value for the next ad record and sends nothing
        // itself.
        ggbs = info;
    }
    public void Callbackandroidid(string info)//获取androidid
    {
        androidid = info;
    }
    public void Callbackmac(string info)//获取mac地址
    {
        mac = info;
    }
    public void Callbackpttype(string info)//获取平台类型
    {
        // int.Parse throws FormatException on non-numeric text, which would leave pttype
        // unchanged.
        pttype = int.Parse(info);
    }
    public void Callbackggtype(string info)//获取广告类型
    {
        ggtype = int.Parse(info);
    }
    public void Callbackischaka(string info)//获取包是否是查咔包
    {
        // "0" clears the flag and any other integer sets it; it is sent as "True" or "False".
        if (int.Parse(info) == 0)
        {
            ischaka = false;
        }
        else
            ischaka = true;

    }
    public void Callbackphonexitong(string info)//获取手机操作系统
    {
        phonexitong = info;
    }
    public void Callbackphonexinghao(string info)//获取手机型号
    {
        phonexinghao = info;
    }
    public void Callbackoaid(string info)//获取oaid
    {
        oaid = info;
    }
    public void Callbackphonebanben(string info)//获取安卓版本
    {
        phonebanben = info;
    }
    public void Callbackphoneid(string info)//获取IMEI
    {
        phoneid = info;
    }
    public void Callbackphoneshowid(string info)//获取设备型号
    {
        phoneshowid = info;
    }
    public void Callbackphonepinpai(string info)//获取手机厂商
    {
        phonepinpai = info;
    }
    /// <summary>
    /// 记录触发广告
    /// </summary>
    public void ToAddAdvert(int gg,int pt,string bs)
    {
        // Overwrites the three ad fields used by the next record, then starts it.
        ggtype = gg;
        pttype = pt;
        ggbs = bs;
        StartCoroutine(AddAdvert(addadvert));
      
    }
    public void RewardToAddAdvert(int type,int gg, int pt, string bs)
    {
        ggtype = gg;
        pttype = pt;
        ggbs = bs;
        // The type argument is passed through to RewardToAdvert along with the same three fields.
        StartCoroutine(RewardToAdvert(addadvert,type));

    }
    public void CallbackAddAdvert(string info)
    {
        // Expects a digit, a digit, and text after the first comma: "12,abc" gives ggtype 1,
        // pttype 2 and ggbs "abc". The first character goes to ggtype and the second to pttype,
        // despite the local names. Without a comma, ggbs becomes the whole string.
        int indexof = info.IndexOf(",");
        string ptstr = info[0].ToString();
        string ggstr = info[1].ToString();
        Debug.Log(ptstr+"::::"+ggstr);
        ggtype = int.Parse(ptstr);
        pttype = int.Parse(ggstr);
        ggbs = info.Substring(indexof + 1);
        Debug.Log(ggtype+"::"+pttype+":::"+ggbs);
        StartCoroutine(AddAdvert(addadvert));
    }
    IEnumerator AddAdvert(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // The fourteen keys are signed in sorted order, and a null field adds nothing to
        // parameter. "ptype" here carries yxtype, not an item type.
        GetDictionaryString(new string[] { "ptype", "ggbs", "androidid", "mac", "pttype", "ggtype", "ischaka", "phonexitong", "phonexinghao", "oaid", "phonebanben", "phoneid", "phoneshowid", "phonepinpai" }, new string[] { yxtype.ToString(), ggbs, androidid, mac, pttype.ToString(), ggtype.ToString(), ischaka.ToString(), phonexitong, phonexinghao, oaid, phonebanben, phoneid, phoneshowid, phonepinpai });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        WWWForm wwform = new WWWForm();
        wwform.AddField("ptype", yxtype);
        wwform.AddField("ggbs", ggbs);
        wwform.AddField("androidid", androidid);
        wwform.AddField("mac", mac);
        wwform.AddField("pttype", pttype);
        wwform.AddField("ggtype", ggtype);
        wwform.AddField("ischaka", ischaka.ToString());
        wwform.AddField("phonexitong", phonexitong);
        wwform.AddField("phonexinghao", phonexinghao);
        wwform.AddField("oaid", oaid);
        wwform.AddField("phonebanben", phonebanben);
        wwform.AddField("phoneid", phoneid);
        wwform.AddField("phoneshowid", phoneshowid);
        wwform.AddField("phonepinpai", phonepinpai);

        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("记录广告" + returnStr);
            Debug.Log("记录广告" + yxtype + ggbs + androidid + mac + pttype + ggtype + ischaka.ToString() + phonexitong + phonexinghao + oaid + phonebanben + phoneid + phoneshowid + phonepinpai);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();//返回码
            code = int.Parse(responsecode);
            if(code == 200)
            {
                // uuid is kept for CloseAdvert; a non-200 reply leaves the earlier uuid in place.
                uuid = json["data"]["uuid"].ToString();
            }
            www.Dispose();
        }
    }
    IEnumerator RewardToAdvert(string url,int type)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // Same signed keys and form as AddAdvert, and it writes the same uuid field.
        GetDictionaryString(new string[] { "ptype", "ggbs", "androidid", "mac", "pttype", "ggtype", "ischaka", "phonexitong", "phonexinghao", "oaid", "phonebanben", "phoneid", "phoneshowid", "phonepinpai" }, new string[] { yxtype.ToString(), ggbs, androidid, mac, pttype.ToString(), ggtype.ToString(), ischaka.ToString(), phonexitong, phonexinghao, oaid, phonebanben, phoneid, phoneshowid, phonepinpai });
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        WWWForm wwform = new WWWForm();
        wwform.AddField("ptype", yxtype);
        wwform.AddField("ggbs", ggbs);
        wwform.AddField("androidid", androidid);
        wwform.AddField("mac", mac);
        wwform.AddField("pttype", pttype);
        wwform.AddField("ggtype", ggtype);
        wwform.AddField("ischaka", ischaka.ToString());
        wwform.AddField("phonexitong", phonexitong);
        wwform.AddField("phonexinghao", phonexinghao);
        wwform.AddField("oaid", oaid);
        wwform.AddField("phonebanben", phonebanben);
        wwform.AddField("phoneid", phoneid);
        wwform.AddField("phoneshowid", phoneshowid);
        wwform.AddField("phonepinpai", phonepinpai);

        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("记录广告" + returnStr);
            Debug.Log("记录广告" + yxtype + ggbs + androidid + mac + pttype + ggtype + ischaka.ToString() + phonexitong + phonexinghao + oaid + phonebanben + phoneid + phoneshowid + phonepinpai);
            JObject json = (JObject)JsonConvert.DeserializeObject(returnStr);
            string responsecode = json["code"].ToString();//返回码
            code = int.Parse(responsecode);
            if (code == 200)
            {
                uuid = json["data"]["uuid"].ToString();
            }
            www.Dispose();
        }
    }
    /// <summary>
    /// 关闭广告
    /// </summary>
    public void CallbackCloseAdvert(string info)
    {
        // info must be an integer; it replaces pttype before the close is sent with the latest
        // uuid.
        pttype = int.Parse(info);
        StartCoroutine(CloseAdvert(closeadvert));
    }
    IEnumerator CloseAdvert(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数

        // Sorted order is ptype, pttype, uuid, with yxtype sent under "ptype".
        GetDictionaryString(new string[] { "ptype", "uuid", "pttype"}, new string[] { yxtype.ToString(), uuid, pttype.ToString()});
        sign = publickey + timespan + nonce + parameter + privatekey;

        //加密（用于请求头部）
        MD5 md5 = MD5.Create();                      //实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] bytes = Encoding.UTF8.GetBytes(sign);
        byte[] buffer = md5.ComputeHash(bytes);

        StringBuilder builder = new StringBuilder();
        // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
        for (int i = 0; i < buffer.Length; i++)
        {

            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            builder.Append(buffer[i].ToString("X2"));

        }
        sign = builder.ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();//头部Token
        headers["Authorization"] = "Bearer " + token;//登录Token  只有获取时需要       
        //请求头部
        headers["secretid"] = publickey;
        headers["timespan"] = timespan;
        headers["nonce"] = nonce;
        headers["sign"] = sign;
        WWWForm wwform = new WWWForm();
        wwform.AddField("ptype", yxtype);
        wwform.AddField("uuid", uuid);
        wwform.AddField("pttype", pttype);


        string thetUrl = theURL + url;           //服务器URL

        WWW www = new WWW(thetUrl, wwform.data, headers);
        yield return www;
        if (www.isDone)
        {
            string returnStr = www.text;
            Debug.Log("关闭广告" + returnStr);
            Debug.Log("关闭广告" + yxtype + uuid + pttype);

            www.Dispose();
        }
    }

    //--------------------------------------------------------------获取成人认证接口---------------------------------------------------
    #region 实名认证
    IEnumerator GetModelAntiobsession(string url)
    {
        //token鉴定
        timespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        nonce = Guid.NewGuid().ToString();//随机数
        GetDictionaryString(new string[] { "ptype" }, new string[] { yxtype.ToString() });
        // A local sign string, hashed through Encryption, which has the same format as the inline
        // hashing.
        string antisign = publickey + timespan + nonce + parameter + privatekey;
       
        //加密（用于请求头部）
        antisign = Encryption(antisign);
        url = theURL + url + "?ptype=" + yxtype;
        UnityWebRequest request = UnityWebRequest.Get(url);
         // Sent with the token just set by WxLogin, which started this request.
         request.SetRequestHeader("Authorization", "Bearer " + token);

          //为请求添加请求头
         request.SetRequestHeader("secretid", publickey);
         request.SetRequestHeader("timespan", timespan);
         request.SetRequestHeader("nonce", nonce);
         request.SetRequestHeader("sign", antisign);

      yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
        }
        else
        {
            string result = request.downloadHandler.text;//返回的文本
            Debug.Log("获取用户是否成年" + result);
            JObject json = (JObject)JsonConvert.DeserializeObject(result);
            code = int.Parse(json["code"].ToString());                          //返回码
            string message = json["message"].ToString();                          //返回消息
            if (code == 200)
            {
                // A JSON boolean's ToString gives "True" or "False", which bool.Parse accepts;
                // other text would throw.
                isadult = bool.Parse(json["data"]["isadult"].ToString());
                iscertification = bool.Parse(json["data"]["iscertification"].ToString());
                // Adults enter the game at once and load the three data sets. Others get
                // normallogin reset to true before the native "RealnameLogin" is called, so an
                // earlier StopLogin cannot block this attempt.
                if (isadult)
                {
                    gameManager.CloseLoad();
                    gameManager.LoginSuccess();
                    StartCoroutine(GetUserbasic(getUserbasic));
                    StartCoroutine(GetListgkinfo(getlistgkinfo));
                    StartCoroutine(Rank(getlistrank));
                }
                else
                {
                    gameManager.CloseLoad();
                    normallogin = true;
                    Debug.Log("微信登陆");
                    AndroidJavaClass currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//打开类
                    AndroidJavaObject jo = currentActivity.GetStatic<AndroidJavaObject>("currentActivity");//连接当前活
                    jo.Call("RealnameLogin");
                }

            }
            else//返回码不为200结果取message弹窗提示
            {
                // A non-200 reply is only logged here.
                Debug.Log("获取用户是否成年失败" + message);
            }
        }
        request.Dispose();
    }
    public void ReadyToLogin(string info)
    {
        // device comes from the native caller and is later posted by EditAntiobsession.
        StartCoroutine(DelayLogin(info));
    }
    IEnumerator DelayLogin(string device)
    {
      
        // The one-second wait gives a StopLogin callback time to clear normallogin. If StopLogin
        // arrives later, login has already gone ahead.
        yield return new WaitForSeconds(1f);
       
        Debug.Log("实名延迟登录" + normallogin);
        if (normallogin)
        {      
            // Records the device as adult and certified, then enters the game and loads data in
            // the same way as an adult login.
            StartCoroutine(EditAntiobsession(editantiobsession, device));            
            gameManager.CloseLoad();
            gameManager.LoginSuccess();
            StartCoroutine(Rank(getlistrank));
            StartCoroutine(GetUserbasic(getUserbasic));
            StartCoroutine(GetListgkinfo(getlistgkinfo));
        }
        else
        {
            // When StopLogin came first, nothing is loaded and FCM_ToOpen runs instead.
            gameManager.FCM_ToOpen();
        }
    }
    public void StopLogin(string info)
    {
        normallogin = false;
        Debug.Log("未成年回调" + normallogin);
        // Expects at least four comma-separated parts: type, title, text and login type. Fewer
        // parts throw IndexOutOfRangeException, and a comma inside the title or text would shift
        // the later fields.
        string[] sArray = info.Split(',');
        underagetype = int.Parse(sArray[0]); 
        string title = sArray[1];
        string str = sArray[2];
        logintype =int.Parse(sArray[3]);
        Debug.Log(underagetype + ":::" + title + ":::" + str+":::"+logintype);
        gameManager.FCM_Open(title, str);
     
    }
  
    IEnumerator EditAntiobsession(string url,string device)
    {
        string edittimespan = ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000).ToString();//现行时间戳
        string editnonce = Guid.NewGuid().ToString();//随机数
        // Sorted keys are device, isadult, iscertification, ptype. The signed "true" values match
        // the form below.
        GetDictionaryString(new string[] {"ptype","isadult","iscertification", "device"}, new string[] {yxtype.ToString(),"true","true", device});
        // Uses the shared sign field, but a local timestamp and nonce.
        sign = publickey + edittimespan + editnonce + parameter + privatekey;
        sign = Encryption(sign);
        url = theURL + url;
        Dictionary<string, string> form = new Dictionary<string, string>();
        form["ptype"] = yxtype.ToString();
        form["isadult"] = "true";
        form["iscertification"] = "true";
        form["device"] = device;
        // UnityWebRequest.Post with a dictionary sends the fields form-encoded.
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        request.SetRequestHeader("Authorization", "Bearer " + token);
        //为请求添加请求头
        request.SetRequestHeader("secretid", publickey);
        request.SetRequestHeader("timespan", edittimespan);
        request.SetRequestHeader("nonce", editnonce);
        request.SetRequestHeader("sign", sign);
        yield return request.SendWebRequest();
    
            //如果发生错误，返回错误信息
        if (request.isHttpError || request.isNetworkError)
        {
            Debug.Log(request.error);

        }
        else
        {
            string result = request.downloadHandler.text;//返回的文本
            Debug.Log("实名成功" + result);
            JObject json = (JObject)JsonConvert.DeserializeObject(result);
            code = int.Parse(json["code"].ToString());                          //返回码
            string message = json["message"].ToString();                          //返回消息
            // Only non-200 replies are reported, through AndroidMgr; success is just logged.
            if (code != 200)             
            {
                AndroidMgr.ShowAndroidMessage(message);
                Debug.Log("实名修改失败");
            }
          
        }
        request.Dispose();
    }

    #endregion
}
