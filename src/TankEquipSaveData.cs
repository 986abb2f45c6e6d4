/*
 * Serializable save record of equipment choices for every tank, stored as parallel lists: row i of
 * each list belongs to the tank named IdentifyName[i]. For each of eleven slots, a row holds the
 * selected option ID and an EquipOptionState of unlocked flags; each tank also has one skin ID.
 * Callers get a row index from LoadOrCreate, which appends defaults for an unknown tank. The cost
 * and confirm methods read or unlock the currently selected options of an existing row.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TankEquipSaveData
{
    public List<string> IdentifyName; //Death grip in verify name.
    public List<int> MainGunID;
    public List<EquipOptionState> MainGunState;

    public List<int> BodyFrontID;
    public List<EquipOptionState> BodyFrontState;

    public List<int> BodySideID;
    public List<EquipOptionState> BodySideState;

    public List<int> BodyRearID;
    public List<EquipOptionState> BodyRearState;

    public List<int> TurretFrontID;
    public List<EquipOptionState> TurretFrontState;

    public List<int> TurretSideID;
    public List<EquipOptionState> TurretSideState;

    public List<int> TurretRearID;
    public List<EquipOptionState> TurretRearState;

    public List<int> EngineID;
    public List<EquipOptionState> EngineState;

    public List<int> WheelID;
    public List<EquipOptionState> WheelState;

    public List<int> SmokeID;
    public List<EquipOptionState> SmokeState;

    public List<int> RadioID;
    public List<EquipOptionState> RadioState;

    public List<int> SkinID;

    /// <summary>
    /// Every list starts empty, so no tank has a row until LoadOrCreate adds one.
    /// </summary>
    public TankEquipSaveData()
    {
        IdentifyName = new List<string>();

        MainGunID = new List<int>();
        MainGunState = new List<EquipOptionState>();

        BodyFrontID = new List<int>();
        BodyFrontState = new List<EquipOptionState>();

        BodySideID = new List<int>();
        BodySideState = new List<EquipOptionState>();

        BodyRearID = new List<int>();
        BodyRearState = new List<EquipOptionState>();

        TurretFrontID = new List<int>();
        TurretFrontState = new List<EquipOptionState>();

        TurretSideID = new List<int>();
        TurretSideState = new List<EquipOptionState>();

        TurretRearID = new List<int>();
        TurretRearState = new List<EquipOptionState>();

        EngineID = new List<int>();
        EngineState = new List<EquipOptionState>();

        WheelID = new List<int>();
        WheelState = new List<EquipOptionState>();

        SmokeID = new List<int>();
        SmokeState = new List<EquipOptionState>();

        RadioID = new List<int>();
        RadioState = new List<EquipOptionState>();

        SkinID = new List<int>();
    }

    public int LoadOrCreate(string IDname) 
    {
        // Rows are found by exact name match on IdentifyName. The lists must stay the same length
        // so that one index addresses the same tank in all of them.
        int index = IdentifyName.IndexOf(IDname);
        if (index == -1)
        {
            // The new row goes at the end, so its index equals the old count: with 3 tanks saved,
            // the new tank gets row 3.
            index = IdentifyName.Count;
            IdentifyName.Add(IDname);
            // Defaults select option 0 in every slot and skin 0, and each fresh state has option 0
            // unlocked, so a new tank starts fully owned.
            MainGunID.Add(0);
            MainGunState.Add(new EquipOptionState());

            BodyFrontID.Add(0);
            BodyFrontState.Add(new EquipOptionState());

            BodySideID.Add(0);
            BodySideState.Add(new EquipOptionState());

            BodyRearID.Add(0);
            BodyRearState.Add(new EquipOptionState());

            TurretFrontID.Add(0);
            TurretFrontState.Add(new EquipOptionState());

            TurretSideID.Add(0);
            TurretSideState.Add(new EquipOptionState());

            TurretRearID.Add(0);
            TurretRearState.Add(new EquipOptionState());

            EngineID.Add(0);
            EngineState.Add(new EquipOptionState());

            WheelID.Add(0);
            WheelState.Add(new EquipOptionState());

            SmokeID.Add(0);
            SmokeState.Add(new EquipOptionState());

            RadioID.Add(0);
            RadioState.Add(new EquipOptionState());

            SkinID.Add(0);

        }
        return index;
    }

    public int GetTotalUnPurchaseWith(TankInstallerData data)
    {
        // Unlike LoadOrCreate, this lookup never adds a row.
        int ind = IdentifyName.IndexOf(data.VerifyName);

        if (ind >= 0)
        {
            // Sums the prices of the selected options that are still locked. For example, a locked
            // main gun 2 costing 500 and a locked engine 1 costing 300, with everything else
            // owned, gives 800.
            int totalcost = 0;

            if (!MainGunState[ind].Unlocked[MainGunID[ind]])
                totalcost += data.MainGunEquip[MainGunID[ind]].Price;

            if (!BodyFrontState[ind].Unlocked[BodyFrontID[ind]])
                totalcost += data.BFrontEquip[BodyFrontID[ind]].Price;

            if (!BodySideState[ind].Unlocked[BodySideID[ind]])
                totalcost += data.BSideEquip[BodySideID[ind]].Price;

            if (!BodyRearState[ind].Unlocked[BodyRearID[ind]])
                totalcost += data.BRearEquip[BodyRearID[ind]].Price;

            if (!TurretFrontState[ind].Unlocked[TurretFrontID[ind]])
                totalcost += data.TFrontEquip[TurretFrontID[ind]].Price;

            if (!TurretSideState[ind].Unlocked[TurretSideID[ind]])
                totalcost += data.TSideEquip[TurretSideID[ind]].Price;

            if (!TurretRearState[ind].Unlocked[TurretRearID[ind]])
                totalcost += data.TRearEquip[TurretRearID[ind]].Price;

            if (!EngineState[ind].Unlocked[EngineID[ind]])
                totalcost += data.EngineEquip[EngineID[ind]].Price;

            if (!WheelState[ind].Unlocked[WheelID[ind]])
                totalcost += data.WheelEquip[WheelID[ind]].Price;

            if (!SmokeState[ind].Unlocked[SmokeID[ind]])
                totalcost += data.SmokeEquip[SmokeID[ind]].Price;

            if (!RadioState[ind].Unlocked[RadioID[ind]])
                totalcost += data.RadioEquip[RadioID[ind]].Price;

            return totalcost;
        }

        // -1 marks a tank with no save row, kept apart from 0, which means every selection is
        // owned.
        return -1;
    }

    public void ConfirmAllSelectionUnPurchase(TankInstallerData data)
    {
        // Unlocks the selected option in each of the same eleven slots that the cost method sums.
        // The skin is in neither, and an unknown tank is left untouched.
        int ind = IdentifyName.IndexOf(data.VerifyName);
        if (ind >= 0)
        {
            MainGunState[ind].Unlocked[MainGunID[ind]] = true;

            BodyFrontState[ind].Unlocked[BodyFrontID[ind]] = true;
            BodySideState[ind].Unlocked[BodySideID[ind]] = true;
            BodyRearState[ind].Unlocked[BodyRearID[ind]] = true;

            TurretFrontState[ind].Unlocked[TurretFrontID[ind]] = true;
            TurretSideState[ind].Unlocked[TurretSideID[ind]] = true;
            TurretRearState[ind].Unlocked[TurretRearID[ind]] = true;

            EngineState[ind].Unlocked[EngineID[ind]] = true;
            WheelState[ind].Unlocked[WheelID[ind]] = true;
            SmokeState[ind].Unlocked[SmokeID[ind]] = true;
            RadioState[ind].Unlocked[RadioID[ind]] = true;
        }
    }
}

[System.Serializable]
public class EquipOptionState
{
    /// <summary>
    /// Indexed by option ID, so IDs must be below 20; only option 0 starts unlocked.
    /// </summary>
    public bool[] Unlocked;

    public EquipOptionState()
    {
        Unlocked = new bool[20];
        Unlocked[0] = true;
    }
}
