// Stands in, on this machine, for two web services: The Movie Database's v3 API (movie search, a
// movie with its credits and posters, poster images), answered from catalog.json with a blank
// placeholder image for every poster, and the language-detection service (0.2/detect,
// 0.2/user/status), which tells a text's language by its common words and counts each key's
// requests and bytes of the day against a daily limit.
// Run: mono StandInServer.exe <port> [daily request limit]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

public class StandInServer
{
    public const long DailyBytesLimit = 1000000;

    private static readonly Dictionary<string, string[]> CommonWords = new Dictionary<string, string[]>
    {
        ["en"] = "the and is are was of to in that it you he she we they this with for not have what".Split(' '),
        ["fr"] = "le la les et est un une des du que qui pas je tu il elle nous vous dans pour avec ce".Split(' '),
        ["de"] = "der die das und ist nicht ich du er sie wir ein eine mit zu den dem auf für es".Split(' '),
        ["es"] = "el la los las y es un una que no yo tú por con para del se está pero muy".Split(' '),
        ["pt"] = "o a os as e é um uma que não eu você com para do da em se está mas muito".Split(' '),
        ["it"] = "il lo la gli le e è un una che non io tu per con del della sono ma molto".Split(' '),
    };

    private readonly JArray _catalog;
    private readonly byte[] _blankImage;
    private readonly int _dailyRequestLimit;
    private readonly Dictionary<string, long[]> _usage = new Dictionary<string, long[]>();

