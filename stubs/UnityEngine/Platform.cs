// Stands in for Unity's platform services: Application, Screen, Input, Time, Debug, PlayerPrefs, GUI, WWW and
// Android's Java bridge. Settings: GAME_DATA (data folder), GAME_SCREEN (WIDTHxHEIGHT), GAME_SEED (random seed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Player")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, WP8Player }

    public static class Application
    {
        // Runs as the editor would, so the mouse paths of the input code are live.
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static int targetFrameRate = -1;

        // The folder of the setting GAME_DATA, ending in a separator.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shooter");
                Directory.CreateDirectory(dir);
                // Unity's path has no separator at its end, so code here may join names straight
                // on while code written for Unity adds its own.
                return System.IO.Path.GetFullPath(dir).TrimEnd('/') + "/";
            }
        }

        /// <summary>
        /// Only prints the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Screen
    {
        static int Size(int index, int fallback)
        {
            string[] parts = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x');
            return parts.Length == 2 && int.TryParse(parts[index], out int v) ? v : fallback;
        }
        public static int width { get { return Size(0, 1280); } }
        public static int height { get { return Size(1, 720); } }
    }

    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        // Inside FixedUpdate these read the fixed step's time, as in Unity.
        public static float time { get { return (float)(Engine.inFixedStep ? Engine.fixedTime : Engine.time); } }
        /// <summary>
        /// Time.timeScale is never applied, so this stays at real frame time when the scale is 0,
        /// unlike Unity, which scales deltaTime.
        /// </summary>
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : (float)Engine.deltaTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing, where Unity shows the ray in the scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    // Kept in a file in Application.persistentDataPath, written at each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string File { get { return Application.persistentDataPath + "prefs.txt"; } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (System.IO.File.Exists(File))
                        foreach (string line in System.IO.File.ReadAllLines(File))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { None, Escape, Space, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Held keys and the mouse come from the console start (or a test) through Press and Mouse.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void Press(KeyCode key) { down.Add(key); }
        internal static void Mouse(bool held, Vector3 position)
        {
            if (mouseHeld && !held) mouseUp = true;
            mouseHeld = held;
            // The position is kept only while the button is held, unlike Unity, which follows the
            // pointer at all times.
            if (held) mousePosition = position;
        }
        internal static void EndFrame() { down.Clear(); mouseUp = false; }
        internal static void Clear() { EndFrame(); mouseHeld = false; mousePosition = Vector3.zero; }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // The frame's labels are kept so the console can print them.
    public static class GUI
    {
        internal static readonly List<string> texts = new List<string>();
        /// <summary>
        /// Nothing is drawn, and the rectangle and style are ignored; the text is only gathered for
        /// printing.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { texts.Add(text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { GUI.texts.Add(text); }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
    }

    // A real HTTP request, made at once; HTTP_PROXY, read at each request, can point it at a server of this machine.
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// The request is already done when the constructor returns, whereas Unity's WWW runs in
        /// the background and is waited on.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
            {
                try
                {
                    HttpResponseMessage answer = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                    text = answer.Content.ReadAsStringAsync().Result;
                    if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                }
                catch (AggregateException e)
                {
                    text = string.Empty;
                    error = e.GetBaseException().Message;
                }
            }
        }
    }

    // Reached only on Android, which this is not: calls log and do nothing.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { Debug.Log("AndroidJavaObject " + className); }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject.Call " + methodName); }
        public T GetStatic<T>(string fieldName) { Debug.Log("AndroidJavaObject.GetStatic " + fieldName); return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public delegate void AndroidJavaRunnable();
}
