/*
 * Asset holding parallel per-rank arrays, all indexed by rank id: avatar, name, XP threshold and
 * stat bonus percentages. Lookups scan from the highest rank down and take the first rank whose
 * threshold the XP reaches, so thresholds must be in ascending order.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RankingSystem")]
public class Ranking_System : ScriptableObject
{
    public Sprite[] RankAvartaPack;

    public string[] RankNamePack;

    public int[] XPRequire;

    public int[] ReloadTimePercent;

    public int[] ManeuverPercent;

    public int[] ProtectionPercent;

    public int[] FirePowerPercent;

    public int getrankid(int xp)
    { //Get rank id only (not avartar)
        // The loop bound comes from the avatar array, so XPRequire must be at least as long.
        // Example: with thresholds 0, 100, 300, an xp of 150 gives rank 1, and an xp below every
        // threshold falls through to 0.
        for (int i = (RankAvartaPack.Length - 1); i >= 0; i--)
        {
            if (xp >= XPRequire[i])
            {
                return i;
            }
        }
        return 0;
    }

    public Sprite  GetAvartar(ref string toName, int xp)
    {
        for (int i = (RankAvartaPack.Length - 1); i >= 0; i--)
        {
            if (xp >= XPRequire[i])
            {
                toName = RankNamePack[i];
                return RankAvartaPack[i];
            }
        }
        //Default Rank is first
        toName = RankNamePack[0];
        return RankAvartaPack[0];
    }

    public void ModifyRankList(int rankid, RankBoard_Child_Engine childengine)
    {
        childengine.avt.sprite = RankAvartaPack[rankid];
        childengine.Name.text = RankNamePack[rankid];
        childengine.XP.text = string.Format("{0}XP", XPRequire[rankid].ToString());

        childengine.ReloadPerc.text = string.Format("-{0}%", ReloadTimePercent[rankid].ToString());
        childengine.ManeuverPerc.text = string.Format("+{0}%", ManeuverPercent[rankid].ToString());
        childengine.ProtPerc.text = string.Format("+{0}%", ProtectionPercent[rankid].ToString());
        childengine.FirepowerPerc.text = string.Format("+{0}%", FirePowerPercent[rankid].ToString());
    }
}
