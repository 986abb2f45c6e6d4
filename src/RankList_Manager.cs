/*
 * Builds the rank board at Awake, using the first child of Content as the row template. Row 0 is
 * filled directly, and one clone is made for each further avatar entry, so four entries give three
 * clones. Each row is passed with its index to the ranking system.
 */
using UnityEngine;

public class RankList_Manager : MonoBehaviour
{
    public Ranking_System rankingsystem;

    public Transform Content;

    void Awake()
    {
        GameObject ChildRow = Content.GetChild(0).gameObject;
        RankBoard_Child_Engine rbce = Content.GetChild(0).GetComponent<RankBoard_Child_Engine>();

        rankingsystem.ModifyRankList(0, rbce);

        for (int i = 1; i < rankingsystem.RankAvartaPack.Length; i++)
        {
             rbce = Instantiate(ChildRow,Content).GetComponent<RankBoard_Child_Engine>();
            rankingsystem.ModifyRankList(i, rbce);
        }
    }
}
