// Stand-in for the Unity engine: values, input, time, chance and the plain components, with only
// the members that the game's scripts, the example and the tests call. Not Unity's own code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public float magnitude => System.MathF.Sqrt(x * x + y * y);

        /// <summary>t is clamped to 0..1.</summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * System.Math.Clamp(t, 0, 1);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };
    }

    public struct Bounds
    {
        public Vector3 center;
    }

    public static class Debug
    {
        /// <summary>Draws nothing: no renderer is rebuilt.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Random
    {
        static System.Random chance = new System.Random();

        public static void InitState(int seed) => chance = new System.Random(seed);

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => chance.Next(min, max);
    }

    /// <summary>
    /// Only these ten keys, numbered from 0 in this order, unlike Unity's KeyCode, which has many
    /// more with other values (A is 97 there).
    /// </summary>
    public enum KeyCode { A, D, J, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, Keypad8 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>True in the frame that the host pressed the key for.</summary>
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public class HideInInspector : System.Attribute { }

    public class SpriteRenderer : Component
    {
        /// <summary>No sprite is drawn: the bounds are centred on the transform.</summary>
        public Bounds bounds => new Bounds { center = transform.position };
    }

    public class Light : Behaviour
    {
        public float spotAngle;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
