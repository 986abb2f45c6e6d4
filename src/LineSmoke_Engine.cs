/*
 * On enable, lays NumberOfSmoke cover smokes along the object's right axis, centred on it, one
 * every 0.2 seconds with jitter, then deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class LineSmoke_Engine : MonoBehaviour {
	[SerializeField] int SmokeDistance;
	[SerializeField] int NumberOfSmoke;
	[SerializeField] Amunation_Manager amunation;
	int turn;
	Vector3 StartPosition;
	Vector3 Direction;
	private void OnEnable() {
		turn = 0;
		// Integer division: 5 smokes 10 apart start 20 left, giving offsets -20, -10, 0, 10, 20.
		StartPosition = transform.position - (float)((NumberOfSmoke / 2) * SmokeDistance) * transform.right;
		Direction = transform.right;
		StartCoroutine(process());
	}
	IEnumerator process() {
		var wait = new WaitForSeconds(0.2f);
		while (true) {
			amunation.ShootCoverSmoke(StartPosition + Direction * turn * SmokeDistance + new Vector3(Random.Range(-3, 3), 0, Random.Range(-3, 3)));
			turn++;
			if (turn >= NumberOfSmoke) {
				//연막 조준점에 도착
				break;
			}
			yield return wait;
		}
		gameObject.SetActive(false);
	}
}
