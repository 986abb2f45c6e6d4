/*
 * Turns the object by -0.1 degree about the y axis every frame, so its speed depends on frame
 * rate.
 */
using UnityEngine;

public partial class PlatformAutoRotate : MonoBehaviour
{
    Vector3 change;
    public PlatformAutoRotate()
    {
        change = new Vector3(0, 0.1f, 0);
    }

    private void Update()
    {
        transform.eulerAngles -= change;
    }
}
