/*
 * Invokes myEvent whenever any collider enters this object's trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEnterInteract_Handler : MonoBehaviour
{
    public UnityEvent myEvent;
    public void OnTriggerEnter(Collider other){
        myEvent.Invoke();
    }
}
