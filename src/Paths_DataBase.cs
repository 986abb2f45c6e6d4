/*
 * Defines an empty asset type that the editor asset menu can create.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI Path Database")]
public class Paths_DataBase : ScriptableObject
{

}
