// Stand-in for UnityEngine.Sprite: a named image of a known size; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(width, height);
        }
    }
}
