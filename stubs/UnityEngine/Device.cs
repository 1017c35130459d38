// Stand-in for the Unity engine: the parts that play, draw or talk to the device. Nothing is played
// or drawn; they keep what is set on them, and OnGUI labels and started activities are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public void Play() { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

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

    public static class GUI
    {
        /// <summary>
        /// Position and style are ignored and nothing is drawn, unlike Unity; only the text is
        /// kept, in Engine.labels.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add(text);
    }

    // Kept in a JSON file named by the PLAYERPREFS setting, written on each change.
    public static class PlayerPrefs
    {
        public static string file => Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json");
        static Dictionary<string, JsonElement> values;

        internal static void load() =>
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();

        static Dictionary<string, JsonElement> all { get { if (values == null) load(); return values; } }

        public static int GetInt(string key) => all.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        public static string GetString(string key) => all.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        public static void SetInt(string key, int value) => set(key, value);
        public static void SetString(string key, string value) => set(key, value);
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(all));

        static void set(string key, object value)
        {
            all[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length > 0) values["value"] = args[0];
        }

        // A setter keeps its value and gives back the object, as the intent's builders do.
        public T Call<T>(string methodName, params object[] args)
        {
            // Other methods aren't run, unlike Unity, which calls them in Java; they too give back
            // this object.
            if (methodName.StartsWith("set")) values[methodName.Substring(3).ToLowerInvariant()] = args[0];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
                Debug.Log("startActivity action=" + intent.get("action") + " data=" + intent.get("data") + " package=" + intent.get("package"));
        }

        object get(string key) => values.TryGetValue(key, out object v) ? v : null;
        public override string ToString() => get("value")?.ToString() ?? className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // Intent's ACTION_ constants, and the player's current activity.
        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(string)
                ? (T)(object)("android.intent.action." + fieldName.Substring("ACTION_".Length))
                : (T)(object)new AndroidJavaObject("android.app.Activity");

        /// <summary>
        /// Any static method, whatever its name, gives a new object of this class holding the first
        /// argument, which ToString gives back; Unity calls the Java method instead.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className, args);
    }
}