    private StandInServer(int dailyRequestLimit)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        _catalog = JArray.Parse(File.ReadAllText(Path.Combine(folder, "catalog.json")));
        _blankImage = File.ReadAllBytes(Path.Combine(folder, "blank.jpg"));
        _dailyRequestLimit = dailyRequestLimit;
    }

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args.Length > 1 ? int.Parse(args[1]) : 1000);
        Console.WriteLine($"Listening on http://127.0.0.1:{args[0]}/ (TMDb: 3/, images: t/p/, language detection: 0.2/)");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Serves on http://127.0.0.1:port/ from background threads until the listener is stopped.</summary>
    public static HttpListener Start(int port, int dailyRequestLimit = 1000)
    {
        StandInServer server = new StandInServer(dailyRequestLimit);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                ThreadPool.QueueUserWorkItem(_ => server.Answer(context));
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    private void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        var query = context.Request.QueryString;
        Match movie = Regex.Match(path, @"^/3/movie/(\d+)$");
        if (path.StartsWith("/t/p/"))
            Reply(context, 200, "image/jpeg", _blankImage);
        else if (path == "/3/search/movie")
            Reply(context, Search(query["query"] ?? ""));
        else if (movie.Success)
            Reply(context, Movie(movie.Groups[1].Value, query["append_to_response"] ?? ""));
        else if (path == "/0.2/detect")
            Reply(context, Detect(query["q"] ?? "", query["key"] ?? ""));
        else if (path == "/0.2/user/status")
            Reply(context, Status(query["key"] ?? ""));
        else
            Reply(context, Error(404, "Not found: " + path));
    }

    // ---- TMDb v3

    /// <summary>The catalog movies whose title or original title holds every word of the query.</summary>
    private JObject Search(string query)
    {
        string[] words = Words(query);
        JArray results = new JArray(_catalog
            .Where(m => words.Length > 0 && words.All(w => Words((string)m["title"] + " " + m["original_title"]).Contains(w)))
            .Select(m => new JObject
            {
                ["id"] = m["id"], ["title"] = m["title"], ["original_title"] = m["original_title"],
                ["release_date"] = m["release_date"], ["poster_path"] = m["posters"].FirstOrDefault(),
            }));
        // All matches come back as one page with total_pages 1, whereas TMDb splits search results
        // into pages of twenty.
        return new JObject { ["page"] = 1, ["results"] = results, ["total_results"] = results.Count, ["total_pages"] = 1 };
    }

    private JObject Movie(string id, string append)
    {
        JToken m = _catalog.FirstOrDefault(c => (string)c["id"] == id);
        // An unknown id gets a body with status, error.code and error.message, while TMDb's own
        // error body uses status_code and status_message instead.
        if (m == null) return Error(404, "The resource you requested could not be found.");
        // Genres carry only a name here, while TMDb also gives each genre an id. Cast entries
        // likewise have only name and order, where TMDb sends many more fields.
        JObject result = new JObject
        {
            ["id"] = m["id"], ["title"] = m["title"], ["original_title"] = m["original_title"],
            ["release_date"] = m["release_date"], ["imdb_id"] = m["imdb_id"], ["tagline"] = m["tagline"],
            ["poster_path"] = m["posters"].FirstOrDefault(),
            ["genres"] = new JArray(m["genres"].Select(g => new JObject { ["name"] = g })),
        };
        string[] parts = append.Split(',');
        if (parts.Contains("credits"))
            result["credits"] = new JObject
            {
                ["cast"] = new JArray(m["cast"].Select((c, i) => new JObject { ["name"] = c, ["order"] = i })),
                ["crew"] = new JArray(
                    m["directors"].Select(c => new JObject { ["name"] = c, ["job"] = "Director", ["department"] = "Directing" })
                    .Concat(m["writers"].Select(c => new JObject { ["name"] = c, ["job"] = "Screenplay", ["department"] = "Writing" }))),
            };
        if (parts.Contains("images"))
            result["images"] = new JObject { ["posters"] = new JArray(m["posters"].Select(p => new JObject { ["file_path"] = p })) };
        return result;
    }

    // ---- Language detection

    /// <summary>
    /// Each language that shares words with the text, by the share of the text's words that are
    /// its common words; the first is reliable when it has at least two and more than the next one.
    /// </summary>
    private JObject Detect(string text, string key)
    {
        long[] usage = Usage(key);
        lock (usage)
        {
            if (usage[0] >= _dailyRequestLimit || usage[1] >= DailyBytesLimit)
                return Error(403, "Daily limit exceeded");
            usage[0]++;
            usage[1] += Encoding.UTF8.GetByteCount(text);
        }
        string[] words = Words(text);
        var scores = CommonWords
            .Select(l => new { Language = l.Key, Matches = words.Count(w => l.Value.Contains(w)) })
            .Where(s => s.Matches > 0).OrderByDescending(s => s.Matches).ToList();
        JArray detections = new JArray(scores.Select((s, i) => new JObject
        {
            ["language"] = s.Language,
            ["isReliable"] = i == 0 && s.Matches >= 2 && (scores.Count == 1 || s.Matches > scores[1].Matches),
            ["confidence"] = Math.Round((double)s.Matches / words.Length, 4),
        }));
        return new JObject { ["data"] = new JObject { ["detections"] = detections } };
    }

    private JObject Status(string key)
    {
        long[] usage = Usage(key);
        lock (usage)
            return new JObject
            {
                ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd"), ["requests"] = usage[0], ["bytes"] = usage[1],
                ["plan"] = "FREE", ["daily_requests_limit"] = _dailyRequestLimit, ["daily_bytes_limit"] = DailyBytesLimit,
                ["status"] = "ACTIVE",
            };
    }

    /// <summary>The key's requests and bytes of today (UTC).</summary>
    private long[] Usage(string key)
    {
        lock (_usage)
        {
            string day = key + "|" + DateTime.UtcNow.ToString("yyyy-MM-dd");
            if (!_usage.ContainsKey(day)) _usage[day] = new long[2];
            return _usage[day];
        }
    }

    // ---- Helpers

    private static string[] Words(string text) =>
        Regex.Matches(text.ToLowerInvariant(), @"\p{L}+").Cast<Match>().Select(m => m.Value).ToArray();

    private static JObject Error(int status, string message) =>
        new JObject { ["status"] = status, ["error"] = new JObject { ["code"] = status, ["message"] = message } };

    private static void Reply(HttpListenerContext context, JObject json)
    {
        int status = json["error"] != null ? (int)json["status"] : 200;
        Reply(context, status, "application/json", Encoding.UTF8.GetBytes(json.ToString()));
    }

    private static void Reply(HttpListenerContext context, int status, string type, byte[] body)
    {
        context.Response.StatusCode = status;
        context.Response.ContentType = type;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
