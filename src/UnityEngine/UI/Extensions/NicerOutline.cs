/*
 * Draws an outline around a UI graphic by duplicating its vertex stream eight times. Each
 * duplicate is offset in one of eight directions and recoloured, while the original vertices are
 * moved to the end of the list so they are drawn on top. Changing the colour or distance marks the
 * graphic's vertices dirty so the mesh is rebuilt.
 */
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGraphicAlpha = true;
        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (base.graphic != null)
                    base.graphic.SetVerticesDirty();
            }
        }
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                // Clamps each axis to ±600, then skips the rebuild when the clamped value is
                // unchanged.
                if (value.x > 600) value.x = 600;
                if (value.x < -600) value.x = -600;
                if (value.y > 600) value.y = 600;
                if (value.y < -600) value.y = -600;
                if (m_EffectDistance == value) return;
                m_EffectDistance = value;
                if (base.graphic != null)
                    base.graphic.SetVerticesDirty();
            }
        }
        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (base.graphic != null)
                    base.graphic.SetVerticesDirty();
            }
        }

        /// <summary>
        /// For each vertex in [start, end), appends an untouched copy to the end of the list and
        /// overwrites the slot with the shifted, recoloured version. The originals thus become the
        /// new tail segment for the next pass.
        /// </summary>
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            UIVertex vt;
            var neededCpacity = verts.Count * 2;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;

            for (int i = start; i < end; ++i)
            {
                vt = verts[i];
                verts.Add(vt);
                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                if (m_UseGraphicAlpha)
                    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            var neededCpacity = verts.Count * 2;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;
            ApplyShadowZeroAlloc(verts, color, start, end, x, y);
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            var verts = new List<UIVertex>();
            // The stream is a plain triangle list, so each copied segment contains whole triangles
            // and can be re-added as-is.
            vh.GetUIVertexStream(verts);

            Text text = GetComponent<Text>();

            float xd = 1f;
            if (text) {
                // With best fit on, the offset scales by the font size actually used; 24 used
                // against a maximum of 50 gives about 0.49.
                if (text.resizeTextForBestFit) {
                    xd = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize - 1);
                }
            }

            var neededpos = effectDistance.x * xd;
            var neededneg = effectDistance.y * xd;

            int start = 0;
            int end = verts.Count;
            // The segment end is read before any vertices are added, so each pass covers exactly
            // the previous tail. The eight passes offset by (x,y), (x,−y), (−x,y), (−x,−y), (x,0),
            // (−x,0), (0,y) and (0,−y).
            ApplyShadow(verts, effectColor, start, verts.Count, neededpos, neededneg);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, neededpos, -neededneg);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -neededpos, neededneg);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -neededpos, -neededneg);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, neededpos, 0f);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -neededpos, 0f);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0f, neededneg);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0f, -neededneg);


            // Replaces the mesh with the eight outline copies followed by the original vertices.
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

    }
}
