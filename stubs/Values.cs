// A plain stand-in for Unity, not Unity itself: the values and small helpers that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every member is a plain field or a fixed value, so two stubs with equal fields compare as
    /// Unity's would.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        // The point t of the way from a to b, t kept within 0 to 1
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Vector3Int
    {
        public int x;
        public int y;
        public int z;

        public Vector3Int(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct BoundsInt
    {
        public int xMin;
        public int xMax;
        public int yMin;
        public int yMax;
        public int zMin;
    }

    // Only holds the Euler angles it was made from
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            // The angles are kept as given, so Euler(0, 0, -90) reads back -90 here, while Unity
            // normalises eulerAngles into 0 to 360 and would give 270.
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Floor(float f)
        {
            return MathF.Floor(f);
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // From min up to, not including, max
        public static int Range(int min, int max)
        {
            // System.Random.Next throws when min is above max, while Unity's Random.Range does not
            // throw.
            return source.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // Every frame lasts one fixed frame time
    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Keys pressed in this frame; they clear when it ends
    public static partial class Input
    {
        static readonly HashSet<string> down = new HashSet<string>();

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name);
        }

        internal static void Clear()
        {
            down.Clear();
        }
    }

    // There is no renderer: nothing is drawn
    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
