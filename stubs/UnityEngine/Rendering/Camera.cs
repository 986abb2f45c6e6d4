// Stand-in for UnityEngine.Camera: holds its settings and maps between screen and world from its transform and field of view; nothing draws.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled Camera on an active GameObject tagged "MainCamera".
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        float aspectField = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        // Width over height of the output, unless set.
        public float aspect
        {
            get { return aspectField > 0f ? aspectField : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { aspectField = value; }
        }
        public void ResetAspect() { aspectField = -1f; }

        // Half extents of the view at distance 1 (perspective) or of the box (orthographic).
        float HalfHeight(float distance) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance; }

        // Point in the camera's local space (x right, y up, z forward) for a screen point, z = distance along forward.
        Vector3 ScreenToLocal(Vector3 p)
        {
            float nx = pixelWidth > 0 ? p.x / pixelWidth * 2f - 1f : 0f;
            float ny = pixelHeight > 0 ? p.y / pixelHeight * 2f - 1f : 0f;
            float h = HalfHeight(p.z);
            return new Vector3(nx * h * aspect, ny * h, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var rot = transform.rotation;
            var near = transform.position + rot * ScreenToLocal(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic) return new Ray(near, rot * Vector3.forward);
            return new Ray(near, near - transform.position);
        }
        public Ray ViewportPointToRay(Vector3 position)
        {
            return ScreenPointToRay(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        }

        // x, y in pixels from the bottom left; z = depth along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(orthographic ? 1f : (Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z));
            float nx = local.x / (h * aspect), ny = local.y / h;
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ScreenToLocal(position);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            return new Vector3(pixelWidth > 0 ? s.x / pixelWidth : 0f, pixelHeight > 0 ? s.y / pixelHeight : 0f, s.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(pixelWidth > 0 ? position.x / pixelWidth : 0f, pixelHeight > 0 ? position.y / pixelHeight : 0f, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public void Render() { }
    }
}
