// Stand-ins for UnityEngine.Mathf and UnityEngine.Random.
namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public const float Deg2Rad = PI / 180.0f;
        public const float Rad2Deg = 180.0f / PI;

        public static float Sin(float f)
        {
            return (float)System.Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)System.Math.Cos(f);
        }

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// Between min and max, both included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        /// <summary>
        /// From min up to but not including max; min when the range is empty.
        /// </summary>
        public static int Range(int min, int max)
        {
            return (max <= min) ? min : s_Random.Next(min, max);
        }
    }
}
