// Stand-in for Unity: UnityEngine.UIVertex, one vertex of a UI mesh (Unity keeps it in the
// UnityEngine namespace).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        /// <summary>A vertex at the origin, white, facing the camera (normal 0,0,-1).</summary>
        public static UIVertex simpleVert = new UIVertex
        {
            position = new Vector3(0f, 0f, 0f),
            normal = new Vector3(0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255),
            uv0 = new Vector2(0f, 0f),
            uv1 = new Vector2(0f, 0f),
        };
    }
}
