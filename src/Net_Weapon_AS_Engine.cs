using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;

/// <summary>
/// Main gun controller for one tank: fires the selected shell type, runs volleys of ShellPerShot
/// shells, plays the recoil and drives the reload bar, and mirrors each shot to clients by RPC.
/// </summary>
public class Net_Weapon_AS_Engine : NetworkBehaviour {
    [Header("Property: ")]
    [Space]
    public int APDam;                                          // 철갑탄 대미지
    public int HEDam;                                          // 고폭탄 대미지
    public int APPen;                                          // 철갑탄 관통력
    public int HEPen;                                          // 고폭탄 관통력
    public int ShellSpeed;                                     // 포탄 속도
    public int HERange;                                     // 고폭탄 폭발 범위
    public int HEStunDuration;
    public float ReloadTime;                                    // 재장전 시간
    public int ShellPerShot;                                   // 발사당 탄약(업데이트)
    /// <summary>
    /// Shells left in the current volley; counts down per shot and is refilled to ShellPerShot only
    /// when the full reload finishes.
    /// </summary>
    private int m_shellpershot;
    public float EachShellTime;                                // 장탄 소요되는 시간(업데이트)
    public bool StunThisShot;
    public AIType HETarget;
    public float MaingunMoveDistance;
    public float GunShootPower;
    public GunState state;                                     // 주 무장 상태
    public ShellType shelltype;                                // 현재 포탄 종류
    [Space]
    [Header("Tank Parts: ")]
    [SerializeField]
    private Transform ShootPosition;                    // 포신 최앞단 발사 위치
    [SerializeField]
    private Transform MainGun;
    [SerializeField]
    private Rigidbody MainTankRb;
    [SerializeField]
    private Transform Turret;
    [SerializeField]
    private TankSound_Engine tanksoundengine;
    [Header("World Components: ")]
    [Space]
    public Amunation_Manager Amunation;                         // 아문(무장 탑재) 객체 스크립트
    public Slider ReloadSlider;                                 // 재장전 게이지
    public Text ReloadTimeAnnouce;                           // 재장전 상태 알림 텍스트
    [Space]
    public ParticleSystem ShootEffect;                          // 발포시 화염 및 연기 이펙트
    public Transform Body;
    [Space]
    [Header("Others: ")]
    public ShellChoose_Engine shellchooseengine;

    private void Awake() {
        state = GunState.Ready;                                 // 장전 상태를 대기로 시작
        if (!ShootEffect && ShootPosition.childCount > 0) { // 발포 이펙트 기본 값
            ShootEffect = ShootPosition.GetChild(0).GetComponent<ParticleSystem>();
        }
        // Zero from the inspector means unset, so a recoil travel of 2 units and a blast radius of
        // 10 are used instead.
        if (MaingunMoveDistance == 0) {
            MaingunMoveDistance = 2;
        }
        if (HERange == 0) {
            HERange = 10;
        }
    }

    private void Start() {
        if (ReloadSlider) {                                     // 재장전 게이지 초기화
            ReloadSlider.maxValue = ReloadTime;
        }
        if (ReloadTimeAnnouce) {                             // 재장전 알림 텍스트 초기화
            ReloadTimeAnnouce.text = ReloadTime.ToString() + "s";
        }
        // A zero here would end the volley after one shot anyway, so it is normalised to 1 to keep
        // the counter meaningful.
        if(ShellPerShot == 0) {
            ShellPerShot = 1;
        }
        m_shellpershot = ShellPerShot;
    }
	
	// 주포 발사 명령어
    public void FireWeapon() {
        if (state == GunState.Ready) {                      // 대기중일때만 발포
            StartCoroutine(FireWeaponProc());          // 발포 코루틴 시작
        }
        RpcFireWeapon();
    }

    [ClientRpc]
    public void RpcFireWeapon() {
        if (state == GunState.Ready) {                      // 대기중일때만 발포
            StartCoroutine(FireWeaponProc());               // 발포 코루틴 시작
        }
    }
	
