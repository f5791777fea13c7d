// A stand-in for the Unity engine: its values, clock, input and the rest of the small API.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        private readonly N.Quaternion _value;

        internal Quaternion(N.Quaternion value) => _value = value;

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>Turns z, then x, then y degrees about those axes, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180f, x * MathF.PI / 180f, z * MathF.PI / 180f));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a._value * b._value);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            N.Vector3 turned = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation._value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>The max is left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);

        /// <summary>The max is in.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * _random.Next(0x1000001) / 0x1000000;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;

        public static float timeSinceLevelLoad => Engine.frames * deltaTime;
    }

    public static class Input
    {
        internal static string button;

        /// <summary>
        /// A button name that isn't set up just gives false in this stub. Unity's
        /// Input.GetButtonDown throws an ArgumentException for it.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == button;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }

    /// <summary>Waits on the stand-in's clock.</summary>
    public class WaitForSecondsRealtime
    {
        internal readonly double until;

        public WaitForSecondsRealtime(float time) => until = Engine.clock + time;
    }

    public class SerializeField : Attribute
    {
    }
}
