/*
 * Serializable wrapper around a single integer amount that is set through its constructor.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class MaxPoint
{
	public int Amount;
	public MaxPoint(int amount) => Amount = amount;
}
