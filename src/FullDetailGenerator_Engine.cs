/*
 * Fills a tank detail panel from one TankInstallerData: name and picture, the first main gun's
 * damage, reload and penetration, six armour thicknesses, weight, engine power and top speed, then
 * moves the armour markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullDetailGenerator_Engine : MonoBehaviour
{
    [Header("Property: ")]
    public Text TankName;

    [Header("Fire Power: ")]
    public Text MainGunDam;
    public Text MainGunReload;
    public Text MainGunPenetration;

    [Header("Protection: ")]
    public RawImage Avarta;
    public Text BodyFront;
    public Text BodySide;
    public Text BodyRear;
    public Text TurretFront;
    public Text TurretRear;
    public Text TurretSide;

    [Header("Maneuver: ")]
    public Text Weight;
    public Text EnginePower;
    public Text TopSpeed;

    [Header("Path Position")]
    public Transform PathPositionParent;

    public void SetUpTheDetail(TankInstallerData data)
    {
        // The panel activates itself, so a caller only needs to pass the data.
        gameObject.SetActive(true);

        // property
        TankName.text = data.DisplayData.TankName;
        Avarta.texture = data.DisplayData.TankAvarta;

        // weapon
        MainGunDam.text = data.MainGunEquip[0].AP_Damage.ToString();
        // Gun and engine figures come from element 0 of MainGunEquip and EngineEquip, so both need
        // at least one entry.
        MainGunReload.text = data.MainGunEquip[0].ReloadTime.ToString();
        MainGunPenetration.text = data.MainGunEquip[0].AP_Pen.ToString();

        // armour
        BodyFront.text = data.Thickness_BodyFront.ToString();
        BodySide.text = data.Thickness_BodySide.ToString();
        BodyRear.text = data.Thickness_BodyRear.ToString();
        TurretFront.text = data.Thickness_TurretFront.ToString();
        TurretSide.text = data.Thickness_TurretSide.ToString();
        TurretRear.text = data.Thickness_TurretRear.ToString();


        // maneuver
        Weight.text = ((data.Weight + data.EngineEquip[0].Weight)/1000).ToString() + " Tons";
        EnginePower.text = data.EngineEquip[0].EnginePower.ToString() + "HP";
        TopSpeed.text = data.EngineEquip[0].MaxSpeed.ToString() + "km/h";

        // set up armour point
        for(int i=0; i < PathPositionParent.childCount; i++)
        {
            // Child i goes to ArmourPointPosition[i], so the array needs at least as many entries
            // as the parent has children.
            PathPositionParent.GetChild(i).localPosition = data.DisplayData.ArmourPointPosition[i];
        }
    }
}
