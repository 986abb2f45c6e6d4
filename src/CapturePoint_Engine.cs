/*
 * A capture point whose score, CurrentPoint, moves between -MaxPoint (enemy held) and +MaxPoint
 * (ally held) once a second, depending on which sides have units within CaptureRange. MainProc
 * counts units, decides who is capturing, updates the score, state, flag texture and BeingCapture,
 * and swaps in a transparent flag material when the player's main body is close. FlagRefresh runs
 * on its own and eases the flag's height toward a point set by the size of the score.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CapturePoint_Engine : MonoBehaviour {

	public National_Manager nationalmanager;
	public int CaptureRange;
	public int CurrentPoint;
	public int MaxPoint;
	public Transform Flag;
	public Vector2 FlagMaxMinPos;
	public FlagState FlagState;
	public FlagState BaseState;
	public CapturePointState state;
	public LastCapState lastcapstate;
	public int e_count;
	public int a_count;
	public bool BeingCapture;
	public MeshRenderer meshFlag;
	public Material TransMaterial;

	void Start () {
		// The default keeps MaxPoint nonzero, because FlagRefresh divides by it.
		if (MaxPoint == 0) {
			MaxPoint = 20;
		}
		StartCoroutine (MainProc ());
		StartCoroutine (FlagRefresh ());
	}

	IEnumerator MainProc(){
		WaitForSeconds wfs = new WaitForSeconds (1f);
		if (state == CapturePointState.Ally) {
			Flag.GetComponent <WavySprite>().texture = nationalmanager.Nation [CombatManager_System.AllyFlagID].Flag;
		} else if (state == CapturePointState.Enemy) {
			Flag.GetComponent <WavySprite>().texture = nationalmanager.Nation [CombatManager_System.EnemyFlagID].Flag;
		}
		Material oldMat = meshFlag.material;
		Transform main = TankInstaller.PlayerInstance.MainBody;
		bool transparent = false;
		while (true) {
			e_count = CombatManager_System.FindNearestWith (transform.position, AIType.Enemy, CaptureRange);
			a_count = CombatManager_System.FindNearestWith (transform.position, AIType.Ally, CaptureRange);
			// A base counts as held by its owner while no opposing unit is near, so an ally base
			// with no enemies acts as if one ally unit were present.
			if (BaseState == FlagState.Ally && e_count == 0) {
				a_count = 1;
				BeingCapture = false;
			} else if (BaseState == FlagState.Enemy && a_count == 0) {
				e_count = 1;
				BeingCapture = false;
			}
			// lastcapstate records the last side that stood alone, and a contested tick leaves it
			// unchanged.
			if (e_count == 0 && a_count > 0) {
				lastcapstate = LastCapState.Ally;
			}else if(a_count == 0 && e_count > 0){
				lastcapstate = LastCapState.Enemy;
			}
			// The sole capturer moves the score one step per second toward its limit. The flag
			// texture switches once the score is past zero on their side, and state becomes theirs
			// only on the tick after the limit is reached, e.g. allies from -5 with MaxPoint 20
			// get Ally on the 26th tick.
			if (lastcapstate == LastCapState.Ally && e_count == 0) {
				if(CurrentPoint < MaxPoint){
					if(CurrentPoint > 0){
						if(state != CapturePointState.None){
							state = CapturePointState.None;
						}
						if (FlagState != FlagState.Ally) {
							Flag.GetComponent<WavySprite>().texture = nationalmanager.Nation [CombatManager_System.AllyFlagID].Flag;
							FlagState = FlagState.Ally;
						}
					}
					CurrentPoint += 1;
					BeingCapture = true;
				}else{
					if(state != CapturePointState.Ally){
						state = CapturePointState.Ally;
					}
					BeingCapture = false;
				}
			}else if(lastcapstate == LastCapState.Enemy && a_count == 0){
				if(CurrentPoint > -MaxPoint){
					if(CurrentPoint < 0){
						if(state != CapturePointState.None){
							state = CapturePointState.None;
						}
						if (FlagState != FlagState.Enemy) {
							Flag.GetComponent<WavySprite>().texture = nationalmanager.Nation [CombatManager_System.EnemyFlagID].Flag;
							FlagState = FlagState.Enemy;
						}
					}
					CurrentPoint -= 1;
					BeingCapture = true;
				}else{
					if(state != CapturePointState.Enemy){
						state = CapturePointState.Enemy;
					}
					BeingCapture = false;
				}
			}else {
				BeingCapture = false;
				if (state == CapturePointState.Enemy) {
					if (CurrentPoint > -MaxPoint) {
						CurrentPoint -= 1;
					}
				}else if(state == CapturePointState.Ally){
					if(CurrentPoint < MaxPoint) {
						CurrentPoint += 1;
					}
				} else if(CurrentPoint > 0){
					CurrentPoint -= 1;
				}else if(CurrentPoint < 0){
					CurrentPoint += 1;
				}
			}
			if (BaseState == FlagState.Ally && e_count == 0) {
				BeingCapture = false;
			} else if (BaseState == FlagState.Enemy && a_count == 0) {
				BeingCapture = false;
			}
			// A squared distance under 500 means within about 22.4 units of the player's main
			// body.
			if (Vector3.SqrMagnitude (meshFlag.transform.position - main.position) < 500f) {
				if (!transparent) {
					meshFlag.material = TransMaterial;
					transparent = true;
				}
			}else if(transparent){
				meshFlag.material = oldMat;
				transparent = false;
			}
			yield return wfs;
		}
	}

	IEnumerator FlagRefresh(){
		WaitForSeconds wfs = new WaitForSeconds (0.02f);
		// distance is the flag height per point, e.g. FlagMaxMinPos (10, 0) with MaxPoint 20 gives
		// 0.5, so a score of ±10 aims for a height of 5.
		float distance = (FlagMaxMinPos.x - FlagMaxMinPos.y) / MaxPoint;

		while(true){
			if (FlagState != FlagState.None) {
				// The two-argument Vector3 sets z to 0, and each 0.02 s step covers 10% of the
				// remaining gap.
				Flag.localPosition = Vector3.Lerp (Flag.localPosition, new Vector3 (Flag.localPosition.x, FlagMaxMinPos.y + Mathf.Abs (CurrentPoint) * distance), 0.1f);
			}
			yield return wfs;
		}
	}
}
