// Stand-in for UNET's NetworkBehaviour (UnityEngine.Networking): this machine is a host, so every object is on the server and is the local player.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer
        {
            get { return true; }
        }

        public bool isServer
        {
            get { return true; }
        }
    }
}
