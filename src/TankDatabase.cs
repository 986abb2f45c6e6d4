/*
 * Builds a 3D preview of one tank from its TankInstallerData and the saved equipment choices. The
 * RefreshSample variants look up the tank's save row with LoadOrCreate and swap meshes on the
 * body, turret, gun, six armour slots and wheels. They apply either the saved skin or a given
 * material. The material variant is a temporary preview: it starts a two-second countdown
 * coroutine that then redraws with the saved skin, and the _BluringProcess flag shared with
 * OnDisable keeps a second countdown from starting.
 */
using UnityEngine;
using System.Collections;

public class TankDatabase : MonoBehaviour
{
    public TankInstallerData data;
    public GameObject OwnedStatus;
    public GameObject Flag;
    [Header("Use for sample:")]
    public Transform Body;
    public Transform Turret;
    public Transform MainGun;
    public MeshFilter BF,BS,BR,TF,TS,TR;
    public Transform Wheels;

    /// <summary>
    /// True while BluringProcess runs; it guards against starting a second countdown.
    /// </summary>
    private bool _BluringProcess;
    /// <summary>
    /// Seconds left in the countdown. Each material preview call resets it to 2, so repeated calls
    /// push the restore back.
    /// </summary>
    private int bluringsecond;

    private void Start()
    {
        RefreshSample();
    }

    private void OnDisable()
    {
        // Deactivating the object stops a running countdown, so the next preview starts a new one.
        _BluringProcess = false;
    }

    public void RefreshSample()
    {
        RefreshSample(SaveLoadSystem.LoadEquip());
    }

    /// <summary>
    /// Builds the preview from saved choices, using the saved skin for every part. LoadOrCreate
    /// adds a default entry when this tank has none, so row is always a valid index.
    /// </summary>
    public void RefreshSample(TankEquipSaveData CatchedData)
    {
        int row = CatchedData.LoadOrCreate(data.VerifyName);
        int skinID = CatchedData.SkinID[row];

        MainGun.localPosition = data.MainGunLocPos;
        Body.GetComponent<MeshFilter>().mesh = data.BodyMesh_Player;
        Turret.GetComponent<MeshFilter>().mesh = data.TurretMesh_Player;
        MainGun.GetComponent<MeshFilter>().mesh = data.MainGunEquip[CatchedData.MainGunID[row]].MeshData;


        Body.GetComponent<MeshRenderer>().material = data.Skin[skinID];
        Turret.GetComponent<MeshRenderer>().material = data.Skin[skinID];
        MainGun.GetComponent<MeshRenderer>().material = data.Skin[skinID];

        // Armour slots whose option array is empty are left as they are. Otherwise a null mesh in
        // the chosen option hides that slot through RefreshNewEquip.
        if (data.TFrontEquip.Length > 0)
            RefreshNewEquip(TF, data.TFrontEquip[CatchedData.TurretFrontID[row]].MeshData,data.Skin[skinID]);

        if (data.TSideEquip.Length > 0)
            RefreshNewEquip(TS, data.TSideEquip[CatchedData.TurretSideID[row]].MeshData , data.Skin[skinID]);

        if (data.TRearEquip.Length > 0)
            RefreshNewEquip(TR, data.TRearEquip[CatchedData.TurretRearID[row]].MeshData, data.Skin[skinID]);

        if (data.BFrontEquip.Length > 0)
            RefreshNewEquip(BF, data.BFrontEquip[CatchedData.BodyFrontID[row]].MeshData , data.Skin[skinID]);

        if (data.BSideEquip.Length > 0)
            RefreshNewEquip(BS, data.BSideEquip[CatchedData.BodySideID[row]].MeshData , data.Skin[skinID]);

        if (data.BRearEquip.Length > 0)
            RefreshNewEquip(BR, data.BRearEquip[CatchedData.BodyRearID[row]].MeshData , data.Skin[skinID]);

        for (int i = 0; i < Wheels.childCount; i++)
        {
            if (i >= data.WheelObjectPos.Length) //In case the track doesn't have wheel at the end;
            {
                // Wheel children beyond WheelObjectPos are hidden. With 8 children and 6
                // positions, children 6 and 7 are deactivated and the loop stops.
                for (int j = i; j < Wheels.childCount; j++)
                    Wheels.GetChild(j).gameObject.SetActive(false);
                break;
            }

            // Each remaining wheel gets the same saved wheel mesh and is moved to its listed
            // position.
            RefreshNewEquip(Wheels.GetChild(i).GetComponent<MeshFilter>(), data.WheelEquip[CatchedData.WheelID[row]].MeshData , data.Skin[skinID]);
            Wheels.GetChild(i).localPosition = data.WheelObjectPos[i];
        }
        
        foreach (Transform c in Wheels)
        {
            
        }
    }

