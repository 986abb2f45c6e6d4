/*
 * Serializable player profile with unlocked tank ids, selected tank, skins, nickname, tutorial
 * flag and battle statistics. The constructor builds a fresh profile in which the one unlocked
 * tank is also the current tank and every statistic is zero.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ProfileData
{
    public List<string> TankUnlocked;
    public string CurrentTank;
    public int[] TankSkin;

    //Ranking Stat
    public float Killed;
    public float Death;
    public float DamCause;
    public float DamRecieve;

    public string NickName = null;

    public bool FinishTutorial;

    public int NumOfBattle;
    public int ShotMade;
    public int ShotHit;

    public ProfileData()
    {
        TankUnlocked = new List<string>();
        TankUnlocked.Add("m1a1abrams");
        CurrentTank = "m1a1abrams";
        FinishTutorial = false;
        Killed = 0;
        Death = 0;
        DamCause = 0;
        DamRecieve = 0;
        NumOfBattle = 0;
        ShotMade = 0;
        ShotHit = 0;
    }
}
