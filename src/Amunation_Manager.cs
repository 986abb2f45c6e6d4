/*
 * Keeps reusable pools of projectile, effect, pickup and marker copies in a ScriptableObject
 * asset, which publishes itself as a static instance when enabled. Each public method follows the
 * same path: clear the shared Cached field, scan its pool in key order for the first copy not
 * active in the hierarchy, and clone the matching prefab and append it only when none is free. It
 * then writes that call's parameters onto the copy's component, places it and activates it. A copy
 * counts as free only while inactive, so it rejoins its pool simply by becoming inactive. Several
 * overloads share one pool, so a copy set up by one method may later be reused by another, and
 * ClearAll empties the pools it lists so later calls build fresh ones.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// The asset is made from the editor's Create menu under this name; the prefab fields and the mask
/// below are filled in on that asset, not in code.
/// </summary>
[CreateAssetMenu(menuName = "Amunation Manager")]
public class Amunation_Manager : ScriptableObject
{
    /// <summary>
    /// Assigned in OnEnable, so it refers to whichever asset of this type was enabled last, and it
    /// stays null until some asset is enabled. Callers reach the pools through it.
    /// </summary>
    public static Amunation_Manager _Instance;
    

    /// <summary>
    /// Scratch slot shared by the pooling methods; it holds the copy picked by the call in
    /// progress. Each of them sets it to null first, because a value left from the previous call
    /// would look like a found copy and the search result would be ignored.
    /// </summary>
    Transform Cached;
    /// <summary>
    /// Prefabs cloned when a pool has no free copy; each is paired with the D_ pool of the same
    /// name. APDS, SPEC and MGBullet copies are set up through APDS_Engine_V2 and a Rigidbody, HEAT
    /// through HEAT_Engine, HE through HE_Engine_V2, and SmokeGrenade needs a Rigidbody for its
    /// throw.
    /// </summary>
    public GameObject APDS, SPEC,MGBullet, HEAT, HE, CoverSmoke, SmokeGrenade;
    /// <summary>
    /// The mask below is read only by ThrowRedSmokeFlare's ground raycast; colliders on layers left
    /// out of it are not found by that cast.
    /// </summary>
    [Space]
    public LayerMask SmokeCastMask;

    /// <summary>
    /// The Stop methods fetch a ParticleSystem from the pooled copy's root, so both flare prefabs
    /// need one there.
    /// </summary>
    public GameObject GreenSmokeFlare, RedSmokeFlare;
    [Space]
    public GameObject ATGM, Tomahawk, RocketShootEffect, ATGMHitEffect;
    /// <summary>
    /// ArtilleryShell copies need ArtilleryShell_Engine; A10Fighter and TyphoonFighter need
    /// Fighter_Behaviour, which the call-in methods return.
    /// </summary>
    public GameObject ArtilleryShell, SmokeArtilleryShell,ArtilleryHitEffect,FighterRocket,A10Fighter,TyphoonFighter;
    /// <summary>
    /// DMAnnouce copies need DamageAnnouce_Engine; ShootDirection copies need a RectTransform and
    /// DamDirection_Engine, since they are placed in UI space.
    /// </summary>
    public GameObject Marker, DMAnnouce,ShootDirection;
    /// <summary>
    /// HEBarrage copies need HE_Engine, and RepairKit copies need RepairCore_Engine on their first
    /// child, because CreateRepairKit reads child 0.
    /// </summary>
    public GameObject HEBarrage, BombPit,IncendinaryArea,ElectricEffect,RepairKit,MineParachute,InvincibleEffect,ElectricExploseEffect;
    /// <summary>
    /// Bomb needs Bomb_Engine, PhosphoricArea needs Phosphoric_Area_Engine, Mine needs a Rigidbody
    /// for the throws, and FighterAP needs APDS_Engine_V2 with a Rigidbody.
    /// </summary>
    public GameObject Bomb,BombMediumHitEffect,SmallExplosion,PhosphoricArea,Mine,FighterAP;
    /// <summary>
    /// Both drops are launched with Rigidbody.AddForce, so the prefabs need a Rigidbody.
    /// </summary>
    public GameObject HealthDrop, CoinDrop;
    /// <summary>
    /// These hit effects get no component setup; their methods only place and activate them.
    /// </summary>
    public GameObject APDSHit, MGBulletHit, HE_Small_Explosion, DirtBlown, DirtBlownBullet;

    /// <summary>
    /// Each dictionary pool maps 0, 1, 2 and so on to copies in the order they were made, because
    /// every Add uses the current Count as its key. Nothing is ever removed singly, so the keys
    /// stay contiguous, which is what lets the loops read D[i] for each i below Count.
    /// </summary>
    Dictionary<int, GameObject> D_APDS = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_SPEC = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_MGBullet = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_HEAT = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_HE = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_CoverSmoke = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_SmokeGrenade = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_GreenSmokeFlare = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_RedSmokeFlare = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_ATGM = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_Tomahawk = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_RocketShootEffect = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_ATGMHitEffect = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_ArtilleryShell = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_SmokeArtilleryShell = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_ArtilleryHitEffect = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_FighterRocket = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_A10Fighter = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_TyphoonFighter = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_Marker = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_DMAnnouce = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_ShootDirection = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_HEBarrage = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_BombPit = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_IncendinaryArea = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_ElectricEffect = new Dictionary<int, GameObject>();
    /// <summary>
    /// These four pools are Lists; their searches skip entries whose GameObject has been destroyed,
    /// since Unity's implicit bool test returns false for a destroyed object.
    /// </summary>
    List<GameObject> D_RepairKit = new List<GameObject>();
    List<GameObject> D_MineParachute = new List<GameObject>(),D_InvincibleEffect = new List<GameObject>(),D_ElectricExploseEffect = new List<GameObject>();
    Dictionary<int, GameObject> D_Bomb = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_BombMediumHitEffect = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_SmallExplosion = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_PhosphoricArea = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_Mine = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_FighterAP = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_HealthDrop = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_CoinDrop = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_APDSHit = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_MGBulletHit = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_HE_Small_Explosion = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_DirtBlown = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> D_DirtBlownBullet = new Dictionary<int, GameObject>();

    /// <summary>
    /// Unity calls this when the asset is loaded or enabled; it only publishes the asset as
    /// _Instance and touches no pool.
    /// </summary>
    private void OnEnable()
    {
        _Instance = this;
    }

    /// <summary>
    /// Drops the stored references without destroying or deactivating the copies, so the next call
    /// on a cleared pool clones a new copy at key 0. Indices handed out earlier by the flare
    /// methods stop referring to the same copies after this.
    /// </summary>
    public void ClearAll()
    {
        D_APDS.Clear();
        D_SPEC.Clear();
        D_MGBullet.Clear();
        D_HEAT.Clear();
        D_HE.Clear();
        D_CoverSmoke.Clear();
        D_SmokeGrenade.Clear();
        D_GreenSmokeFlare.Clear();
        D_RedSmokeFlare.Clear();
        D_ATGM.Clear();
        D_Tomahawk.Clear();
        D_RocketShootEffect.Clear();
        D_ATGMHitEffect.Clear();
        D_ArtilleryShell.Clear();
        D_SmokeArtilleryShell.Clear();
        D_ArtilleryHitEffect.Clear();
        D_FighterRocket.Clear();
        D_A10Fighter.Clear();
        D_TyphoonFighter.Clear();
        D_Marker.Clear();
        D_DMAnnouce.Clear();
        D_ShootDirection.Clear();
        D_HEBarrage.Clear();
        D_BombPit.Clear();
        D_IncendinaryArea.Clear();
        D_ElectricEffect.Clear();
        D_Bomb.Clear();
        D_BombMediumHitEffect.Clear();
        D_SmallExplosion.Clear();
        D_PhosphoricArea.Clear();
        D_Mine.Clear();
        D_FighterAP.Clear();
        D_HealthDrop.Clear();
        D_CoinDrop.Clear();
        D_APDSHit.Clear();
        D_MGBulletHit.Clear();
        D_HE_Small_Explosion.Clear();
        D_DirtBlown.Clear();
        D_DirtBlownBullet.Clear();
        D_InvincibleEffect.Clear();
        D_ElectricExploseEffect.Clear();
        D_MineParachute.Clear();
    }


    /// <summary>
    /// Launches a pooled round driven by APDS_Engine_V2. All settings are written before
    /// SetActive(true), so any OnEnable on the copy, which Unity runs during activation, sees this
    /// shot's damage, speed, owner flag, tag and penetration rather than the previous shot's.
    /// </summary>
    public void ShootAPDS(Transform Shootpos, float damage,float Penetra, bool isplayershot, string shoottag, float MoveSpeed)
    {
        // Cleared first, since Cached still holds whatever copy the last pooling call picked.
        Cached = null;

        // First-fit search: the lowest-keyed inactive copy is reused, so the pool grows only when
        // every copy already in it is active.
        for (int i = 0; i < D_APDS.Count; i++)
        {
            if (!D_APDS[i].activeInHierarchy)
            {
                Cached = D_APDS[i].transform;
                break;
            }
        }

        // No free copy: clone the prefab and store it under key Count; with copies 0 to 3 busy,
        // the new one gets key 4.
        if (Cached == null)
        {
            Cached = Instantiate(APDS).transform;
            D_APDS.Add(D_APDS.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<APDS_Engine_V2>();
        // The body is made kinematic on each launch, whatever state a reused copy was left in.
        RunObj.GetComponent<Rigidbody>().isKinematic = true;
        RunObj.Damage = damage;
        RunObj.MoveSpeed = MoveSpeed;
        RunObj.IsPlayerShot = isplayershot;
        RunObj.shoottag = shoottag;
        RunObj.Penetration = Penetra;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        // Activation comes last, after the copy is placed at Shootpos, so it never becomes active
        // at its old position.
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same path as ShootAPDS on its own pool, cloning SPEC; the copies are still set up through
    /// APDS_Engine_V2.
    /// </summary>
    public void ShootSPEC(Transform Shootpos, float damage, float Penetra, bool isplayershot, string shoottag, float MoveSpeed)
    {
        Cached = null;

        for (int i = 0; i < D_SPEC.Count; i++)
        {
            if (!D_SPEC[i].activeInHierarchy)
            {
                Cached = D_SPEC[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(SPEC).transform;
            D_SPEC.Add(D_SPEC.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<APDS_Engine_V2>();
        RunObj.GetComponent<Rigidbody>().isKinematic = true;
        RunObj.Damage = damage;
        RunObj.MoveSpeed = MoveSpeed;
        RunObj.IsPlayerShot = isplayershot;
        RunObj.shoottag = shoottag;
        RunObj.Penetration = Penetra;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Like ShootAPDS on the MGBullet pool, plus a random spread taken from accuracy.
    /// </summary>
    public void ShootMGBullet(Transform Shootpos, float damage, float Penetra, bool isplayershot, string shoottag, float MoveSpeed, float accuracy)
    {
        Cached = null;

        for (int i = 0; i < D_MGBullet.Count; i++)
        {
            if (!D_MGBullet[i].activeInHierarchy)
            {
                Cached = D_MGBullet[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(MGBullet).transform;
            D_MGBullet.Add(D_MGBullet.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<APDS_Engine_V2>();
        RunObj.GetComponent<Rigidbody>().isKinematic = true;
        RunObj.Damage = damage;
        RunObj.MoveSpeed = MoveSpeed;
        RunObj.IsPlayerShot = isplayershot;
        RunObj.shoottag = shoottag;
        RunObj.Penetration = Penetra;
        Cached.position = Shootpos.position;
        // One random value in [-accuracy, accuracy] is added to all three Euler angles alike;
        // accuracy 2 and a roll of 1.5 turn shooter angles (0, 90, 0) into (1.5, 91.5, 1.5).
        // accuracy 0 gives no spread.
        Cached.eulerAngles = Shootpos.eulerAngles + Vector3.one * Random.Range(-accuracy, accuracy);
            Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places a HEAT copy using the position and rotation of the given transform, copied once at
    /// this moment. Shares D_HEAT with the overload below.
    /// </summary>
    public void ShootHEAT(Transform target, float damage, bool isplayershot)
    {
        Cached = null;

        for (int i = 0; i < D_HEAT.Count; i++)
        {
            if (!D_HEAT[i].activeInHierarchy)
            {
                Cached = D_HEAT[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(HEAT).transform;
            D_HEAT.Add(D_HEAT.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<HEAT_Engine>();
        RunObj.Damage = damage;
        RunObj.IsPlayerShot = isplayershot;
        Cached.position = target.position;
        Cached.rotation = target.rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// This overload has no player flag, so a reused copy takes the prefab's IsPlayerShot, as a new
    /// copy does.
    /// </summary>
    public void ShootHEAT(Vector3 position, Quaternion rotation, float damage)
    {
        Cached = null;

        for (int i = 0; i < D_HEAT.Count; i++)
        {
            if (!D_HEAT[i].activeInHierarchy)
            {
                Cached = D_HEAT[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(HEAT).transform;
            D_HEAT.Add(D_HEAT.Count, Cached.gameObject);
        }

        var RunObj = Cached.GetComponent<HEAT_Engine>();
        RunObj.Damage = damage;
        RunObj.IsPlayerShot = HEAT.GetComponent<HEAT_Engine>().IsPlayerShot;
        Cached.position = position;
        Cached.rotation = rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shorthand for the full overload with the stun flag set to false.
    /// </summary>
    public void ShootHE(Transform Shootpos, float damage, int damagerange, AIType targetype, bool isplayershot, float MoveSpeed)
    {
        ShootHE(Shootpos, damage, damagerange, targetype, isplayershot, MoveSpeed, false);
    }

    /// <summary>
    /// Launches an HE_Engine_V2 copy; damage, speed, owner flag, radius, target type and the
    /// immediate-stun flag are each written on every call, before activation.
    /// </summary>
    public void ShootHE(Transform Shootpos, float damage, int damagerange, AIType targetype, bool isplayershot, float MoveSpeed,bool IsStunned)
    {
        Cached = null;

        for (int i = 0; i < D_HE.Count; i++)
        {
            if (!D_HE[i].activeInHierarchy)
            {
                Cached = D_HE[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(HE).transform;
            D_HE.Add(D_HE.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<HE_Engine_V2>();
        RunObj.GetComponent<Rigidbody>().isKinematic = true;
        RunObj.Damage = damage;
        RunObj.MoveSpeed = MoveSpeed;
        RunObj.IsPlayerShot = isplayershot;
        RunObj.DamageRange = damagerange;
        RunObj.TargetType = targetype;
        RunObj.StunImmediate = IsStunned;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places cover smoke with both position and rotation taken from target.
    /// </summary>
    public void ShootCoverSmoke(Transform target)
    {
        Cached = null;

        for (int i = 0; i < D_CoverSmoke.Count; i++)
        {
            if (!D_CoverSmoke[i].activeInHierarchy)
            {
                Cached = D_CoverSmoke[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(CoverSmoke).transform;
            D_CoverSmoke.Add(D_CoverSmoke.Count, Cached.gameObject);
        }

        Cached.position = target.position;
        Cached.rotation = target.rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets only the position, so a reused copy keeps the rotation it last had and a new copy keeps
    /// the prefab's; it shares D_CoverSmoke with the overload above.
    /// </summary>
    public void ShootCoverSmoke(Vector3 position)
    {
        Cached = null;

        for (int i = 0; i < D_CoverSmoke.Count; i++)
        {
            if (!D_CoverSmoke[i].activeInHierarchy)
            {
                Cached = D_CoverSmoke[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(CoverSmoke).transform;
            D_CoverSmoke.Add(D_CoverSmoke.Count, Cached.gameObject);
        }

        Cached.position = position;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Throws a grenade from Origin. The force is direction scaled by a random 1 to 2, plus one
    /// unit up, times 50: direction (1, 0, 0) with a roll of 1.5 gives (1.5, 1, 0) × 50 = (75, 50,
    /// 0). direction is not normalised here, so a longer vector throws harder.
    /// </summary>
    public void ThrowSmokeGrenade(Vector3 Origin,Vector3 direction)
    {
        Cached = null;

        for (int i = 0; i < D_SmokeGrenade.Count; i++)
        {
            if (!D_SmokeGrenade[i].activeInHierarchy)
            {
                Cached = D_SmokeGrenade[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            // A new copy starts at Origin with the prefab's rotation; a reused one keeps its own
            // rotation, as only the position is written below.
            Cached = Instantiate(SmokeGrenade, Origin, SmokeGrenade.transform.rotation).transform;
            D_SmokeGrenade.Add(D_SmokeGrenade.Count, Cached.gameObject);
        }

        Cached.position = Origin;
        Cached.gameObject.SetActive(true);
        // The force is applied after the copy is moved to Origin and activated.
        Cached.GetComponent<Rigidbody>().AddForce((direction * Random.Range(1f, 2f) + Vector3.up) * 50f);

    }

    /// <summary>
    /// Same throw from posAndDirect's position along its forward axis; forward has unit length, so
    /// the strength depends only on the roll, e.g. roll 2 gives (2 × forward + up) × 50.
    /// </summary>
    public void ThrowSmokeGrenade(Transform posAndDirect)
    {
        Cached = null;

        for (int i = 0; i < D_SmokeGrenade.Count; i++)
        {
            if (!D_SmokeGrenade[i].activeInHierarchy)
            {
                Cached = D_SmokeGrenade[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(SmokeGrenade).transform;
            D_SmokeGrenade.Add(D_SmokeGrenade.Count, Cached.gameObject);
        }

        Cached.position = posAndDirect.position;
        Cached.gameObject.SetActive(true);
        Cached.GetComponent<Rigidbody>().AddForce((posAndDirect.forward * Random.Range(1f, 2f) + Vector3.up) * 50f);

    }

    /// <summary>
    /// Activates a green flare and returns its pool key for StopGreenSmokeFlare. indx is
    /// overwritten on both the reuse and the clone path, so the return value is always the key of
    /// the copy just activated.
    /// </summary>
    public int ThrowGreenSmokeFlare(Vector3 Origin,Vector3 euler)
    {

        int indx = 0;
        Cached = null;

        for (int i = 0; i < D_GreenSmokeFlare.Count; i++)
        {
            if (!D_GreenSmokeFlare[i].activeInHierarchy)
            {
                Cached = D_GreenSmokeFlare[i].transform;
                indx = i;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(GreenSmokeFlare).transform;
            // Key taken before Add, because Add makes Count one larger; with three copies stored,
            // the new one is key 3.
            indx = D_GreenSmokeFlare.Count;
            D_GreenSmokeFlare.Add(D_GreenSmokeFlare.Count, Cached.gameObject);
        }

        Cached.position = Origin;
        Cached.eulerAngles = euler;
        Cached.gameObject.SetActive(true);

        return indx;

    }

    /// <summary>
    /// Stops the particles of the flare under index; the object is not deactivated here, so it
    /// stays out of the free pool until it is deactivated elsewhere. An index that is not a key
    /// makes the dictionary throw KeyNotFoundException.
    /// </summary>
    public void StopGreenSmokeFlare(int index)
    {
        D_GreenSmokeFlare[index].GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// Unlike the green flare, the position comes from a ground raycast rather than from Origin
    /// directly.
    /// </summary>
    public int ThrowRedSmokeFlare(Vector3 Origin, Vector3 euler)
    {
        int indx = 0;
        Cached = null;

        for (int i = 0; i < D_RedSmokeFlare.Count; i++)
        {
            if (!D_RedSmokeFlare[i].activeInHierarchy)
            {
                Cached = D_RedSmokeFlare[i].transform;
                indx = i;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(RedSmokeFlare).transform;
            // Key taken before Add, as in the green flare.
            indx = D_RedSmokeFlare.Count;
            D_RedSmokeFlare.Add(D_RedSmokeFlare.Count, Cached.gameObject);
        }


        RaycastHit hit;

        // The cast starts 50 units above Origin and reaches 100 units down, so it finds ground
        // within 50 units above or below Origin on SmokeCastMask. When nothing is hit, the flare
        // stays inactive and -1 is returned, so no later stop call reaches the idle copy.
        if (Physics.Raycast(Origin + Vector3.up * 50, Vector3.down, out hit, 100, SmokeCastMask))
        {
            // The hit point replaces Origin: Origin (10, 3, 10) over ground at height 0 gives (10,
            // 0, 10).
            Cached.position = hit.point;
            Cached.eulerAngles = euler;
            Cached.gameObject.SetActive(true);
        }
        else
        {
            indx = -1;
        }

        return indx;
    }

    /// <summary>
    /// Stops the red flare under the index ThrowRedSmokeFlare returned.
    /// </summary>
    public void StopRedSmokeFlare(int index)
    {
        // -1 is a throw that missed the ground: there is no flare to stop.
        if (index >= 0)
            D_RedSmokeFlare[index].GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// Guided launch at a GameObject target through ATGM_Engine. Shares D_ATGM with the overload
    /// below, so a copy may last have been set up by either one.
    /// </summary>
    public void ShootATGM(Transform Shootpos, float damage, int damageRange, float movespeed, bool isplayershot, string shoottag, GameObject target)
    {
        Cached = null;

        for (int i = 0; i < D_ATGM.Count; i++)
        {
            if (!D_ATGM[i].activeInHierarchy)
            {
                Cached = D_ATGM[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ATGM).transform;
            D_ATGM.Add(D_ATGM.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<ATGM_Engine>();
        RunObj.Damage = damage;
        RunObj.MoveSpeed = movespeed;
        RunObj.DamageRange = damageRange;
        RunObj.Target = target;
        RunObj.IsPlayerShot = isplayershot;

        // Each launch resets the body to kinematic and then places the copy before activating it.
        Cached.GetComponent<Rigidbody>().isKinematic = true;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Launch aimed at a fixed world point given as TargetPos.
    /// </summary>
    public void ShootATGM(Transform Shootpos, float damage, int damageRange, float movespeed, bool isplayershot, string shoottag, Vector3 targetpos)
    {
        Cached = null;

        for (int i = 0; i < D_ATGM.Count; i++)
        {
            if (!D_ATGM[i].activeInHierarchy)
            {
                Cached = D_ATGM[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ATGM).transform;
            D_ATGM.Add(D_ATGM.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<ATGM_Engine>();
        RunObj.Damage = damage;
        RunObj.MoveSpeed = movespeed;
        RunObj.DamageRange = damageRange;
        RunObj.IsPlayerShot = isplayershot;

        Cached.GetComponent<Rigidbody>().isKinematic = true;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        // TargetPos is written after placement but still before SetActive, so the copy holds it
        // when it becomes active.
        RunObj.TargetPos = targetpos;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Launches a Tomahawk copy through ATGM_Engine with damage, radius, owner flag, target type
    /// and a fixed target point; position and rotation are passed as values rather than a
    /// Transform.
    /// </summary>
    public void ShootTomahawk(Vector3 Shootpos, Quaternion ShootRotation, float damage, int range, bool isplayershot, Vector3 targetpos, AIType targettype)
    {
        Cached = null;

        for (int i = 0; i < D_Tomahawk.Count; i++)
        {
            if (!D_Tomahawk[i].activeInHierarchy)
            {
                Cached = D_Tomahawk[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Tomahawk).transform;
            D_Tomahawk.Add(D_Tomahawk.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<ATGM_Engine>();
        RunObj.Damage = damage;
        RunObj.DamageRange = range;
        RunObj.IsPlayerShot = isplayershot;
        RunObj.TargetType = targettype;
        RunObj.TargetPos = targetpos;

        Cached.GetComponent<Rigidbody>().isKinematic = true;
        Cached.position = Shootpos;
        Cached.rotation = ShootRotation;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Same launch aimed at a GameObject; both Tomahawk overloads share D_Tomahawk.
    /// </summary>
    public void ShootTomahawk(Vector3 Shootpos, Quaternion ShootRotation, float damage, int range, bool isplayershot, GameObject target, AIType targettype)
    {
        Cached = null;

        for (int i = 0; i < D_Tomahawk.Count; i++)
        {
            if (!D_Tomahawk[i].activeInHierarchy)
            {
                Cached = D_Tomahawk[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Tomahawk).transform;
            D_Tomahawk.Add(D_Tomahawk.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<ATGM_Engine>();
        RunObj.Damage = damage;
        RunObj.DamageRange = range;
        RunObj.IsPlayerShot = isplayershot;
        RunObj.TargetType = targettype;
        RunObj.Target = target;

        Cached.GetComponent<Rigidbody>().isKinematic = true;
        Cached.position = Shootpos;
        Cached.rotation = ShootRotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the launch effect at Position with EulerAngle; only the transform and active state are
    /// set.
    /// </summary>
    public void CreateRocketShootEffect(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_RocketShootEffect.Count; i++)
        {
            if (!D_RocketShootEffect[i].activeInHierarchy)
            {
                Cached = D_RocketShootEffect[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(RocketShootEffect).transform;
            D_RocketShootEffect.Add(D_RocketShootEffect.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);


    }

    /// <summary>
    /// Shows the ATGM impact effect; only the transform and active state are set.
    /// </summary>
    public void CreateATGMHitEffect(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_ATGMHitEffect.Count; i++)
        {
            if (!D_ATGMHitEffect[i].activeInHierarchy)
            {
                Cached = D_ATGMHitEffect[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ATGMHitEffect).transform;
            D_ATGMHitEffect.Add(D_ATGMHitEffect.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Three overloads share D_ArtilleryShell and differ only in how orientation is given: a
    /// Transform, a Quaternion or Euler angles. Damage, radius and owner flag are written on every
    /// call.
    /// </summary>
    public void ShootArtilleryShell(Transform Shootpos, float damage, int range, bool isplayershot)
    {
        Cached = null;

        for (int i = 0; i < D_ArtilleryShell.Count; i++)
        {
            if (!D_ArtilleryShell[i].activeInHierarchy)
            {
                Cached = D_ArtilleryShell[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ArtilleryShell).transform;
            D_ArtilleryShell.Add(D_ArtilleryShell.Count, Cached.gameObject);
        }

        var RunObj = Cached.GetComponent<ArtilleryShell_Engine>();
        RunObj.Damage = damage;
        RunObj.DamageRange = range;
        RunObj.IsPlayerShot = isplayershot;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Orientation given as a Quaternion.
    /// </summary>
    public void ShootArtilleryShell(Vector3 Shootpos,Quaternion ShootRota, float damage, int range, bool isplayershot)
    {
        Cached = null;

        for (int i = 0; i < D_ArtilleryShell.Count; i++)
        {
            if (!D_ArtilleryShell[i].activeInHierarchy)
            {
                Cached = D_ArtilleryShell[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ArtilleryShell).transform;
            D_ArtilleryShell.Add(D_ArtilleryShell.Count, Cached.gameObject);
        }

        var RunObj = Cached.GetComponent<ArtilleryShell_Engine>();
        RunObj.Damage = damage;
        RunObj.DamageRange = range;
        RunObj.IsPlayerShot = isplayershot;
        Cached.position = Shootpos;
        Cached.rotation = ShootRota;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Orientation given as Euler angles.
    /// </summary>
    public void ShootArtilleryShell(Vector3 Shootpos, Vector3 Shootangle, float damage, int range, bool isplayershot)
    {
        Cached = null;

        for (int i = 0; i < D_ArtilleryShell.Count; i++)
        {
            if (!D_ArtilleryShell[i].activeInHierarchy)
            {
                Cached = D_ArtilleryShell[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ArtilleryShell).transform;
            D_ArtilleryShell.Add(D_ArtilleryShell.Count, Cached.gameObject);
        }

        var RunObj = Cached.GetComponent<ArtilleryShell_Engine>();
        RunObj.Damage = damage;
        RunObj.DamageRange = range;
        RunObj.IsPlayerShot = isplayershot;
        Cached.position = Shootpos;
        Cached.eulerAngles = Shootangle;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Smoke shells get no component setup; only position and rotation are set before activation.
    /// </summary>
    public void ShootSmokeArtilleryShell(Vector3 Shootpos, Quaternion ShootRota)
    {
        Cached = null;

        for (int i = 0; i < D_SmokeArtilleryShell.Count; i++)
        {
            if (!D_SmokeArtilleryShell[i].activeInHierarchy)
            {
                Cached = D_SmokeArtilleryShell[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(SmokeArtilleryShell).transform;
            D_SmokeArtilleryShell.Add(D_SmokeArtilleryShell.Count, Cached.gameObject);
        }

        Cached.position = Shootpos;
        Cached.rotation = ShootRota;
        Cached.gameObject.SetActive(true);
    }


    /// <summary>
    /// Same as above with orientation given as Euler angles; shares D_SmokeArtilleryShell.
    /// </summary>
    public void ShootSmokeArtilleryShell(Vector3 Shootpos, Vector3 Shootangle)
    {
        Cached = null;

        for (int i = 0; i < D_SmokeArtilleryShell.Count; i++)
        {
            if (!D_SmokeArtilleryShell[i].activeInHierarchy)
            {
                Cached = D_SmokeArtilleryShell[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(SmokeArtilleryShell).transform;
            D_SmokeArtilleryShell.Add(D_SmokeArtilleryShell.Count, Cached.gameObject);
        }

        Cached.position = Shootpos;
        Cached.eulerAngles = Shootangle;
        Cached.gameObject.SetActive(true);
    }


    /// <summary>
    /// Shows the artillery impact effect at Position with EulerAngle.
    /// </summary>
    public void CreateArtilleryHitEffect(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_ArtilleryHitEffect.Count; i++)
        {
            if (!D_ArtilleryHitEffect[i].activeInHierarchy)
            {
                Cached = D_ArtilleryHitEffect[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ArtilleryHitEffect).transform;
            D_ArtilleryHitEffect.Add(D_ArtilleryHitEffect.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Draws from its own pool but is driven by ATGM_Engine like the ATGM; only Damage and Target
    /// are written, so other engine fields keep whatever values the copy already holds.
    /// </summary>
    public void ShootFighterRocket(Transform Shootpos, float damage, GameObject target)
    {
        Cached = null;

        for (int i = 0; i < D_FighterRocket.Count; i++)
        {
            if (!D_FighterRocket[i].activeInHierarchy)
            {
                Cached = D_FighterRocket[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(FighterRocket).transform;
            D_FighterRocket.Add(D_FighterRocket.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<ATGM_Engine>();
        RunObj.Damage = damage;
        RunObj.Target = target;

        Cached.GetComponent<Rigidbody>().isKinematic = true;
        Cached.position = Shootpos.position;
        Cached.rotation = Shootpos.rotation;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Spawns an A10 copy 10 units above StartPoint and returns its Fighter_Behaviour so the caller
    /// can direct it; StartPoint (5, 0, 5) puts it at (5, 10, 5). Rotation is not written, so a new
    /// copy has the prefab's rotation.
    /// </summary>
    public Fighter_Behaviour CallInA10Fighter(Vector3 StartPoint, Transform originpoint, bool IsplayerFigher)
    {

        Cached = null;

        for (int i = 0; i < D_A10Fighter.Count; i++)
        {
            if (!D_A10Fighter[i].activeInHierarchy)
            {
                Cached = D_A10Fighter[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(A10Fighter).transform;
            D_A10Fighter.Add(D_A10Fighter.Count, Cached.gameObject);
        }

        Cached.position = new Vector3(StartPoint.x, StartPoint.y + 10, StartPoint.z);
        var RunObj = Cached.GetComponent<Fighter_Behaviour>();
        RunObj.OriginPoint = originpoint;
        RunObj.IsPlayerFighter = IsplayerFigher;
        Cached.gameObject.SetActive(true);
        return Cached.GetComponent<Fighter_Behaviour>();
    }

    /// <summary>
    /// Same as CallInA10Fighter, drawing from the TyphoonFighter pool.
    /// </summary>
    public Fighter_Behaviour CallInFighter(Vector3 StartPoint, Transform originpoint,bool isplayerfighter)
    {
        Cached = null;

        for (int i = 0; i < D_TyphoonFighter.Count; i++)
        {
            if (!D_TyphoonFighter[i].activeInHierarchy)
            {
                Cached = D_TyphoonFighter[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(TyphoonFighter).transform;
            D_TyphoonFighter.Add(D_TyphoonFighter.Count, Cached.gameObject);
        }

        Cached.position = new Vector3(StartPoint.x, StartPoint.y + 10, StartPoint.z);
        var RunObj = Cached.GetComponent<Fighter_Behaviour>();
        RunObj.OriginPoint = originpoint;
        RunObj.IsPlayerFighter = isplayerfighter;
        Cached.gameObject.SetActive(true);

        return Cached.GetComponent<Fighter_Behaviour>();
    }

    /// <summary>
    /// Returns the marker's Transform so the caller can move it or deactivate it, which frees it
    /// for reuse.
    /// </summary>
    public Transform CreateMarker(Vector3 Position)
    {
        Cached = null;

        for (int i = 0; i < D_Marker.Count; i++)
        {
            if (!D_Marker[i].activeInHierarchy)
            {
                Cached = D_Marker[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Marker).transform;
            D_Marker.Add(D_Marker.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.gameObject.SetActive(true);
        return Cached;
    }


    /// <summary>
    /// Shows a numeric popup near Origin; Annouce(value) is called on the copy before it is placed
    /// and activated.
    /// </summary>
    public void CreateDMAnnouce(Transform Origin,int value)
    {
        Cached = null;

        for (int i = 0; i < D_DMAnnouce.Count; i++)
        {
            if (!D_DMAnnouce[i].activeInHierarchy)
            {
                Cached = D_DMAnnouce[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(DMAnnouce).transform;
            D_DMAnnouce.Add(D_DMAnnouce.Count, Cached.gameObject);
        }

        Cached.GetComponent<DamageAnnouce_Engine>().Annouce(value);
        // Random.Range with int arguments excludes the upper bound, so the x and z offsets are
        // whole numbers from -3 to 2 and y from 0 to 2; rolls -3, 2 and 1 place it at Origin +
        // (-3, 2, 1).
        Cached.position = Origin.position + new Vector3(Random.Range(-3, 3), Random.Range(0, 3),Random.Range(-3,3));
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Text version of CreateDMAnnouce sharing D_DMAnnouce, so one copy may show a number on one
    /// use and text on the next.
    /// </summary>
    public void CreateAnnouce(Transform Origin,string text)
    {
        Cached = null;

        for (int i = 0; i < D_DMAnnouce.Count; i++)
        {
            if (!D_DMAnnouce[i].activeInHierarchy)
            {
                Cached = D_DMAnnouce[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(DMAnnouce).transform;
            D_DMAnnouce.Add(D_DMAnnouce.Count, Cached.gameObject);
        }

        Cached.GetComponent<DamageAnnouce_Engine>().Annouce(text);
        Cached.position = Origin.position + new Vector3(Random.Range(-3, 3), Random.Range(0, 3), Random.Range(-3, 3));
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows a hit-direction indicator under a UI parent: the copy is reparented, put on its anchor
    /// and reset with damage, direction and camplacement before activation.
    /// </summary>
    public void CreateShootDirection(Transform parent,Transform camplacement,Vector2 direction, int damage, float duration)
    {
        Cached = null;

        for (int i = 0; i < D_ShootDirection.Count; i++)
        {
            if (!D_ShootDirection[i].activeInHierarchy)
            {
                Cached = D_ShootDirection[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ShootDirection).transform;
            D_ShootDirection.Add(D_ShootDirection.Count, Cached.gameObject);
        }

        // SetParent keeps the world position by default, so anchoredPosition is zeroed next to put
        // the copy on its anchor inside parent.
        Cached.SetParent(parent);
        Cached.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        Cached.GetComponent<DamDirection_Engine>().ResetProperty(damage, direction,camplacement);
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Merges a hit into an indicator already showing. The first active copy, in key order, whose
    /// CalculateDirectionAngleWith(direction) is below 10 gets the damage added and its colour
    /// reset, and true is returned. false means no active copy matched and nothing changed.
    /// </summary>
    public bool CheckShootDirectionAppear(Vector2 direction,int damage)
    {
        for (int i = 0; i < D_ShootDirection.Count; i++)
        {
            if (D_ShootDirection[i].activeInHierarchy)
            {
                DamDirection_Engine obj = D_ShootDirection[i].GetComponent<DamDirection_Engine>();
                // Strictly below 10: a result of exactly 10 does not merge, and only the first
                // match is updated even if later ones would pass.
                if (obj.CalculateDirectionAngleWith(direction) < 10)
                {
                    obj.AddDam(damage);
                    obj.ResetColor();
                    return true;
                }
            }
        }

        return false;
        
    }

    /// <summary>
    /// Uses HE_Engine with a float Range, unlike ShootHE, which sets HE_Engine_V2 with an int
    /// DamageRange.
    /// </summary>
    public void ShootHEBarrage(Vector3 position,Quaternion rotation, float damage, float range)
    {

        Cached = null;

        for (int i = 0; i < D_HEBarrage.Count; i++)
        {
            if (!D_HEBarrage[i].activeInHierarchy)
            {
                Cached = D_HEBarrage[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(HEBarrage).transform;
            D_HEBarrage.Add(D_HEBarrage.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<HE_Engine>();
        RunObj.Damage = damage;
        RunObj.Range = range;
        Cached.position = position;
        Cached.rotation = rotation;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Places a pit copy at position with a random square size.
    /// </summary>
    public void CreateBombPit(Vector3 position,int minsize,int maxsize)
    {

        Cached = null;

        for (int i = 0; i < D_BombPit.Count; i++)
        {
            if (!D_BombPit[i].activeInHierarchy)
            {
                Cached = D_BombPit[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(BombPit).transform;
            D_BombPit.Add(D_BombPit.Count, Cached.gameObject);
        }

        // Raised 0.2 above the given point: position (4, 1, 4) becomes (4, 1.2, 4).
        Cached.position = new Vector3(position.x,position.y+0.2f,position.z);
        // The int Random.Range excludes maxsize: minsize 2 and maxsize 5 give 2, 3 or 4, and equal
        // bounds return minsize.
        int scale = Random.Range(minsize, maxsize);
        // Only x and y take the random size, with z kept at 1, so the pit grows in its own plane.
        Cached.localScale = new Vector3(scale, scale, 1);
        Cached.gameObject.SetActive(true);

    }
    
    /// <summary>
    /// Same sizing as CreateBombPit but placed exactly at position; rotation is not written.
    /// </summary>
    public void CreateIncendinaryArea(Vector3 position,int minsize,int maxsize)
    {

        Cached = null;

        for (int i = 0; i < D_IncendinaryArea.Count; i++)
        {
            if (!D_IncendinaryArea[i].activeInHierarchy)
            {
                Cached = D_IncendinaryArea[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(IncendinaryArea).transform;
            D_IncendinaryArea.Add(D_IncendinaryArea.Count, Cached.gameObject);
        }

        Cached.position = position;
        int scale = Random.Range(minsize, maxsize);
        Cached.localScale = new Vector3(scale, scale, 1);
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Places the electric effect at position; rotation is not written.
    /// </summary>
    public void CreateElectricEffect(Vector3 position)
    {
       Cached = null;

        for (int i = 0; i < D_ElectricEffect.Count; i++)
        {
            if (!D_ElectricEffect[i].activeInHierarchy)
            {
                Cached = D_ElectricEffect[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(ElectricEffect).transform;
            D_ElectricEffect.Add(D_ElectricEffect.Count, Cached.gameObject);
        }

        Cached.position = position;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// List pool of repair kits. A new kit is cloned at DropPos; then, on either path, SetUpRepair
    /// on the first child's RepairCore_Engine gives it repairAmount as RepairType.Amount before
    /// activation.
    /// </summary>
    public void CreateRepairKit(Transform DropPos,float repairAmount)
    {
       Cached = null;

        for (int i = 0; i < D_RepairKit.Count; i++)
        {
            // Destroyed kits stay in the list as entries that test false; they are skipped and
            // never reused.
            if (!D_RepairKit[i])
                continue;
            if (!D_RepairKit[i].activeInHierarchy)
            {
                Cached = D_RepairKit[i].transform;
                break;
            }
        }

        if(Cached == null)
        {
            Cached = Instantiate(RepairKit, DropPos.position, DropPos.rotation).transform;
            D_RepairKit.Add(Cached.gameObject);
        }

        // A reused kit is placed at DropPos and given repairAmount, as a new one is.
        Cached.position = DropPos.position;
        Cached.rotation = DropPos.rotation;
        // Child 0 of the kit must carry RepairCore_Engine.
        Cached.GetChild(0).GetComponent<RepairCore_Engine>().SetUpRepair(repairAmount, RepairCore_Engine.RepairType.Amount);
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Drops a parachute mine at DropPos with its rotation reset to zero on each use.
    /// </summary>
    public void CreateMineParachute(Vector3 DropPos)
    {
        Cached = null;
        
        for (int i = 0; i < D_MineParachute.Count; i++)
        {
            // Destroyed entries test false and are skipped.
            if (!D_MineParachute[i])
                continue;
            if (!D_MineParachute[i].activeInHierarchy)
            {
                Cached = D_MineParachute[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(MineParachute).transform;
            D_MineParachute.Add(Cached.gameObject);
        }

        Cached.position = DropPos;
        Cached.eulerAngles = Vector3.zero;

        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Attaches the effect to par and returns it so the caller can later deactivate it, which frees
    /// it for reuse.
    /// </summary>
    public Transform CreateInvincibleEffect(Transform par)
    {
        Cached = null;

        int i= 0;
        for (i = 0; i < D_InvincibleEffect.Count; i++)
        {
            if (!D_InvincibleEffect[i])
                continue;
            if (!D_InvincibleEffect[i].activeInHierarchy)
            {
                Cached = D_InvincibleEffect[i].transform;
                break;
            }


        }

        if (Cached == null)
        {
            Cached = Instantiate(InvincibleEffect).transform;
            D_InvincibleEffect.Add(Cached.gameObject);
        }

        // Setting parent keeps the world position, so localPosition is zeroed afterwards to centre
        // the effect on par.
        Cached.parent = par;
        Cached.localPosition = Vector3.zero;
        Cached.gameObject.SetActive(true);

        return Cached;
    }

    /// <summary>
    /// Places the effect at pos and returns its Transform; destroyed list entries are skipped in
    /// the search.
    /// </summary>
    public Transform CreateElectricExploseEffect(Vector3 pos)
    {
        Cached = null;

        int i = 0;
        for (i = 0; i < D_ElectricExploseEffect.Count; i++)
        {
            if (!D_ElectricExploseEffect[i])
                continue;
            if (!D_ElectricExploseEffect[i].activeInHierarchy)
            {
                Cached = D_ElectricExploseEffect[i].transform;
                break;
            }


        }

        if (Cached == null)
        {
            Cached = Instantiate(ElectricExploseEffect).transform;
            D_ElectricExploseEffect.Add(Cached.gameObject);
        }

        Cached.position = pos;
        Cached.gameObject.SetActive(true);

        return Cached;
    }
    

    /// <summary>
    /// Releases a Bomb_Engine copy with its bomb type, damage, radius and target type, placed by
    /// position and rotation.
    /// </summary>
    public void DropBomb(Vector3 position, Quaternion rotation, float damage, int range, AIType targettype, BombType typeofbomb)
    {
        Cached = null;

        for (int i = 0; i < D_Bomb.Count; i++)
        {
            if (!D_Bomb[i].activeInHierarchy)
            {
                Cached = D_Bomb[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Bomb).transform;
            D_Bomb.Add(D_Bomb.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<Bomb_Engine>();
        RunObj.TypeOfBomb = typeofbomb;
        RunObj.Damage = damage;
        RunObj.DamageRange = range;
        RunObj.TargetType = targettype;
        Cached.position = position;
        Cached.rotation = rotation;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Shows the medium bomb impact effect at Position with EulerAngle.
    /// </summary>
    public void CreateBombMediumHitEffect(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_BombMediumHitEffect.Count; i++)
        {
            if (!D_BombMediumHitEffect[i].activeInHierarchy)
            {
                Cached = D_BombMediumHitEffect[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(BombMediumHitEffect).transform;
            D_BombMediumHitEffect.Add(D_BombMediumHitEffect.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the small explosion at position; rotation is not written.
    /// </summary>
    public void CreateSmallExplosion(Vector3 position)
    {
        Cached = null;

        for (int i = 0; i < D_SmallExplosion.Count; i++)
        {
            if (!D_SmallExplosion[i].activeInHierarchy)
            {
                Cached = D_SmallExplosion[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(SmallExplosion).transform;
            D_SmallExplosion.Add(D_SmallExplosion.Count, Cached.gameObject);
        }

        Cached.position = position;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets damage per second, radius and duration on Phosphoric_Area_Engine, and resets the
    /// rotation to zero so a reused copy does not keep an earlier tilt.
    /// </summary>
    public void CreatePhosphoricArea(Vector3 position,float dampersec,int damrange,int duration)
    {
        Cached = null;

        for (int i = 0; i < D_PhosphoricArea.Count; i++)
        {
            if (!D_PhosphoricArea[i].activeInHierarchy)
            {
                Cached = D_PhosphoricArea[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(PhosphoricArea).transform;
            D_PhosphoricArea.Add(D_PhosphoricArea.Count, Cached.gameObject);
        }

        var RunObj = Cached.GetComponent<Phosphoric_Area_Engine>();
        RunObj.DamPerSec = dampersec;
        RunObj.DamRange = damrange;
        RunObj.Duration = duration;
        Cached.position = position;
        Cached.eulerAngles = Vector3.zero;
        Cached.gameObject.SetActive(true);

    }

    /// <summary>
    /// Shares D_Mine with CreateMine. The force uses 200 instead of the grenade's 50: direction (0,
    /// 0, 1) with roll 1 gives (0, 1, 1) × 200 = (0, 200, 200).
    /// </summary>
    public void ThrowMine(Vector3 Origin,Vector3 direction)
    {
        Cached = null;

        for (int i = 0; i < D_Mine.Count; i++)
        {
            if (!D_Mine[i].activeInHierarchy)
            {
                Cached = D_Mine[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Mine).transform;
            D_Mine.Add(D_Mine.Count, Cached.gameObject);
        }

        Cached.position = Origin;
        Cached.gameObject.SetActive(true);
        Cached.GetComponent<Rigidbody>().AddForce((direction * Random.Range(1f, 2f) + Vector3.up) * 200f);

    }

    /// <summary>
    /// Same throw from posAndDirect's position along its forward axis.
    /// </summary>
    public void ThrowMine(Transform posAndDirect)
    {
        Cached = null;

        for (int i = 0; i < D_Mine.Count; i++)
        {
            if (!D_Mine[i].activeInHierarchy)
            {
                Cached = D_Mine[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Mine).transform;
            D_Mine.Add(D_Mine.Count, Cached.gameObject);
        }

        Cached.position = posAndDirect.position;
        Cached.gameObject.SetActive(true);
        Cached.GetComponent<Rigidbody>().AddForce((posAndDirect.forward * Random.Range(1f, 2f) + Vector3.up) * 200f);

    }

    /// <summary>
    /// Places a mine at Position with Euler and applies no force; a copy last used by a throw is
    /// simply moved here.
    /// </summary>
    public void CreateMine(Vector3 Position, Vector3 Euler)
    {
        Cached = null;

        for (int i = 0; i < D_Mine.Count; i++)
        {
            if (!D_Mine[i].activeInHierarchy)
            {
                Cached = D_Mine[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(Mine).transform;
            D_Mine.Add(D_Mine.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = Euler;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fighter cannon round through APDS_Engine_V2; only damage, speed and penetration are written,
    /// before placement and activation.
    /// </summary>
    public void ShootFighterAP(Vector3 Shootpos,Quaternion ShootRota,float damage, float Penetra, float MoveSpeed)
    {
        Cached = null;

        for (int i = 0; i < D_FighterAP.Count; i++)
        {
            if (!D_FighterAP[i].activeInHierarchy)
            {
                Cached = D_FighterAP[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(FighterAP).transform;
            D_FighterAP.Add(D_FighterAP.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<APDS_Engine_V2>();
        RunObj.GetComponent<Rigidbody>().isKinematic = true;
        RunObj.Damage = damage;
        RunObj.MoveSpeed = MoveSpeed;
        RunObj.Penetration = Penetra;
        Cached.position = Shootpos;
        Cached.rotation = ShootRota;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same round with orientation given as Euler angles; both overloads share D_FighterAP.
    /// </summary>
    public void ShootFighterAP(Vector3 Shootpos, Vector3 euler, float damage, float Penetra, float MoveSpeed)
    {
        Cached = null;

        for (int i = 0; i < D_FighterAP.Count; i++)
        {
            if (!D_FighterAP[i].activeInHierarchy)
            {
                Cached = D_FighterAP[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(FighterAP).transform;
            D_FighterAP.Add(D_FighterAP.Count, Cached.gameObject);
        }


        var RunObj = Cached.GetComponent<APDS_Engine_V2>();
        RunObj.GetComponent<Rigidbody>().isKinematic = true;
        RunObj.Damage = damage;
        RunObj.MoveSpeed = MoveSpeed;
        RunObj.Penetration = Penetra;
        Cached.position = Shootpos;
        Cached.eulerAngles = euler;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Force is (headto − Origin + up) × 100, so it grows with distance: Origin (0, 0, 0) and
    /// headto (3, 0, 4) give (300, 100, 400).
    /// </summary>
    public void ThrowHealthDrop(Vector3 Origin, Vector3 headto,int HealthPercent)
    {
        Cached = null;

        for (int i = 0; i < D_HealthDrop.Count; i++)
        {
            if (!D_HealthDrop[i].activeInHierarchy)
            {
                Cached = D_HealthDrop[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(HealthDrop).transform;
            D_HealthDrop.Add(D_HealthDrop.Count, Cached.gameObject);
        }

        Cached.position = Origin;
        Cached.gameObject.SetActive(true);
        Cached.GetComponent<Rigidbody>().AddForce((headto - Origin + Vector3.up) * 100f);

    }

    /// <summary>
    /// Same throw formula as ThrowHealthDrop, on the coin pool.
    /// </summary>
    public void ThrowCoinDrop(Vector3 Origin, Vector3 headto)
    {
        Cached = null;

        for (int i = 0; i < D_CoinDrop.Count; i++)
        {
            if (!D_CoinDrop[i].activeInHierarchy)
            {
                Cached = D_CoinDrop[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(CoinDrop).transform;
            D_CoinDrop.Add(D_CoinDrop.Count, Cached.gameObject);
        }

        Cached.position = Origin;
        Cached.gameObject.SetActive(true);
        Cached.GetComponent<Rigidbody>().AddForce((headto - Origin + Vector3.up) * 100f);

    }

    /// <summary>
    /// Shows the APDS hit effect; only position, Euler angles and active state are set.
    /// </summary>
    public void CreateAPDSHit(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_APDSHit.Count; i++)
        {
            if (!D_APDSHit[i].activeInHierarchy)
            {
                Cached = D_APDSHit[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(APDSHit).transform;
            D_APDSHit.Add(D_APDSHit.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the machine-gun hit effect; only position, Euler angles and active state are set.
    /// </summary>
    public void CreateMGBulletHit(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_MGBulletHit.Count; i++)
        {
            if (!D_MGBulletHit[i].activeInHierarchy)
            {
                Cached = D_MGBulletHit[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(MGBulletHit).transform;
            D_MGBulletHit.Add(D_MGBulletHit.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the small HE explosion at Position with EulerAngle.
    /// </summary>
    public void CreateHE_Small_Explosion(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_HE_Small_Explosion.Count; i++)
        {
            if (!D_HE_Small_Explosion[i].activeInHierarchy)
            {
                Cached = D_HE_Small_Explosion[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(HE_Small_Explosion).transform;
            D_HE_Small_Explosion.Add(D_HE_Small_Explosion.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows blown dirt at Position with EulerAngle.
    /// </summary>
    public void CreateDirtBlown(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_DirtBlown.Count; i++)
        {
            if (!D_DirtBlown[i].activeInHierarchy)
            {
                Cached = D_DirtBlown[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(DirtBlown).transform;
            D_DirtBlown.Add(D_DirtBlown.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);
    }

    /// <summary>
    /// Bullet-sized dirt effect with its own pool, placed the same way as CreateDirtBlown.
    /// </summary>
    public void CreateDirtBlownBullet(Vector3 Position, Vector3 EulerAngle)
    {
        Cached = null;

        for (int i = 0; i < D_DirtBlownBullet.Count; i++)
        {
            if (!D_DirtBlownBullet[i].activeInHierarchy)
            {
                Cached = D_DirtBlownBullet[i].transform;
                break;
            }
        }

        if (Cached == null)
        {
            Cached = Instantiate(DirtBlownBullet).transform;
            D_DirtBlownBullet.Add(D_DirtBlownBullet.Count, Cached.gameObject);
        }

        Cached.position = Position;
        Cached.eulerAngles = EulerAngle;
        Cached.gameObject.SetActive(true);
    }

}
