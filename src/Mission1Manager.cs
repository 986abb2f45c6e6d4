/*
 * Runs a scripted mission as a chain of timed coroutines: an opening objective message, a Tiger
 * tank shown with an orbiting camera shot and then hidden behind smoke, two enemy squads each
 * introduced by a camera fly-over and tracked until destroyed, and an air raid that ends in a win.
 * Each stage starts the next through a timer, an Invoke or a callback, so once SpawnTiger is
 * called the order is fixed: Tiger, squad 1, squad 2, air raid. Every cinematic shares the one
 * CineCamera and disables Camera.main while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission1Manager : MonoBehaviour
{
    /// <summary>
    /// Fires the Tiger's opening HE shell and throws the smoke that hides it.
    /// </summary>
    public Amunation_Manager amunation;
    public Transform Player;
    public GameObject PlayerCanvas;
    public GameObject TigerACE;
    public TankData[] EnemyTanks;
    /// <summary>
    /// Shared by every cinematic; two cinematics running at once would fight over it.
    /// </summary>
    public Transform CineCamera;
    public GameObject TigerDisappearEventGet;
    /// <summary>
    /// Fly-over target for the squad 1 cinematic; SquadAppear_Cinematic overwrites its pose with
    /// the main camera's on the way back, so it keeps its scene value only until that cinematic
    /// runs.
    /// </summary>
    public Transform Squad1CameraPos;
    public Transform Squad2CameraPos;
    public Transform Squad1Parent;
    public Transform Squad2Parent;
    /// <summary>
    /// Moved to the player, activated by the air-raid cinematic and hidden 15 s after the raid
    /// starts; its first child is the camera's look target.
    /// </summary>
    public Transform AirRaidOrigin;

    void Start()
    {
        StartCoroutine(AnnouceMission());
    }
    public void SpawnTiger(Transform pos)
    {
        TigerACE.transform.position = pos.position;
        TigerACE.transform.eulerAngles = pos.eulerAngles;
        TigerACE.SetActive(true);
        // A throwaway transform 3 units above the spawn point, aimed at the player, gives ShootHE
        // its firing origin and direction, and is destroyed straight after the shot.
        Transform newBullPos = new GameObject().transform;
        newBullPos.position = pos.position + Vector3.up * 3;
        newBullPos.LookAt(Player);
        amunation.ShootHE(newBullPos, 500f, 10, AIType.Ally, false, 200, true);
        Destroy(newBullPos.gameObject);
        StartCoroutine(TigerAppear_Cinematic());
        // The 40 s timer starts together with the cinematic, so the cinematic's own length counts
        // against it.
        StartCoroutine(TigerDisappearDelayProc());
    }

    public void MakeTigerDisappear()
    {
        // Returns if the Tiger is already hidden, so after DisableTiger has run, a second call
        // does nothing.
        if (!TigerACE.activeInHierarchy)
            return;
        amunation.ThrowSmokeGrenade(TigerACE.transform.position, Vector3.down);
        TigerDisappearEventGet.SetActive(false);
        // Invoked by name after 1 s so the smoke shows before the tank vanishes; renaming
        // DisableTiger breaks this without a compile error.
        Invoke("DisableTiger", 1f);
    }

    void DisableTiger()
    {
        TigerACE.SetActive(false);
        CombatManager_System.ProcessWithTransList(TigerACE.GetComponent<TankInstaller>().MainBody, TransListOrder.Remove);
        AnnouceSystem_Engine.Instance.AnnouceBad("Where he go ???", 2);
        // Squad2Begin is passed as the callback, so squad 2 appears only after squad 1's destroy
        // listener finishes.
        StartCoroutine(SquadAppear_Cinematic(Squad1CameraPos, Squad1Parent, "Enemy incoming !!!", 3f, Squad2Begin));
        //Begin Squad 1 Now
    }

    void Squad2Begin()
    {
        //Squad 1 is destroyed, begin squad 2
        StartCoroutine(SquadAppear_Cinematic(Squad2CameraPos, Squad2Parent, "Another one !!!", 3f, AirRaidAndBomb));
    }

    void AirRaidAndBomb()
    {
        // The raid is centred on wherever the player stands when squad 2 falls.
        AirRaidOrigin.position = Player.position;
        StartCoroutine(AirRaidProc());
    }

    IEnumerator AirRaidProc()
    {
        Transform cineCamTemp = new GameObject().transform;
        cineCamTemp.position = Player.transform.position + Vector3.right * 7 + Vector3.up * 3;
        cineCamTemp.LookAt(AirRaidOrigin.GetChild(0));
        StartCoroutine(AirRaid_Cinematic(cineCamTemp, AirRaidOrigin, "Air raid, watch out!!!", 5f));
        // Counted from the start of the cinematic and concurrent with it, not after it.
        yield return new WaitForSeconds(15f);
        AirRaidOrigin.gameObject.SetActive(false);
    }

    IEnumerator TigerDisappearDelayProc()
    {
        yield return new WaitForSeconds(40f);
        MakeTigerDisappear();
    }


    IEnumerator AnnouceMission()
    {
        // The first objective shows 4 s after the scene starts.
        yield return new WaitForSeconds(4f);
        UI_UpdateText_Engine._instance.UpdateText("Find the enemy", false);
    }

    IEnumerator TigerAppear_Cinematic()
    {
        yield return new WaitForSeconds(0.02f);
        //Pause game
        Camera m_MainCamera = Camera.main;
        m_MainCamera.enabled = false;
        CineCamera.transform.position = m_MainCamera.transform.position;
        CineCamera.transform.rotation = m_MainCamera.transform.rotation;
        CineCamera.gameObject.SetActive(true);
        Transform CineCamTarget = new GameObject().transform;
        // The shot point sits 8 units in front of the Tiger and 5 up, facing it.
        CineCamTarget.position = TigerACE.transform.position + TigerACE.transform.forward * 8 + Vector3.up * 5;
        CineCamTarget.LookAt(TigerACE.transform);
        // The camera turns first and then moves; each 0.02 s step closes 10% of the remaining gap,
        // so it stops within 2 degrees and 3 units rather than on target. From 30 units away, 30 ×
        // 0.9^22 ≈ 2.95, so the move takes 22 steps.
        while (Vector3.Angle(CineCamera.forward, CineCamTarget.forward) > 2)
        {
            CineCamera.rotation = Quaternion.Lerp(CineCamera.rotation, CineCamTarget.rotation, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (Vector3.Distance(CineCamera.position, CineCamTarget.position) > 3)
        {
            CineCamera.position = Vector3.Lerp(CineCamera.position, CineCamTarget.position, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        // Each step orbits 0.5 degrees around the Tiger's vertical axis, but spinTime grows by one
        // frame's deltaTime, not by the time waited. At 60 fps a step waits at least 0.02 s while
        // adding about 0.017.
        float spinTime = 0;
        while (spinTime < 2f)
        {
            CineCamera.RotateAround(TigerACE.transform.position, Vector3.up, 0.5f);
            yield return new WaitForSeconds(0.02f);
            spinTime += Time.deltaTime;
        }
        AnnouceSystem_Engine.Instance.AnnouceBad("TIGER ???", 2);
        // Delay 3s - Show tiger
        while (spinTime < 5f)
        {
            CineCamera.RotateAround(TigerACE.transform.position, Vector3.up, 0.5f);
            yield return new WaitForSeconds(0.02f);
            spinTime += Time.deltaTime;
        }
        AnnouceSystem_Engine.Instance.AnnouceBad("HUNT HIM DOWN !!!", 2);
        // Get back to player
        CineCamTarget.position = m_MainCamera.transform.position;
        CineCamTarget.rotation = m_MainCamera.transform.rotation;
        while (Vector3.Angle(CineCamera.forward, CineCamTarget.forward) > 2)
        {
            CineCamera.rotation = Quaternion.Lerp(CineCamera.rotation, CineCamTarget.rotation, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (Vector3.Distance(CineCamera.position, CineCamTarget.position) > 3)
        {
            CineCamera.position = Vector3.Lerp(CineCamera.position, CineCamTarget.position, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        UI_UpdateText_Engine._instance.UpdateText("Destroy the TIGER", false);
        PlayerCanvas.SetActive(true);
        TankInstaller.PlayerInstance.ChangeInteractState(true);
        m_MainCamera.enabled = true;
        CineCamera.gameObject.SetActive(false);
        Destroy(CineCamTarget.gameObject);
    }
    /// <summary>
    /// The signature for the stage that follows a cleared squad.
    /// </summary>
    private delegate void CallBack();
    /// <summary>
    /// Shows the squad, hides the HUD and locks input for 2 s, flies to CineCamTarget, announces,
    /// holds for viewDuration, flies back, then starts the destroy listener and gives control back.
    /// </summary>
    IEnumerator SquadAppear_Cinematic(Transform CineCamTarget, Transform activeParent, string playerMessage, float viewDuration, CallBack finishCallback)
    {
        yield return new WaitForSeconds(0.02f);
        activeParent.gameObject.SetActive(true);
        //Pause game
        
        PlayerCanvas.SetActive(false);
        TankInstaller.PlayerInstance.ChangeInteractState(false);
        yield return new WaitForSeconds(2);
        Camera m_MainCamera = Camera.main;
        m_MainCamera.enabled = false;
        CineCamera.transform.position = m_MainCamera.transform.position;
        CineCamera.transform.rotation = m_MainCamera.transform.rotation;
        CineCamera.gameObject.SetActive(true);
        while (Vector3.Angle(CineCamera.forward, CineCamTarget.forward) > 2)
        {
            CineCamera.rotation = Quaternion.Lerp(CineCamera.rotation, CineCamTarget.rotation, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (Vector3.Distance(CineCamera.position, CineCamTarget.position) > 3)
        {
            CineCamera.position = Vector3.Lerp(CineCamera.position, CineCamTarget.position, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        AnnouceSystem_Engine.Instance.AnnouceBad(playerMessage, 2);
        yield return new WaitForSeconds(viewDuration);
        //then back to original pos
        CineCamTarget.position = m_MainCamera.transform.position;
        CineCamTarget.rotation = m_MainCamera.transform.rotation;
        while (Vector3.Angle(CineCamera.forward, CineCamTarget.forward) > 2)
        {
            CineCamera.rotation = Quaternion.Lerp(CineCamera.rotation, CineCamTarget.rotation, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (Vector3.Distance(CineCamera.position, CineCamTarget.position) > 3)
        {
            CineCamera.position = Vector3.Lerp(CineCamera.position, CineCamTarget.position, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        m_MainCamera.enabled = true;
        // The listener starts before the HUD returns, and it always waits for 6 tanks.
        StartCoroutine(SquadDestroyListener(activeParent, 6, finishCallback));
        PlayerCanvas.SetActive(true);
        TankInstaller.PlayerInstance.ChangeInteractState(true);
        CineCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same fly-over as SquadAppear_Cinematic, but after the fly-back it does not give control
    /// back; it shows two messages 3 s apart and then calls WinTheGame.
    /// </summary>
    IEnumerator AirRaid_Cinematic(Transform CineCamTarget, Transform activeParent, string playerMessage, float viewDuration)
    {
        yield return new WaitForSeconds(0.02f);
        activeParent.gameObject.SetActive(true);
        //Pause game

        PlayerCanvas.SetActive(false);
        TankInstaller.PlayerInstance.ChangeInteractState(false);
        yield return new WaitForSeconds(2);
        Camera m_MainCamera = Camera.main;
        m_MainCamera.enabled = false;
        CineCamera.transform.position = m_MainCamera.transform.position;
        CineCamera.transform.rotation = m_MainCamera.transform.rotation;
        CineCamera.gameObject.SetActive(true);
        while (Vector3.Angle(CineCamera.forward, CineCamTarget.forward) > 2)
        {
            CineCamera.rotation = Quaternion.Lerp(CineCamera.rotation, CineCamTarget.rotation, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (Vector3.Distance(CineCamera.position, CineCamTarget.position) > 3)
        {
            CineCamera.position = Vector3.Lerp(CineCamera.position, CineCamTarget.position, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        AnnouceSystem_Engine.Instance.AnnouceBad(playerMessage, 2);
        yield return new WaitForSeconds(viewDuration);
        //then back to original pos
        CineCamTarget.position = m_MainCamera.transform.position;
        CineCamTarget.rotation = m_MainCamera.transform.rotation;
        while (Vector3.Angle(CineCamera.forward, CineCamTarget.forward) > 2)
        {
            CineCamera.rotation = Quaternion.Lerp(CineCamera.rotation, CineCamTarget.rotation, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (Vector3.Distance(CineCamera.position, CineCamTarget.position) > 3)
        {
            CineCamera.position = Vector3.Lerp(CineCamera.position, CineCamTarget.position, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        AnnouceSystem_Engine.Instance.AnnouceBad("We're lucky ... He did not hit our weak spot !!!", 3);
        yield return new WaitForSeconds(3f);
        AnnouceSystem_Engine.Instance.AnnouceBad("This island is too dangerous, we will return later !!!", 3);
        yield return new WaitForSeconds(3f);
        GamePlay_Manager.Instance.WinTheGame();
    }

    IEnumerator SquadDestroyListener(Transform squadparent, int maxtank, CallBack afterdestroy)
    {
        // Every child of squadparent needs a TankInstaller whose MainBody carries a TankData.
        TankData[] td = new TankData[squadparent.childCount];
        for (int i = 0; i < squadparent.childCount; i++)
            td[i] = squadparent.GetChild(i).GetComponent<TankInstaller>().MainBody.GetComponent<TankData>();
        int destroyed = 0;
        UI_UpdateText_Engine._instance.UpdateText("Destroy Enemy (" + destroyed + "/6)", false);
        // Polls every 0.5 s. The squad parent needs at least maxtank children, otherwise destroyed
        // can never reach maxtank; the shown total is fixed at 6 whatever maxtank is.
        while (destroyed < maxtank)
        {
            int tempdes = 0;
            foreach (TankData t in td)
                if (t.Destroyed)
                    tempdes++;
            // The banner only updates when the count changes, using the image-flash path.
            if (tempdes != destroyed)
            {
                destroyed = tempdes;
                UI_UpdateText_Engine._instance.UpdateText("Destroy Enemy (" + destroyed + "/6)", true);
            }
            yield return new WaitForSeconds(0.5f);
        }
        UI_UpdateText_Engine._instance.UpdateText("Destroy Enemy (" + destroyed + "/6)", true);
        // Runs the next stage after the final count has been shown.
        afterdestroy();
    }
}
