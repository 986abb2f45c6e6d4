/*
 * Keeps at most one of two marker objects, red or green, visible: both start hidden, and each
 * switch shows its own object and hides the other.
 */
using UnityEngine;

public class AimingPoint_ColorEngine : MonoBehaviour
{
    public GameObject RedObject;
    public GameObject GreenObject;

    private void Start()
    {
        RedObject.SetActive(false);
        GreenObject.SetActive(false);
    }

    public void ChangeColorToRed()
    {
        // Does nothing if red already shows.
        if (!RedObject.activeInHierarchy)
        {
            RedObject.SetActive(true);
            GreenObject.SetActive(false);
        }
    }

    public void ChangeColorToGreen()
    {
        if (!GreenObject.activeInHierarchy)
        {
            RedObject.SetActive(false);
            GreenObject.SetActive(true);
        }
    }
}
