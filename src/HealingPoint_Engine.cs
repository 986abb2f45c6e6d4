/*------------
 * This script handling the self repairing in the healing port
 ------------*/
using UnityEngine;
using System.Collections;

public class HealingPoint_Engine : MonoBehaviour
{
	public int HealthPerSec;
	public AIType aitype;
	public System.Collections.Generic.List<TankData> tankdata = new System.Collections.Generic.List<TankData>();
	
	// Use this for initialization
	void Start()
	{
		StartCoroutine(HealingTank());
	}

	/// <summary>
	/// Only tanks whose AI type matches this zone are tracked for healing.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		TankData td = other.GetComponent<TankData>();
		if (td)
		{
			if (td.TypeOfAI == aitype)
			{
					tankdata.Add(td);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		TankData td = other.GetComponent<TankData>();
		if (td)
		{
			if (tankdata.Contains(td))
			{
					// Clearing the flag lets the repair display start again the next time the tank
					// enters a zone.
					td.SeftRepairing = false;
					tankdata.Remove(td);
			}
		}
	}

	IEnumerator HealingTank()
	{
		while (true)
		{
			for(int x = 0; x < tankdata.Count; x++)
			{
				if (tankdata[x] && !tankdata[x].Destroyed)
				{
					// Each second heals between one and two times HealthPerSec, for example 10 per
					// second gives 10 to 20.
					tankdata[x].ReceiveRepair(HealthPerSec * Random.Range(1.0f, 2.0f));

					if (!tankdata[x].SeftRepairing)
					{
						tankdata[x].SeftRepairing = true;
						tankdata[x].StartCoroutine(tankdata[x].RepairingDisplay());
					}
				}
				else
				{
					// Missing or destroyed tanks are dropped from the list, and are no longer being
					// repaired; the index steps back because removal shifts the list.
					tankdata[x].SeftRepairing = false;
					tankdata.RemoveAt(x);
					x--;
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
