/*
 * A serializable record that pairs a nation name with its flag texture.
 */
using System;
using UnityEngine;

[Serializable]
public class Nation
{
    public string Name;
    public Texture2D Flag;
}
