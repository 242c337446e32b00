// Stand-in for Unity's engine services (the engine cannot run here): simulated Time, Application
// (scene loading through Engine, running as the Android app), Screen, Input keys set by the player,
// Resources read from Resources/ beside the program, PlayerPrefs in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * timeScale;
            time += deltaTime;
            // realtimeSinceStartup grows only by the frame lengths passed in, without timeScale,
            // not with the wall clock as in Unity.
            realtimeSinceStartup += frame;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The game runs as the Android app it is: AndroidJavaClass reaches the native layer's stand-in.</summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The stand-ins of the online services answer on this machine.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static bool runInBackground { get; set; }

        public static string loadedLevelName
        {
            get { return Engine.LoadedScene; }
        }

        public static bool isLoadingLevel
        {
            get { return Engine.IsLoading; }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadScene(name, 0f);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.LoadScene(name, Engine.AsyncLoadTime);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public static class Screen
    {
        public static int width
        {
            // The screen size, like systemMemorySize, is a fixed value here, not read from the
            // device as Unity does.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 2048; }
        }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Does nothing here; Unity stops physics collisions between objects on the two layers.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        /// <summary>The player holds a key for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            held.Add(key);
        }

        internal static void EndFrame()
        {
            held.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // Same test as GetKey, so it is true on every frame the key is held, while Unity's
            // GetKeyDown is true only on the frame the key goes down.
            return held.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // The mouse and axes are never driven here: no button is down, the pointer stays at
            // zero and every axis reads 0.
            return false;
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static float GetAxisRaw(string axisName)
        {
            return 0f;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, string> loadedInstead = new Dictionary<string, string>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The player's choice of build: loading that path loads the other asset (none: the path's own).</summary>
        public static void LoadInstead(string path, string otherPath)
        {
            if (string.IsNullOrEmpty(otherPath))
                loadedInstead.Remove(path);
            else
                loadedInstead[path] = otherPath;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            string otherPath;
            if (loadedInstead.TryGetValue(path, out otherPath))
                path = otherPath;
            string directory = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(directory))
                return null;
            // A file matches by its name with or without its extension, so a path that ends in an
            // extension also loads; Unity takes the path without the extension.
            string file = Directory.GetFiles(directory).FirstOrDefault(f => Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name);
            return file == null ? null : FromFile(file, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string directory = Path.Combine(Root, path);
            if (!Directory.Exists(directory))
                return new T[0];
            return Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T))).OfType<T>().ToArray();
        }

        /// <summary>A TextAsset is any file; a ScriptableObject is a JSON file of its fields whose m_Script names its class.</summary>
        static Object FromFile(string file, Type type)
        {
            byte[] bytes = File.ReadAllBytes(file);
            if (!typeof(TextAsset).IsAssignableFrom(type) && file.EndsWith(".json"))
            {
                JObject json = JObject.Parse(System.Text.Encoding.UTF8.GetString(bytes));
                string script = (string)json["m_Script"];
                Type assetType = script == null ? null : AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(script)).FirstOrDefault(t => t != null);
                if (assetType != null && type.IsAssignableFrom(assetType))
                {
                    ScriptableObject asset = ScriptableObject.CreateInstance(assetType);
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Converters.Add(new AssetReferenceConverter());
                    serializer.Populate(json.CreateReader(), asset);
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    return asset;
                }
            }
            return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(bytes) { name = Path.GetFileNameWithoutExtension(file) } : null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        /// <summary>An asset's reference to another asset is the other's Resources path.</summary>
        class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.Value == null ? null : Load((string)reader.Value, objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        internal static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PROGRAM_PREFS") ?? "prefs.json"; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                return values;
            }
        }

        /// <summary>Forgets what is held in memory, so the next read is from the file (a restart).</summary>
        public static void Reload()
        {
            values = null;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = (long)value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = (double)value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is long l ? (int)l : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is double d ? (float)d : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static void Save()
        {
            if (values != null)
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
