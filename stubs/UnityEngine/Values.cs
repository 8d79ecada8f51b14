// Stand-in for the Unity engine, which can't be had here: values, time, input, saved settings and the application.
using System.Collections.Generic;
using System.IO;
using System.Linq;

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
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Clamp01(float t) => System.Math.Clamp(t, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, unlike Unity, where each frame's deltaTime is the time it really
        /// took.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The host fills held with Unity's key names (up, down, left, right, w, a, s, d, space, return).
    public static class Input
    {
        public static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> last = new HashSet<string>();

        public static bool anyKey => held.Count > 0;
        public static bool GetKeyDown(string name) => held.Contains(name) && !last.Contains(name);
        /// <summary>
        /// Only Jump, on space, is known here; other buttons Unity defines, such as Fire1, give
        /// false.
        /// </summary>
        public static bool GetButton(string name) => name == "Jump" && held.Contains("space");

        /// <summary>
        /// The axes jump straight to -1, 0 or 1 here, unlike Unity's default axes, which ease in;
        /// any other name reads as Horizontal.
        /// </summary>
        public static float GetAxis(string name)
        {
            return name == "Vertical" ? Axis("up", "w") - Axis("down", "s") : Axis("right", "d") - Axis("left", "a");
        }

        static float Axis(string key, string letter) => held.Contains(key) || held.Contains(letter) ? 1 : 0;
    }

    // Kept in a plain text file in the working directory, so that they last between runs.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static bool isPlaying = true;

        public static void Quit() => isPlaying = false;
    }
}
