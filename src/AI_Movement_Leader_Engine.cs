/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

public class AI_Movement_Leader_Engine : MonoBehaviour {
}
