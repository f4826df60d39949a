// Stand-in for the Unity engine's services: Debug (to the console), PlayerPrefs (a file), UnityWebRequest (HttpClient), AOT's callback attribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Only named in a signature.
    public enum LogType
    {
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

    // One JSON file in the folder named by PLAYERPREFS_DIR (default: under the local app data), written by Save.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Values;

        private static string FilePath()
        {
            string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs");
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
            return Values().GetValueOrDefault(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
        }

        public static void Save()
        {
            string file = FilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(Values()));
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
    // The results are written before the operation's volatile done flag, so a reader that saw it done sees them.
    public class UnityWebRequest
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private string m_Url;
        private readonly AsyncOperation m_Operation = new AsyncOperation();

        // Seconds; the code always sets it.
        public int timeout { get; set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { m_Url = uri };
        }

        public AsyncOperation Send()
        {
            Task.Run(async () =>
            {
                try
                {
                    using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
                    using (HttpResponseMessage response = await s_Client.GetAsync(m_Url, cts.Token))
                    {
                        downloadHandler.text = await response.Content.ReadAsStringAsync(cts.Token);
                        responseCode = (long)response.StatusCode;
                    }
                }
                catch (Exception)
                {
                    isNetworkError = true;
                }
                m_Operation.m_IsDone = true;
            });
            return m_Operation;
        }

        public bool isDone
        {
            get { return m_Operation.isDone; }
        }

        public bool isNetworkError { get; private set; }

        public long responseCode { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
    }
}

namespace AOT
{
    // Marks a static method that native code calls back.
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
