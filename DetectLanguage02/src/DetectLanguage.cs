/*
 * Wraps a language-detection web service. The constructor stores the key and loads the account's
 * daily quota. Detect sends text as a query string and turns each returned detection into a result
 * inside a pool. SmartDetect strips digits and punctuation and trims the text to a length based on
 * the quota before calling Detect. The quota figures from UpdateUserStatus are shared state, and
 * IsLimitReach makes Detect return null without contacting the service.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DetectLanguage02
{
    public class DetectLanguage
    {
        private string API_KEY = null;
        private long _Bytes = 0;
        private long _BytesLimit = 0;
        private long _Requests = 0;
        private long _RequestsLimit = 0;

        private bool _IsLimitReach = false;

        /// <summary>The service's address; DETECTLANGUAGE_URL points it elsewhere (e.g. a local test server).</summary>
        public static string ServiceUrl { get; set; } = Environment.GetEnvironmentVariable("DETECTLANGUAGE_URL") ?? "https://ws.detectlanguage.com/0.2/";
        
        public DetectLanguage(string ApiKey)
        {
            API_KEY = ApiKey;
            // Runs at construction so the limits are known before the first SmartDetect; a network
            // or parse failure here is not caught and propagates out of the constructor.
            UpdateUserStatus();
        }
        public LanguagePool Detect(string Query)
        {
            // Once the quota is marked reached, no request is made and the caller gets null, the
            // same value as on any failure.
            if(IsLimitReach) return null;
            // Spaces become plus signs, which EncodeQuery keeps as word separators while escaping
            // everything between them; a plus already in the text is treated the same way.
            Query = Query.Replace(" ", "+");
            try
            {
                string StrResults = GetStringFromUrl(string.Format(ServiceUrl + "detect?q={0}&key={1}", EncodeQuery(Query), EncodeValue(API_KEY)));
                JsonTextReader jr = new JsonTextReader(new StringReader(StrResults));
                JObject Objs = (JObject)new JsonSerializer().Deserialize(jr);
                LanguagePool LP = new LanguagePool();
                // Expects an object holding data.detections as an array; if either key is missing,
                // the indexer chain throws and the catch below returns null.
                JToken arr = Objs["data"]["detections"];
                foreach (JToken js in arr)
                {
                    LP.Add(new DetectLanguageResult(js));
                }
                // Refreshes the quota after each successful call, so IsLimitReach is current for
                // the next one; a failed refresh keeps the old figures and still returns the result.
                try { UpdateUserStatus(); } catch { }
                return LP;
            }
            catch
            {
                return null;
            }
        }
        public LanguagePool SmartDetect(string Query)
        {
            // Allows four times the average bytes per request, computed in long before the cast: a
            // 1,000,000-byte and 5,000-request daily limit gives 4*1,000,000/5,000 = 800
            // characters. With no request limit known (demo key or zero), it uses 100, and
            // anything below 100 is raised to 100.
            int MaxSize = _RequestsLimit > 0 ? (int)(4 * _BytesLimit / _RequestsLimit) : 100;
            if (MaxSize < 100) MaxSize = 100;
            Query = FilterString(Query);
            // Truncation comes after filtering, so removed characters do not count toward the
            // length.
            if (Query.Length > MaxSize) Query = Query.Substring(0, MaxSize);
            return Detect(Query);
        }
        public void UpdateUserStatus()
        {
            // The demo key has no status to fetch, so the limits stay at zero and SmartDetect uses
            // its 100-character floor.
            if (API_KEY == "demo") { IsLimitReach = false; return; }
            string StrResults = GetStringFromUrl(string.Format(ServiceUrl + "user/status?key={0}", EncodeValue(API_KEY)));
            JsonTextReader jr = new JsonTextReader(new StringReader(StrResults));
            JObject Objs = (JObject)new JsonSerializer().Deserialize(jr);
            // Each counter is read from the top level of the status object through its string
            // form, so a missing field throws here.
            _Bytes = Convert.ToInt64(Objs["bytes"].ToString());
            _BytesLimit = Convert.ToInt64(Objs["daily_bytes_limit"].ToString());
            _Requests = Convert.ToInt64(Objs["requests"].ToString());
            _RequestsLimit = Convert.ToInt64(Objs["daily_requests_limit"].ToString());
            // The limit counts as reached once requests reach or pass it.
            if (_Requests >= _RequestsLimit) IsLimitReach = true; else IsLimitReach = false;
        }

        public bool IsLimitReach
        {
            get { return _IsLimitReach; }
            set
            {
                _IsLimitReach = value;
            }
        }

        private static string EncodeValue(string Value)
        {
            return Uri.EscapeDataString(Value ?? "");
        }

        private static string EncodeQuery(string Query)
        {
            // Escapes each plus-separated piece on its own so the plus signs survive unescaped; an
            // empty piece between two pluses stays empty.
            return string.Join("+", Query.Split('+').Select(p => Uri.EscapeDataString(p)));
        }

        private string GetStringFromUrl(string Url)
        {
            WebClient Client = new WebClient();
            Client.Headers.Add("Accept: application/json");
            Client.Encoding = Encoding.UTF8;
            // Blocks until the whole response is read; HTTP error statuses surface as a
            // WebException to the caller.
            return Client.DownloadString(Url);
        }

        private string FilterString(string Query)
        {
            string CharsToRemove = "";

            // The regex class covers / _ ? ! . : , ; and +; each matching character or digit is
            // collected once, so the removal loop runs once per distinct character.
            foreach (char ChTemp in Query.Where(e => Char.IsDigit(e) || Regex.IsMatch(e.ToString(), "^[\\/_?!.:,;+]+$")))
                if (CharsToRemove.IndexOf(ChTemp) == -1) CharsToRemove += ChTemp;

            foreach (char ChTemp in CharsToRemove)
                Query = Query.Replace(ChTemp.ToString(), "");

            Query = Query.Replace('\n', ' ');
            Query = Query.Replace('\r', ' ');
            // Each Replace makes one non-overlapping pass: up to four spaces end as a single plus,
            // while five spaces become three, then +++ becomes ++.
            Query = Query.Replace("  ", " ");
            Query = Query.Replace(" ", "+");
            Query = Query.Replace("++", "+");
            return Query; 
        }
    }
}
