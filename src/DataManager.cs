/*
 * Copies GameManager's progress and settings into a SaveData, writes it as encrypted JSON to
 * save.dat in the persistent folder, and at load copies it back, starting from SaveData's defaults
 * when no file exists. Loading also works out the daily-reward flag, rolls two random numbers and
 * reads the two ad timestamps from their own files. Both loadData and saveData read
 * GameManager.instance, so a GameManager must be active; GameManager.Start calls loadData.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the player's progress and settings in one file, as JSON encrypted with Encryptor.
/// </summary>
public class DataManager : MonoBehaviour
{
    private static DataManager _instance;
    private const string key = "k7Rq2Lw9Zp4Xv1Ns";
    public string lastLogin;

    [System.Serializable]
    public class SaveData
    {
        public int money, diamond, highScore, checkCharacterID;
        /// <summary>
        /// A fresh save owns character 0, which is why a first run's listBuy reads {0}.
        /// </summary>
        public List<int> listBuy = new List<int> { 0 };
        /// <summary>
        /// First-run defaults: music and effects on, and checkFirstLogIn set.
        /// </summary>
        public bool checkBGM = true, checkSFX = true, flipButton, checkFirstLogIn = true, checkDailyLogin;
        public string lastLogin;
    }

    public static DataManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Lazy lookup of the first active DataManager; it stays null while there is none.
                _instance = FindObjectOfType<DataManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    private string path(string file)
    {
        return Application.persistentDataPath + "/" + file;
    }

    public void saveData()
    {
        GameManager gm = GameManager.instance;
        SaveData data = new SaveData
        {
            money = gm.money, diamond = gm.diamond, highScore = gm.highScore, checkCharacterID = gm.checkCharacterID,
            listBuy = gm.listBuy, checkBGM = gm.checkBGM, checkSFX = gm.checkSFX, flipButton = gm.flipButton,
            checkFirstLogIn = gm.checkFirstLogIn, checkDailyLogin = gm.checkDailyLogin, lastLogin = lastLogin
        };
        // Each save rewrites the whole file; lastLogin comes from this object, as set by the last
        // load.
        File.WriteAllText(path("save.dat"), new Encryptor().Encrypt(JsonUtility.ToJson(data), key));
    }

    /// <summary>
    /// No save file is the first run. A day other than the saved one makes the daily reward available.
    /// </summary>
    public void loadData()
    {
        GameManager gm = GameManager.instance;
        SaveData data = new SaveData();
        if (File.Exists(path("save.dat")))
            data = JsonUtility.FromJson<SaveData>(new Encryptor().Decrypt(File.ReadAllText(path("save.dat")), key));
        gm.money = data.money;
        gm.diamond = data.diamond;
        gm.highScore = data.highScore;
        gm.checkCharacterID = data.checkCharacterID;
        // GameManager takes the deserialized list itself, not a copy.
        gm.listBuy = data.listBuy;
        gm.checkBGM = data.checkBGM;
        gm.checkSFX = data.checkSFX;
        gm.flipButton = data.flipButton;
        gm.checkFirstLogIn = data.checkFirstLogIn;
        // Today's local date as yyyy-MM-dd, which is also what the next save writes.
        lastLogin = System.DateTime.Now.ToString("yyyy-MM-dd");
        // The reward is offered while the saved flag is set or when the saved date differs from
        // today: a save dated 2000-01-01, or a first run with no date at all, turns it on.
        gm.checkDailyLogin = data.checkDailyLogin || data.lastLogin != lastLogin;
        // Each roll is in 0..99, as Range excludes its upper bound.
        gm.randomType = Random.Range(0, 100);
        gm.randomAmount = Random.Range(0, 100);
        Utils.epoch = readEpoch("epoch.dat");
        Utils.epochShop = readEpoch("epochShop.dat");
    }

    /// <summary>
    /// Gives 0 when the file is missing or its whole text is not an integer.
    /// </summary>
    private int readEpoch(string file)
    {
        int time;
        if (File.Exists(path(file)) && int.TryParse(File.ReadAllText(path(file)), out time))
            return time;
        return 0;
    }
}
