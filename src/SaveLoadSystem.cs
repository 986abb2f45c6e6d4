/*
 * Persists game state as binary-serialized files under a Data folder in the app's persistent
 * storage, one file per kind of data, and can wipe all saved data. Awake must run first, because
 * it fills the static paths that every static save and load method uses and creates the folder.
 * Each Save overwrites its file with a single serialized object. Each Load deserializes that
 * object when the file exists and otherwise returns a default value, so a missing file is not an
 * error. The class also reads the current time from a web server's response header.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// [NOTE] - Control all the save&Load to -Local device.
/// </summary>
public class SaveLoadSystem : MonoBehaviour
{
    /// <summary>
    /// Root folder for all save files; it is set in Awake and is null until then.
    /// </summary>
    public static string DataPath;
    public static string SceneLoadPath;
    public static string CoinCollectedPath;
    public static string MaxPointPath;
    public static string ProfilePath;
    public static string MainToWarPath;
    public static string SettingDataPath;
    public static string SPECShellDataPath;
    public static string TankEquipSaveDataPath;

    public static int StartupCoin = 320;

    private void Awake()
    {
        // persistentDataPath is Unity's writable per-app folder, so the same relative paths work
        // on every platform.
        DataPath = Application.persistentDataPath + "/Data";

        SceneLoadPath = DataPath + "/SLD.sld"; // Scene Load Database
        CoinCollectedPath = DataPath + "/CO.co"; //Coin Database
        MaxPointPath = DataPath + "/EX.ex"; //Max Point Database Database
        ProfilePath = DataPath + "/PF.pf"; //Profile Path;
        MainToWarPath = DataPath + "/MTW.mtw"; //Main To War Path
        SettingDataPath = DataPath + "/Setting.setting"; //Setting Path
        SPECShellDataPath = DataPath + "/SPS.SPS"; //Special Shell Path
        TankEquipSaveDataPath = DataPath + "/TED.ted";// Tank Equip path

        // The folder is created here so that the FileMode.Create writes below do not fail on a
        // missing directory.
        CheckAndCreateDataPath();
    }

    static void CheckAndCreateDataPath()
    {
        if (!Directory.Exists(DataPath))
        {
            Directory.CreateDirectory(DataPath);
        }
    }

    public void ClearData()
    {
        // Deletes the whole Data folder recursively, wipes PlayerPrefs as well, then quits so no
        // running code keeps using the removed state; Application.Quit does nothing in the editor.
        Directory.Delete(DataPath, true);
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }

    /// <summary>
    /// Fills result with the server's HTTP Date header and returns true. On a WebException it
    /// returns false and leaves result unchanged; only that exception type is caught.
    /// </summary>
    public static bool GetOnlineTime( ref DateTime result)
    {
        try
        {
            using (var webResponse = WebRequest.Create("http://www.google.com").GetResponse())
            {
                // The header is parsed in the fixed RFC 1123 layout with invariant culture.
                // AssumeUniversal reads it as UTC, and since AdjustToUniversal is not set, the
                // value comes back converted to local time.
                result = DateTime.ParseExact(webResponse.Headers["date"],"ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat,DateTimeStyles.AssumeUniversal);
            }
            return true;
        }
        catch (WebException)
        {
            return false;
        }
    }

    public static void SaveMaxPoint(int Amount)
    {
        // Negative amounts are stored as 0; for example, SaveMaxPoint(-5) writes a MaxPoint of 0.
        if (Amount < 0)
        {
            Amount = 0;
        }
        // FileMode.Create truncates any existing file, so each save replaces the previous value.
        using (FileStream stream = new FileStream(MaxPointPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MaxPoint maxp = new MaxPoint(Amount);
            formatter.Serialize(stream, maxp);
            stream.Close();
        }
    }

    public static int LoadMaxpoint()
    {
        if (File.Exists(MaxPointPath))
        {
            using FileStream stream = new FileStream(MaxPointPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var Maxcollected = formatter.Deserialize(stream) as MaxPoint;

            stream.Close();

            // The value is clamped again on read, so a negative stored amount still comes back as
            // 0.
            if (Maxcollected.Amount < 0)
            {
                return 0;
            }
            else
            {
                return Maxcollected.Amount;
            }
        }
        return 0;
    }

    public static void SaveSPEC(int Amount)
    {
        // Unlike SaveMaxPoint, this save does no clamping and writes the amount as passed.
        using (FileStream stream = new FileStream(SPECShellDataPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            SPECShellData spsdb = new SPECShellData(Amount);
            formatter.Serialize(stream, spsdb);
            stream.Close();
        }
    }

    public static int LoadSPEC()
    {
        if (File.Exists(SPECShellDataPath))
        {
            using FileStream stream = new FileStream(SPECShellDataPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var db = formatter.Deserialize(stream) as SPECShellData;

            stream.Close();

            return db.GetSPECCount();
        }
        else
        {
            // A missing file yields whatever count a default-constructed SPECShellData reports.
            SPECShellData spsdb = new SPECShellData();
            return spsdb.GetSPECCount();
        }
    }

    //////////////////////////////////////////////// Special Database;


    public static void SaveSceneLoadDB(int sceneindex)
    {
        // Stores a single scene index; LoadSceneLoadDB returns 0 when no file exists.
        using (FileStream stream = new FileStream(SceneLoadPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            SceneLoadDB sdb = new SceneLoadDB(sceneindex);
            formatter.Serialize(stream, sdb);
            stream.Close();
        }
    }

    public static int LoadSceneLoadDB()
    {
        if (File.Exists(SceneLoadPath))
        {
            using FileStream stream = new FileStream(SceneLoadPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var data = formatter.Deserialize(stream) as SceneLoadDB;

            stream.Close();

            return data.SceneDB;
        }
        else
        {
            return 0;
        }
    }

    public static void SaveCoinCollected(int Amount)
    {
        using (FileStream stream = new FileStream(CoinCollectedPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            CoinCollected coins = new CoinCollected(Amount);
            formatter.Serialize(stream, coins);
            stream.Close();
        }
    }

    public static int LoadCoinCollected()
    {
        if (File.Exists(CoinCollectedPath))
        {
            using FileStream stream = new FileStream(CoinCollectedPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var Coincollected = formatter.Deserialize(stream) as CoinCollected;

            stream.Close();

            return Coincollected.GetCoinCount();
        }
        else
        {
            // With no file, the result is the count of a default CoinCollected, which is what a
            // first launch sees.
            CoinCollected ZeroCoin = new CoinCollected();
            return ZeroCoin.GetCoinCount();
        }
    }

    public static ProfileData LoadProfileData()
    {
        if (File.Exists(ProfilePath))
        {
            using FileStream stream = new FileStream(ProfilePath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var Profile = formatter.Deserialize(stream) as ProfileData;

            stream.Close();

            return Profile;
        }
        else
        {
            // A missing file yields a fresh ProfileData with the starting tank unlocked and zeroed
            // statistics, so a first launch gets a usable profile.
            return new ProfileData();
        }
    }

    public static void SaveProfileData(ProfileData pd)
    {
        // The whole profile object graph is serialized, so ProfileData and everything it holds
        // must stay marked Serializable.
        using (FileStream stream = new FileStream(ProfilePath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, pd);
            stream.Close();
        }
    }


    public static void SaveMainToWarData(MainToWarData mtw)
    {
        // Writes the MainToWarData object that LoadMainToWarData reads back; an absent file gives
        // a new default instance.
        using (FileStream stream = new FileStream(MainToWarPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, mtw);
            stream.Close();
        }
    }

    public static MainToWarData LoadMainToWarData()
    {
        if (File.Exists(MainToWarPath))
        {
            using FileStream stream = new FileStream(MainToWarPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var MTW = formatter.Deserialize(stream) as MainToWarData;

            stream.Close();

            return MTW;
        }
        else
        {
            return new MainToWarData();
        }
    }

    public static void SaveSetting(SettingDatabase sd)
    {
        // Settings use the same overwrite pattern, and LoadSetting falls back to a new
        // SettingDatabase.
        using (FileStream stream = new FileStream(SettingDataPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, sd);
            stream.Close();
        }
    }

    public static SettingDatabase LoadSetting()
    {
        if (File.Exists(SettingDataPath))
        {
            using FileStream stream = new FileStream(SettingDataPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var Setting = formatter.Deserialize(stream) as SettingDatabase;

            stream.Close();

            return Setting;
        }
        else
        {
            return new SettingDatabase();
        }
    }

    public static void SaveEquip(TankEquipSaveData ed)
    {
        // Equipment uses the same pattern, with a new TankEquipSaveData as the load default.
        using (FileStream stream = new FileStream(TankEquipSaveDataPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, ed);
            stream.Close();
        }
    }

    public static TankEquipSaveData LoadEquip()
    {
        if (File.Exists(TankEquipSaveDataPath))
        {
            using FileStream stream = new FileStream(TankEquipSaveDataPath, FileMode.Open);

            BinaryFormatter formatter = new BinaryFormatter();

            var Equip = formatter.Deserialize(stream) as TankEquipSaveData;

            stream.Close();

            return Equip;
        }
        else
        {
            return new TankEquipSaveData();
        }
    }

}