    public void RefreshSample(TankEquipSaveData CatchedData , Material mate)
    {
        int row = CatchedData.LoadOrCreate(data.VerifyName);

        MainGun.localPosition = data.MainGunLocPos;

        // Here the body and turret go through RefreshNewEquip, so a null mesh hides them. Wheels
        // are neither repositioned nor trimmed and keep their current positions and visibility.
        RefreshNewEquip(Body.GetComponent<MeshFilter>(), data.BodyMesh_Player, mate);
        RefreshNewEquip(Turret.GetComponent<MeshFilter>(), data.TurretMesh_Player , mate);

        RefreshNewEquip(MainGun.GetComponent<MeshFilter>(), data.MainGunEquip[CatchedData.MainGunID[row]].MeshData , mate);

        if(data.TFrontEquip.Length > 0)
        RefreshNewEquip(TF, data.TFrontEquip[CatchedData.TurretFrontID[row]].MeshData , mate);

        if (data.TSideEquip.Length > 0)
            RefreshNewEquip(TS, data.TSideEquip[CatchedData.TurretSideID[row]].MeshData , mate);

        if (data.TRearEquip.Length > 0)
            RefreshNewEquip(TR, data.TRearEquip[CatchedData.TurretRearID[row]].MeshData , mate);

        if (data.BFrontEquip.Length > 0)
            RefreshNewEquip(BF, data.BFrontEquip[CatchedData.BodyFrontID[row]].MeshData , mate);

        if (data.BSideEquip.Length > 0)
            RefreshNewEquip(BS, data.BSideEquip[CatchedData.BodySideID[row]].MeshData , mate);

        if (data.BRearEquip.Length > 0)
            RefreshNewEquip(BR, data.BRearEquip[CatchedData.BodyRearID[row]].MeshData , mate);

        foreach (Transform c in Wheels)
        {
            RefreshNewEquip(c.GetComponent<MeshFilter>(), data.WheelEquip[CatchedData.WheelID[row]].MeshData, mate);
        }

        //Start coroutine : Bluring the setter status , Make count on the Second
        bluringsecond = 2; // 2 second
        // A running countdown simply picks up the new bluringsecond. A new one is started only
        // when none is running.
        if (!_BluringProcess)
            StartCoroutine(BluringProcess(CatchedData));

    }

    #region Mesh Updator
    /// <summary>
    /// Shows and fills a slot when the mesh is non-null and otherwise hides it. The active checks
    /// skip redundant SetActive calls.
    /// </summary>
    public void RefreshNewEquip(MeshFilter obj, Mesh mesh , Material material)
    {
        if (mesh)
        {
            if (!obj.gameObject.activeInHierarchy)
                obj.gameObject.SetActive(true);
            obj.mesh = mesh;
            obj.GetComponent<MeshRenderer>().material = material;
        }
        else if(obj.gameObject.activeInHierarchy)
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the same show-or-hide rule as RefreshNewEquip but takes the material from the saved
    /// skin. LoadOrCreate can add a save row for this tank.
    /// </summary>
    public void RefreshEquipByMaterial(MeshFilter obj,Mesh mesh , TankEquipSaveData CatchedData)
    {
        if (mesh)
        {

            if (!obj.gameObject.activeInHierarchy)
                obj.gameObject.SetActive(true);

            int row = CatchedData.LoadOrCreate(data.VerifyName);
            obj.mesh = mesh;
            obj.GetComponent<MeshRenderer>().material = data.Skin[CatchedData.SkinID[row]];
        }
        else if (obj.gameObject.activeInHierarchy)
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the saved wheel mesh and skin to every child of Wheels.
    /// </summary>
    public void RefreshAllWheelByMaterial( Transform parent , TankEquipSaveData CatchedData)
    {
        int row = CatchedData.LoadOrCreate(data.VerifyName);

        foreach (Transform c in Wheels)
        {
            RefreshNewEquip(c.GetComponent<MeshFilter>(), data.WheelEquip[CatchedData.WheelID[row]].MeshData, data.Skin[CatchedData.SkinID[row]]);
        }
    }
    #endregion

    private IEnumerator BluringProcess(TankEquipSaveData Catched)
    {
        _BluringProcess = true;
        // Ends when the count reaches zero or the flag is cleared elsewhere, then restores the
        // saved-skin preview from the same save data.
        while (_BluringProcess && bluringsecond > 0)
        {
            yield return new WaitForSeconds(1f);
            bluringsecond--;
        }

        _BluringProcess = false;

        RefreshSample(Catched);
    }
}
