/*
 * Serializable set of player settings whose constructor supplies the defaults: not lefty,
 * sensitivity 0.005, automatic quality, no bloom, control type 0 and music on.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingDatabase
{
    public bool Lefty;
    /// <summary>
    /// The constructor does not set this, so it keeps the float default of 0.
    /// </summary>
    public float ButtonSize;
    public float Controlsensitive;
    public bool UseBloomGraphic;
    public bool Music;
    public int ControlType;
    public QualitySave Quality;

    public SettingDatabase()
    {
        Lefty = false;
        Controlsensitive = 0.005f;
        Quality = QualitySave.Automatic;
        UseBloomGraphic = false;
        ControlType = 0;
        Music = true;
    }
}
