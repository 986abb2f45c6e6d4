// Stand-in for Unity's NavMeshHit (UnityEngine.AI): the result of a NavMesh query.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }
}
