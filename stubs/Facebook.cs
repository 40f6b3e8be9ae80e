// Stand-in for the Facebook SDK (sign-in and social service). It answers from one local profile
// while the network is reachable; offline, a result carries an Error. Json hands on to
// System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);

public class FBResult
{
    public FBResult(string text, string error = null, Texture2D texture = null)
    {
        Text = text;
        Error = error;
        Texture = texture;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
    public Texture2D Texture { get; private set; }
}

public static class FB
{
    const string ProfileId = "100001", FirstName = "Player";
    /// <summary>The feed stories posted and the scores reported, for the host to show.</summary>
    public static readonly List<string> Stories = new List<string>();
    public static int Score { get; private set; }
    static int requests;

    static FB() { Engine.OnReset += () => { IsLoggedIn = false; UserId = null; Stories.Clear(); Score = 0; }; }

    static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }
    static bool Ready { get { return Online && IsLoggedIn; } }
    static FBResult Offline { get { return new FBResult(null, Online ? "Not logged in" : "Network unreachable"); } }

    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }

    /// <summary>
    /// Calls onInitComplete at once, before returning, and never calls onHideUnity; the real SDK
    /// finishes initialising later and calls onHideUnity when its dialogs cover the game.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        onInitComplete();
    }

    /// <summary>
    /// Logs in at once with no dialog and ignores scope; the real SDK shows a login dialog and
    /// answers through the callback later.
    /// </summary>
    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        if (Online)
        {
            IsLoggedIn = true;
            UserId = ProfileId;
        }
        if (callback != null) callback(Online ? new FBResult(JsonSerializer.Serialize(new { user_id = ProfileId })) : Offline);
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        FBResult result = Offline;
        if (Ready && query.StartsWith("/me?fields="))
            result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", ProfileId }, { "first_name", FirstName } }));
        else if (Ready && query == "/me/picture")
            result = new FBResult(null, null, new Texture2D(50, 50));
        else if (Ready && query == "/me/scores" && method == Facebook.HttpMethod.POST)
        {
            Score = int.Parse(formData["score"]);
            result = new FBResult("{\"success\":true}");
        }
        else if (Ready)
            result = new FBResult(null, "Unknown query " + query);
        if (callback != null) callback(result);
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
        string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
        Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        if (Ready) Stories.Add(linkName + " " + linkCaption);
        if (callback != null) callback(Ready ? new FBResult(JsonSerializer.Serialize(new { id = ProfileId + "_" + Stories.Count })) : Offline);
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        FBResult result = Offline;
        if (Ready)
        {
            requests++;
            string[] recipients = (to ?? new string[0]).Except(excludeIds ?? new string[0]).Take(maxRecipients ?? int.MaxValue).ToArray();
            result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "request", ProfileId + requests }, { "to", recipients } }));
        }
        if (callback != null) callback(result);
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;; null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
