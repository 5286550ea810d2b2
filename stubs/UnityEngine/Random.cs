// Stand-in for Unity's Random: seeded random numbers.
using System;

namespace UnityEngine
{
    public sealed partial class Random
    {
        static System.Random s_Random = new System.Random();
        static int s_Seed;

        public static int seed { get { return s_Seed; } set { s_Seed = value; s_Random = new System.Random(value); } }
        public static void InitState(int newSeed) { seed = newSeed; }

        public static float value { get { return (float)s_Random.NextDouble(); } }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned; Unity's float Range and value
        /// include both ends.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        public static Vector3 insideUnitSphere
        {
            get { Vector3 v; do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f); return v; }
        }
        public static Vector2 insideUnitCircle
        {
            get { Vector2 v; do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f); return v; }
        }
        public static Vector3 onUnitSphere { get { Vector3 v; do { v = insideUnitSphere; } while (v.sqrMagnitude < 1E-6f); return v.normalized; } }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
        public static Quaternion rotationUniform { get { return rotation; } }
        public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
    }
}
