/*
 * Spawns at SpawnPos the tank prefab whose index is saved under TANK_INDEX in PlayerPrefs.
 */
using UnityEngine;

public class GameplayCreater_Engine : MonoBehaviour
{
    [SerializeField]
    private GameObject[] TankPackages;

    [SerializeField]
    private Transform SpawnPos;

    private void Awake()
    {
        Instantiate(TankPackages[PlayerPrefs.GetInt("TANK_INDEX")], SpawnPos.position, SpawnPos.rotation);
    }
}
