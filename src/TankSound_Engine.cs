/*
 * Drives a tank's engine, shot, extra and explosion sounds. Start plays the engine and ramps its
 * pitch from zero to idle. A 0.1s loop in Process then maps movement speed to pitch and volume.
 * OnStartProcessing and EngineStopped pause that loop while the start or stop ramps own the pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankSound_Engine : MonoBehaviour {
    [Header("Property")]
    public float EngineVolStep;         // RPM 당 볼륨비
    public float EngineMaxVol;          // 엔진 최대 볼륨
    public float TankShootSoundVol;     // 발포 사운드 볼륨
    public float EngineIdlePitch;       // 엔진 공회전 RPM
    public float EngineMovePitchMulti;  // 엔진 구동시 RPM 증가배율
    public float EngineStartStopSpeed;  // 엔진 시동에 사용되는 RPM
    public float ExplosionSoundDelay;  // 파괴 사운드가 재생되기까지 걸리는 시간
    public float StartUpTime;           // 시동 시간
    public AudioSource EngineSound;     // 엔진 소리
    public AudioSource ShootSound;      // 발포 사운드
    public AudioSource ExtraSound;      // 엘리베이터 사운드 (있을경우)
    public AudioSource ExplosionSound; // 파괴 사운드
    [SerializeField]
    private Tank_Movement_Controler tankmovement;
    [SerializeField]
    private AI_Move_Engine aimoveengine;

    /// <summary>
    /// Smoothed copy of the movement controller's speed.
    /// </summary>
    private float lspeed;
    [HideInInspector]
    public bool OnStartProcessing = false;
    /// <summary>
    /// Set by the stop ramp and cleared only by EngineStartProc.
    /// </summary>
    private bool EngineStopped = false;
    // Use this for initialization

    void Start () {
        if (EngineSound) {
            StartTheEngine();
            StartCoroutine(Process());
        }
        // A zero setting keeps the AudioSource's own volume.
        if (TankShootSoundVol != 0) {
            ShootSound.volume = TankShootSoundVol;
        }
        // Number of ramp steps times the 0.02s step: an idle pitch of 1 with a step of 0.05 gives
        // 20 steps, or 0.4s.
        StartUpTime = (EngineIdlePitch / EngineStartStopSpeed) * 0.02f;
        if (ExtraSound) {
            ExtraSound.Play();
        }
	}

    private IEnumerator Process() {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        // This loop never exits, so aimoveengine only drives the sound when tankmovement is
        // unassigned.
        if (tankmovement) {
            while (true) {
                if (!OnStartProcessing && !EngineStopped) {
                    lspeed = Mathf.Lerp(lspeed, tankmovement.Speed, 0.1f);
                    // With a multiplier of 1, MaxSpeed 10 and lspeed 5, speed is 0.5. Pitch
                    // becomes idle plus 0.5, and volume becomes EngineMaxVol minus 0.5 times
                    // EngineVolStep.
                    float speed = Mathf.Abs(EngineMovePitchMulti * lspeed / tankmovement.MaxSpeed);
                    EngineSound.pitch = EngineIdlePitch + speed;
                    EngineSound.volume = EngineMaxVol - (speed * EngineVolStep);
                }
                yield return wfs;
            }
        }
        if (aimoveengine) {
            while (true) {
                if (!OnStartProcessing && !EngineStopped) {
                    // The AI branch uses the raw speed with no smoothing.
                    float speed = Mathf.Abs(EngineMovePitchMulti * aimoveengine.Speed / aimoveengine.MaxSpeed);
                    EngineSound.pitch = EngineIdlePitch + speed;
                    EngineSound.volume = EngineMaxVol - (speed * EngineVolStep);
                }
                yield return wfs;
            }
        }
    }
	
    public void StopTheEngine() {   // 엔진 정지
        StartCoroutine(EngineStopProc());
    }

    public void StartTheEngine() {   // 엔진 시동
        // Playback is not restarted if it is already running, but the pitch ramp always starts
        // over from zero.
        if (!(EngineSound.isPlaying)) {
            EngineSound.Play();
        }
        StartCoroutine(EngineStartProc());
    }

    public void PlayExplosionSound() { // 파괴시 사운드 재생
        StartCoroutine(ExplosionSoundPlay());
    }
    private IEnumerator EngineStartProc() {
        OnStartProcessing = true;
        EngineStopped = false;
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        EngineSound.pitch = 0;
        // The pitch can overshoot idle by up to one step, until Process takes over again.
        while (EngineSound.pitch < EngineIdlePitch) {
            EngineSound.pitch += EngineStartStopSpeed;
            yield return wfs;
        }
        OnStartProcessing = false;
    }

    private IEnumerator EngineStopProc() {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        EngineStopped = true;
        // Ends at a pitch of zero or below; EngineStopped stays true, so Process leaves it there.
        while (EngineSound.pitch > 0) {
            EngineSound.pitch -= EngineStartStopSpeed;
            yield return wfs;
        }
    }

    private IEnumerator ExplosionSoundPlay() {
        yield return new WaitForSeconds(ExplosionSoundDelay);
        ExplosionSound.Play();
    }

    public void PlayShootSound() { // 발포시 사운드 재생
        ShootSound.Play();
    }
}
