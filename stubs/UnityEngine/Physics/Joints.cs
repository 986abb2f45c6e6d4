// Stand-in for UnityEngine.Joint and SpringJoint, plain: they hold their values and pull on nothing.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class SpringJoint : Joint
    {
    }
}
