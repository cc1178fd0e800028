// Stand-in for the Unity engine's runtime services: Time, Debug, Application, PlayerPrefs,
// Resources, Input, Screen and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message);
        public static void LogError(object message) => Engine.Print("Error: " + message);
        /// <summary>
        /// This draws nothing, whereas Unity shows the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum SystemLanguage { English, French, German, Italian, Spanish, ChineseSimplified, ChineseTraditional }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>
        /// This always reports Android, unlike Unity, which reports the platform that is actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool quitRequested;
        public static void OpenURL(string url) => Engine.Print("OpenURL: " + url);
        public static void Quit()
        {
            Engine.Print("Application quits");
            quitRequested = true;
        }
    }

    /// <summary>Kept in memory; Load and Save keep them in a file between runs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        public static string file;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int fallback = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : fallback;
        public static string GetString(string key, string fallback = "") => values.TryGetValue(key, out var v) ? v : fallback;
        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => values[key] = value;

        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var o)) return o;
            // Any file in folder whose name is path followed by a dot and an extension comes back
            // as a TextAsset holding its text, whatever its kind. Unity loads the asset as its own
            // type.
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Touches and keys that the host sets for one frame.</summary>
    public static class Input
    {
        static List<Touch> touches = new List<Touch>();
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int i) => touches[i];
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static void SetTouch(Touch t) => touches.Add(t);
        public static void SetKeyUp(KeyCode key) => keysUp.Add(key);
        internal static void EndFrame()
        {
            touches.Clear();
            keysUp.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.LoadScene(index);
        public static void LoadScene(string name) => Engine.LoadScene(Engine.SceneIndex(name));
        public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation(); }
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene < 0 ? "" : Engine.scenes[Engine.activeScene].name };
    }
}
