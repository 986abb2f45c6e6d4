/*
 * Turns touch drags or device tilt into camera rotation, aiming either the zoom camera or an
 * orbiting camera placement each physics step, while easing the normal camera toward its origin.
 * The saved settings choose the input mode (ControlType 0 drag, 1 tilt) and a sensitivity that is
 * scaled by the normal camera's field of view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;

public class TouchScreenControl_Engine : MonoBehaviour, IDragHandler,IEndDragHandler
{
    public float RotateSpeed;
    public float UpDownSpeed;

    public Transform RotateTarget;
    public Transform Turret;

    public Transform NormalCamera;
    public Transform ZoomCamera;
    public Transform CameraOrigin;
    public Transform CameraPlacement;

    public Vector2 CameraAngleXMinMax;
    public Tank_Weapon_Controler tankweaponcontroller;

    private float Sensi;
    public float CameraLerpSensitive;

    [SerializeField]
    private bool UseZoomCam;
	private bool useGravity;

    public Text Annouce;

	void Start()
	{
		ResetControl ();
	}

    public void ResetControl() {
		SettingDatabase getsetting = SaveLoadSystem.LoadSetting ();
		// ControlType values other than 0 and 1 leave useGravity as it was.
		if (getsetting.ControlType == 0) {
			useGravity = false;
		}
		else if(getsetting.ControlType == 1)
		{
			useGravity = true;
		}

        ResetSensitive ();
    }

	public void ResetSensitive()
    {
		Sensi = SaveLoadSystem.LoadSetting ().Controlsensitive;
        FitSensitiveWithFOV(NormalCamera.GetComponent<Camera>().fieldOfView);
    }

	public void ResetSensitive(float sen)
	{
		Sensi = sen;
		FitSensitiveWithFOV(NormalCamera.GetComponent<Camera>().fieldOfView);
	}

	public void FitSensitiveWithFOV(float FOV)
    {
        // For example, a sensitivity of 0.01 at a field of view of 60 gives 0.6 for yaw and -0.6
        // for pitch. The negative sign makes an upward drag lower the pitch angle.
        RotateSpeed = Sensi * FOV;
        UpDownSpeed = -Sensi * FOV;
    }
        
    float peddeltay;
    float peddeltax;
    /// <summary>
    /// Only stores the latest delta; FixedUpdate applies it.
    /// </summary>
    public void OnDrag(PointerEventData ped)
    {
        if (!useGravity)
        {
            peddeltax = ped.delta.x;
            peddeltay = ped.delta.y;
        }
    }

    float lastpdy;
    float lastpdx;

    void FixedUpdate()
    {
        if (!useGravity)
        {
            // If no new drag event arrived since the last step, the delta still equals the
            // previous one and is zeroed, so a resting finger stops the rotation.
            if(lastpdx == peddeltax)
            {
                peddeltax = 0f;
            }

            if(lastpdy == peddeltay)
            {
                peddeltay = 0f;
            }

            lastpdx = peddeltax;
            lastpdy = peddeltay;
        }
        else if (useGravity)
        {
            peddeltax = Input.acceleration.x * 15f;
            // Adding 0.6 makes a forward tilt with z of -0.6 the neutral point. The sum is clamped
            // to ±1 and scaled by 15.
            peddeltay = Mathf.Clamp(Input.acceleration.z + 0.6f, -1f, 1f) * 15f;
        }

        if (UseZoomCam) {
			Vector3 Rot = new Vector3(UpDownSpeed * peddeltay , RotateSpeed * peddeltax, 0);
			ZoomCamera.eulerAngles += Rot;

			Vector3 CLamp = ZoomCamera.eulerAngles;
			// Euler x is reported in the 0 to 360 range. Values over 180 become negative, so 350
			// turns into -10 before it is clamped to ±30.
			CLamp.x = CLamp.x > 180 ? CLamp.x - 360 : CLamp.x;
			CLamp.x = Mathf.Clamp(CLamp.x, -30, 30);

			ZoomCamera.rotation = Quaternion.Lerp(ZoomCamera.rotation,Quaternion.Euler(CLamp),CameraLerpSensitive);
		}
        else
        {
			Vector3 Rot = CameraPlacement.eulerAngles;
			Rot += Vector3.up * RotateSpeed * peddeltax + Vector3.right * UpDownSpeed * peddeltay;

            Rot.x = Rot.x > 180 ? Rot.x - 360 : Rot.x;
            Rot.x = Mathf.Clamp(Rot.x, CameraAngleXMinMax.x, CameraAngleXMinMax.y);


            CameraPlacement.eulerAngles = Rot;
        }

		// A fixed lerp factor each physics step makes the normal camera close a fixed fraction of
		// the gap every step.
		NormalCamera.position = Vector3.Lerp (NormalCamera.position, CameraOrigin.position, CameraLerpSensitive);
		NormalCamera.rotation = Quaternion.Lerp (NormalCamera.rotation, CameraOrigin.rotation,CameraLerpSensitive);
    }

	public void SwitchToZoomCamera()
	{
        UseZoomCam = true;
		ZoomCamera.gameObject.SetActive (true);
		NormalCamera.gameObject.SetActive (false);
	}

	public void SwitchToNormalCamera()
	{
        UseZoomCam = false;
		ZoomCamera.gameObject.SetActive (false);
		NormalCamera.gameObject.SetActive (true);
		FitSensitiveWithFOV (NormalCamera.GetComponent<Camera> ().fieldOfView);
	}

    public void OnEndDrag(PointerEventData ped)
    {
        peddeltax = peddeltay = 0;
    }
}
