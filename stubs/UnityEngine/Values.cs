// Stand-in for Unity's value types and static services: Vector2, Vector3, Quaternion,
// Color, Mathf, Random, Time, Debug, Application, PlayerPrefs (in memory), Input,
// Camera, Resources and AudioListener.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        internal static Vector3 one { get { return new Vector3(1, 1, 1); } }
        internal float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        // A critically damped spring towards the target over about smoothTime seconds.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's, this takes no maximum speed and does not stop at the target when a
            // step would carry past it.
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float k = omega * Time.deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        internal static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Degrees; applied z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float ax, float ay, float az, float deg)
            {
                double h = deg * Math.PI / 360.0;
                float s = (float)Math.Sin(h);
                return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
            }
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public static class Mathf
    {
        internal const float Rad2Deg = 57.29578f;
        public static float Abs(float f) { return Math.Abs(f); }
        /// <summary>
        /// With no values LINQ's Min throws here, where Unity returns 0.
        /// </summary>
        public static float Min(params float[] values) { return values.Min(); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        internal static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        // The maximum is excluded.
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
        // The maximum is included.
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        // Game time: the sum of the frames' scaled times.
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url)
        {
            // Records and logs the URL instead of opening it as Unity does.
            openedURLs.Add(url);
            Debug.Log("open " + url);
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    // Set by the host for each frame (Engine.SetMouse, Engine.SetKeys).
    public static class Input
    {
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static HashSet<string> keysHeld = new HashSet<string>(), keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button (0) is reported; other buttons always give false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>
        /// An unknown key name gives false here, while Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKey(string name) { return keysHeld.Contains(name); }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
        public static bool GetKeyUp(string name) { return keysUp.Contains(name); }

        internal static void Reset()
        {
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
            keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
        }
    }

    // Screen and world are the same units here.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Resources
    {
        // A sprite that the host did not register is a blank placeholder named after its path.
        public static T Load<T>(string path) where T : Object
        {
            Object asset = Engine.resources.LastOrDefault(r => r.path == path && r.asset is T).asset;
            // Unity returns null for a missing asset; here that holds only for types other than
            // Sprite.
            if (asset == null && typeof(T) == typeof(Sprite)) asset = new Sprite(path.Split('/').Last());
            return (T)asset;
        }

        public static Object[] LoadAll(string path, Type type)
        {
            return Engine.resources.Where(r => r.path.StartsWith(path + "/") && type.IsInstanceOfType(r.asset)).Select(r => r.asset).ToArray();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}
