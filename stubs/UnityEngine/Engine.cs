// Stand-in for the rest of the Unity engine the game touches: Resources, PlayerPrefs, Application,
// Debug, Input, Screen, Camera, Animator, ParticleSystem, assets (TextAsset, Sprite) and the
// attributes. Debug lines go to the console and are kept in Debug.History.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    /// <summary>Loads assets by name from the Resources folder beside the build.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FindFile(string name, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                var path = Path.Combine(Folder, name + ext);
                if (File.Exists(path)) return path;
            }
            return null;
        }

        public static T Load<T>(string name) where T : Object
        {
            var key = typeof(T).Name + ":" + name;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return (T)cached;
            Object asset = null;
            string file;
            if (typeof(T) == typeof(TextAsset))
            {
                file = FindFile(name, ".txt", ".json", ".csv", ".bytes");
                if (file != null) asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else if (typeof(T) == typeof(AudioClip))
            {
                if (FindFile(name, ".wav", ".ogg", ".mp3") != null) asset = new AudioClip();
            }
            else if (typeof(T) == typeof(Sprite))
            {
                if (FindFile(name, ".png", ".jpg") != null) asset = new Sprite();
            }
            else if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                file = FindFile(name, ".json");
                if (file != null)
                {
                    var go = Host.MakeAsset(new GameObject(name));
                    asset = go.AddComponent(typeof(T));
                    JsonConvert.PopulateObject(File.ReadAllText(file), asset);
                }
            }
            if (asset == null) return null;
            asset.name = name;
            s_Cache[key] = asset;
            return (T)asset;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static string productName = "Game";
        /// <summary>
        /// A settable field here, LinuxPlayer by default; in Unity, platform is read-only and
        /// reports the actual player.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        static string s_DataPath;

        /// <summary>Where saves go; a test or the player may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null) persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                return s_DataPath;
            }
            set
            {
                s_DataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    /// <summary>Keeps string settings in one JSON file under the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static JObject s_Values;
        static string s_Path;

        static JObject Values
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_Path != path)
                {
                    s_Path = path;
                    s_Values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                }
                return s_Values;
            }
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            var token = Values[key];
            return token != null ? (string)token : defaultValue;
        }

        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.RemoveAll(); }
        public static void Save() { File.WriteAllText(s_Path ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), Values.ToString()); }
    }

    public static class Debug
    {
        public static readonly List<string> History = new List<string>();

        public static void Log(object message)
        {
            var line = message == null ? "Null" : message.ToString();
            History.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Warnings, errors and exceptions become ordinary lines prefixed with their kind; Unity
        /// keeps them as separate log types.
        /// </summary>
        public static void LogWarning(object message) { Log("Warning: " + message); }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Log("Exception: " + exception);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable values here; Unity reports the current screen size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    /// <summary>Screen and world are the same plane here.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns its argument unchanged; Unity's version projects through the camera, using z as
        /// the distance from it.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();

        /// <summary>
        /// The value is only stored; no state machine reacts as it would in Unity.
        /// </summary>
        public void SetInteger(string name, int value) { m_Integers[name] = value; }
    }

    /// <summary>Nothing is drawn here: playing a particle system, as it does when enabled, shows as a log line.</summary>
    public class ParticleSystem : MonoBehaviour
    {
        void OnEnable()
        {
            Play();
        }

        public void Play() { Debug.Log("particles: " + name); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
    }

    /// <summary>
    /// Stand-in for the Android bridge: there is no Java here, so each call is only logged and
    /// answers a default value (a new proxy object where an object is asked for).
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className) { m_ClassName = className; }

        T Record<T>(string kind, string method, object[] args)
        {
            Debug.Log("android: " + kind + " " + m_ClassName + "." + method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")");
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Record<object>("call", methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Record<T>("call", methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Record<object>("static", methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Record<T>("static", methodName, args); }
        public T Get<T>(string fieldName) { return Record<T>("get", fieldName, null); }
        public void Set<T>(string fieldName, T value) { Record<object>("set", fieldName, new object[] { value }); }
        public T GetStatic<T>(string fieldName) { return Record<T>("get static", fieldName, null); }
        public void SetStatic<T>(string fieldName, T value) { Record<object>("set static", fieldName, new object[] { value }); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
