// Stand-ins for UnityEngine's small value types: Quaternion, Color and Rect.
namespace UnityEngine
{
    public struct Quaternion
    {
        public static Quaternion identity
        {
            // Has no fields, so it carries no rotation; Unity's identity has w = 1.
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1.0f;
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); }
        }
    }

    public struct Rect
    {
        public float width;
        public float height;

        public Rect(float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
