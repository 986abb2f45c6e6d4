/*
 * Shows a reddish radar signal sized from the object's x scale and waits two seconds. It then
 * finds objects with targettag within MaxDistance, plays an electric effect on each and deals
 * DamagePerTank to its TankData, directed from this object toward the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AntiEngineElec_Engine : MonoBehaviour
{
    public float DamagePerTank;

    [SerializeField] private Amunation_Manager amunation;

    public string targettag;
    public int MaxDistance;
    private List<TargetData> targetdata = new List<TargetData>();

    private void OnEnable()
    {
        StartCoroutine(Process());
    }

    private IEnumerator Process()
    {
        int radarindex = UIRadar_Engine.Instance.CreateSupportSignal(transform.localScale.x,
            new Color(1, 0.2f, 0.2f));
        yield return new WaitForSeconds(2f);
        if(CombatManager_System.FindNearestWith(transform.position,targettag,MaxDistance,ref targetdata))
        {
            for (int i = 0; i < targetdata.Count; i++)
            {
                amunation.CreateElectricEffect(targetdata[i].target.position);
                targetdata[i].target.GetComponent<TankData>().TakeDamage(DamagePerTank,targetdata[i].target.position - transform.position);
            }
        }
        UIRadar_Engine.Instance.RemoveSupportSignal(radarindex);
        // The object stays active five more seconds after the strike, then deactivates and empties
        // the shared target list.
        yield return new WaitForSeconds(5f);
        gameObject.SetActive(false);
        targetdata.Clear();
    }
}
