// Stand-in for Unity's NavMesh (UnityEngine.AI): there is no baked navmesh, so every point counts as on it; SamplePosition returns true with the given point itself (distance 0).
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, hit = true };
            return true;
        }
    }
}
