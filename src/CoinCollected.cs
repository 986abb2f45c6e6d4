/*
 * Stores a coin amount offset by a random seed, so the serialized count field is not the real
 * amount; GetCoinCount recovers it by subtracting the seed.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinCollected 
{
	public int seed;
	public int count;
	public CoinCollected()
	{
        int num = seed = UnityEngine.Random.Range(-1000, 1000);
		SetCoinCount(num,300);
	}
	public CoinCollected(int amount)
	{
		int num = seed = UnityEngine.Random.Range(-1000, 1000);
		SetCoinCount(num,amount);
	}
	public int GetCoinCount()
	{
		return count - seed;
	}
	public void SetCoinCount(int _seed, int _count)
	{
		seed = _seed;
		// Example: seed -200 and amount 300 store count 100, and GetCoinCount returns 100 - (-200)
		// = 300.
		count = _count + _seed;
	}
}
