/*
 * A plain stand-in for the Unity engine, not a rebuild of it: the value types, time, input,
 * saved settings, resources and application data that the game's scripts use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);
        public static Color Lerp(Color x, Color y, float t) => x + (y - x) * Math.Clamp(t, 0f, 1f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
    }

    public static class Time
    {
        internal static double now;
        /// <summary>
        /// deltaTime is a fixed sixtieth of a second in this stub, unlike Unity, which gives the
        /// real length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public enum KeyCode { Escape, Space, Return, N, S, LeftShift }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static Vector3? tap;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// GetKey reads the same set as GetKeyDown here, while in Unity GetKeyDown is true only in
        /// the frame the key went down.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        // Host side: a key pressed (and held) for the next frame, and a mouse press at a world point.
        public static void Press(KeyCode key) => down.Add(key);
        public static void Tap(Vector3 point) => tap = point;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        // Host side: the file that keeps the settings between starts; null keeps them in memory.
        public static void Open(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored, and only a .txt file under dataPath/Resources yields
        /// anything, always as a TextAsset, unlike Unity, which loads assets of any type from the
        /// built Resources folders.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Application.dataPath + "/Resources/" + path + ".txt";
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    public enum RuntimePlatform { Android, WindowsEditor }

    public static class Application
    {
        public static string dataPath;
        public static RuntimePlatform platform;
        // Host side: set when a script asks the application to stop.
        public static bool quitRequested;
        /// <summary>
        /// Quit only raises the flag and the program runs on, unlike a built Unity player, which
        /// closes.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
