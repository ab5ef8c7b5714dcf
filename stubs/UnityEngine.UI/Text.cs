// Stand-in for Unity: UnityEngine.UI.Text (legacy UI text). No font: the layout puts one square
// quad of fontSize per visible character, left to right, a line fontSize high per '\n'.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private bool m_BestFit = false;
        [SerializeField] private int m_MaxSize = 40;

        public virtual string text
        {
            get { return m_Text; }
            set { SetProperty(ref m_Text, value ?? string.Empty); }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { SetProperty(ref m_FontSize, value); }
        }

        public bool resizeTextForBestFit { get { return m_BestFit; } }

        public int resizeTextMaxSize { get { return m_MaxSize; } }

        /// <summary>The generator of the text's layout; its values are those of the current settings.</summary>
        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator { fontSizeUsedForBestFit = m_FontSize }; }
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            LayoutQuads(toFill, m_Text, m_FontSize, color);
        }

        /// <summary>One quad (size x size) per non-whitespace character of s.</summary>
        internal static void LayoutQuads(VertexHelper vh, string s, float size, Color32 color)
        {
            if (string.IsNullOrEmpty(s)) return;
            var quad = new UIVertex[4];
            float x = 0f, y = 0f;
            foreach (char c in s)
            {
                if (c == '\n')
                {
                    x = 0f;
                    y -= size;
                    continue;
                }
                if (!char.IsWhiteSpace(c))
                {
                    quad[0] = Vert(x, y - size, color, 0f, 0f);
                    quad[1] = Vert(x, y, color, 0f, 1f);
                    quad[2] = Vert(x + size, y, color, 1f, 1f);
                    quad[3] = Vert(x + size, y - size, color, 1f, 0f);
                    vh.AddUIVertexQuad(quad);
                }
                x += size;
            }
        }

        private static UIVertex Vert(float x, float y, Color32 color, float u, float v)
        {
            var vert = UIVertex.simpleVert;
            vert.position = new Vector3(x, y, 0f);
            vert.color = color;
            vert.uv0 = new Vector2(u, v);
            return vert;
        }
    }
}
