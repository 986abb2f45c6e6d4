/*
 * Data asset for one operation: its map image, reward, objective texts and star count.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Operation Detail Data")]
public class OperationDetail_Data : ScriptableObject
{
    public Texture Map;
    public int Reward;
    public string[] Objective;
    public int stars;
}
