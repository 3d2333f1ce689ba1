// Stand-in for the Unity engine: time, input, the device's settings, logging, PlayerPrefs and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Input
    {
        static readonly HashSet<string> keysDown = new HashSet<string>();
        static bool mouseHeld;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
        /// <summary>
        /// Only button 0 can read as held here. Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        /// <summary>Stand-in only: the host sets the pointer (a touch) and whether it is pressed.</summary>
        public static void SetPointer(Vector3 position, bool pressed) { mousePosition = position; mouseHeld = pressed; }
        /// <summary>Stand-in only: a key pressed in this frame.</summary>
        public static void PressKey(string name) { keysDown.Add(name); }
        internal static void EndFrame() { keysDown.Clear(); }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// A fixed 320 unless the host sets it, whereas Unity reads the device's screen.
        /// </summary>
        public static float dpi { get; set; } = 320f;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        /// <summary>The phone is not rebuilt: the address is printed.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        static int? system;
        /// <summary>This machine's memory in MB unless the host sets it.</summary>
        public static int systemMemorySize
        {
            get { return system ?? (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
            set { system = value; }
        }
        /// <summary>
        /// 0 unless the host sets it, whereas Unity reports the device's graphics memory.
        /// </summary>
        public static int graphicsMemorySize { get; set; }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class RenderSettings
    {
        public static float fogEndDistance { get; set; } = 300f;
    }

    public static class Debug
    {
        /// <summary>Stand-in only: every line logged, for the host and the tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool Echo = true;

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// The text gains an "Error: " prefix, which Unity does not add to the logged message.
        /// </summary>
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(string line)
        {
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>Nothing is drawn.</summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Kept in the file that UNITY_PLAYERPREFS names (PlayerPrefs.json in the working folder without it).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                {
                    string file = FilePath;
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file))
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json"; } }

        /// <summary>Stand-in only: reads the file again, as a restarted game would.</summary>
        public static void Reload() { values = null; }

        static void Set(string key, string type, string value)
        {
            // Every change is written to the file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Values[key] = new[] { type, value };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        static string Get(string key, string type)
        {
            return Values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }

        public static int GetInt(string key) { string v = Get(key, "int"); return v == null ? 0 : int.Parse(v); }
        public static float GetFloat(string key) { string v = Get(key, "float"); return v == null ? 0f : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key, "string") ?? string.Empty; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>Stand-in only: every key with its type and value.</summary>
        public static IEnumerable<KeyValuePair<string, string[]>> All() { return Values; }
    }

    /// <summary>A real HTTP GET in the background. UNITY_WWW_MAP ("prefix|replacement;...") points an
    /// address at another, such as a page served on 127.0.0.1.</summary>
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
        string failure;

        public WWW(string url)
        {
            request = Fetch(Map(url));
        }

        static string Map(string url)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_WWW_MAP");
            if (string.IsNullOrEmpty(map)) return url;
            foreach (string entry in map.Split(';'))
            {
                string[] pair = entry.Split('|');
                if (pair.Length == 2 && url.StartsWith(pair[0])) return pair[1] + url.Substring(pair[0].Length);
            }
            return url;
        }

        async Task<string> Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    if (!response.IsSuccessStatusCode) { failure = (int)response.StatusCode + " " + response.ReasonPhrase; return string.Empty; }
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
                return string.Empty;
            }
        }

        internal void Wait() { request.Wait(); }
        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return isDone ? request.Result : string.Empty; } }
        public string error { get { return isDone ? failure : null; } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
