/*
 * ScriptableObject asset that can be created from the asset menu and stores a single scene index.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="SceneloadDataBase")]
public class SceneLoadDatabase : ScriptableObject
{
    public int SceneIndex;
  
}
