// Stand-in for UNET's [Command] (UnityEngine.Networking): a marker; on the host a Command is a plain call that runs here.
namespace UnityEngine.Networking
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class CommandAttribute : System.Attribute
    {
    }
}
