/*
 * Routes menu and in-game button clicks to GameManager scene changes, panel visibility, and sound
 * and layout settings. The settings and daily panels both hide the character and are closed
 * together by click_back, while pause and resume switch GamePlay.instance.checkPause around the
 * same settings panel. Each toggle handler shows one button of its on/off pair, writes the
 * matching GameManager flag, applies it through SoundManager or the gameplay buttons, and calls
 * DataManager.instance.saveData last so the stored data holds the new flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Settings panel, opened by both clickSetting and clickPause and closed by clickResume or
    /// click_back.
    /// </summary>
    public Image panelInterface;
    public Image panelDaily;
    /// <summary>
    /// Hidden whenever a panel opens and shown again when it closes; clickStart checks it for null,
    /// but the other handlers use it directly.
    /// </summary>
    public GameObject character;

    /// Daily Items
    public Button receive, cantReceive;

    /// Button Control On-Off
    public Button btnOnBGM, btnOffBGM;
    public Button btnOnSFX, btnOffSFX;
    public Button flipOn, flipOff;
    /// <summary>
    /// Two pairs of gameplay buttons: the _st pair is shown when flipButton is false and the _nd
    /// pair when it is true.
    /// </summary>
    public Button buttonX1_st, buttonX2_st, buttonX1_nd, buttonX2_nd;
    // Use this for initialization
    void Awake()
    {
        // Replaces GameManager's character list with an empty one each time this component wakes,
        // so the list starts empty in every scene that holds a UIManager.
        GameManager.instance.listCharactor = new List<GameObject>();
    }
    public void clickLobby()
    {
        GameManager.instance.goToLobby();
        // The title loop is restarted only when coming back from gameplay, and isGamePlay is
        // cleared so a second lobby click does not restart it again.
        if (GameManager.instance.isGamePlay == true)
        {
            GameManager.instance.isGamePlay = false;
            SoundManager.instance.playSoundLoop("title");
        }
    }
    public void clickStart()
    {
        if (character != null)
            character.SetActive(true);
        GameManager.instance.goToGamePlay();
    }

    public void clickStore()
    {
        GameManager.instance.goToStore();
    }
    public void clickHowToPlay()
    {
        GameManager.instance.goToTutorial();
    }
    public void clickSetting()
    {
        // Passes true when a panel opens; click_back passes false when the panels close.
        Utils.ads.onClickShowHideBanner(true);
        character.SetActive(false);
        SoundManager.instance.clickSFX();
        this.panelInterface.gameObject.SetActive(true);
        // These mute checks set btnOffBGM and btnOffSFX, but the checkBGM and checkSFX blocks
        // below set the same buttons again, so the stored flags decide what is finally shown.
        if (SoundManager.instance.audioLoop.mute == true)
        {
            this.btnOffBGM.gameObject.SetActive(true);
        }
        else
            this.btnOffBGM.gameObject.SetActive(false);

        if (SoundManager.instance.audioFX.mute == true)
        {
            this.btnOffSFX.gameObject.SetActive(true);
        }
        else
            this.btnOffSFX.gameObject.SetActive(false);

        // Shows exactly one of each on/off pair, matching the flag; for example, checkBGM false
        // leaves only btnOffBGM visible.
        if (GameManager.instance.checkBGM == true)
        {
            btnOnBGM.gameObject.SetActive(true);
            btnOffBGM.gameObject.SetActive(false);
        }
        else
        {
            btnOnBGM.gameObject.SetActive(false);
            btnOffBGM.gameObject.SetActive(true);
        }

        if (GameManager.instance.checkSFX == true)
        {
            btnOnSFX.gameObject.SetActive(true);
            btnOffSFX.gameObject.SetActive(false);
        }
        else
        {
            btnOnSFX.gameObject.SetActive(false);
            btnOffSFX.gameObject.SetActive(true);
        }
        // Mirrors the flip setting on its pair without moving the gameplay buttons; only onFilp
        // and offFlip do that.
        if (GameManager.instance.flipButton == true)
        {
            flipOn.gameObject.SetActive(true);
            flipOff.gameObject.SetActive(false);
        }
        else
        {
            flipOn.gameObject.SetActive(false);
            flipOff.gameObject.SetActive(true);
        }
    }

    public void clickDailyLogin()
    {
        Utils.ads.onClickShowHideBanner(true);
        character.SetActive(false);
        SoundManager.instance.clickSFX();
        this.panelDaily.gameObject.SetActive(true);
        // checkDailyLogin true shows the receive button and hides cantReceive; false shows only
        // cantReceive.
        if (GameManager.instance.checkDailyLogin == true)
        {
            cantReceive.gameObject.SetActive(false);
            receive.gameObject.SetActive(true);
        }
        else
        {
            cantReceive.gameObject.SetActive(true);
            receive.gameObject.SetActive(false);
        }
    }
    public void clickPause()
    {
        character.SetActive(false);
        SoundManager.instance.clickSFX();
        this.panelInterface.gameObject.SetActive(true);
        // Does the same panel and button setup as clickSetting, with no banner call, and
        // additionally marks the game as paused for GamePlay.
        GamePlay.instance.checkPause = true;
        if (SoundManager.instance.audioLoop.mute == true)
        {
            this.btnOffBGM.gameObject.SetActive(true);
        }
        else
            this.btnOffBGM.gameObject.SetActive(false);

        if (SoundManager.instance.audioFX.mute == true)
        {
            this.btnOffSFX.gameObject.SetActive(true);
        }
        else
            this.btnOffSFX.gameObject.SetActive(false);

        if (GameManager.instance.checkBGM == true)
        {
            btnOnBGM.gameObject.SetActive(true);
            btnOffBGM.gameObject.SetActive(false);
        }
        else
        {
            btnOnBGM.gameObject.SetActive(false);
            btnOffBGM.gameObject.SetActive(true);
        }

        if (GameManager.instance.checkSFX == true)
        {
            btnOnSFX.gameObject.SetActive(true);
            btnOffSFX.gameObject.SetActive(false);
        }
        else
        {
            btnOnSFX.gameObject.SetActive(false);
            btnOffSFX.gameObject.SetActive(true);
        }
        if (GameManager.instance.flipButton == true)
        {
            flipOn.gameObject.SetActive(true);
            flipOff.gameObject.SetActive(false);
        }
        else
        {
            flipOn.gameObject.SetActive(false);
            flipOff.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Undoes clickPause: shows the character, hides the settings panel and clears the pause flag.
    /// </summary>
    public void clickResume()
    {
        character.SetActive(true);
        SoundManager.instance.clickSFX();
        this.panelInterface.gameObject.SetActive(false);
        GamePlay.instance.checkPause = false;
    }
    /// <summary>
    /// Closes both panels at once, whichever of them was opened.
    /// </summary>
    public void click_back()
    {
        Utils.ads.onClickShowHideBanner(false);
        character.SetActive(true);
        SoundManager.instance.clickSFX();
        this.panelInterface.gameObject.SetActive(false);
        this.panelDaily.gameObject.SetActive(false);
    }
    public void onBGM()
    {
        btnOnBGM.gameObject.SetActive(true);
        btnOffBGM.gameObject.SetActive(false);
        GameManager.instance.checkBGM = true;
        SoundManager.instance.clickSFX();
        SoundManager.instance.OpenSoundLoop();
        // Saving comes after the flag is set, so the stored value is the new one; offBGM, onSFX
        // and offSFX keep the same order.
        DataManager.instance.saveData();
    }
    public void offBGM()
    {
        btnOnBGM.gameObject.SetActive(false);
        btnOffBGM.gameObject.SetActive(true);
        GameManager.instance.checkBGM = false;
        SoundManager.instance.clickSFX();

        SoundManager.instance.MuteSoundLoop();
        DataManager.instance.saveData();
    }
    public void onSFX()
    {
        btnOnSFX.gameObject.SetActive(true);
        btnOffSFX.gameObject.SetActive(false);
        GameManager.instance.checkSFX = true;
        SoundManager.instance.clickSFX();
        SoundManager.instance.OpenSoundSFX();
        DataManager.instance.saveData();
    }
    public void offSFX()
    {
        btnOnSFX.gameObject.SetActive(false);
        btnOffSFX.gameObject.SetActive(true);
        GameManager.instance.checkSFX = false;
        SoundManager.instance.clickSFX();

        SoundManager.instance.MuteSoundSFX();
        DataManager.instance.saveData();
    }

    /// <summary>
    /// Sets flipButton true and, only during gameplay, swaps the visible button pair at once;
    /// outside gameplay only the flag and its settings pair change.
    /// </summary>
    public void onFilp()
    {
        flipOn.gameObject.SetActive(true);
        flipOff.gameObject.SetActive(false);
        GameManager.instance.flipButton = true;
        if (GameManager.instance.isGamePlay == true)
        {
            // With flipButton true, the _st buttons get false and hide while the _nd buttons get
            // true and show.
            this.buttonX1_st.gameObject.SetActive(!GameManager.instance.flipButton);
            this.buttonX2_st.gameObject.SetActive(!GameManager.instance.flipButton);
            this.buttonX1_nd.gameObject.SetActive(GameManager.instance.flipButton);
            this.buttonX2_nd.gameObject.SetActive(GameManager.instance.flipButton);
        }
        SoundManager.instance.clickSFX();
        DataManager.instance.saveData();
    }
    public void offFlip()
    {
        flipOn.gameObject.SetActive(false);
        flipOff.gameObject.SetActive(true);
        // With flipButton false, the negated values below show the _st pair and hide the _nd pair.
        GameManager.instance.flipButton = false;
        if (GameManager.instance.isGamePlay == true)
        {
            this.buttonX1_st.gameObject.SetActive(!GameManager.instance.flipButton);
            this.buttonX2_st.gameObject.SetActive(!GameManager.instance.flipButton);
            this.buttonX1_nd.gameObject.SetActive(GameManager.instance.flipButton);
            this.buttonX2_nd.gameObject.SetActive(GameManager.instance.flipButton);
        }
        SoundManager.instance.clickSFX();

        DataManager.instance.saveData();
    }

}
