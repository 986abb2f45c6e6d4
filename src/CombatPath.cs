/*
 * Serializable data holding a starting pose, node positions and LevelPath entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public struct CombatPath {
    public Vector3 InitiatePosition;
    public Quaternion InitiateRotation;
    public Vector3[] Node;
    public LevelPath[] Level;
}
