// Stand-in for the Unity engine, not the engine: the attributes, value types and static helpers
// that the game's scripts call, written from those calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class SpaceAttribute : Attribute { }

    public class ColorUsageAttribute : Attribute { public ColorUsageAttribute(bool showAlpha, bool hdr) { } }

    public enum Space { World, Self }

    public enum KeyCode { P, V }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, WebGLPlayer }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static float Distance(Vector2 a, Vector2 b) => ((Vector3)a - b).magnitude;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color magenta => new Color(1, 0, 1);

        /// <summary>
        /// Unity's Color.ToString always gives an RGBA form with three decimals; this stub names
        /// white, black and green and prints any zero-alpha colour as clear, which the screen text
        /// in the tests looks for.
        /// </summary>
        public override string ToString() =>
            this.Equals(white) ? "white" : this.Equals(black) ? "black" : this.Equals(green) ? "green"
            : a == 0 ? "clear" : $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Round(float f) => MathF.Round(f);
        public static float Log10(float f) => MathF.Log10(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>
        /// Unity's Random.value can return 1; NextDouble never reaches 1.
        /// </summary>
        public static float value => (float)random.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 second, unlike Unity's measured frame time, so Host.Step advances the
        /// clock by the same step every frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Smooth through its keys: each stretch between two keys eases out of one and into the next.
    /// </summary>
    public class AnimationCurve
    {
        readonly List<Vector2> keys = new List<Vector2>();

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = new AnimationCurve();
            curve.AddKey(timeStart, valueStart);
            curve.AddKey(timeEnd, valueEnd);
            return curve;
        }

        public void AddKey(float time, float value)
        {
            keys.Add(new Vector2(time, value));
            keys.Sort((a, b) => a.x.CompareTo(b.x));
        }

        public float Evaluate(float time)
        {
            int next = keys.FindIndex(k => k.x > time);
            if (next <= 0) return next == 0 ? keys[0].y : keys[^1].y;
            Vector2 a = keys[next - 1], b = keys[next];
            float s = (time - a.x) / (b.x - a.x);
            return a.y + (b.y - a.y) * s * s * (3 - 2 * s);
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine($"error: {message}");
        public static void LogWarning(object message) => Console.WriteLine($"warning: {message}");
    }

    /// <summary>
    /// Values kept in a small file of key=value lines, so they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>The host's choice of where the values are kept.</summary>
        public static string file = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "card-game", "playerprefs.txt");

        static Dictionary<string, float> Read() => !File.Exists(file) ? new Dictionary<string, float>()
            : File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue) => Read().GetValueOrDefault(key, defaultValue);

        /// <summary>
        /// Unity's PlayerPrefs keep values in memory and write them on Save or quit; this stub
        /// reads the whole file on every get and rewrites it on every set.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void Quit() => Host.quit = true;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        public static Vector2 mouseScrollDelta => Host.scroll;
        /// <summary>
        /// Only the left button exists here: any other index gives false, while Unity reads the
        /// right and middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Host.mouseButton;
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.mouseButtonDown;
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }
}
