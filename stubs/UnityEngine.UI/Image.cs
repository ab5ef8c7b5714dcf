// Stand-in for Unity: UnityEngine.UI.Image. Holds its sprite; its mesh is one quad of the
// RectTransform's sizeDelta (100 x 100 without a RectTransform), centred on the pivot.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (ReferenceEquals(m_Sprite, value)) return;
                m_Sprite = value;
                SetVerticesDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            float w = 100f, h = 100f;
            var rt = rectTransform;
            if (rt != null)
            {
                w = rt.sizeDelta.x;
                h = rt.sizeDelta.y;
            }
            Color32 c = color;
            vh.AddVert(new Vector3(-w / 2f, -h / 2f, 0f), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(-w / 2f, h / 2f, 0f), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(w / 2f, h / 2f, 0f), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(w / 2f, -h / 2f, 0f), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
