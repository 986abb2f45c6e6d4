/*
 * Plays a clip picked at random from Clips on the attached AudioSource, which is fetched in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioRandomPlayer_Engine : MonoBehaviour
{
    public AudioClip[] Clips;
    private AudioSource Source;

    private void Start()
    {
        Source = GetComponent<AudioSource>();
    }

    public void PlayRandom()
    {
        Source.clip = Clips[Random.Range(0, Clips.Length)];
        Source.Play();
    }
}
