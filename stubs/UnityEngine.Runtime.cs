// Stand-in for the rest of the Unity engine's runtime API that the game's scripts call (time,
// input, random numbers, logging, saved preferences, 2D physics queries, components, sprites,
// web reads, attributes), plus the few members that a host sets (marked host). There is no
// renderer, audio device, animation system or browser here: those members keep what they are told.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    /// <summary>The current frame's input; the host sets it.</summary>
    public static class Input
    {
        public static bool mouseButton0;
        public static List<Touch> touches = new List<Touch>();
        public static KeyCode keyDown;

        public static bool GetMouseButton(int button) => button == 0 && mouseButton0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, R }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider on an active object of a masked layer within radius of the point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            PlayerLoop.Active<Collider2D>().FirstOrDefault(c =>
                c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Vector2.Distance(c.transform.position, point) <= radius);
    }

    public class Collider2D : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 centerOfMass;
        public bool freezeRotation;
        public bool simulated = true;

        /// <summary>One physics step of the force on a mass of 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    /// <summary>Keeps the state played and the bools set, for the host to read.</summary>
    public class Animator : Behaviour
    {
        public string state;
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) => state = stateName;
        public void SetBool(string boolName, bool value) => bools[boolName] = value;
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Texture2D : Object
    {
        public byte[] bytes;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Reads a url's bytes: a file path or file:// url from disk, http(s) from the network.</summary>
    public class WWW : IDisposable
    {
        readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> read;

        public WWW(string url)
        {
            read = url.StartsWith("http") ? client.GetByteArrayAsync(url)
                : Task.FromResult(File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url));
        }

        public bool isDone => read.IsCompleted;
        public Texture2D texture => new Texture2D { bytes = read.Result };
        public void Dispose() => client.Dispose();
    }

    public static class Application
    {
        /// <summary>There is no browser here: the url goes to standard output.</summary>
        public static void OpenURL(string url) => Console.WriteLine(url);
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host: builds the scene of that name once the old one is gone.</summary>
        public static Action<string> build = name => { };

        /// <summary>At the end of the frame every object of the scene is destroyed and the new one is built.</summary>
        public static void LoadScene(string sceneName) => PlayerLoop.sceneToLoad = sceneName;
    }
}
