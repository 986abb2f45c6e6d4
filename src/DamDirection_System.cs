/*
 * Turns incoming hits into direction indicators created by Amunation_Manager, placed under this
 * object's parent using CamPlacement and lasting TimeForEach.
 */
using UnityEngine;

public class DamDirection_System : MonoBehaviour
{
    public Transform CamPlacement;
    public float TimeForEach;
    public Amunation_Manager amunation;

    public void AddDamDirection(Vector2 direction, int dam)
    {
        // Positive damage creates an indicator only when the manager's check for that direction
        // and damage returns false. Zero or negative damage always creates one.
        if (dam > 0)
        {
            if (!amunation.CheckShootDirectionAppear(direction, dam))
            {
                amunation.CreateShootDirection(transform.parent, CamPlacement, direction, dam, TimeForEach);
            }
        }
        else
        {
            amunation.CreateShootDirection(transform.parent, CamPlacement, direction, dam, TimeForEach);
        }
    }

}
