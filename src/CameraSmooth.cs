/*
 * Moves this object toward a point ZOffset ahead along the target's forward axis, and can also
 * match the target's rotation. It can be parented to the target and then returned to its earlier
 * parent. When PhysicCheck is on at enable, a coroutine resets ZOffset every 0.2 s from any
 * obstacle between CheckOrigin and the target.
 */
using UnityEngine;
using System.Collections;

public class CameraSmooth : MonoBehaviour {

	public Transform Target;
	public bool FollowRotation;
	[Range(0.01f,1f)]
	public float SmoothSpeed;
	public float ZOffset;
	public bool PhysicCheck;
	public LayerMask CheckMask;
	public Transform CheckOrigin;
	Transform lastparent;

	void OnEnable(){
		if (PhysicCheck) {
			StartCoroutine (PhysicChecker());
		}
	}

	void FixedUpdate () {
		// SmoothSpeed is the fraction covered per physics step, so the follow speed depends on the
		// fixed timestep.
		transform.position = Vector3.Lerp (transform.position, Target.position + Target.forward * ZOffset, SmoothSpeed);
		if (FollowRotation) {
			transform.rotation = Quaternion.Lerp (transform.rotation, Target.rotation, SmoothSpeed);
		}
	}

	public void LockToTarget(){
		lastparent = transform.parent;
		transform.parent = Target;
	}

	public void ReturnParent(){
		// If LockToTarget was never called, the saved parent is null and this call detaches the
		// object.
		transform.parent = lastparent;
	}

	IEnumerator PhysicChecker(){
		RaycastHit rh = new RaycastHit();
		while(true){
			if (Physics.Raycast (CheckOrigin.position, Target.position - CheckOrigin.position, out rh, Vector3.Distance (CheckOrigin.position, Target.position), CheckMask)) {
				ZOffset = Vector3.Distance (rh.point, Target.position) + 5f;
			} else {
				ZOffset = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
	}
}
