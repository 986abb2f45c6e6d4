/*
 * Finds random points on the navigation mesh near a centre. RandomPoint makes up to 30 attempts,
 * picking a point in a flat disc of the given radius and snapping it to the mesh within 1 unit. It
 * returns false and Vector3.zero if every attempt fails. Update draws each point it finds as a
 * blue debug ray.
 */
using UnityEngine;
using UnityEngine.AI;

    public class RandomPointOnNavMesh : MonoBehaviour
    {

        public float range = 10.0f;

        public static bool RandomPoint(Vector3 center, float range, out Vector3 result)
        {
            for (int i = 0; i < 30; i++)
            {
                Vector2 RandomValue = Random.insideUnitCircle;
                Vector3 randomPoint = center + new Vector3(RandomValue.x,0,RandomValue.y) * range;
                NavMeshHit hit;
                if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
                {
                    result = hit.position;
                    return true;
                }
            }
            result = Vector3.zero;
            return false;
        }

        void Update()
        {
            Vector3 point;
            if (RandomPoint(transform.position, range, out point))
            {
                Debug.DrawRay(point, Vector3.up, Color.blue, 1.0f);
            }
        }
    }
