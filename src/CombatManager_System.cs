/*
 * Spawns AI tanks along scene-defined combat paths and keeps static registries of live ally and
 * enemy transforms that AI components query. Awake resolves both nation flags and the difficulty
 * from PlayerPrefs and adjusts the unit caps. It then builds the path tables, picks which
 * direction each side runs, and starts one spawn loop per side. Units must register and unregister
 * through ProcessWithTransList, which keeps the lists and the NumOfAlly/NumOfEnemy counters read
 * by the spawn loops in step. The static lists and counters outlive this object, so OnDisable
 * clears them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Chooses which path table a side spawns from: HeadToLast uses HTLcombatpath and LastToHead uses
/// LTHcombatpath.
/// </summary>
public enum CombatSide
{
	HeadToLast = 0, LastToHead = 1
}

/// <summary>
/// Selects which registry list a query scans; Ally_Enemy scans both where a method supports it.
/// </summary>
public enum AIType
{
	Ally = 0,Enemy = 1, Ally_Enemy = 2
}

public enum WeaponType
{
	MainGun = 0, AA = 1
}

public enum GameplayDifficulty
{
	Easy,Medium,Hard,Custom
}

public enum TransListOrder
{
    Add,Remove
}


/// <summary>
/// Genmerate and maintain property of combat system .
/// </summary>
[DefaultExecutionOrder(0)]
public partial class CombatManager_System : MonoBehaviour
{

#pragma warning disable 0414

    [Header("External Components: ")]
	public National_Manager nationmanager;

	public BattleArrangement_Engine battlearrangement;

	[Header("Spawn Objects: ")]
	[Space]
	public GameObject EnemyAI;

	public GameObject AllyAI;

	[Header("Property: ")]
	[Space]
	public int AllyCountEachTurn;

	public int EnemyCountEachTurn;

    /// <summary>
    /// Per-side cap on registered units; a wave stops early once the live count reaches it.
    /// Difficulty shifts it by 2 in Awake.
    /// </summary>
    public int MaxNumOfAlly;

    public int MaxNumOfEnemy;

	private CombatSide EnemySide;

	private CombatSide AllySide;

	public bool IsNight = false;

	[Header("Internal Components: ")]
	[Space]
	public Transform HTL_CombatPath_Container;

	public Transform LTH_CombatPath_Container;

	private TankInstaller TempInstaller;

	private CombatPath[] HTLcombatpath, LTHcombatpath;

	/// <summary>
	/// Live counts, kept equal to the registry list lengths by ProcessWithTransList.
	/// </summary>
	public static int NumOfAlly = 0;
	public static int NumOfEnemy = 0;
	public bool AutoSpawnAI = true;

	public static List<Transform> AllyTransList = new List<Transform>();
	public static List<Transform> EnemyTransList = new List<Transform>();

	/// <summary>
	/// Indices into nationmanager.Nation for each side's flag, set in Awake.
	/// </summary>
	public static int AllyFlagID = 0;
	public static int EnemyFlagID = 0;

	public static GameplayDifficulty Difficulty;

	[Header("Test Mode: ")]
	public bool TestMode;
	public GameObject[] RespawnThings;
	private TankData[] tds;

#pragma warning restore 0414

	/// <summary>
	/// Statics survive scene changes, so counts and lists are reset here to keep stale or destroyed
	/// transforms out of the next battle.
	/// </summary>
	private void OnDisable()
	{
		NumOfAlly = 0;
		NumOfEnemy = 0;
		AllyTransList.Clear();
		EnemyTransList.Clear();
	}

	void Awake()
	{
		//Ally Flag
		string nationname = PlayerPrefs.GetString("NATION_NAME");
		AllyFlagID = -1;
		// Linear search by name; the first match wins.
		for (int i = 0; i < nationmanager.Nation.Length; i++)
		{
			if (nationmanager.Nation[i].Name == nationname)
			{
				AllyFlagID = i;
				break;
			}
		}
		// A name that matches no nation picks a random nation from index 1 upward.
		if (AllyFlagID == -1)
			AllyFlagID = Random.Range(1, nationmanager.Nation.Length);

		//Enemy Flag
		nationname = PlayerPrefs.GetString("NATION_NAME_ENEMY");
		EnemyFlagID = -1;
		for (int i = 0; i < nationmanager.Nation.Length; i++)
		{
			if (nationmanager.Nation[i].Name == nationname)
			{
				EnemyFlagID = i;
				break;
			}
		}
		// Same fallback as the ally flag (the default "random" matches no nation).
		if (EnemyFlagID == -1)
			EnemyFlagID = Random.Range(1, nationmanager.Nation.Length);

		//Difficault Process
		if (TestMode == false)
		{
			// An unrecognized value leaves Difficulty at its previous static value and the caps
			// unchanged. For example, caps of 10/10 become 12/8 on EASY and 8/12 on HARD.
			string diff = PlayerPrefs.GetString("ARCADE_DIFFICULTY");
			if (diff == "EASY")
			{
				Difficulty = GameplayDifficulty.Easy;
				MaxNumOfAlly += 2;
				MaxNumOfEnemy -= 2;
			}
			else if (diff == "MEDIUM")
			{
				Difficulty = GameplayDifficulty.Medium;
			}
			else if (diff == "HARD")
			{
				Difficulty = GameplayDifficulty.Hard;
				MaxNumOfAlly -= 2;
				MaxNumOfEnemy += 2;
			}
		}
		else
		{
			Difficulty = GameplayDifficulty.Medium;
            // Test mode forces Medium with unchanged caps and keeps a fixed set of units
            // respawning.
            StartCoroutine(TestMode_AutoCheckAndRespawn());
		}

        //Start Procedure
        if (AutoSpawnAI == false)
            return;

        // Paths must be built and sides chosen before the spawn loops start, because CreateAI
        // reads both. When AutoSpawnAI is off, Awake has already returned after setting flags and
        // difficulty.
        GeneratePathStorage(HTL_CombatPath_Container, out HTLcombatpath);
		GeneratePathStorage(LTH_CombatPath_Container, out LTHcombatpath);
		RandomizeSide();
        StartCoroutine(SpawnRandomAllyAIByPath());
        StartCoroutine(SpawnRandomEnemyAIByPath());
    }
	/// <summary>
	/// Each child of Container is one path. Its first child gives the spawn pose, and its remaining
	/// children, in sibling order, become the Node waypoints. A path with 5 children yields 4
	/// nodes, so each path needs at least one child for the array size to be valid.
	/// </summary>
	void GeneratePathStorage(Transform Container, out CombatPath[] storage)
	{
		storage = new CombatPath[Container.childCount];
		for (int i = 0; i < Container.childCount; i++)
		{
			Transform TempChildContainer = Container.GetChild(i);
			storage[i].Node = new Vector3[TempChildContainer.childCount - 1];
			storage[i].InitiatePosition = TempChildContainer.GetChild(0).position;
			storage[i].InitiateRotation = TempChildContainer.GetChild(0).rotation;
			for (int j = 1; j < TempChildContainer.childCount; j++)
			{
				storage[i].Node[j - 1] = TempChildContainer.GetChild(j).position;
			}
		}
	}

	void RandomizeSide()
	{
		// Int Random.Range excludes the maximum, so rndI is 0 or 1, a fair coin; the two sides
		// always get opposite directions.
		int rndI = Random.Range(0, 2);
		if (rndI == 0)
		{
			AllySide = CombatSide.HeadToLast;
			EnemySide = CombatSide.LastToHead;
		}
		else
		{
			AllySide = CombatSide.LastToHead;
			EnemySide = CombatSide.HeadToLast;
		}
		// The arrangement is re-arranged only when allies run LastToHead and its object is active.
		if (AllySide == CombatSide.LastToHead)
		{
			if (battlearrangement.gameObject.activeInHierarchy == true)
				battlearrangement.ReArrange();
		}
	}

    /// <summary>
    /// The tag picks the list, "enemy" or "ally"; other tags are ignored. Add does not check for
    /// duplicates, so registering twice counts twice. Remove only decrements when the transform is
    /// present, so removing twice has no further effect.
    /// </summary>
    public static void ProcessWithTransList(Transform obj,TransListOrder ProcessOrder)
    {
        if(ProcessOrder == TransListOrder.Add)
        {
            if (obj.tag == "enemy")
            {
                NumOfEnemy++;
                EnemyTransList.Add(obj);
            }
            else if (obj.tag == "ally")
            {
                NumOfAlly++;
                AllyTransList.Add(obj);
            }
        }

        else if(ProcessOrder == TransListOrder.Remove)
        {
            if (obj.tag == "enemy")
            {
                if (EnemyTransList.Contains(obj))
                {
                    NumOfEnemy--;
                    EnemyTransList.Remove(obj);
                }
            }
            else if (obj.tag == "ally")
            {
                if (AllyTransList.Contains(obj))
                {
                    NumOfAlly--;
                    AllyTransList.Remove(obj);
                }
            }
        }


    }


    /// <summary>
    /// Clears targetdata, then fills it with every unit of the chosen side within maxdistance,
    /// comparing squared distances; maxdistance 100 admits SqrMagnitude below 10000. Results are
    /// unsorted and store the squared distance, and the return value says whether any were found.
    /// maxdistance must stay at or below 46340 for the int square to fit.
    /// </summary>
    public static bool FindNearestWith(Vector3 pos, AIType aitype,int maxdistance, ref List<TargetData> targetdata)
	{
		targetdata.Clear();
		if (aitype == AIType.Enemy)
		{
			float tempdistance = 0;
			for (int i = 0; i < EnemyTransList.Count; i++)
			{
				tempdistance = Vector3.SqrMagnitude(EnemyTransList[i].position - pos);
				// A distance of exactly zero is skipped, which excludes a unit querying from its
				// own position.
				if (tempdistance != 0 && tempdistance < maxdistance * maxdistance)
				{
					targetdata.Add(new TargetData(EnemyTransList[i], tempdistance));
				}
			}
			if (targetdata.Count == 0)
				return false;
			else
				return true;
		}
		else if (aitype == AIType.Ally)
		{
			float tempdistance = 0;
			for (int i = 0; i < AllyTransList.Count; i++)
			{
				tempdistance = Vector3.SqrMagnitude(AllyTransList[i].position - pos);
				// Unlike the enemy branch, this branch admits zero distance.
				if (tempdistance < maxdistance * maxdistance)
				{
					targetdata.Add(new TargetData(AllyTransList[i], tempdistance));
				}
			}
			if (targetdata.Count == 0)
				return false;
			else
				return true;
		}

		else if (aitype == AIType.Ally_Enemy)
		{
			// Enemies are added first, then allies; zero distance is admitted on both passes.
			float tempdistance = 0;
			for (int i = 0; i < EnemyTransList.Count; i++)
			{
				tempdistance = Vector3.SqrMagnitude(EnemyTransList[i].position - pos);
				if (tempdistance < maxdistance * maxdistance)
				{
					targetdata.Add(new TargetData(EnemyTransList[i], tempdistance));
				}
			}

			tempdistance = 0;
			for (int i = 0; i < AllyTransList.Count; i++)
			{
				tempdistance = Vector3.SqrMagnitude(AllyTransList[i].position - pos);
				if (tempdistance < maxdistance * maxdistance)
				{
					targetdata.Add(new TargetData(AllyTransList[i], tempdistance));
				}
			}

            if (targetdata.Count == 0)
                return false;
            else
                return true;
        }
		return false;
	}

    /// <summary>
    /// Tag-based variant. "enemy" and "ally" delegate to the enum overload, which clears the list.
    /// "enemy-ally" appends without clearing, so callers clear first, and it skips zero distances
    /// on both sides. Any other tag returns false and leaves the list untouched.
    /// </summary>
    public static bool FindNearestWith(Vector3 pos, string targettag,int maxdistance, ref List<TargetData> targetdata)
    {

        if (targettag == "enemy")
        {
            return FindNearestWith(pos, AIType.Enemy,maxdistance,ref targetdata);
        }

        if (targettag == "ally")
        {
            return FindNearestWith(pos, AIType.Ally, maxdistance, ref targetdata);
        }

        if (targettag == "enemy-ally")
        {
            float tempdistance = 0;
            for (int i = 0; i < EnemyTransList.Count; i++)
            {
                tempdistance = Vector3.SqrMagnitude(EnemyTransList[i].position - pos);
                if (tempdistance != 0 && tempdistance < maxdistance * maxdistance)
                {
                    targetdata.Add(new TargetData(EnemyTransList[i], tempdistance));
                }
            }
            tempdistance = 0;
            for (int i = 0; i < AllyTransList.Count; i++)
            {
                tempdistance = Vector3.SqrMagnitude(AllyTransList[i].position - pos);
                if (tempdistance != 0 &&  tempdistance < maxdistance * maxdistance)
                {
                    targetdata.Add(new TargetData(AllyTransList[i], tempdistance));
                }
            }
            if (targetdata.Count == 0)
                return false;
            else
                return true;
        }

        return false;
    }

    /// <summary>
    /// Counts units of one side within maxdistance, excluding zero distance, without building a
    /// list; Ally_Enemy returns 0. CreateAI uses it to keep spawn points clear.
    /// </summary>
    public static int FindNearestWith(Vector3 pos, AIType aitype, int maxdistance)
	{
		int count = 0;
		if (aitype == AIType.Enemy)
		{
			float tempdistance = 0;
			for (int i = 0; i < EnemyTransList.Count; i++)
			{
				tempdistance = Vector3.SqrMagnitude(EnemyTransList[i].position - pos);
				if (tempdistance != 0 && tempdistance < maxdistance * maxdistance)
				{
					count++;
				}
			}
			
		}
		else if (aitype == AIType.Ally)
		{
			float tempdistance = 0;
			for (int i = 0; i < AllyTransList.Count; i++)
			{
				tempdistance = Vector3.SqrMagnitude(AllyTransList[i].position - pos);
				if (tempdistance != 0 && tempdistance < maxdistance * maxdistance)
				{
					count++;
				}

			}
			
		}
		return count;
	}

	/// <summary>
	/// Returns true on the first unit within maxdistance (true distance) whose direction lies
	/// within anglelimit degrees of forward; anglelimit 30 covers a 60-degree cone. Ally_Enemy
	/// always returns false.
	/// </summary>
	public static bool CheckObjectForward(Vector3 pos, Vector3 forward, AIType aitype, int anglelimit, int maxdistance)
	{
		if (aitype == AIType.Ally)
		{
			for (int i = 0; i < AllyTransList.Count; i++)
			{
				if (Vector3.Distance(pos, AllyTransList[i].position) < maxdistance)
				{
					if (Vector3.Angle(forward, AllyTransList[i].position - pos) < anglelimit)
					{
						return true;
					}
				}
			}
		}
		else
			if (aitype == AIType.Enemy)
		{
			for (int i = 0; i < EnemyTransList.Count; i++)
			{
				if (Vector3.Distance(pos, EnemyTransList[i].position) < maxdistance)
				{
					if (Vector3.Angle(forward, EnemyTransList[i].position - pos) < anglelimit)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Orders each listed unit that has an AI_Move_Engine back to base and skips units without one.
	/// The ally branch acts only when more than one ally is registered, the enemy branch when at
	/// least one is.
	/// </summary>
	public static void CallAllBackToBase(AIType aitype)
	{
		if (aitype == AIType.Ally)
		{
			if (AllyTransList.Count > 1)
			{
				foreach (Transform t in AllyTransList)
				{
					AI_Move_Engine ai = t.GetComponent<AI_Move_Engine>();
					if (ai)
					{
						ai.GetBackToBase();
					}
				}
			}
		}
		else
		{
			if (aitype == AIType.Enemy)
			{
				if (EnemyTransList.Count > 0)
				{
					foreach (Transform t in EnemyTransList)
					{
						AI_Move_Engine ai = t.GetComponent<AI_Move_Engine>();
						if (ai)
						{
							ai.GetBackToBase();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same traversal and count conditions as CallAllBackToBase, switching units back to
	/// normal combat.
	/// </summary>
	public static void CallAllReturnToNormalCombat(AIType aitype)
	{
		if (aitype == AIType.Ally)
		{
			if (AllyTransList.Count > 1)
			{
				foreach (Transform t in AllyTransList)
				{
					AI_Move_Engine ai = t.GetComponent<AI_Move_Engine>();
					if (ai)
					{
						ai.ReturnNormalCombat();
					}
				}
			}
		}
		else
		{
			if (aitype == AIType.Enemy)
			{
				if (EnemyTransList.Count > 0)
				{
					foreach (Transform t in EnemyTransList)
					{
						AI_Move_Engine ai = t.GetComponent<AI_Move_Engine>();
						if (ai)
						{
							ai.ReturnNormalCombat();
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Spawns one unit at the start of a path if the spot is clear and returns whether it did. The
	/// same pathIndex indexes both path tables, so the LastToHead table needs at least as many
	/// paths as HeadToLast.
	/// </summary>
	bool CreateAI(int pathIndex, AIType aitype, bool RandomPath)
	{
		GameObject TempPrefab = null;
		CombatSide TempSide = CombatSide.HeadToLast;
		if (RandomPath == true)
		{
			// RandomPath replaces the given index with one drawn over the HeadToLast table's
			// length.
			pathIndex = Random.Range(0, HTLcombatpath.Length);
		}
		if (aitype == AIType.Ally)
		{
			TempPrefab = AllyAI;
			TempSide = AllySide;
		}
		else
			if (aitype == AIType.Enemy)
		{
			TempPrefab = EnemyAI;
			TempSide = EnemySide;
		}
		Vector3 TempPos = default(Vector3);
		Quaternion TempRot = default(Quaternion);
		if (TempSide == CombatSide.HeadToLast)
		{
			TempPos = HTLcombatpath[pathIndex].InitiatePosition;
			TempRot = HTLcombatpath[pathIndex].InitiateRotation;
		}
		else if (TempSide == CombatSide.LastToHead)
		{
			TempPos = LTHcombatpath[pathIndex].InitiatePosition;
			TempRot = LTHcombatpath[pathIndex].InitiateRotation;
		}

		// Spawns only when no unit of the same side is within 20 units of the spawn point, so
		// units don't stack. A false return makes the spawn loop wait and retry.
		if (FindNearestWith(TempPos, aitype,20) == 0)
		{
			TempInstaller = Instantiate(TempPrefab, TempPos, TempRot).GetComponent<TankInstaller>();
			switch (TempSide)
			{
				case CombatSide.HeadToLast:
					TempInstaller.aimoveengine.ReceiveCombatPath(HTLcombatpath[pathIndex]);
					break;
				case CombatSide.LastToHead:
					TempInstaller.aimoveengine.ReceiveCombatPath(LTHcombatpath[pathIndex]);
					break;
			}
			if (IsNight == true)
			{
				AI_Weapon_Engine TempWE = TempInstaller.MainBody.GetComponent<AI_Weapon_Engine>();
				float TempViewDistance = (float)TempWE.ViewDistance;
				// Night cuts view distance to 65%, rounded: 200 becomes 130.
				TempViewDistance = TempViewDistance *  0.65f;
				TempWE.ViewDistance = Mathf.RoundToInt(TempViewDistance);
			}
			// The unit is activated last, after its path and view distance are set.
			TempInstaller.gameObject.SetActive(true);
			return true;
		}
		return false;
	}

	IEnumerator SpawnRandomAllyAIByPath()
	{
		while (true)
		{
			// One wave keeps trying until AllyCountEachTurn units are placed or the cap is
			// reached. A success waits 0.2 s; a blocked spawn point waits 1 s before another
			// random path is tried.
			int remaining = AllyCountEachTurn;
            while (remaining > 0 && NumOfAlly < MaxNumOfAlly)
			{
				if (CreateAI(Random.Range(0, HTLcombatpath.Length), AIType.Ally, false) == true)
				{
					remaining--;
					yield return new WaitForSeconds(0.2f);
				}
				else
					yield return new WaitForSeconds(1);
			}
			// Int Random.Range excludes 30, so waves are 25 to 29 seconds apart.
			yield return new WaitForSeconds(Random.Range(25, 30));
			
		}
	}
	IEnumerator SpawnRandomEnemyAIByPath()
	{
		while (true)
		{
			// Mirrors the ally loop with the enemy count, cap and side.
			int remaining = EnemyCountEachTurn;
			while (remaining > 0 && NumOfEnemy < MaxNumOfEnemy)
			{
				if (CreateAI(Random.Range(0, HTLcombatpath.Length), AIType.Enemy, false) == true)
				{
					remaining--;
					yield return new WaitForSeconds(0.2f);
				}
				else
					yield return new WaitForSeconds(1);
			}
			yield return new WaitForSeconds(Random.Range(25, 30));
			
		}
	}

	IEnumerator TestMode_AutoCheckAndRespawn()
	{
        // Spawns one instance per RespawnThings entry and keeps its TankData in the matching tds
        // slot.
        tds = new TankData[RespawnThings.Length];
        for (int i = 0; i < RespawnThings.Length; i++)
        {
            TestMode_RespawnAt(i);
        }
        while (true)
		{
			for (int i = 0; i < tds.Length; i++)
			{
				// Every 10 seconds, any slot whose tank reports Destroyed has its instance root
				// (the TankData object's parent) removed, and a fresh copy is spawned in the same
				// slot.
				if (tds[i].Destroyed == true && tds[i].gameObject)
				{
					Destroy(tds[i].transform.parent.gameObject);
					TestMode_RespawnAt(i);
				}
			}
			yield return new WaitForSeconds(10f);
		}
	}

	void TestMode_RespawnAt(int index)
	{
		// The instance is activated only after its TankData is recorded.
		GameObject TempGO = Instantiate(RespawnThings[index]);
		tds[index] = TempGO.GetComponent<TankInstaller>().MainBody.GetComponent<TankData>();
		TempGO.SetActive(true);
	}

}
