/*
 * Keeps a list of scrap objects registered through AddToScrapeList and checks it every five
 * seconds. When the list exceeds MaxNumberOfScrape, it deactivates the parent of each scrap
 * farther than MinCollectDistance from the player tank. It stops once the count is back at the
 * limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrapColector_Engine : MonoBehaviour
{
	[Header("Property: ")]
	[SerializeField] int MaxNumberOfScrape;
	[SerializeField] float MinCollectDistance;
	[Space]

	public Transform PlayerTank;
	public List<GameObject> WaitingCollected = new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Process());
	}

	public void AddToScrapeList(GameObject scrap)
	{
		WaitingCollected.Add(scrap);
	}
	IEnumerator Process()
	{
		var wfs = new WaitForSeconds(5);
		while (true)
		{
			// Trimming starts only when the count is strictly above the limit: with a limit of 10,
			// eleven entries trigger trimming down to 10.
			if (WaitingCollected.Count > MaxNumberOfScrape)
			{
				for (int i = 0; i < WaitingCollected.Count; i++)
				{
					if(Vector3.Distance(WaitingCollected[i].transform.position, PlayerTank.position) > MinCollectDistance)
					{
						// The parent, not the scrap itself, is deactivated, so every registered
						// scrap must have a parent transform.
						GameObject gob = WaitingCollected[i].transform.parent.gameObject;
						WaitingCollected.RemoveAt(i);
						gob.SetActive(false);
						if(WaitingCollected.Count <= MaxNumberOfScrape)
						{
							break;
						}
					}
				}
			}
			yield return wfs;
		}
	}
}