	// 주포 발사 과정
    private IEnumerator FireWeaponProc() {
        state = GunState.Firing;                        // 주 무장 상태 '발포중'으로 설정

        while (true) {
            if (MainTankRb) {                           // 발포 반동
                MainTankRb.AddForceAtPosition(-MainGun.transform.forward * GunShootPower, Turret.position, ForceMode.Impulse);
            }
            tanksoundengine.PlayShootSound();           // 발포 사운드 재생
            // A stun request overrides the selected shell for one shot and is then cleared, so the
            // next shot uses shelltype again.
            if (StunThisShot) {
                Amunation.ShootHE(ShootPosition, HEDam, HERange, HETarget,false,ShellSpeed,true);
                StunThisShot = false;
            }
            else if (shelltype == ShellType.APDS) {             // 철갑탄일 경우
                Amunation.ShootAPDS(ShootPosition, APDam, APPen,false,tag, ShellSpeed);    // 철갑탄 발사, APDam 만큼 데미지
            }
            else if (shelltype == ShellType.HE) {               // 고폭탄일 경우
                Amunation.ShootHE(ShootPosition, HEDam, HERange, HETarget, false, ShellSpeed);                // HEDam 만큼, 반경 HERange 에게 데미지
            }
            else if (shelltype == ShellType.SPEC) {             // 특수탄일 경우
                // The SPEC count is read from the save, spent and written back on each shot, so
                // the stock lasts across sessions; only the shooter's own client spends its stock.
                int loadedSpec = SaveLoadSystem.LoadSPEC();     // 저장된 SPEC탄 개수 불러옴
                if (SaveLoadSystem.LoadSPEC() > 0) {            // SPEC탄이 한개 이상 남았을 경우
                    Amunation.ShootSPEC(ShootPosition, APDam, APPen,false,tag, ShellSpeed);             // 특수탄 발사
                    if (isLocalPlayer) {
                        loadedSpec -= 1;
                        SaveLoadSystem.SaveSPEC(loadedSpec);    // 잔여 SPEC탄 개수를 다시 저장
                    }
                }
                else {
                    Amunation.ShootAPDS(ShootPosition, APDam, APPen,false,tag, ShellSpeed);             // SPEC탄이 없다면 철갑탄 발사
                    shelltype = ShellType.APDS;                 // 주 무장을 철갑탄으로 강제 변경
                    shellchooseengine.ChangeToAPDS();            // 포탄선택 장치도 철갑탄으로 강제 변경
                }
                shellchooseengine.RefreshSPECCount(loadedSpec); // 패널에 잔여 SPEC탄 개수 갱신
            }
            StartCoroutine(PerformMainGunShoot());
            
            ShootEffect.Play();                         // 발포 이펙트 재생
            // Example: ShellPerShot 3 gives three shots EachShellTime apart, then one full
            // ReloadTime.
            m_shellpershot--;
            if (m_shellpershot <= 0) {
                break;
            }
            else {
                // Shows the short gap between volley shots on the same slider, which is why
                // maxValue is swapped to EachShellTime here.
                StartCoroutine(MultiShellReload());
            }
            yield return new WaitForSeconds(EachShellTime);            
        }
        StartCoroutine(ReloadAsPlayer());          // 재장전 코루틴 시작
    }
    
