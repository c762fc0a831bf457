// Stand-in for the Unity engine (UnityEngine): values, time, random numbers, the log, the
// application, prefs, JSON, scene loading, the components the scripts use, and Social. Plain:
// nothing is drawn or played, what a script sets is kept so that it can be read back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// Keeps the Euler angles as given, with no x, y, z, w and no wrapping, while Unity stores
        /// a real quaternion and returns angles in the 0 to 360 range.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    /// <summary>Simulated time: each frame adds Engine.Step.</summary>
    public static class Time
    {
        internal static double now => Engine.frameCount * (double)Engine.Step;
        public static float time => (float)now;
        public static float deltaTime => Engine.Step;
        /// <summary>
        /// Not applied here: time and deltaTime stay one Step per frame whatever this holds, while
        /// Unity scales both by it.
        /// </summary>
        public static float timeScale = 1;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        public static void InitState(int seed) => generator = new System.Random(seed);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer,
    }

    public static class Application
    {
        /// <summary>
        /// A temp folder and a fixed platform here, while Unity gives a per-app folder and the real
        /// platform, both read-only.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.GetTempPath();
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Set once Quit has been called.</summary>
        public static bool QuitCalled;

        public static void Quit()
        {
            foreach (GameObject go in Engine.Objects)
            {
                go.SendMessage("OnApplicationQuit");
            }
            // Records the call and keeps running, while Unity ends the player after
            // OnApplicationQuit.
            QuitCalled = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    /// <summary>A device: a vibration is counted and printed.</summary>
    public static class Handheld
    {
        public static int Vibrations;

        public static void Vibrate()
        {
            Vibrations++;
            Console.WriteLine("[vibrate]");
        }
    }

    /// <summary>Prefs kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>Public fields of serializable classes and scripts, engine objects left out, through Json.NET.</summary>
    public static class JsonUtility
    {
        private sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                return type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Object[]).IsAssignableFrom(f.FieldType))
                    .Cast<MemberInfo>().ToList();
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        public int Rebinds;

        public void Rebind()
        {
            Rebinds++;
        }
    }

    public class AudioClip : Object
    {
        public float[] data = new float[0];

        public bool SetData(float[] samples, int offsetSamples)
        {
            // Keeps the samples after the first offsetSamples, while Unity writes all the samples
            // into the clip starting at that offset.
            data = samples.Skip(offsetSamples).ToArray();
            return true;
        }
    }

    /// <summary>Plays nothing; it keeps what it was told and counts the plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public int Plays;

        public void Play()
        {
            isPlaying = true;
            Plays++;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Plays++;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        /// <summary>
        /// Throws while no platform has been set, while Unity's Social.Active starts as the
        /// platform's default.
        /// </summary>
        public static ILocalUser localUser => Active.localUser;
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser
        {
            string id { get; }
            string userName { get; }
            bool authenticated { get; }
            void Authenticate(Action<bool> callback);
        }

        public interface ISocialPlatform
        {
            ILocalUser localUser { get; }
        }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
            public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(Engine.BuildList[sceneBuildIndex]);
            public static Scene GetActiveScene() => Engine.activeScene;
        }
    }
}
