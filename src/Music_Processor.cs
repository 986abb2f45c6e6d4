/*
 * Plays background music on an AudioSource and crossfades between clips. Start picks one of two
 * polling coroutines. In battle mode it waits until any damage is recorded, then MainProcess
 * cycles through MusicClip and switches to VictoryMusic once the game has ended. In background
 * mode it cycles clips at once. Both hand over to WaitProcess whenever the static IsOn goes false,
 * and WaitProcess resumes with MainProcess when IsOn turns back on. SwitchMusic does the fade and
 * raises _SwitchMusic, so the pollers do not start a second switch mid-fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Music_Processor : MonoBehaviour
{
    /// <summary>
    /// Static, so one toggle affects every instance; the playlist loops only start new clips while
    /// it is true.
    /// </summary>
    public static bool IsOn;
    private AudioSource source;
    public GamePlay_Manager gameplaymanager;
    public AudioClip[] MusicClip;
    public AudioClip VictoryMusic;
    public float MaxVolume;
    public bool PlayInBackGround;
    public bool PlayRandom;
    /// <summary>
    /// True for the whole fade-out and fade-in in SwitchMusic; while it is set, the 0.5 s pollers
    /// skip starting another clip.
    /// </summary>
    bool _SwitchMusic;
    void Start()
    {
        source = GetComponent<AudioSource>();
        if (!PlayInBackGround)
        {
            StartCoroutine(WaitForStartUp());
        }
        else
        {
            StartCoroutine(PlayBackground());
        }
    }
    IEnumerator WaitForStartUp()
    {
        // Polls once a second; music starts only after the combat record shows damage dealt or
        // received.
        while(CombatRecord_System.GetDamdeal() == 0 && CombatRecord_System.GetDamrecieve() == 0)
        {
            yield return new WaitForSeconds(1f);
        }
        StartCoroutine(MainProcess());
    }
    IEnumerator PlayBackground()
    {
        var wfs = new WaitForSeconds(0.5f);
        int CurrentClip = -1;
        if (PlayRandom)
        {
            // Random.Range with ints excludes its upper bound, so this gives -1 to Length-2, and
            // the increment below turns it into a first clip of 0 to Length-1. With 4 clips, -1..2
            // becomes 0..3; without PlayRandom the first clip is 0.
            CurrentClip = Random.Range(-1, MusicClip.Length - 1);
        }
        while (IsOn)
        {
            if (!_SwitchMusic)
            {
                if (!source.isPlaying)
                {
                    CurrentClip++;
                    if (CurrentClip >= MusicClip.Length)
                    {
                        CurrentClip = 0;
                    }
                    StartCoroutine(SwitchMusic(MusicClip[CurrentClip]));
                }
            }
            yield return wfs;
        }
        StartCoroutine(WaitProcess());
    }
    IEnumerator MainProcess()
    {
        var wfs = new WaitForSeconds(0.5f);
        int CurrentClip = -1;
        if (PlayRandom)
        {
            CurrentClip = Random.Range(-1, MusicClip.Length - 1);
        }
        while (IsOn)
        {
            if (!_SwitchMusic)
            {
                if (!source.isPlaying)
                {
                    if (!gameplaymanager.GameEnded)
                    {
                        CurrentClip++;
                        if (CurrentClip >= MusicClip.Length)
                        {
                            CurrentClip = 0;
                        }
                        StartCoroutine(SwitchMusic(MusicClip[CurrentClip]));
                    }
                    else
                    {
                        // After the game ends, the victory clip is started again each time the
                        // source stops.
                        StartCoroutine(SwitchMusic(VictoryMusic));
                    }
                }
            }
            yield return wfs;
        }
        StartCoroutine(WaitProcess());
    }
    IEnumerator WaitProcess()
    {
        var wfs = new WaitForSeconds(3f);
        // Checks every 3 s and resumes with MainProcess, whichever loop handed over.
        while (!IsOn)
        {
            yield return wfs;
        }
        StartCoroutine(MainProcess());
    }
    IEnumerator SwitchMusic(AudioClip clip)
    {
        _SwitchMusic = true;
        var wfs = new WaitForSeconds(0.05f);
        // Each step keeps 90% of the volume, so going from 1.0 to 0.05 or below takes 29 steps of
        // 0.05 s, about 1.45 s.
        while (source.volume > 0.05f)
        {
            source.volume = Mathf.Lerp(source.volume, 0f, 0.1f);
            yield return wfs;
        }
        source.clip = clip;
        source.Play();
        // Each step closes a tenth of the remaining gap to MaxVolume. The loop stops at the first
        // value at or above 90% of MaxVolume and leaves the volume there.
        while (source.volume < MaxVolume * 0.9f)
        {
            source.volume = Mathf.Lerp(source.volume, MaxVolume, 0.1f);
            yield return wfs;
        }
        _SwitchMusic = false;
    }
}
