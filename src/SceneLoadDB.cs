/*
 * Serializable record holding one scene index, which is passed in through its constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class SceneLoadDB
{
	public int SceneDB;
	public SceneLoadDB(int index) => SceneDB = index;
}
