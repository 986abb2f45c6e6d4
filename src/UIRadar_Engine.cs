using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

// this script required!
// must be put in the radar display UI in battlefield, must disable in default.


// 500 units is 104x100 in radar.

public class UIRadar_Engine : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last enabled-and-awoken radar wins; callers reach the radar only
    /// through this static.
    /// </summary>
    public static UIRadar_Engine Instance;

    /// <summary>
    /// Used to cast the sphere and obtain info about nearby objects
    /// </summary>
    public Transform SphereCastOrigin;

    /// <summary>
    /// Size of the sphere
    /// </summary>
    public float RadarSignalRadius;

    /// <summary>
    /// Size of UI
    /// </summary>
    public float UIRadarRadius;

    /// <summary>
    /// Choose what objects to be displayed in the radar.
    /// </summary>
    public LayerMask CastMask;

    /// <summary>
    /// Prefab for displaying where the mission obj is
    /// </summary>
    public GameObject MissionObjectPrefab;

    /// <summary>
    /// Prefab for displaying where the fighters are
    /// </summary>
    public GameObject FighterPrefab;

    /// <summary>
    /// Prefab for displaying where allies are relative to the player's tank
    /// </summary>
    public GameObject AllyPrefab;

    /// <summary>
    /// Prefab for displaying where enemies are
    /// </summary>
    public GameObject EnemyPrefab;

    /// <summary>
    /// Where the support signal icons are
    /// </summary>
    public GameObject SupportSignalPrefab;

    /// <summary>
    /// Parent of all enemy icons
    /// </summary>
    public Transform EnemyPack;

    /// <summary>
    /// Parent of all ally icons
    /// </summary>
    public Transform AllyPack;

    /// <summary>
    /// Parent of all mission objects icons
    /// </summary>
    public Transform MissionObjectsPack;

    /// <summary>
    /// Parent of all fighters icons
    /// </summary>
    public Transform FightersPack;

    /// <summary>
    /// Parent of all support signals
    /// </summary>
    public Transform SupportSignalPack;

    /// <summary>
    /// Where the player is in the radar
    /// </summary>
    public RectTransform PlayerPoint;

    /// <summary>
    /// Capture Points UI Objects
    /// </summary>
    public Image[] CapturePointUI;

    /// <summary>
    /// Self explanatory
    /// </summary>
    public RectTransform RadarObjs;

    /// <summary>
    /// 1.04f originally
    /// </summary>
    public float UIandRealRation;

    /// <summary>
    /// Count of enemy icons placed this pass; icons at or after this child index are hidden at the
    /// end of the pass.
    /// </summary>
    private int c_enemyindex;

    private int c_allyindex;

    private int c_MObjectindex;

    private int c_Fightersindex;

    // Use this for initialization
    private void Awake()
    {
        // Awake runs even while the object starts disabled only if it was active once; until then
        // Instance stays null.
        Instance = this;
    }

    // Whenever the radar panel is called, process radar
    private void OnEnable()
    {
        // Runs ProcessNew, not Process; the coroutine stops whenever this object is disabled and
        // restarts fresh on the next enable.
        StartCoroutine(ProcessNew());
        // Hides every direct child, including the icon packs and player point, right after
        // enabling; callers turn the display on with DisplayActive(true).
        DisplayActive(false);
    }

    public void DisplayActive(bool condi)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(condi);
        }
    }

    /// <summary>
    /// Physics-based variant: finds units by tag inside an overlap sphere and also draws mission
    /// objects and fighters. Nothing shown starts it.
    /// </summary>
    IEnumerator Process()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.05f);
        while (true)
        {
            // First, cast a sphere to obtain info about what's nearby
            Collider[] alltarget = Physics.OverlapSphere(SphereCastOrigin.position, RadarSignalRadius, CastMask);
            // Reset index
            c_enemyindex = 0;
            c_allyindex = 0;
            c_MObjectindex = 0;
            c_Fightersindex = 0;
            // Only colliders tagged "enemy" or "ally" get icons; a unit with several colliders on
            // the mask gets one icon per collider.
            for (int i = 0; i < alltarget.Length; i++)
            {
                if (alltarget[i].tag == "enemy")
                {
                    Offset.Set(alltarget[i].transform.position.x - SphereCastOrigin.position.x, alltarget[i].transform.position.z - SphereCastOrigin.position.z);
                    DisplayEnemyInRadar(Offset);
                }
                else
                {
                    if (alltarget[i].tag == "ally")
                    {
                        Offset.Set(alltarget[i].transform.position.x - SphereCastOrigin.position.x, alltarget[i].transform.position.z - SphereCastOrigin.position.z);
                        DisplayAllyInRadar(Offset);
                    }
                }
            }

            DisplayMissionObjectsAndFighters();
            // Disable unneeded icons
            if (c_enemyindex < EnemyPack.childCount)
            {
                for (int i = c_enemyindex; i < EnemyPack.childCount; i++)
                {
                    EnemyPack.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (c_allyindex < AllyPack.childCount)
            {
                for (int i = c_allyindex; i < AllyPack.childCount; i++)
                {
                    AllyPack.GetChild(i).gameObject.SetActive(false);
                }
            }
            yield return wfs;
        }
    }



    /// <summary>
    /// Draws the mission objects and fighters that their callers added, and hides the icons left
    /// over; both Process variants run it.
    /// </summary>
    void DisplayMissionObjectsAndFighters()
    {
        for (int i = 0; i < MissionObjects.Count; i++)
        {
            // Destroyed transforms compare false in Unity, so stale list entries are skipped
            // without removal.
            if (MissionObjects[i])
            {
                Offset.Set(MissionObjects[i].transform.position.x - SphereCastOrigin.position.x, MissionObjects[i].transform.position.z - SphereCastOrigin.position.z);
                DisplayMObjectsInRadar(Offset);
            }
        }

        for (int i = 0; i < Fighters.Count; i++)
        {
            if (Fighters[i])
            {
                Offset.Set(Fighters[i].transform.position.x - SphereCastOrigin.position.x, Fighters[i].transform.position.z - SphereCastOrigin.position.z);
                DisplayFighterInRadar(Offset, Fighters[i].eulerAngles.y);
            }
        }

        if (c_MObjectindex < MissionObjectsPack.childCount)
        {
            for (int i = c_MObjectindex; i < MissionObjectsPack.childCount; i++)
            {
                MissionObjectsPack.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (c_Fightersindex < FightersPack.childCount)
        {
            for (int i = c_Fightersindex; i < FightersPack.childCount; i++)
            {
                FightersPack.GetChild(i).gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Refreshes enemy, ally, mission object, fighter and player icons every 0.1 s, reusing pooled
    /// icons instead of destroying them.
    /// </summary>
    IEnumerator ProcessNew()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        // Save getting targets into this, reuse to save processing power
        List<TargetData> alltarget = new List<TargetData>();
        // Waits one frame so the player tank is installed before its MainBody is read;
        // PlayerInstance must be set by then.
        yield return new WaitForEndOfFrame();
        Transform playerBody = TankInstaller.PlayerInstance.MainBody;
        while (true)
        {
            // Reset index
            c_enemyindex = 0;
            c_allyindex = 0;
            c_MObjectindex = 0;
            c_Fightersindex = 0;

            // Get a list of enemy combat unit's tragetdatas
            CombatManager_System.FindNearestWith(SphereCastOrigin.position, AIType.Enemy, (int)RadarSignalRadius, ref alltarget);
            // FindNearestWith refills alltarget by ref, so the same list serves enemies and then
            // allies.
            for (int i = 0; i < alltarget.Count; i++)
            {
                Offset.Set(alltarget[i].target.position.x - SphereCastOrigin.position.x, alltarget[i].target.position.z - SphereCastOrigin.position.z);
                DisplayEnemyInRadar(Offset);
            }

            CombatManager_System.FindNearestWith(SphereCastOrigin.position, AIType.Ally, (int)RadarSignalRadius, ref alltarget);
            for (int i = 0; i < alltarget.Count; i++)
            {
                Offset.Set(alltarget[i].target.position.x - SphereCastOrigin.position.x, alltarget[i].target.position.z - SphereCastOrigin.position.z);
                DisplayAllyInRadar(Offset);
            }

            DisplayMissionObjectsAndFighters();
            // Obtain position of the player

            Offset.Set(playerBody.position.x - SphereCastOrigin.position.x, playerBody.position.z - SphereCastOrigin.position.z);
            // The player icon is drawn relative to SphereCastOrigin, so it sits at the centre only
            // when the origin follows the player's body.
            DisplayPlayerInRadar(Offset, playerBody.eulerAngles.y);

            // Disable unneeded icons
            if (c_enemyindex < EnemyPack.childCount)
            {
                // Icons past the used count are hidden, not destroyed, so the pool only grows to
                // the largest count seen.
                for (int i = c_enemyindex; i < EnemyPack.childCount; i++)
                {
                    EnemyPack.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (c_allyindex < AllyPack.childCount)
            {
                for (int i = c_allyindex; i < AllyPack.childCount; i++)
                {
                    AllyPack.GetChild(i).gameObject.SetActive(false);
                }
            }

            // Must wait: if destroy, must have enough time to clean up.
            yield return wfs;
        }

    }

    /// <summary>
    /// Pooled icon: reuses child c_enemyindex, or instantiates one when all children are in use.
    /// Callers must reset the index each pass.
    /// </summary>
    private void DisplayEnemyInRadar(Vector2 pos)
    {

        if (c_enemyindex < EnemyPack.childCount)
        {
            cached = EnemyPack.GetChild(c_enemyindex);
        }
        else
        {
            cached = Instantiate(EnemyPrefab, EnemyPack).transform;
        }
        if (!cached.gameObject.activeInHierarchy)
        {
            cached.gameObject.SetActive(true);
        }
        RectTransform rt = cached.GetComponent<RectTransform>();
        // World XZ offset scaled to UI units; with a ratio of 1.04, an enemy 100 units east sits
        // at (104, 0).
        rt.anchoredPosition = pos * UIandRealRation;
        c_enemyindex++;
    }

    private void DisplayAllyInRadar(Vector2 pos)
    {

        if (c_allyindex < AllyPack.childCount)
        {
            cached = AllyPack.GetChild(c_allyindex);
        }
        else
        {
            cached = Instantiate(AllyPrefab, AllyPack).transform;
        }
        if (!cached.gameObject.activeInHierarchy)
        {
            cached.gameObject.SetActive(true);
        }
        RectTransform rt = cached.GetComponent<RectTransform>();
        rt.anchoredPosition = pos * UIandRealRation;
        c_allyindex++;
    }

    private void DisplayPlayerInRadar(Vector2 pos, float yEuler)
    {
        PlayerPoint.anchoredPosition = pos * UIandRealRation;
        // Rotation is negated because UI Z rotation is counter-clockwise while world yaw is
        // clockwise seen from above.
        PlayerPoint.localEulerAngles = -Vector3.forward * yEuler;
    }

    /// <summary>
    /// pos: position of the object, if out of range, constrain pos to the border of the radar
    /// </summary>
    private void DisplayMObjectsInRadar(Vector2 pos)
    {

        if (c_MObjectindex < MissionObjectsPack.childCount)
        {
            cached = MissionObjectsPack.GetChild(c_MObjectindex);
        }
        else
        {
            cached = Instantiate(MissionObjectPrefab, MissionObjectsPack).transform;
        }
        if (!cached.gameObject.activeInHierarchy)
        {
            cached.gameObject.SetActive(true);
        }
        RectTransform rt = cached.GetComponent<RectTransform>();
        // The check compares the offset scaled by UIandRealRation to the UI radius; the clamped
        // position is already in UI units.
        if (pos.magnitude * UIandRealRation > UIRadarRadius) // Not constraint radar borders will cause alerts outside radar
        {
            // Pins the icon to the rim in the object's direction, e.g. offset (300, 400) with
            // radius 100 gives (60, 80).
            pos = pos.normalized * UIRadarRadius;
            rt.anchoredPosition = pos;
        }
        else
        {
            rt.anchoredPosition = pos * UIandRealRation;
        }
        c_MObjectindex++;
    }


    private void DisplayFighterInRadar(Vector2 pos, float y_angle)
    {

        if (c_Fightersindex < FightersPack.childCount)
        {
            cached = FightersPack.GetChild(c_Fightersindex);
        }
        else
        {
            cached = Instantiate(FighterPrefab, FightersPack).transform;
        }
        if (!cached.gameObject.activeInHierarchy)
        {
            cached.gameObject.SetActive(true);
        }
        RectTransform rt = cached.GetComponent<RectTransform>();
        if (pos.magnitude * UIandRealRation > UIRadarRadius)
        {
            pos = pos.normalized * UIRadarRadius;
            rt.anchoredPosition = pos;
        }
        else
        {
            rt.anchoredPosition = pos * UIandRealRation;
        }
        // Fighter icon turns with the aircraft's heading, negated for the same reason as the
        // player arrow.
        rt.localEulerAngles = new Vector3(0, 0, -y_angle);
        c_Fightersindex++;
    }


    #region Interface Function
    /// <summary>
    /// Once a capture point is setup, use this function to show where it is
    /// </summary>
    public Image[] SetupCapturePoint(Vector3[] pos)
    {
        // Assumes CapturePointUI has at least pos.Length entries; extra UI entries keep their old
        // positions.
        for (int i = 0; i < pos.Length; i++)
        {
            Offset.Set(pos[i].x - SphereCastOrigin.position.x, pos[i].z - SphereCastOrigin.position.z);
            CapturePointUI[i].GetComponent<RectTransform>().anchoredPosition = Offset * UIandRealRation;
        }
        return CapturePointUI;
    }

    /// <summary>
    /// 1. Use this function to create the support signal
    /// 2. param scale: size of the radar signal
    /// 3. return the index of this support signal in the SupportSignalPack
    /// </summary>
    public int CreateSupportSignal(float Scale, Color color)
    {
        // The first inactive child is reused, so the returned index is that child's position; it
        // stays valid only while children are never reordered or removed.
        for (int i = 0; i < SupportSignalPack.childCount; i++)
        {
            Transform child = SupportSignalPack.GetChild(i);
            if (!child.gameObject.activeInHierarchy)
            {
                child.GetComponent<SupportSignalRadar_Engine>().EnableSupportSignal(Scale, color);
                return i;
            }
        }
        GameObject go = Instantiate(SupportSignalPrefab, SupportSignalPack);
        go.GetComponent<SupportSignalRadar_Engine>().EnableSupportSignal(Scale, color);
        // The new instance is the last child, so its index is childCount - 1.
        return SupportSignalPack.childCount - 1;
    }

    /// <summary>
    /// 1. Use this function to remove the support signal
    /// 2. param index is where the signal is actually in SupportSignalPack
    /// </summary>
    public void RemoveSupportSignal(int index)
    {
        SupportSignalPack.GetChild(index).GetComponent<SupportSignalRadar_Engine>().DisableSupportSignal();
    }


    #endregion

    /// <summary>
    /// Filled by the Add and Remove methods; both Process variants read these lists.
    /// </summary>
    List<Transform> MissionObjects = new List<Transform>();
    List<Transform> Fighters = new List<Transform>();
    Transform cached;
    Vector2 Offset = new Vector2();
    // Externally used


    public void AddFighterObject(Transform fighter) { Fighters.Add(fighter); }
    public void RemoveFighterObject(Transform fighter) { Fighters.Remove(fighter); }
    public void AddMissionObject(Transform MSO) { MissionObjects.Add(MSO); }

    public void RemoveMissionObject(Transform MSO) { MissionObjects.Remove(MSO); }
}
