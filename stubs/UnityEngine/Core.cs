// Stand-in for UnityEngine's static services: Time, Debug, Application, Screen, Input, LayerMask, Social (sign-in refuses),
// the Inspector attributes, PlayerPrefs (kept in a JSON file), JsonUtility and Resources (assets read from JSON files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    }

    public enum RuntimePlatform { OSXEditor, Android }

    public static class Application
    {
        // HOST: set by the start, as the build settings would.
        public static string identifier { get; set; } = "";
        /// <summary>
        /// Always Android in this stub, whereas Unity reports the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        // HOST read: the last address handed to the phone's browser.
        public static string lastOpenedURL { get; private set; }
        /// <summary>
        /// Nothing is opened here: the address is only stored and printed, whereas Unity passes it
        /// to the device to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed portrait defaults that the host may set; in Unity, Screen.width and
        /// height are read-only and give the real resolution.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Input
    {
        // HOST: where the finger is.
        public static Vector3 mousePosition { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only the built-in layer names are known, so a layer added in the project settings gives
        /// -1 here.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    // No game-service account can be had here: sign-in always answers false.
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
        public static void ShowLeaderboardUI() => Console.WriteLine("[Social] leaderboard shown");
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // Kept in a JSON file, so what is saved survives a restart as on a phone.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static readonly object gate = new object();
        static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store;

        // HOST: where the values are kept; setting it reads that file.
        public static string FilePath
        {
            get { return filePath; }
            set { lock (gate) { filePath = value; store = null; } }
        }

        static Store S
        {
            get
            {
                if (store == null)
                    store = File.Exists(filePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(filePath)) ?? new Store() : new Store();
                return store;
            }
        }

        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static void SetInt(string key, int value) { lock (gate) { Remove(key); S.ints[key] = value; } }
        public static void SetFloat(string key, float value) { lock (gate) { Remove(key); S.floats[key] = value; } }
        public static void SetString(string key, string value) { lock (gate) { Remove(key); S.strings[key] = value; } }
        public static int GetInt(string key, int defaultValue = 0) { lock (gate) return S.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { lock (gate) return S.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { lock (gate) return S.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { lock (gate) return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) Remove(key); }
        /// <summary>
        /// Only this call writes the file; Unity also writes PlayerPrefs to disk by itself when the
        /// application quits.
        /// </summary>
        public static void Save() { lock (gate) File.WriteAllText(filePath, JsonConvert.SerializeObject(S, Formatting.Indented)); }
    }

    // Unity's rule on what is written: public and [SerializeField] fields, never properties.
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                // Readonly fields pass this filter and are written and read, whereas Unity's
                // serializer leaves readonly fields out.
                for (var t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                            members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        // An asset reference is kept by name; a Sprite or AudioClip read back is a blank placeholder of that name.
        class AssetByName : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            /// <summary>
            /// Unity's JsonUtility writes a reference to such an object as its instance ID, not its
            /// name.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value is Object o && o ? o.name : null);
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                if (!(reader.Value is string name) || name.Length == 0) return null;
                if (t.IsAssignableFrom(typeof(Sprite))) return new Sprite(name);
                if (t.IsAssignableFrom(typeof(AudioClip))) return new AudioClip(name);
                return null;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            Converters = { new AssetByName() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    // Assets under Resources/ beside the program: a ScriptableObject is a JSON file of its fields.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue(path, out var found) && found is T hit) return hit;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a ScriptableObject can be loaded here; a prefab, Sprite or any other asset type
            // gives null, where Unity would load it from a Resources folder.
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) return null;
            var asset = ScriptableObject.CreateInstance(typeof(T));
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            return (T)(Object)asset;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[Social] sign-in refused");
            callback?.Invoke(false);
        }
    }
}
