// Stand-in for the Unity engine's services (Unity can't be had here): time, screen, log,
// application, saved preferences, JSON, resources, scenes and the camera. What the host or a test
// must set and Unity has no setter for is a plain static setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static int frameCount;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame lasts exactly fixedDeltaTime in this stub, scaled by timeScale, while Unity
        /// measures the real length of each frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get { return fixedDeltaTime; } }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Errors go to standard output just as Log messages do, where Unity marks them as errors.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, IPhonePlayer, Android }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Korean, Thai, Vietnamese }

    public static class Application
    {
        /// <summary>
        /// The platform is a fixed Android default here, unlike Unity, which reports the one it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor;
        public static string bundleIdentifier = "com.example.voicecapsule";
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "VoiceCapsule");

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO" || culture.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
                if (culture.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "vi": return SystemLanguage.Vietnamese;
                    case "th": return SystemLanguage.Thai;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[browser] open " + url); }
    }

    /// <summary>Saved values, kept in a file under persistentDataPath so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Read()
        {
            return File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        static string Get(string key) { string value; return Read().TryGetValue(key, out value) ? value : null; }

        static void Set(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            // Each Set rewrites the whole file at once in this stub, while Unity keeps values in
            // memory and writes them on Save or quit.
            File.WriteAllText(file, JsonConvert.SerializeObject(values));
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }

    /// <summary>What the host registered under a path: a prefab, a clip, a sprite; else null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset; a game object registered here is no part of the scene.</summary>
        public static void Register(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) go.asset = true;
            assets[path] = asset;
        }

        public static Object Load(string path) { Object asset; return assets.TryGetValue(path, out asset) ? asset : null; }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            var go = asset as GameObject;
            return asset as T ?? (go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.tag == "MainCamera" && go.inScene && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 pos = transform.position;
            return new Vector3(pos.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                pos.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, pos.z + p.z);
        }

        /// <summary>There is no renderer: the target's pixels stay blank.</summary>
        public void Render() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, through the host's scene loader.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
