// Stand-in for the asset-store WavySprite component: a waving flag that holds the texture it shows; nothing draws.
using UnityEngine;

public class WavySprite : MonoBehaviour
{
    public Texture2D texture;
}
