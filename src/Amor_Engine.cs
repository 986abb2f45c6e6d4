/*
 * Plain data for one armor plate, read by hitting rounds.
 */
using UnityEngine;

public class Amor_Engine : MonoBehaviour
{

    public TankData tankdata;

    public bool IsRearAmor;
    public float Thickness;
    public bool IsStructureAmor;
}
