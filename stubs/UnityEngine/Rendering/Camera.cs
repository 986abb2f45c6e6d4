// Stand-in for UnityEngine.Camera: the main camera and its field of view; nothing draws.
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

        public float fieldOfView { get; set; } = 60f;
    }
}
