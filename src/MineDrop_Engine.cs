/*
 * Each time this object is enabled, it asks the ammunition manager for a mine at its position and
 * then disables itself five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineDrop_Engine : MonoBehaviour
{
    [SerializeField]
    private Amunation_Manager amunation;

    private void OnEnable()
    {
        StartCoroutine(Process());
    }

    IEnumerator Process()
    {
        amunation.CreateMine(transform.position, Vector3.zero);
        yield return new WaitForSeconds(5f);
        gameObject.SetActive(false);
    }
}
