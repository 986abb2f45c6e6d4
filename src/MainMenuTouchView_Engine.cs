/*
 * Dragging orbits CameraPlacement around RotateTarget horizontally and, within height limits,
 * vertically. Otherwise a coroutine spins CamOrigin about world up every 0.02 seconds. A drag
 * pauses the spin, which resumes up to three seconds after the drag ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 터치를 통한 메인화면 카메라 조정
/// </summary>
[RequireComponent(typeof(Image))]
public class MainMenuTouchView_Engine : MonoBehaviour,IDragHandler,IEndDragHandler {
    public float RotateSpeed;
	public float UpDownSpeed;
	public float AutoRotateSpeed;
	public Transform RotateTarget;
	public Transform CameraPlacement;
	public Transform CamOrigin;
	public Vector2 CameraAngleXMinMax;
	bool Auto = true;

	void Start() {
		StartCoroutine(AutoRotate());
	}
	public void OnDrag(PointerEventData ped) {
		if (Auto) {
			Auto = false;
		}
		CameraPlacement.transform.RotateAround(RotateTarget.position,Vector3.up , RotateSpeed * ped.delta.x);
		// Positive vertical drag applies only while local height is above CameraAngleXMinMax.x,
		// negative only while below .y.
		if ((ped.delta.y > 0 && CameraPlacement.localPosition.y > CameraAngleXMinMax.x) || (ped.delta.y < 0 && CameraPlacement.localPosition.y < CameraAngleXMinMax.y)) {
            CameraPlacement.transform.RotateAround(RotateTarget.position, CameraPlacement.right, UpDownSpeed * ped.delta.y);
        }
		// Zeroing roll keeps the camera level after orbiting its tilted right axis.
		CameraPlacement.transform.localEulerAngles = new Vector3(CameraPlacement.transform.localEulerAngles.x, CameraPlacement.transform.localEulerAngles.y, 0);
	}
	public void OnEndDrag(PointerEventData ped) {
		Auto = true;
	}
	IEnumerator AutoRotate() {
		var wait = new WaitForSeconds(0.02f);
		while (true) {
			if (Auto) {
				CamOrigin.eulerAngles += Vector3.up * AutoRotateSpeed;
			} else {
				yield return new WaitForSeconds(3);
			}
			yield return wait;
		}
	}
}
