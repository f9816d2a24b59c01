// Stand-in for Unity's Camera and colliders: a camera projects over Screen.width x Screen.height (its rect) and,
// with no renderer, Render only fills its target texture with its background colour; colliders only hold what
// is set on them.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        /// <summary>Viewport part of the screen (0..1).</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public void Render() { if (targetTexture != null) targetTexture.color = backgroundColor; }
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // Camera space: x right, y up, z forward; half sizes of the view at distance 1 (or of the ortho box).
        Vector2 Half => orthographic ? new Vector2(orthographicSize * aspect, orthographicSize)
            : new Vector2(Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * aspect, Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));
        Vector2 Ndc(Vector3 screen) => new Vector2((screen.x - pixelRect.x) / pixelRect.width * 2f - 1f, (screen.y - pixelRect.y) / pixelRect.height * 2f - 1f);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float s = orthographic ? 1f : l.z;
            Vector2 n = new Vector2(l.x / (s * Half.x), l.y / (s * Half.y));
            return new Vector3(pixelRect.x + (n.x + 1f) * 0.5f * pixelRect.width, pixelRect.y + (n.y + 1f) * 0.5f * pixelRect.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector2 n = Ndc(p);
            float s = orthographic ? 1f : p.z;
            return transform.position + transform.rotation * new Vector3(n.x * Half.x * s, n.y * Half.y * s, p.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector2 n = Ndc(p);
            Vector3 origin = orthographic ? ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane))
                : transform.position + transform.rotation * new Vector3(n.x * Half.x, n.y * Half.y, 1f) * nearClipPlane;
            Vector3 dir = orthographic ? transform.forward : transform.rotation * new Vector3(n.x * Half.x, n.y * Half.y, 1f);
            return new Ray(origin, dir);
        }
    }

    /// <summary>Marks what can be tapped; a disabled collider takes no taps.</summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider { }
}
