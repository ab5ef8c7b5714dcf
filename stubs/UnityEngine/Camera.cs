// Stand-in for Unity: orthographic cameras (screen/world conversion from the camera's position and the
// screen size), render textures and the frustum test. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 in this stub, unlike Unity, which reports the current
        /// window or screen size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                return Engine.components.OfType<Camera>()
                    .FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>
        /// This stub always maps as an unrotated orthographic camera looking along +z, even when
        /// orthographic is false. Unity instead projects through the perspective frustum and the
        /// camera's rotation in that case.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2f;
            return new Vector3(c.x + (position.x / pixelWidth - 0.5f) * h * aspect,
                               c.y + (position.y / pixelHeight - 0.5f) * h,
                               c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2f;
            return new Vector3(((position.x - c.x) / (h * aspect) + 0.5f) * pixelWidth,
                               ((position.y - c.y) / h + 0.5f) * pixelHeight,
                               position.z - c.z);
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public static class Graphics
    {
        // Nothing is drawn here: the blit only records what was copied where.
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (dest != null) dest.name = source == null ? string.Empty : source.name;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes of an orthographic camera's view box, normals pointing inside.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 bl = camera.ScreenToWorldPoint(Vector3.zero);
            Vector3 tr = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
            float z = camera.transform.position.z;
            return new[]
            {
                new Plane(Vector3.right, bl),
                new Plane(Vector3.left, tr),
                new Plane(Vector3.up, bl),
                new Plane(Vector3.down, tr),
                new Plane(Vector3.forward, new Vector3(0, 0, z + camera.nearClipPlane)),
                new Plane(Vector3.back, new Vector3(0, 0, z + camera.farClipPlane)),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                Vector3 e = bounds.extents;
                Vector3 far = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
                if (p.GetDistanceToPoint(far) < 0) return false;
            }
            return true;
        }
    }
}
