/*
 * On enable, hides every child and then, every Step seconds, activates the first remaining child
 * and unparents it. The children therefore appear one at a time in hierarchy order until none are
 * left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Sequential_Activation : MonoBehaviour
{
	[SerializeField] float Step;
	int current, total;
	void OnEnable()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		StartCoroutine(Process());
	}

	IEnumerator Process()
	{
		var wfs = new WaitForSeconds(Step);
		while (transform.childCount > 0)
		{
			Transform current = transform.GetChild(0);
			current.gameObject.SetActive(true);
			// Unparenting is what advances the loop, because it shrinks childCount so that
			// GetChild(0) returns the next child.
			current.transform.SetParent(null);
			yield return wfs;
		}
	}
}
