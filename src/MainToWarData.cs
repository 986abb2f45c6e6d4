/*
 * Serializable holder for a tank ID, which defaults to 0 when constructed without arguments.
 */
using System;
using UnityEngine;

[Serializable]
public class MainToWarData 
{
    public int TankID;
    public MainToWarData() => TankID = 0;
} 
