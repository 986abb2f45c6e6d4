/*
 * An automatic turret that picks a target, turns toward it and fires bursts through the ammunition
 * manager, then waits out a reload before the next burst. Without an AI weapon engine, one
 * coroutine rescans every second for the nearest visible tagged target, and another turns the gun
 * toward that target and starts a burst whenever the gun is Ready. With an AI weapon engine, a
 * slower loop aims at that engine's target instead. The state field ties the loops together:
 * FiringState sets Firing, ReloadProcess sets it back to Ready, and the code here starts a new
 * burst only from Ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoMachineGun_Engine : MonoBehaviour {

	[Header("Components:")]
	public Transform ShootPos;
	public Amunation_Manager amunation;
	public AudioSource Audio;
	public AI_Weapon_Engine aiweaponengine;
	public ParticleSystem MuzzleFlash;
	public Vector2 GunClampAngle;

	[Header("Enemy Check")]
	public LayerMask TargetMask;
	public LayerMask CheckMask;
	public float CheckRate;

	[Header("Property")]
	public string TargetTag;
	public float Firerate;
	public float Accuracy;
	public float ReloadTime;
	public float BulletSpeed;
	public float BulletDam;
	public float BulletPen;
	public int BulletInRound;
	public int ViewDistance;
	GunState state;

	public Transform Target;
	RaycastHit rayhit = new RaycastHit ();
	Ray ray = new Ray ();

	/// <summary>
	/// Zero settings are replaced by defaults, so a BulletInRound of 0 becomes one shot per burst
	/// and a ReloadTime of 0 becomes one second.
	/// </summary>
	void OnEnable(){
		if(BulletInRound == 0){
			BulletInRound = 1;
		}
		if(Firerate == 0){
			Firerate = 1;
		}
		if(BulletSpeed == 0){
			BulletSpeed = 200;
		}
		if(ReloadTime == 0){
			ReloadTime = 1;
		}
		Audio = GetComponent<AudioSource>();
		if(!aiweaponengine){
			StartCoroutine(CheckTargetProcess());
			StartCoroutine(WatchForTarget());
		}else{
			StartCoroutine(WatchForTargetUsingAIInfor());
		}
	}

	IEnumerator ReloadProcess(){
		state = GunState.Reloading;
		yield return new WaitForSeconds(ReloadTime);
		state = GunState.Ready;
	}

	IEnumerator FiringState(){
		state = GunState.Firing;
		WaitForSeconds wfs = new WaitForSeconds (Firerate);
		Audio.Play ();
		// Each shot is followed by a Firerate-second wait, so Firerate is the gap between shots,
		// e.g. 3 bullets at 0.2 make a 0.6 s burst before the reload starts.
		for(int i = 0; i < BulletInRound; i++){
			amunation.ShootMGBullet (ShootPos, BulletDam, BulletPen, false, transform.tag, BulletSpeed, Accuracy);
			MuzzleFlash.Play ();
			yield return wfs;
		}
		StartCoroutine (ReloadProcess ());
	}

	public void FireGun(){
		if (state == GunState.Ready) {
			StartCoroutine (FiringState ());
		}
	}

	IEnumerator CheckTargetProcess(){
		WaitForSeconds wait = new WaitForSeconds (1f);
		List<TargetData> td = new List<TargetData>();
		while (true) {
			if (CombatManager_System.FindNearestWith (transform.position, TargetTag, ViewDistance, ref td)) {
				for (int i = 0; i < td.Count; i++) {
					// A candidate is kept only if a ray on CheckMask, cast up to ViewDistance +
					// 10, hits that target first. A blocked or missed candidate is removed and i
					// is stepped back so the next entry is not skipped.
					if (Physics.Raycast (transform.position, td [i].target.position - transform.position, out rayhit, ViewDistance + 10, CheckMask)) {
						if (rayhit.transform != td [i].target) {
							td.RemoveAt (i);
							i--;
						}
					}else{
						td.RemoveAt (i);
						i--;
					}
				}
				if (td.Count > 0) {
					// The order comes from TargetData's own comparison, and the first entry after
					// sorting becomes the target.
					td.Sort ();
					Target = td [0].target;
				} else {
					Target = null;
				}
			} else {
				Target = null;
			}
			yield return wait;
		}

	}

	IEnumerator WatchForTarget(){
		WaitForSeconds wfs = new WaitForSeconds (0.1f);
		WaitForSeconds turnWait = new WaitForSeconds (0.02f);
		Quaternion lookRotation;
		Vector3 angle;
		while (true) {
			if (Target) {
				if (state == GunState.Ready) {
					// Each 0.02 s step turns the gun 20% of the way toward the target until it is
					// within 3 degrees, then LookAt snaps it exactly on target.
					while (Target && Vector3.Angle(transform.forward,Target.position - transform.position) > 3f ) {
						lookRotation = Quaternion.LookRotation (Target.position - transform.position, Vector3.up);
						transform.rotation = Quaternion.Lerp (transform.rotation, lookRotation, 0.2f);
						yield return turnWait;
					}
					transform.LookAt (Target);
					angle = transform.localEulerAngles;
					// localEulerAngles reports pitch as 0–360, so 350 becomes -10 before it is
					// clamped to the GunClampAngle x..y range.
					angle.x = angle.x > 180 ? angle.x - 360 : angle.x;
					angle.x = Mathf.Clamp (angle.x, GunClampAngle.x, GunClampAngle.y);
					transform.localEulerAngles = angle;
					StartCoroutine (FiringState ());
				}
			}
			yield return wfs;
		}
	}

	IEnumerator WatchForTargetUsingAIInfor(){
		WaitForSeconds wfs = new WaitForSeconds (0.5f);
		while (true) {
			// This path has no line-of-sight check and no pitch clamp; every half second it only
			// looks at the AI engine's target and fires if the gun is Ready.
			if (aiweaponengine.Target && state == GunState.Ready) {
				transform.LookAt (aiweaponengine.Target);
				StartCoroutine (FiringState ());
			}
			yield return wfs;
		}
	}
}
