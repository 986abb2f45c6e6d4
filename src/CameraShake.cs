using UnityEngine;

public partial class CameraShake : MonoBehaviour
{
	public Transform camTransform;                 // Transform of the camera to shake. Grabs the gameObject's transform
	// if null.
	public float Duration;
	private float shakeDuration;
	private Vector3 originalPos;

	//Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.2f;
	public float decreaseFactor = 1.0f;            // How fast the shake duration runs down, per second


	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}

		// Starts disabled; enabling the component runs one shake.
		shakeDuration = Duration;
		enabled = false;
	}

	void OnEnable()
	{
		// The rest position is taken on every enable, so each shake returns to wherever the camera
		// was when it began.
		originalPos = camTransform.localPosition;
	}

	void Update()
	{
		if (shakeDuration > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

			shakeDuration -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			// Refills the timer for the next shake, puts the camera back and switches off.
			shakeDuration = Duration;
			camTransform.localPosition = originalPos;
			enabled = false;
		}
	}
}
