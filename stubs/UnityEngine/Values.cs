// Stand-in for the Unity engine (not Unity itself): values, time, input, levels and saved settings,
// doing the plain thing that src/ calls for.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's value types and engine services. Frame time is fixed, the screen size
    /// is fixed, and links are printed rather than opened.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// identity is all zeros here, while Unity's identity quaternion has w = 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static float Lerp(float a, float b, float t) { t = t < 0 ? 0 : t > 1 ? 1 : t; return a + (b - a) * t; }
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360 + 360) % 360;
            if (delta > 180) delta -= 360;
            return a + delta * (t < 0 ? 0 : t > 1 ? 1 : t);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts 1/60 s scaled by timeScale, unlike Unity, which measures real frame
        /// time; at timeScale 0 it is 0.
        /// </summary>
        public static float deltaTime { get { return 1f / 60 * timeScale; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 800 by 480 here, whereas Unity reports the real display.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Host.LoadLater(name); }
        public static void LoadLevel(int index) { Host.LoadLater(index); }
        public static void LoadLevelAdditive(string name) { Host.LoadAdditiveLater(name); }
        public static void UnloadLevel(string name) { Host.Unload(name); }
        public static int loadedLevel { get { return Host.mainIndex; } }
        public static string loadedLevelName { get { return Host.mainLevel; } }
        public static void Quit() { Host.Quit = true; }
        /// <summary>
        /// The URL is only written to the console, which tests read back; Unity would open it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }
    }

    public enum KeyCode { None, Escape }

    public enum QueueMode { CompleteOthers, PlayNow }

    public static class Input
    {
        static bool held, pressed, released, heldNext, pressedNext, releasedNext;
        static KeyCode key;
        internal static KeyCode pendingKey;

        public static Vector3 mousePosition;

        internal static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); heldNext = true; pressedNext = true; }
        internal static void Release() { heldNext = false; releasedNext = true; }

        internal static void NextFrame()
        {
            held = heldNext; pressed = pressedNext; released = releasedNext; key = pendingKey;
            pressedNext = releasedNext = false; pendingKey = KeyCode.None;
        }

        internal static void Reset() { heldNext = pressedNext = releasedNext = false; pendingKey = KeyCode.None; NextFrame(); mousePosition = new Vector3(); }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
    }

    /// <summary>Kept in playerprefs.txt in the working directory, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return values;
        }

        static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            System.IO.File.WriteAllLines(File, lines);
        }

        public static int GetInt(string key) { return Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
        public static string GetString(string key) { return Values().TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { Values()[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Values()[key] = value; Save(); }
        public static void DeleteAll() { Values().Clear(); Save(); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction { }
}