    /// <summary>
    /// Steps in 0.1 s of real time, so with EachShellTime 1.0 the text shows 1.0s, 0.9s ... down to
    /// about 0.1s.
    /// </summary>
    private IEnumerator MultiShellReload() {
        float rel = EachShellTime;
        if (ReloadSlider) {
            ReloadSlider.maxValue = EachShellTime;
        }

        while (rel > 0) {               // 재장전이 완료될 때까지
            if (ReloadSlider) {         // 프로그래스바가 존재한다면
                if (!ReloadSlider.gameObject.activeInHierarchy) {    // 비활성화 되어있을 경우
                    ReloadSlider.gameObject.SetActive(true); // 재장전완료시 프로그래스바 재활성화
                }
                ReloadSlider.value = EachShellTime - rel;           // 프로그래스바의 값 설정
            }

            if (ReloadTimeAnnouce) {                         // 프로그래스바에 표시되는 재장전시간이 설정되어있다면
                ReloadTimeAnnouce.text = Math.Round(rel, 1).ToString("F1") + "s";                          
            }
            rel -= 0.1f; // 실시간 0.1초마다 아래 명령어들 실행
            yield return new WaitForSecondsRealtime(0.1f);                  
        }
        if (ReloadTimeAnnouce) {
            ReloadTimeAnnouce.text = Math.Round(EachShellTime, 1).ToString("#.#") + "s";
        }
    }
    /// <summary>
    /// Waits in real time, so time scale changes don't stretch the reload; Ready is set and the
    /// volley refilled only at the end.
    /// </summary>
    private IEnumerator ReloadAsPlayer() {     // 재장전 코루틴
        state = GunState.Reloading;                 // 주 무장 상태 '재장전중'으로 설정
        float rel = ReloadTime;                     // 매개변수 초기화
        if (ReloadSlider) {
            ReloadSlider.maxValue = ReloadTime;
        }
        while (rel > 0) {                           // 재장전이 완료될 때까지
            if (ReloadSlider) {                     // 프로그래스바가 존재한다면
                if (!ReloadSlider.gameObject.activeInHierarchy) {    // 비활성화 되어있을 경우
                    ReloadSlider.gameObject.SetActive(true); // 재장전완료시 프로그래스바 재활성화
                }
                ReloadSlider.value = ReloadTime - rel;           // 프로그래스바의 값 설정
            }

            if (ReloadTimeAnnouce) {                         // 프로그래스바에 표시되는 재장전시간이 설정되어있다면
                ReloadTimeAnnouce.text = Math.Round(rel, 1).ToString("F1") + "s";
            }
            rel -= 0.1f; // 실시간 0.1초마다 아래 명령어들 실행
            yield return new WaitForSecondsRealtime(0.1f);
        }

        if (ReloadTimeAnnouce) {
            // Puts back the full reload time as idle text once the countdown ends.
            ReloadTimeAnnouce.text = Math.Round(ReloadTime, 1).ToString("#.#") + "s";
        }
        state = GunState.Ready;
        m_shellpershot = ShellPerShot;
        
    }
    
	// 반동 애니메이션 재생 프로세스
    private IEnumerator PerformMainGunShoot() {      // Main Gun 발포시 반동 애니메이션 재생
        WaitForSeconds wfs = new WaitForSeconds(0.05f); // wfs를 0.05초로 초기화

        // The resting position is taken when each shot starts, so a shot during a running recoil
        // starts from an offset barrel.
        float origin = MainGun.transform.localPosition.z; // 원래 포신 z좌표
        Vector3 backV = new Vector3(0, 0, 0.2f);        // 뒤 방향 벡터
        Vector3 fwdV = new Vector3(0, 0, 0.1f);         // 앞 방향 벡터
        bool backReached = true; // 반동 애니메이션의 상태가 '뒤로 가기'인가?

        while(true) {
            if (backReached) { // 상태가 뒤로 가기일 경우.. (강한 쪽으로 먼저 이동후 약한 쪽으로 다시 회귀하므로..)
                MainGun.transform.localPosition -= backV; // 포신 후방으로 backV만큼 이동
                if (MainGun.transform.localPosition.z <= (origin - MaingunMoveDistance)) { // 포신이 MaingunMoveDistance 이상 후방으로 이동하였을 경우
                    backReached = false; // 상태가 앞으로 가기로 변화
                }
            }
            else { // 상태가 앞으로 가기일 경우..
                MainGun.transform.localPosition += fwdV; // 포신 전방으로 fwdV만큼 이동
                if (MainGun.transform.localPosition.z >= origin) { // 원래 위치에 도달하면 종료
                    break;
                }
            }
            yield return wfs; // 0.05초 대기
        }
    }
    public void LoadSPEC() {
        shelltype = ShellType.SPEC;
    }

    public void LoadHE() {
        shelltype = ShellType.HE;
    }

    public void LoadAPDS() {
        shelltype = ShellType.APDS;
    }
}
