/*
 * At Start, finds every object tagged uisignal and hides them all. It then reactivates them one at
 * a time in the order they were found, waiting a random time between randomrange.x and
 * randomrange.y after each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignalRandomActive_Engine : MonoBehaviour
{
	// Start is called before the first frame update
	public GameObject[] signal;
	public Vector2 randomrange;
	void Start()
	{
		// Overwrites any array assigned in the Inspector.
		signal = GameObject.FindGameObjectsWithTag("uisignal");
		StartCoroutine(randomactive());
	}

	IEnumerator randomactive()
	{
		foreach (var sig in signal)
		{
			sig.SetActive(false);
		}
		for (int i = 0; i < signal.Length;i++)
		{
			signal[i].SetActive(true);
			yield return new WaitForSeconds(Random.Range(randomrange.x, randomrange.y));
		}
	}
}
