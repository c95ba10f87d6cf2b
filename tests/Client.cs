// A second player for the tests: signed requests straight to the server stand-in, as another phone's
// game would send them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using GameServer;
using Newtonsoft.Json.Linq;

public class Client
{
    static readonly HttpClient http = new HttpClient();
    readonly Server server;
    string token;

    public Client(Server server, string androidId)
    {
        this.server = server;
        // The token is still null here, so this login goes without an Authorization header, which
        // the server does not ask for on this /api/secret/ path.
        token = (string)Get("/api/secret/loginToAndroidid", ("androidid", androidId))["data"]["token"];
    }

    public JObject Get(string path, params (string key, string value)[] parameters) => Send(path, parameters, false);
    public JObject Post(string path, params (string key, string value)[] parameters) => Send(path, parameters, true);

    JObject Send(string path, (string key, string value)[] parameters, bool post)
    {
        // The escaped pairs serve as the GET query or the POST body, while the signature below
        // joins the raw values, as the server signs them after decoding.
        string query = string.Join("&", parameters.Select(p => p.key + "=" + Uri.EscapeDataString(p.value)));
        var request = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, server.Url + path + (post ? "" : "?" + query));
        if (post) request.Content = new StringContent(query, Encoding.UTF8, "application/x-www-form-urlencoded");
        string timespan = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), nonce = Guid.NewGuid().ToString();
        // Keys are sorted ordinally, as the server sorts them: roomcode=12 and difficulty=1 sign
        // as id + timespan + nonce + "difficulty1roomcode12" + key.
        string signed = server.SecretId + timespan + nonce + string.Concat(parameters.OrderBy(p => p.key, StringComparer.Ordinal).Select(p => p.key + p.value)) + server.SecretKey;
        request.Headers.Add("secretid", server.SecretId);
        request.Headers.Add("timespan", timespan);
        request.Headers.Add("nonce", nonce);
        request.Headers.Add("sign", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(signed))));
        if (token != null) request.Headers.Add("Authorization", "Bearer " + token);
        return JObject.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
    }
}
