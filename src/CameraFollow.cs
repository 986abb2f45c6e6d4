/*
 * On each physics step this object eases toward a serialized target with SmoothDamp, using a 0.1 s
 * smoothing time.
 */
using UnityEngine;

public partial class CameraFollow : MonoBehaviour {

	[SerializeField]
	private Transform Target;
	private Vector3 CurrentVelocy;

	void FixedUpdate(){
		transform.position = Vector3.SmoothDamp (transform.position, Target.position, ref CurrentVelocy, 0.1f);
	}
}
