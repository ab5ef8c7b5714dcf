// Stand-in for Unity: UnityEngine.UI.BaseMeshEffect, Shadow and Outline. Effects rewrite the mesh
// of the Graphic on their GameObject when it is rebuilt (see Graphic.RebuildDirty).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        [System.NonSerialized] private Graphic m_Graphic;

        /// <summary>The Graphic on the same GameObject, or null.</summary>
        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                value.x = System.Math.Clamp(value.x, -600f, 600f);
                value.y = System.Math.Clamp(value.y, -600f, 600f);
                if (m_EffectDistance.x == value.x && m_EffectDistance.y == value.y) return;
                m_EffectDistance = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        /// <summary>For each vertex in start..end: appends the original at the end and turns the
        /// slot into the shadow copy (offset by x,y, in the effect colour), so shadows draw first.</summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var vt = verts[i];
                verts.Add(vt);
                vt.position = new Vector3(vt.position.x + x, vt.position.y + y, vt.position.z);
                var c = color;
                if (m_UseGraphicAlpha)
                    c.a = (byte)(c.a * verts[i].color.a / 255);
                vt.color = c;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }

    /// <summary>Four shadows, one at each diagonal offset: the mesh grows to 5 times its size.</summary>
    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            float x = effectDistance.x, y = effectDistance.y;
            int start = 0, end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, x, y);
            start = end; end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, x, -y);
            start = end; end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, -x, y);
            start = end; end = verts.Count;
            ApplyShadow(verts, effectColor, start, end, -x, -y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
