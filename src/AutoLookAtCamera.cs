/*
 * Turns its object toward the camera every frame, using Camera.main when none is set at enable.
 */
using UnityEngine;

public class AutoLookAtCamera : MonoBehaviour
{

    public GameObject MainCamera;

    private void OnEnable()
    {

        if (!MainCamera)
        {

            MainCamera = Camera.main.gameObject;
        }
    }

    private void Update()
    {

        transform.LookAt(MainCamera.transform);
    }
}
