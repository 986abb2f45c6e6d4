/*
 * Stores a special shell count offset by a random seed, with a default of 30; GetSPECCount
 * recovers the real count by subtracting the seed.
 */
using System;
using UnityEngine;

[Serializable]
public class SPECShellData 
{
	public int seed;
	public int count;
	public SPECShellData()
	{
        int num = seed = UnityEngine.Random.Range(-1000, 1000);
		SetSPECCount(num,30);
    }
	public SPECShellData(int amount)
	{
		int num = seed = UnityEngine.Random.Range(-1000, 1000);
		SetSPECCount(num,amount);
	}
	public int GetSPECCount()
	{
		return count - seed;
	}
	public void SetSPECCount(int _seed, int _count)
	{
		seed = _seed;
		// Example: seed 500 and amount 30 store count 530, and GetSPECCount returns 530 - 500 =
		// 30.
		count = _count + _seed;
	}
}
