/*
 * Asset holding tank data entries. GetNameBy searches them in order for the entry whose VerifyName
 * matches and returns its display name, or null when none matches.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Tank Infor Manager")]
public class TankInfor_Manager: ScriptableObject
{
    public TankInstallerData[] Datas;


    public string GetNameBy(string verifiedname)
    {
        for (int i = 0; i < Datas.Length; i++)
        {
            if(Datas[i].VerifyName == verifiedname)
            {
                return Datas[i].DisplayData.TankName;
            }
        }

        return null;
    }
   
}
