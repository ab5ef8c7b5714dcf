// Stand-in for TextMeshPro: TMPro.TMP_Text, TextMeshProUGUI, TextMeshPro and TextAlignmentOptions.
// Hold text, colour, size and alignment; the mesh is a quad per visible character, as UI.Text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Horizontal and vertical alignment, with TextMeshPro's values.</summary>
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Center = 514,
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        public virtual string text
        {
            get { return m_text; }
            set { SetProperty(ref m_text, value ?? string.Empty); }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { SetProperty(ref m_fontSize, value); }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { SetProperty(ref m_textAlignment, value); }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Text.LayoutQuads(vh, m_text, m_fontSize, color);
        }
    }

    /// <summary>TextMeshPro text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>TextMeshPro text in the world; like Unity's, it comes with a MeshRenderer.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text
    {
    }
}
