/*
 * Holds the player's state for the whole run and changes scenes. Start reads config.json from the
 * streaming assets folder into Utils.jdConfig, loads the save through DataManager, applies the
 * saved mute settings, starts the title loop and opens the Lobby. The gameplay and tutorial
 * switches start the game loop before loading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the player's state across scenes, loads the config and the save at start and changes scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public GameObject[] prefabObj;
    public int amountChar;
    public List<GameObject> listCharactor = new List<GameObject>();
    public List<int> listBuy = new List<int>();
    public int checkCharacterID, currentScore, highScore, money, diamond, randomType, randomAmount;
    public bool isGamePlay, checkDailyLogin, checkFirstLogIn, flipButton, openWindow, checkBGM, checkSFX;

    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        // The object, with the character prefabs under it, outlives every scene load.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // A missing config.json throws here, before the save is loaded.
        Utils.jdConfig = SimpleJSON.JSON.Parse(System.IO.File.ReadAllText(Application.streamingAssetsPath + "/config.json"));
        DataManager.instance.loadData();
        // The mutes are applied after loading, so the saved settings hold before the title music
        // starts.
        if (!checkBGM)
            SoundManager.instance.MuteSoundLoop();
        if (!checkSFX)
            SoundManager.instance.MuteSoundSFX();
        SoundManager.instance.playSoundLoop("title");
        goToLobby();
    }

    public void goToLobby()
    {
        SceneManager.LoadScene("Lobby");
    }

    public void goToGamePlay()
    {
        SoundManager.instance.playSoundLoop("game");
        SceneManager.LoadScene("GamePlay");
    }

    public void goToStore()
    {
        SceneManager.LoadScene("Store");
    }

    public void goToTutorial()
    {
        SoundManager.instance.playSoundLoop("game");
        SceneManager.LoadScene("Tutorial");
    }

    public void goToResultScore()
    {
        SceneManager.LoadScene("ResultScore");
    }
}
