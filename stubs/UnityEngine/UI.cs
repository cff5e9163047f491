// Stand-ins for UnityEngine.UI's Text and Image: the values the game sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private RectTransform m_RectTransform;

        public string text = "";
        public Font font;
        public int fontSize = 14;
        public Color color = new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f, 1.0f);
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public bool supportRichText = true;

        public RectTransform rectTransform
        {
            get
            {
                // Made on first use, per Text; in Unity it is the object's own transform.
                if (m_RectTransform == null)
                {
                    m_RectTransform = new RectTransform();
                }
                return m_RectTransform;
            }
        }
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1.0f;
    }
}
