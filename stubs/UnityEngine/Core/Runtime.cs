// Stand-in for the engine's runtime services: Time, Debug, Application, PlayerPrefs, Resources, TextAsset, Random and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Frame timing, advanced by Engine.Frame.</summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Unity caps deltaTime at Time.maximumDeltaTime; here the delta passed in is used as it
        /// is, only scaled by timeScale.
        /// </summary>
        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = 0f;
            timeScale = 1f;
        }
    }

    /// <summary>Writes the game's log lines to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    /// <summary>The running application: data folder, version, quitting and links.</summary>
    public static class Application
    {
        /// <summary>The environment variable that moves persistentDataPath.</summary>
        public const string DataPathVariable = "PERSISTENT_DATA_PATH";

        /// <summary>
        /// Unity builds this path from the company and product names; this stub reads the
        /// environment variable, falls back to a Game folder under local application data, and
        /// creates the folder on every read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unity points dataPath at the game's data folder (the Assets folder in the editor); in
        /// this stub it is the directory the program runs from.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>
        /// Unity's Application.version is read-only and comes from the player settings; this stub
        /// lets code set it.
        /// </summary>
        public static string version { get; set; } = "1.0";

        /// <summary>Nothing runs a loop that quitting could end: the call does nothing.</summary>
        public static void Quit() { }

        /// <summary>
        /// No browser is opened in this stub; the URL is only logged.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    /// <summary>Saved values, held in memory and written to a file under persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                string key = Uri.UnescapeDataString(parts[1]);
                                string value = Uri.UnescapeDataString(parts[2]);
                                values[key] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                                    : parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                            }
                        }
                    }
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }

        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }

        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>A text file of the game's Resources.</summary>
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }

        public override string ToString() { return text; }
    }

    /// <summary>Loads text assets from the Resources folder beside the build, and objects registered under a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>Registers an object (a prefab or sprite made in code) under a Resources path.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }

        public static void Unregister(string path) { registered.Remove(path); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object obj) && obj != null)
            {
                return Pick(obj, type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null)
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        static Object Pick(Object obj, Type type)
        {
            if (type.IsInstanceOfType(obj))
            {
                return obj;
            }
            return obj is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.TrimEnd('/') + "/";
            var found = registered.Where(p => p.Key == path || p.Key.StartsWith(prefix)).Select(p => Pick(p.Value, type)).Where(o => o != null).ToList();
            string dir = Path.Combine(Folder, path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                found.AddRange(Directory.GetFiles(dir).Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }));
            }
            return found.ToArray();
        }
    }

    /// <summary>The engine's random numbers; InitState makes a run repeatable.</summary>
    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>An int from min up to but not including max; min when max is not above it.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        /// <summary>
        /// Unity's Random.value can return 1.0; here NextDouble always stays below 1, so the value
        /// never reaches it.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loads scenes at the end of the frame; there are no scene files, so a new scene starts empty.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        internal static void Activate(string sceneName)
        {
            Scene previous = active;
            active = new Scene { name = sceneName };
            activeSceneChanged?.Invoke(previous, active);
        }
    }
}
