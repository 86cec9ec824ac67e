// Stand-in for the engine's platform services (UnityEngine): Application, Screen, Input, Time, Debug,
// PlayerPrefs (a JSON file), Resources (JSON files beside the build), JsonUtility and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage { English, French, German }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
        public static bool isEditor { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; }

        /// <summary>From LANG: de gives German, fr French, anything else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("de") ? SystemLanguage.German : lang.StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size in this stub, where Unity reports the actual display or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool held, wasHeld;
        internal static Vector3 position;
        public static Vector3 mousePosition => position;
        /// <summary>
        /// Always zero in this stub, so scripts never see touches; on touch devices Unity reports
        /// the touches present.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        /// <summary>
        /// Only button 0 is tracked in this stub, so the other buttons always read false. Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }

    public static class Time
    {
        public static float deltaTime => EngineHost.FrameStep;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in the JSON file PLAYERPREFS_FILE (default playerprefs.json in the working folder).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                return values;
            }
        }

        internal static void Reset() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        /// <summary>
        /// Only this call writes the file in this stub, while Unity also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    /// <summary>ScriptableObjects from Resources/FOLDER/*.json beside the build; the asset's name is the file name.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() => loaded.Clear();

        static Object LoadFile(string file, Type type)
        {
            if (loaded.TryGetValue(file, out var asset)) return asset;
            var obj = ScriptableObject.CreateInstance(type);
            obj.name = Path.GetFileNameWithoutExtension(file);
            loaded[file] = obj;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), obj);
            return obj;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                            .Select(f => (T)LoadFile(f, typeof(T))).ToArray();
        }

        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? LoadFile(file, type) : null;
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Fill(objectToOverwrite, JsonDocument.Parse(json).RootElement);

        static void Fill(object target, JsonElement json)
        {
            foreach (var f in EngineHost.SerializedFields(target.GetType()))
                if (json.TryGetProperty(f.Name, out var value)) f.SetValue(target, Read(value, f.FieldType));
        }

        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(int)) return e.GetInt32();
            if (t == typeof(float)) return e.GetSingle();
            if (t == typeof(bool)) return e.GetBoolean();
            // This stub also accepts an enum value given by its name. Unity's JsonUtility writes
            // and reads enums only as their integer values.
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
            // This stub reads an object reference as an asset's name and looks the asset up.
            // Unity's JsonUtility stores object references as instance IDs.
            if (typeof(Object).IsAssignableFrom(t)) return EngineHost.FindAsset(e.GetString(), t);
            if (t.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Read(x, t.GetElementType())).ToArray();
                var array = Array.CreateInstance(t.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0]));
                return list;
            }
            var obj = Activator.CreateInstance(t, true);
            Fill(obj, e);
            return obj;
        }
    }

    /// <summary>
    /// Empty in this stub. Unity's Random offers Range, value and other members.
    /// </summary>
    public static class Random { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Device
{
    public static class Screen
    {
        public static int width => UnityEngine.Screen.width;
        public static int height => UnityEngine.Screen.height;
        public static Rect safeArea => UnityEngine.Screen.safeArea;
    }
}

// Namespaces that scripts name in a using directive and take nothing from.
namespace UnityEngine.Networking { public static class UnityWebRequest { } }
namespace UnityEngine.Assertions { public static class Assert { } }
