/*
 * Holds the UI references for one row of a ranking board.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankBoard_Child_Engine : MonoBehaviour
{
    public Image avt;

    public Text Name, XP,ReloadPerc,ManeuverPerc,ProtPerc,FirepowerPerc;

}
