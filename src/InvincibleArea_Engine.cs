/*
 * Once per second while enabled, finds allies within MaxDistance, makes newcomers invincible and
 * removes invincibility from those who left, tracking them in tankdataList. Each tick lowers
 * abilitycd's fill; after Duration ticks it deactivates and calls Recover. Disabling lifts
 * invincibility from every tracked tank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvincibleArea_Engine : MonoBehaviour {
	public int Duration; //지속시간
	public int MaxDistance;

	public Ability_countdown abilitycd;

	bool _Proc = false;

	List<TargetData> targetList = new List<TargetData>();
	public List<Transform> tankdataList = new List<Transform>();

	void OnEnable() {
		StartCoroutine(Proc());
	}
	void OnDisable() {
		print(tankdataList.Count);
		// The index stays at 0 because each call removes the first entry, so the loop drains the
		// list.
		for (int i = 0; i < tankdataList.Count; i++,i--) {
			RemoveTargetInvincible(tankdataList[i]);
		}
		tankdataList.Clear();
		targetList.Clear();
	}


	IEnumerator Proc() {

		var wait = new WaitForSeconds(1);
		var i = 0;
		_Proc = true;
		while (_Proc) {

			if (CombatManager_System.FindNearestWith(transform.position, AIType.Ally, MaxDistance, ref targetList)) {

				for (int index = 0; index < tankdataList.Count; index++) {
					var remove = false;
					for (int j = 0; j < targetList.Count; j++) {
						if (tankdataList[index] == targetList[j].target) {
							remove = true;
							break;
						}
					}
					if (!remove) {
						RemoveTargetInvincible(tankdataList[index]);
						// Removal shifted the next entry into this index, so the index steps back.
						index--;
					}
				}
				for (int k = 0; k < targetList.Count; k++) {
					if (!tankdataList.Contains(targetList[k].target)) {
						AddTargetInvincible(targetList[k].target);
					}
				}
			} else {
				// No ally left in range: each one loses invincibility.
				while (tankdataList.Count > 0) {
					RemoveTargetInvincible(tankdataList[0]);
				}
			}
			yield return wait;
			i++;
			abilitycd.UpdateFillAmount(1 - ((float)i / (float)Duration));
			// The loop ends after Duration+1 ticks.
			if (i > Duration) {
				_Proc = false;
			}
		}


		gameObject.SetActive(false);
		abilitycd.Recover();
	}
	void AddTargetInvincible(Transform tar) {
		tankdataList.Add(tar);
		tar.GetComponent<TankData>().SetInvincible();
	}
	void RemoveTargetInvincible(Transform tar) {
		tar.GetComponent<TankData>().UnSetInvincible();
		tankdataList.Remove(tar);
	}
}
