/*
 * On enable, waits five seconds, then fires NumberOfShells shells through amunation every 0.2
 * seconds at random points around AimPoint. When the count runs out, it deactivates its object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HEBarrage_Barrage_Engine : MonoBehaviour {
	public int NumberOfShells;
	int ShellsHave;
	public float DamagePerShell;
	public float RangePerShell;
	public float EffectRange;
	public Transform AimPoint;
	public Amunation_Manager amunation;

	private void OnEnable() {
		ShellsHave = NumberOfShells;
		StartCoroutine(Process());
	}
	IEnumerator Process() {
		var wait = new WaitForSeconds(5);
		yield return wait;
		wait = new WaitForSeconds(0.2f);
		while (true) {
			// Each shell lands within EffectRange of AimPoint on X and Z at the same height. A
			// NumberOfShells of zero or less still fires one shell, because the count is checked
			// after firing.
			amunation.ShootHEBarrage(AimPoint.position + new Vector3(Random.Range(-EffectRange, EffectRange), 0, Random.Range(-EffectRange, EffectRange)), AimPoint.rotation, DamagePerShell, RangePerShell);
			ShellsHave--;
			if (ShellsHave <= 0) {
				//포탄을 사용하고 0개
				break;
			}
			yield return wait;
		}
		gameObject.SetActive(false);
	}
}
