/*
 * Receives collision events without acting on them.
 */
using UnityEngine;

public class InfraredDistraction_Engine : MonoBehaviour {
    private void OnCollisionEnter(Collision collision) {
    }
}
