// Stand-in for the Unity engine's services: Debug (to the console), PlayerPrefs (a file), UnityWebRequest (HttpClient), AOT's callback attribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        // Nothing to draw on.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // One JSON file in the folder named by PLAYERPREFS_DIR (default: under the local app data), written on each change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Values;
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static string FilePath()
        {
            string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs");
            }
            return Path.Combine(dir, "PlayerPrefs.json");
        }

        private static Dictionary<string, string> Values()
        {
            if (s_Values == null)
            {
                string file = FilePath();
                s_Values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>();
            }
            return s_Values;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values().Remove(key);
            Save();
        }

        public static void Save()
        {
            string file = FilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(Values(), s_Options));
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    // A real GET through HttpClient (the default handler honours http_proxy), run on a background task.
    public class UnityWebRequest
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly string m_Url;
        private readonly AsyncOperation m_Operation = new AsyncOperation();
        private readonly DownloadHandler m_DownloadHandler = new DownloadHandler();
        private volatile bool m_IsNetworkError;
        private long m_ResponseCode;

        // Seconds; 0 waits for ever.
        public int timeout { get; set; }

        private UnityWebRequest(string url)
        {
            m_Url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public AsyncOperation Send()
        {
            int seconds = timeout;
            Task.Run(async () =>
            {
                try
                {
                    using (CancellationTokenSource cts = seconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(seconds)) : new CancellationTokenSource())
                    using (HttpResponseMessage response = await s_Client.GetAsync(m_Url, cts.Token))
                    {
                        m_DownloadHandler.text = await response.Content.ReadAsStringAsync(cts.Token);
                        Interlocked.Exchange(ref m_ResponseCode, (long)response.StatusCode);
                    }
                }
                catch (Exception)
                {
                    m_IsNetworkError = true;
                }
                m_Operation.m_IsDone = true;
            });
            return m_Operation;
        }

        public bool isDone
        {
            get { return m_Operation.isDone; }
        }

        public bool isNetworkError
        {
            get { return m_IsNetworkError; }
        }

        public long responseCode
        {
            get { return Interlocked.Read(ref m_ResponseCode); }
        }

        public DownloadHandler downloadHandler
        {
            get { return m_DownloadHandler; }
        }
    }
}

namespace AOT
{
    // Marks a static method that native code calls back.
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
