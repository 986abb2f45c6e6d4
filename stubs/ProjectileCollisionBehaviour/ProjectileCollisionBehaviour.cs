// Stand-in for the asset-store ProjectileCollisionBehaviour component: the game only holds a reference to it and calls nothing.
using UnityEngine;

public class ProjectileCollisionBehaviour : MonoBehaviour
{
}
