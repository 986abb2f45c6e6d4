/*
 * Keeps the score of a capture-point match and drives its HUD. Start reads the starting score from
 * PlayerPrefs and registers the point positions with the radar if one exists. It then launches
 * Process, which runs once a second. Each tick tallies who holds each world point and drains the
 * side holding fewer. It mirrors point and base-capture progress to the UI and radar, and sends
 * each AI side back to base while its base is being captured. It also announces score milestones
 * and ends the game on score or on base capture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class VictoryPoint_Manager : MonoBehaviour
{
    [Header("Components: ")]
    public GamePlay_Manager gameplaymanager;

    public AnnouceSystem_Engine annoucesystem;
    public CapturePoint_Engine[] World_Capture_Point;
    public CapturePoint_Engine AllyBase_Capture_Point;
    public CapturePoint_Engine EnemyBase_Capture_Point;

    public RawImage[] PointDisplay;
    /// <summary>
    /// Radar icons returned by UIRadar_Engine, indexed like World_Capture_Point. They are left null
    /// when no radar exists, so every use is gated by radarAvailable.
    /// </summary>
    private Image[] PointDisplayRadar;

    public GameObject EnemyBaseDisplayParent;
    public GameObject AllyBaseDisplayParent;
    public Image EnemyBaseRemainingDisplay;
    public Image AllyBaseRemainingDisplay;
    public Image EnemyRemainingDisplay;
    public Image AllyRemainingDisplay;
    public Text AllyRemainingText;
    public Text EnemyRemainingText;

    /// <summary>
    /// MaxPoint is overwritten in Start and serves as the divisor for both remaining-score bars.
    /// </summary>
    [Header("Properties: ")]
    public float MaxPoint;
    public Color AllyColor, EnemyColor, NoneColor;


    /// <summary>
    /// Both scores count down from MaxPoint. A side loses only once its score drops below zero, not
    /// on reaching zero.
    /// </summary>
    [Header("Build-In Properties:")]
    public int EnemyPointRemaining;
    public int AllyPointRemaining;

    /// <summary>
    /// One flag per world point, recording whether its blink Animator is on, so the Animator is
    /// toggled only when the capture state changes.
    /// </summary>
    public bool[] CapturePointAnimatorState;

    private bool radarAvailable;


    /// <summary>
    /// Once-only flags for the 25, 50 and 100 point announcements, in that index order.
    /// </summary>
    private bool[] AllyAnnoucePoint = new bool[3];
    private bool[] EnemyAnnoucePoint = new bool[3];
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 when the TACTICAL_POINT key is absent.
        MaxPoint = PlayerPrefs.GetInt("TACTICAL_POINT");
        // Three slots; the loop writes one per World_Capture_Point entry.
        Vector3[] postoset = new Vector3[3];
        for(int i=0;i<World_Capture_Point.Length;i++){
            postoset[i] = World_Capture_Point[i].transform.position;
        }
        if(UIRadar_Engine.Instance){
            radarAvailable = true;
            PointDisplayRadar = UIRadar_Engine.Instance.SetupCapturePoint(postoset);
        }
        EnemyPointRemaining =  (int)MaxPoint;
        AllyPointRemaining =  (int)MaxPoint;
        AllyRemainingText.text = AllyPointRemaining.ToString();
        EnemyRemainingText.text = EnemyPointRemaining.ToString();
        CapturePointAnimatorState = new bool[World_Capture_Point.Length];
        StartCoroutine(Process());
    }

    IEnumerator Process(){
        WaitForSeconds proc = new WaitForSeconds(1);
        for(int i=0;i<PointDisplay.Length;i++){
            // Animators start off, so no point blinks until a capture begins.
            PointDisplay[i].GetComponent<Animator>().enabled = false;
        }
        bool AllyUnderAttacking = false, EnemyUnderAttacking = false;
        while(true){
            // Integer score over the float MaxPoint gives a 0 to 1 fill: 150 over 300 fills half
            // the bar.
            EnemyRemainingDisplay.fillAmount = EnemyPointRemaining/MaxPoint;
            AllyRemainingDisplay.fillAmount = AllyPointRemaining/MaxPoint;
            int AllyInfluence = 0, EnemyInfluence = 0;
            // The loop is bounded by both arrays, so a length mismatch never indexes past either
            // one.
            for(int i=0;i<World_Capture_Point.Length && i < PointDisplay.Length ;i++){
                if(World_Capture_Point[i].BeingCapture){
                    if(!CapturePointAnimatorState[i]){
                        CapturePointAnimatorState[i] = true;
                        PointDisplay[i].GetComponent<Animator>().enabled = true;
                    }
                } else {
                    if(CapturePointAnimatorState[i]){
                        PointDisplay[i].GetComponent<Animator>().enabled = false;
                        // Turning the Animator off can leave the icon partly faded, so alpha is
                        // restored to 1.
                        Color clr_ = PointDisplay[i].color;
                        clr_.a = 1;
                        PointDisplay[i].color = clr_;
                        CapturePointAnimatorState[i] = false;
                    }
                }
                if(World_Capture_Point[i].state == CapturePointState.Ally){
                    PointDisplay[i].color = AllyColor;
                    if(radarAvailable){
                        PointDisplayRadar[i].color = AllyColor;
                    }
                    AllyInfluence += 1;
                } else if(World_Capture_Point[i].state == CapturePointState.Enemy){
                    PointDisplay[i].color = EnemyColor;
                    if(radarAvailable){
                        PointDisplayRadar[i].color = EnemyColor;
                    }
                    EnemyInfluence += 1;
                } else {
                    PointDisplay[i].color = NoneColor;
                    if(radarAvailable){
                        PointDisplayRadar[i].color = NoneColor;
                    }
                }
            }
            // Only the side holding fewer points loses score, by the difference. Holding 3 to 1
            // takes 2 from the enemy each second; equal counts change nothing.
            int result = AllyInfluence - EnemyInfluence;
            if(result > 0){
                EnemyPointRemaining -= result;
            } else if(result < 0){
                // result is negative here, so adding it lowers the ally score.
                AllyPointRemaining += result;
            }
            if(AllyBase_Capture_Point.BeingCapture){
                if(!AllyUnderAttacking){
                    AllyUnderAttacking = true;
                    // The flag limits the warning to the start of each attack; it is cleared when
                    // the base stops being captured.
                    annoucesystem.AnnouceBad("Your base is under attack!", 3);
                }
                if(!AllyBaseDisplayParent.activeInHierarchy){
                    AllyBaseDisplayParent.SetActive(true);
                }
                // The bar uses the magnitude of CurrentPoint, so -30 against a MaxPoint of 60
                // fills half the bar.
                AllyBaseRemainingDisplay.fillAmount = Mathf.Abs(AllyBase_Capture_Point.CurrentPoint)/(float)AllyBase_Capture_Point.MaxPoint;
                // This call repeats every tick while the base is contested, as does the
                // return-to-normal call in the other branch.
                CombatManager_System.CallAllBackToBase(AIType.Ally);
            } else {
                if(AllyBaseDisplayParent.activeInHierarchy){
                    AllyBaseDisplayParent.SetActive(false);
                }
                CombatManager_System.CallAllReturnToNormalCombat(AIType.Ally);
                AllyUnderAttacking = false;
            }

            if(EnemyBase_Capture_Point.BeingCapture){
                if(!EnemyUnderAttacking){
                    EnemyUnderAttacking = true;
                    annoucesystem.AnnouceGood("Enemy base is being captured", 3);
                }
                if(!EnemyBaseDisplayParent.activeInHierarchy){
                    EnemyBaseDisplayParent.SetActive(true);
                }
                EnemyBaseRemainingDisplay.fillAmount = Mathf.Abs(EnemyBase_Capture_Point.CurrentPoint)/(float)EnemyBase_Capture_Point.MaxPoint;
                CombatManager_System.CallAllBackToBase(AIType.Enemy);
            }  else {
                if(EnemyBaseDisplayParent.activeInHierarchy){
                    EnemyBaseDisplayParent.SetActive(false);
                }
                CombatManager_System.CallAllReturnToNormalCombat(AIType.Enemy);
                EnemyUnderAttacking = false;
            }
            AllyRemainingText.text = AllyPointRemaining.ToString();
            EnemyRemainingText.text = EnemyPointRemaining.ToString();
            // The 25, 50 and 100 checks accept a 5-wide band because the score drops by up to 3 a tick
            // and could jump past an exact value. The flags and else-if allow each message only
            // once, and at most one per tick.
            if(!AllyAnnoucePoint[0] && AllyPointRemaining <= 27 && AllyPointRemaining >= 23){
                annoucesystem.AnnouceBad("We have only 25 points left !!!", 3);
                AllyAnnoucePoint[0] = true;
            } else if(!AllyAnnoucePoint[1] && AllyPointRemaining <= 52 && AllyPointRemaining >= 48){
                annoucesystem.AnnouceBad("We have only 50 points left !!!", 3);
                AllyAnnoucePoint[1] = true;
            } else if(!AllyAnnoucePoint[2] && AllyPointRemaining <= 102 && AllyPointRemaining >= 98){
                annoucesystem.AnnouceBad("We have only 100 points left !!!", 3);
                AllyAnnoucePoint[2] = true;
            }

            if(!EnemyAnnoucePoint[0] && EnemyPointRemaining <= 27 && EnemyPointRemaining >= 23){
                annoucesystem.AnnouceGood("25 points to victory !!!", 3);
                EnemyAnnoucePoint[0] = true;
            } else if(!EnemyAnnoucePoint[1] && EnemyPointRemaining <= 52 && EnemyPointRemaining >= 48){
                annoucesystem.AnnouceGood("50 points to victory !!!", 3);
                EnemyAnnoucePoint[1] = true;
            } else if(!EnemyAnnoucePoint[2] && EnemyPointRemaining <= 102 && EnemyPointRemaining >= 98){
                annoucesystem.AnnouceGood("100 points to victory !!!", 3);
                EnemyAnnoucePoint[2] = true;
            }

            // Win is checked before loss, so if both hold in the same tick the game is won. The
            // loop itself does not stop after either call.
            if(EnemyPointRemaining < 0 || EnemyBase_Capture_Point.state == CapturePointState.Ally){
                gameplaymanager.WinTheGame();
            } else if(AllyPointRemaining < 0 || AllyBase_Capture_Point.state == CapturePointState.Enemy){
                gameplaymanager.LooseTheGame();
            }
            yield return proc;
        }
    }
}
