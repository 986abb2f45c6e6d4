// Stand-in for UNET's [SyncVar] (UnityEngine.Networking): a marker; with only a host, the field is simply the value everyone sees.
namespace UnityEngine.Networking
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SyncVarAttribute : System.Attribute
    {
    }
}
