/*
 * A repair pickup that heals the first player tank to enter its trigger, then pulls its parent
 * object into the player while shrinking it, and destroys the parent on arrival. It must sit under
 * a parent, because the parent is what moves and gets destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RepairCore_Engine : MonoBehaviour
{
    public enum RepairType
    {
        Percentage, Amount
    }
    public float RepairPercentage;
    public float RepairAmount;
    private bool GotPlayer;
    private Transform Player;
    public RepairType Type;
    public void SetUpRepair(float Value, RepairType type)
    {
        Type = type;
        if (type == RepairType.Percentage)
        {
            // Only the field for the chosen type is updated; the other keeps its earlier value.
            RepairPercentage = Value;
        }
        else if (type == RepairType.Amount)
        {
            RepairAmount = Value;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!GotPlayer)
        {
            TankData data = other.GetComponent<TankData>();
            if (data && data.IsPlayer)
            {
                GotPlayer = true;
                Player = other.transform;
                if (Type == RepairType.Percentage)
                {
                    // The percentage is out of 100: MaxHealth 500 with RepairPercentage 20 repairs
                    // 100.
                    data.ReceiveRepair(data.MaxHealth * RepairPercentage / 100);
                }
                else if (Type == RepairType.Amount)
                {
                    data.ReceiveRepair(RepairAmount);
                }
                StartCoroutine(GetInPlayerProcess());
            }
        }
    }

    IEnumerator GetInPlayerProcess()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        while (Player && (Vector3.Distance(Player.position, transform.position) > 1))
        {
            // Each 0.02 s step halves the parent's distance to the player and shrinks it by 10%.
            // The loop ends within 1 unit of the player or when the player is gone.
            transform.parent.position = Vector3.Lerp(transform.parent.position, Player.position, 0.5f);
            transform.parent.localScale = Vector3.Lerp(transform.parent.localScale, Vector3.zero, 0.1f);

            yield return wfs;
        }
        Destroy(transform.parent.gameObject);
    }
}
