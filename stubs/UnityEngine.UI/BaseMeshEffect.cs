// Stand-in for Unity: UnityEngine.UI.BaseMeshEffect and Outline. Effects rewrite the mesh of the
// Graphic on their GameObject when it is rebuilt (see Graphic.RebuildDirty).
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

    /// <summary>Only the colour: the game names Outline (InGameUIManagerScript) but adds none,
    /// so this stand-in leaves the mesh as it is.</summary>
    public class Outline : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }

        public override void ModifyMesh(VertexHelper vh) { }
    }
}
