// Stand-in for UNET's [ClientRpc] (UnityEngine.Networking): a marker; on the host a ClientRpc is a plain call that runs here.
namespace UnityEngine.Networking
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ClientRpcAttribute : System.Attribute
    {
    }
}
