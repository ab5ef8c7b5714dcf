// Stand-in for Unity: UnityEngine.UI.Graphic and MaskableGraphic. No drawing: a dirty Graphic is
// rebuilt at the end of the frame (OnPopulateMesh, then the mesh effects on its GameObject) and the
// resulting triangle stream is kept in vertexStream for tests.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        // Dirty graphics, in the order they were marked.
        private static readonly List<Graphic> s_Dirty = new List<Graphic>();
        private static readonly HashSet<Graphic> s_DirtySet = new HashSet<Graphic>(ReferenceEqualityComparer.Instance);

        [SerializeField] protected Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private bool m_RaycastTarget = true;

        [System.NonSerialized] private List<UIVertex> m_VertexStream = new List<UIVertex>();

        public virtual Color color
        {
            get { return m_Color; }
            set { SetProperty(ref m_Color, value); }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Host-only, for tests: the triangle stream of the last rebuild (3 vertices a
        /// triangle, so 6 a quad), after the mesh effects. Empty until the first rebuild.</summary>
        public List<UIVertex> vertexStream { get { return m_VertexStream; } }

        /// <summary>The mesh is rebuilt at the end of the frame (once the graphic is active).</summary>
        public virtual void SetVerticesDirty()
        {
            if (s_DirtySet.Add(this))
                s_Dirty.Add(this);
        }

        /// <summary>Sets a field that shapes the mesh; a change marks the graphic dirty.</summary>
        protected void SetProperty<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            SetVerticesDirty();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetVerticesDirty();
        }

        /// <summary>Fills vh with the graphic's own mesh (before effects). Default: nothing.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        /// <summary>Rebuilds the mesh now: OnPopulateMesh, then ModifyMesh of each enabled
        /// BaseMeshEffect on the same GameObject, in component order.</summary>
        protected void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var effect in GetComponents<BaseMeshEffect>())
            {
                if (effect != null && effect.enabled)
                    effect.ModifyMesh(vh);
            }
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            m_VertexStream = stream;
        }

        /// <summary>Called by the engine at the end of each frame: rebuilds every dirty graphic
        /// that is active and enabled. Destroyed ones are dropped; inactive ones stay dirty until
        /// they are active again (Unity rebuilds them when they get enabled).</summary>
        internal static void RebuildDirty()
        {
            if (s_Dirty.Count == 0) return;
            var dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            s_DirtySet.Clear();
            foreach (var g in dirty)
            {
                if (g == null || g.gameObject.isAsset) continue; // destroyed, or part of a prefab
                if (!g.IsActive())
                {
                    if (s_DirtySet.Add(g)) s_Dirty.Add(g);
                    continue;
                }
                g.Rebuild();
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
