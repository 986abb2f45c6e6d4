/*
 * When ReArrange is called, the world position and rotation of each configured pair of transforms
 * are swapped.
 */
using UnityEngine;
using System;

public class BattleArrangement_Engine : MonoBehaviour {

	public ArrangePair[] Pair;

	public void ReArrange(){
		for(int i = 0; i < Pair.Length; i++){
			Pair [i].SwapTransform ();
		}
	}
}

[Serializable]
public class ArrangePair{
	public Transform Member1;
	public Transform Member2;

	public void SwapTransform(){
		// A pair with a missing member is skipped and left unchanged.
		if (!Member1 || !Member2) {
			return;
		}
		Vector3 tempP = Member1.position;
		Quaternion tempR = Member1.rotation;
		Member1.position = Member2.position;
		Member1.rotation = Member2.rotation;
		Member2.position = tempP;
		Member2.rotation = tempR;
	}
}
