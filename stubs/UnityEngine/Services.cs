// Stand-in for Unity's services: Time, Input and KeyCode, Debug, Application, SceneManager,
// PlayerPrefs, WWW and WWWForm (a real HTTP POST), Screen, QualitySettings, Cursor and Gizmos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        internal static void Reset() { time = unscaledTime = 0; timeScale = 1; fixedDeltaTime = Engine.FrameTime; }
    }

    /// <summary>
    /// The members take consecutive values from zero here, unlike Unity, where KeyCode values are
    /// fixed codes (Backspace is 8, for example).
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        /// <summary>The host's key setter; takes effect at the next frame.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) wanted.Add(key); else wanted.Remove(key); }
        internal static void BeginFrame()
        {
            before.Clear(); before.UnionWith(held);
            held.Clear(); held.UnionWith(wanted);
        }
        internal static void Reset() { wanted.Clear(); held.Clear(); before.Clear(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(Convert.ToString(message)); }
        public static void LogWarning(object message) { Engine.Output("Warning: " + message); }
        public static void LogError(object message) { Engine.Output("Error: " + message); }
    }

    public static class Application
    {
        public static void Quit() { Engine.QuitRequested = true; }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in this in-memory dictionary and are lost when the process ends,
        /// unlike Unity's PlayerPrefs, which writes them to persistent storage.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    /// <summary>A POST through HttpClient, which honours the http_proxy setting.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
        public string url { get; private set; }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Send(url, form);
        }

        static async Task<string> Send(string url, WWWForm form)
        {
            HttpResponseMessage response = form == null
                ? await client.GetAsync(url)
                : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return body;
        }

        /// <summary>Waits for the answer (at most the timeout): the frames run faster than real time, so a request takes one frame.</summary>
        public bool isDone { get { try { request.Wait(); } catch (Exception) { } return true; } }
        public string error
        {
            get { return request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "timed out" : null; }
        }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public void Dispose() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, unlike Unity, which reports the current window or display
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static int masterTextureLimit { get; set; }
        internal static void Reset() { level = 3; masterTextureLimit = 0; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Does nothing in this stub, whereas Unity draws a solid sphere in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.RequestLoad(name); }
        public static void LoadScene(int index) { Engine.RequestLoad(index); }
    }
}
