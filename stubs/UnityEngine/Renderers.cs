// Stand-ins for UnityEngine's SpriteRenderer, Canvas, Font and RectTransform: the settings the
// game gives them, kept for the Player's screen listing; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public int sortingOrder;
        public bool enabled = true;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    public enum VerticalWrapMode
    {
        Truncate,
        Overflow
    }

    /// <summary>
    /// Unlike Unity's RectTransform, which derives from Transform, this one is a plain object not
    /// attached to any GameObject.
    /// </summary>
    public class RectTransform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(160.0f, 30.0f);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = size;
            }
            else
            {
                sizeDelta.y = size;
            }
        }
    }
}
