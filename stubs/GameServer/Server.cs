// Stand-in for the game's own server: the endpoints GetToken calls, on HttpListener at 127.0.0.1, with
// all state in memory. Every request must carry the signature headers (secretid, timespan, nonce and
// sign, the upper-case hex MD5 of secretid + timespan + nonce + the parameters sorted by key as
// key+value + the secret key); the game's own endpoints also need "Authorization: Bearer <token>".
// Answers are {"code":200,"message":...,"data":{...}}, or another code with a message on refusal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Server : IDisposable
    {
        public readonly string SecretId, SecretKey, PasswordSalt;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<Call, object>> routes;
        readonly List<User> users = new List<User>();
        readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
        readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        readonly Dictionary<string, bool> adverts = new Dictionary<string, bool>();
        readonly Random random = new Random();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

        public Server(int port, string secretId = "YOUR_SECRET_ID", string secretKey = "YOUR_SECRET_KEY", string passwordSalt = "YOUR_PASSWORD_SALT")
        {
            SecretId = secretId; SecretKey = secretKey; PasswordSalt = passwordSalt;
            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Url + "/");
            routes = new Dictionary<string, Func<Call, object>>
            {
                ["/api/secret/register"] = Register,
                ["/api/secret/loginByToken"] = c => Token(users.FirstOrDefault(u => u.Phone == c["userphone"] && u.PasswordHash == c["password"]) ?? throw new Refusal(401, "账号或密码错误")),
                ["/api/secret/loginToAndroidid"] = c => Token(UserOf("device " + c["androidid"], "玩家")),
                ["/api/secret/Visitorslogin"] = c => Token(UserOf("visitor " + c["mac"] + " " + c["androidid"], "游客")),
                ["/api/secret/Wxlogin"] = WxLogin,
                ["/api/secret/GetModelAntiobsession"] = c => new { isadult = c.User.IsAdult, iscertification = c.User.IsCertified },
                ["/api/secret/EditAntiobsession"] = EditAntiobsession,
                ["/api/sjscore/getUserbasic"] = UserBasic,
                ["/api/sjscore/updateXinshou"] = c => { c.User.Xinshou = 1; return new { }; },
                ["/api/sjscore/getlistgkinfo"] = c => new { totalSize = c.User.Levels.Count, mlist = c.User.Levels.Select(l => new { gk = l.Key, starlv = l.Value.stars }) },
                ["/api/sjscore/updateguanka"] = UpdateLevel,
                ["/api/sjscore/updatedaoju"] = c =>
                {
                    if (c.User.Props[Prop(c)] == 0) throw new Refusal(400, "道具数量不足");
                    c.User.Props[Prop(c)]--;
                    return new { };
                },
                ["/api/sjscore/modifydaoju"] = c => { c.User.Props[Prop(c)]++; return new { }; },
                ["/api/sjscore/modifymandaoju"] = c => new { dj = Prize(c.User) },
                ["/api/sjscore/entermatching"] = EnterMatching,
                ["/api/sjscore/cancelmatch"] = CancelMatch,
                ["/api/sjscore/updatePvpUsetInfo"] = UpdatePvp,
                ["/api/sjscore/getPvpResult"] = PvpResult,
                ["/api/sjscore/getlistrank"] = Rank,
                ["/advert/addAdvert"] = c => { string uuid = Guid.NewGuid().ToString("N"); adverts[uuid] = false; return new { uuid }; },
                ["/advert/CloseAdvert"] = c => { adverts[adverts.ContainsKey(c["uuid"]) ? c["uuid"] : throw new Refusal(404, "广告记录不存在")] = true; return new { }; },
            };
        }

        public string Url { get; }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    lock (users) Answer(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        class Refusal : Exception
        {
            public readonly int Code;
            public Refusal(int code, string message) : base(message) { Code = code; }
        }

        class User
        {
            public string Key, Phone, PasswordHash, Email, Nickname, Headimg = "", Device;
            public int Xinshou, WinTimes, PvpTimes;
            public int[] Props = { 1, 1, 1, 1, 1 };
            public readonly SortedDictionary<int, (int stars, int value)> Levels = new SortedDictionary<int, (int, int)>();
            public bool IsAdult, IsCertified;
        }

        class Shot
        {
            public User By;
            public int Round, Score;
            public string X, Y, Z;
        }

        class Room
        {
            public string Code;
            public int Difficulty;
            public User Owner, Guest;
            public DateTime OwnerSeen;
            public readonly List<Shot> Shots = new List<Shot>();
            public readonly HashSet<User> Done = new HashSet<User>(), Prized = new HashSet<User>();
            public User Opponent(User u) => u == Owner ? Guest : Owner;
        }

        class Call
        {
            public Dictionary<string, string> Parameters;
            public User User;
            public string this[string key] => Parameters.TryGetValue(key, out var v) ? v : throw new Refusal(400, "缺少参数" + key);
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var parameters = new Dictionary<string, string>();
            var query = request.QueryString;
            foreach (string key in query.AllKeys.Where(k => k != null)) parameters[key] = query[key];
            if (request.HasEntityBody)
            {
                string body = new System.IO.StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                foreach (string key in form.AllKeys.Where(k => k != null)) parameters[key] = form[key];
            }
            object reply;
            try
            {
                string path = request.Url.AbsolutePath;
                if (!routes.TryGetValue(path, out var route)) throw new Refusal(404, "接口不存在");
                string signed = request.Headers["secretid"] + request.Headers["timespan"] + request.Headers["nonce"]
                    + string.Concat(parameters.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + p.Value)) + SecretKey;
                if (request.Headers["secretid"] != SecretId || request.Headers["sign"] != Md5(signed)) throw new Refusal(403, "签名错误");
                var call = new Call { Parameters = parameters };
                if (!path.StartsWith("/api/secret/") || path.Contains("Antiobsession"))
                {
                    string auth = request.Headers["Authorization"] ?? "";
                    if (!auth.StartsWith("Bearer ") || !tokens.TryGetValue(auth.Substring(7), out call.User)) throw new Refusal(401, "请先登录");
                }
                reply = new { code = 200, message = "成功", data = route(call) };
            }
            catch (Refusal refusal)
            {
                reply = new { code = refusal.Code, message = refusal.Message };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, json));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));

        string NewToken(User user)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return token;
        }

        object Token(User user) => new { token = NewToken(user) };

        User UserOf(string key, string nickname)
        {
            User user = users.FirstOrDefault(u => u.Key == key);
            if (user == null) users.Add(user = new User { Key = key, Nickname = nickname + (users.Count + 1) });
            return user;
        }

        object Register(Call c)
        {
            if (c["password"] != c["affirmpassword"]) throw new Refusal(400, "两次密码不一致");
            if (users.Any(u => u.Phone == c["userphone"])) throw new Refusal(400, "该手机号已注册");
            users.Add(new User { Key = "phone " + c["userphone"], Phone = c["userphone"], Email = c["email"], Nickname = c["userphone"], PasswordHash = Md5(c["password"] + PasswordSalt) });
            return new { };
        }

        // The WeChat sign-in stand-in's code is "<account>:<nonce>"; the account is the WeChat user.
        object WxLogin(Call c)
        {
            int colon = c["code"].IndexOf(':');
            if (colon <= 0) throw new Refusal(401, "微信授权失败");
            string account = c["code"].Substring(0, colon);
            User user = UserOf("wechat " + account, account);
            user.Nickname = account;
            return new { token = NewToken(user), openid = "wx_" + account };
        }

        object EditAntiobsession(Call c)
        {
            c.User.IsAdult = bool.Parse(c["isadult"]);
            c.User.IsCertified = bool.Parse(c["iscertification"]);
            c.User.Device = c["device"];
            return new { };
        }

        object UserBasic(Call c) => new
        {
            headimg = c.User.Headimg,
            nickname = c.User.Nickname,
            wintimes = c.User.WinTimes,
            pvptimes = c.User.PvpTimes,
            isxinshou = c.User.Xinshou,
            mlist = c.User.Props.Select((amount, i) => new { ptype = i + 5, amount }),
        };

        object UpdateLevel(Call c)
        {
            int gk = int.Parse(c["gk"]), stars = int.Parse(c["starlv"]), value = int.Parse(c["gkvalue"]);
            c.User.Levels.TryGetValue(gk, out var best);
            c.User.Levels[gk] = (Math.Max(best.stars, stars), Math.Max(best.value, value));
            return new { };
        }

        static int Prop(Call c)
        {
            int ptype = int.Parse(c["ptype"]);
            return ptype >= 5 && ptype <= 9 ? ptype - 5 : throw new Refusal(400, "道具类型错误");
        }

        int Prize(User user)
        {
            int dj = random.Next(5, 10);
            user.Props[dj - 5]++;
            return dj;
        }

        object EnterMatching(Call c)
        {
            User me = c.User;
            int difficulty = int.Parse(c["difficulty"]);
            if (!rooms.TryGetValue(c["roomcode"], out Room room) || (room.Owner != me && room.Guest != me))
            {
                foreach (var mine in rooms.Values.Where(r => r.Owner == me && r.Guest == null).ToList()) rooms.Remove(mine.Code);
                // A waiting room is open while its owner still asks, about once a second.
                room = rooms.Values.FirstOrDefault(r => r.Difficulty == difficulty && r.Guest == null && DateTime.UtcNow - r.OwnerSeen < TimeSpan.FromSeconds(3));
                if (room != null) room.Guest = me;
                else
                {
                    room = new Room { Code = random.Next(100000, 1000000).ToString(), Difficulty = difficulty, Owner = me };
                    rooms[room.Code] = room;
                }
            }
            if (room.Owner == me) room.OwnerSeen = DateTime.UtcNow;
            User other = room.Opponent(me);
            return new { roomcode = room.Code, status = other == null ? 2 : 1, headimg = other?.Headimg ?? "", username = other?.Nickname ?? "" };
        }

        object CancelMatch(Call c)
        {
            if (rooms.TryGetValue(c["roomcode"], out Room room) && room.Owner == c.User && room.Guest == null) rooms.Remove(room.Code);
            return new { };
        }

        Room RoomOf(Call c) =>
            rooms.TryGetValue(c["roomcode"], out Room room) && (room.Owner == c.User || room.Guest == c.User) ? room : throw new Refusal(404, "房间不存在");

        object UpdatePvp(Call c)
        {
            Room room = RoomOf(c);
            room.Shots.Add(new Shot { By = c.User, Round = int.Parse(c["lunshu"]), Score = int.Parse(c["fenshu"]), X = c["x"], Y = c["y"], Z = c["z"] });
            if (bool.Parse(c["state"]) && room.Done.Add(c.User) && room.Done.Count == 2)
                foreach (User u in room.Done)
                {
                    u.PvpTimes++;
                    if (Result(room, u) == 1) u.WinTimes++;
                }
            return new { };
        }

        // Decided once both have shot all: the one who won more rounds wins (1), else loses (2) or ties (3).
        static int Result(Room room, User me)
        {
            if (room.Done.Count < 2) return 0;
            int mine = 0, theirs = 0;
            for (int round = 1; round <= 3; round++)
            {
                int a = room.Shots.Where(s => s.By == me && s.Round == round).Sum(s => s.Score);
                int b = room.Shots.Where(s => s.By != me && s.Round == round).Sum(s => s.Score);
                if (a > b) mine++;
                if (b > a) theirs++;
            }
            return mine > theirs ? 1 : mine < theirs ? 2 : 3;
        }

        object PvpResult(Call c)
        {
            Room room = RoomOf(c);
            int round = int.Parse(c["lunshu"]);
            int status = Result(room, c.User);
            return new
            {
                status,
                mlist = room.Shots.Where(s => s.By != c.User && s.Round == round).Select(s => new { fenshu = s.Score, x = s.X, y = s.Y, z = s.Z }),
                // The winner's prize is given with the first answer that tells the result.
                dj = status == 1 && room.Prized.Add(c.User) ? Prize(c.User) : 0,
            };
        }

        object Rank(Call c)
        {
            var order = users.OrderByDescending(u => u.Levels.Count).ThenByDescending(u => u.Levels.Values.Sum(l => l.stars)).ToList();
            int page = Math.Max(1, int.Parse(c["currentPage"])), size = int.Parse(c["pageSize"]);
            return new
            {
                mlist = order.Skip((page - 1) * size).Take(size).Select(u => new { headimg = u.Headimg, nickname = u.Nickname, gkamount = u.Levels.Count, staramount = u.Levels.Values.Sum(l => l.stars) }),
                rank = order.IndexOf(c.User) + 1,
            };
        }
    }
}
