/*
 * Each trigger entry starts a coroutine with the entering collider's position, and that coroutine
 * only waits three seconds.
 */
using System.Collections;
using UnityEngine;

public class Airstrike_Bomb_Support_Engine : MonoBehaviour
{
    [SerializeField]
    Amunation_Manager amunation;
    private void OnTriggerEnter(Collider other)
    {
        StartCoroutine(BombTheTarget(other.transform.position));
    }

    IEnumerator BombTheTarget(Vector3 position)
    {
        // Bombs fall delay
        yield return new WaitForSeconds(3f);
    }
}
