/*
 * A serializable ordered array of node positions that forms a path.
 */
using UnityEngine;

[System.Serializable]
public struct LevelPath
{
    public Vector3[] Node;
}
