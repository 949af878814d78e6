/*
 * Drives the in-run HUD timers every frame: the main time bar that ends the run at zero, the
 * double and barrier power-up bars, and the fever bar that stars fill. It reads and clears flags
 * on GamePlay.instance such as checkDog, checkAddTime and checkStar, and writes checkDouble,
 * checkBarrier and checkFever back. A ready/go intro pauses play at scene start through an Invoke
 * chain from Awake to endReady to go. When time runs out, a continue panel counts down five
 * seconds. It offers a diamond continue whose cost rises with each use, or an ad continue limited
 * to once per 300 seconds, before the result screen loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeBar : MonoBehaviour
{

    public Image powerupDouble;
    public Image powerupBarrier;
    public Transform timeBar;
    public Transform feverBar;
    public float totalFeverTime;
    /// <summary>
    /// Main timer on a 0 to 100 scale; the time bar shows totalTime / 100.
    /// </summary>
    public float totalTime = 100;
    public float decreaseTime = 1.5f;
    public float decreaseDoubleTime = 1;
    public float decreaseFeverTime = 10;
    /// <summary>
    /// Multiplier on the main drain. A hole raises it every frame until the time runs out, and only
    /// then does it return to 1.
    /// </summary>
    public float holeTime = 1;
    private bool end_ready;
    private bool start;

    public Button fakeX1;
    public Button fakeX2;

    //----readyandGo
    private float countReady;
    private float countGo;
    private Color colorReadyImage;
    private Color colorGoImage;
    private Vector3 scaleIn;
    private Vector3 scaleDe;
    public Image readyImage;
    public Image goImage;

    //---------color bg
    public bool check;
    public float countColor;
    public Color greenAndBlue;
    public Image backGroundImage;

    //-----------die
    public Image continuesPanel;
    public Image continuesBar;
    public GameObject btFree;
    public float countCon = 5;
    public Text countConText;
    public Text showUseDiamond;
    public int diamondUseWhenDie;
    /// <summary>
    /// Set to 1 in Start. Each diamond continue costs 10 * multiplier and then raises it, so the
    /// costs run 10, 20, 30 diamonds.
    /// </summary>
    public int multiplier;


    public float modTime;

    /// <summary>
    /// Shared one-shot guard. It lets the ready sound play once during the intro and is set true
    /// again when fever starts, so the fever sound also plays once.
    /// </summary>
    public bool checkSoundReady;
    public bool isAdsStart;
    void Awake()
    {
        // The intro runs only when checkFirstLogIn is false; otherwise countReady and countGo stay
        // 0 and no pause is set here.
        if (!GameManager.instance.checkFirstLogIn)
        {
            countReady = 100;
            countGo = 100;
            end_ready = false;
            start = false;

            scaleIn = new Vector3(0.01f, 0.01f, 1);
            scaleDe = new Vector3(0.005f, 0.005f, 1);
            // Play stays paused, and fakeX1 and fakeX2 stay shown, until go() clears both.
            GamePlay.instance.checkPause = true;
            fakeX1.gameObject.SetActive(true);
            fakeX2.gameObject.SetActive(true);

            // Starts the intro chain: endReady after 0.5 seconds, then go one second after that.
            Invoke("endReady", 0.5f);
        }
    }

    void Start()
    {
        checkSoundReady = true;
        multiplier = 1;
        check = true;
        countColor = 255;
        greenAndBlue = backGroundImage.color;
    }

    // Update is called once per frame
    void Update()
    {
        // The countdowns run every frame; while checkPause is set, their rates drop to 0, so the
        // bars hold.
        defaultTimeCountDown();
        doubleTimeCountDown();
        barrierTimeCountDown();
        feverTimeCountDown();

        if (countReady > 0 && end_ready == true)
        {
            if (checkSoundReady)
            {
                SoundManager.instance.readySFX();
                checkSoundReady = false;
            }
            // The ready image grows by 0.01 per frame and fades as countReady falls 100 per
            // second, so it vanishes after about one second.
            RectTransform r = readyImage.rectTransform;
            r.localScale = r.localScale + scaleIn;
            colorReadyImage = readyImage.color;
            countReady -= Time.deltaTime * 100;
            colorReadyImage.a = countReady / 100;
            readyImage.color = colorReadyImage;
        }
        if (countGo > 0 && start == true)
        {
            RectTransform r = goImage.rectTransform;
            r.localScale = r.localScale + scaleIn;
            colorGoImage = goImage.color;
            countGo -= Time.deltaTime * 100;
            colorGoImage.a = countGo / 100;
            goImage.color = colorGoImage;
        }
        else
        {
            // This branch also runs before start is set, which keeps the go image hidden until
            // go() shows it.
            goImage.gameObject.SetActive(false);
        }
    }

    public void defaultTimeCountDown()
    {
        // The drain per second is decreaseTime times holeTime. Unpaused with no hole, that is 1.5
        // units, so a full bar lasts about 67 seconds without pickups.
        totalTime -= holeTime * decreaseTime * Time.deltaTime;

		// Values of 101 or more drop back to a multiple of 100; for example, 115 % 100 = 15 leaves
		// exactly 100.
		if(totalTime >= 101)
		{
			modTime = totalTime % 100;
			totalTime = totalTime - modTime;
		}
		
        timeBar.GetComponent<Image>().fillAmount = totalTime / 100;
        // Fever holds off death. die() runs on every frame the bar stays empty, and that is what
        // advances the continue countdown.
        if (timeBar.GetComponent<Image>().fillAmount <= 0 && GamePlay.instance.checkFever == false)
        {
            holeTime = 1;
            GamePlay.instance.checkHole = false;
            die();
        }

        // Only one of these flags is handled per frame, in this order. A dog costs 8 units at once
        // and a time pickup adds 20, and both flags are cleared. checkHole stays set, adding 210
        // to holeTime every frame, so the drain keeps speeding up.
        if (GamePlay.instance.checkDog == true)
        {
            totalTime -= 8;
            GamePlay.instance.checkDog = false;
        }
        else if (GamePlay.instance.checkHole == true)
        {
            holeTime = holeTime + 210;
        }
        else if (GamePlay.instance.checkAddTime == true)
        {
            totalTime += 20;
            GamePlay.instance.checkAddTime = false;
        }
        // These rates apply to the next frame's drain, since this frame's drain has already run.
        // Unpaused, fever drains at 15 per second, not the field's initial 10.
        if (GamePlay.instance.checkPause == true)
        {
            decreaseTime = 0;
            decreaseDoubleTime = 0;
            decreaseFeverTime = 0;
        }
        else if (GamePlay.instance.checkPause == false)
        {
            decreaseTime = 1.5f;
            decreaseDoubleTime = 1f;
            decreaseFeverTime = 15;
        }
        // At 30 or below, music speeds up and the background pulses red by swinging green and blue
        // between 255 and 50 at 350 units per second; above 30 both return to normal.
        if (totalTime <= 30 && totalTime >= 0)
        {
            SoundManager.instance.audioLoop.pitch = 1.2f;
            if (check == true)
            {
                countColor -= Time.deltaTime * 350;
                greenAndBlue.g = countColor / 255;
                greenAndBlue.b = countColor / 255;
                backGroundImage.color = greenAndBlue;
                if (countColor <= 50)
                {
                    check = false;
                }
            }
            else
            {
                countColor += Time.deltaTime * 350;
                greenAndBlue.g = countColor / 255;
                greenAndBlue.b = countColor / 255;
                backGroundImage.color = greenAndBlue;
                if (countColor >= 255)
                {
                    check = true;
                }
            }
        }
        else if (totalTime > 30)
        {
            setColorDefault();
        }
    }

    public void setColorDefault()
    {
        SoundManager.instance.audioLoop.pitch = 1f;
        greenAndBlue.b = 1;
        greenAndBlue.g = 1;
        backGroundImage.color = greenAndBlue;
    }

    public void doubleTimeCountDown()
    {
        // Both power-up bars read full at 10 units, which last 10 seconds at the unpaused rate of
        // 1 per second.
        if (GamePlay.instance.doubleTime > 0)
        {
            powerupDouble.fillAmount = GamePlay.instance.doubleTime / 10;
            GamePlay.instance.doubleTime -= decreaseDoubleTime * Time.deltaTime;
        }
        else if (GamePlay.instance.doubleTime <= 0)
        {
            GamePlay.instance.checkDouble = false;
        }
    }

    public void barrierTimeCountDown()
    {
        if (GamePlay.instance.barrierTime > 0)
        {
            powerupBarrier.fillAmount = GamePlay.instance.barrierTime / 10;
            // Barrier time drains at the double power-up's rate.
            GamePlay.instance.barrierTime -= decreaseDoubleTime * Time.deltaTime;
        }
        else if (GamePlay.instance.barrierTime <= 0)
        {
            powerupBarrier.fillAmount = 0;
            GamePlay.instance.checkBarrier = false;
        }
    }

    public void feverTimeCountDown()
    {
        // Fever is scored 0 to 100. Each star adds 20 while no fever is active, so five stars from
        // empty reach 100 and start it. At 15 per second it then lasts about 6.7 seconds.
        feverBar.GetComponent<Image>().fillAmount = totalFeverTime / 100;

        if (totalFeverTime > 0 && GamePlay.instance.checkFever == true)
        {
            if (checkSoundReady)
            {
                SoundManager.instance.feverSFX();
                checkSoundReady = false;
            }

            SoundManager.instance.audioLoop.pitch = 1.2f;

            totalFeverTime -= decreaseFeverTime * Time.deltaTime;

            // A new pulsing iTween scale is issued on textFever on every fever frame.
            Hashtable args = new Hashtable();
            args.Add("x", transform.localScale.x + .1F);
            args.Add("y", transform.localScale.y + .1F);
            args.Add("time", .2f);
            args.Add("easetype", "easeOutQuart");
            args.Add("oncompletetarget", GamePlay.instance.textFever);
            args.Add("oncomplete", "OnComplete");
            args.Add("loopType", iTween.LoopType.pingPong);
            iTween.ScaleTo(GamePlay.instance.textFever, args);

            // The two fever background strips scroll left by bgMove per second and jump back to
            // startPosition once past -2110 or -2100; at most one is reset per frame.
            if (GamePlay.instance.bgFever1.transform.localPosition.x < -2110)
            {
                GamePlay.instance.bgFever1.transform.localPosition = GamePlay.instance.startPosition;
            }
            else if (GamePlay.instance.bgFever2.transform.localPosition.x < -2100)
            {
                GamePlay.instance.bgFever2.transform.localPosition = GamePlay.instance.startPosition;
            }

            GamePlay.instance.bgFever1.transform.localPosition -= GamePlay.instance.bgMove * Time.deltaTime;
            GamePlay.instance.bgFever2.transform.localPosition -= GamePlay.instance.bgMove * Time.deltaTime;
        }
        else if (GamePlay.instance.checkStar == true && GamePlay.instance.checkFever == false)
        {
            totalFeverTime += 20;
            // Fever starts only when the total lands exactly on 100, for example 80 plus 20.
            if (totalFeverTime == 100)
            {
                checkSoundReady = true;
                GamePlay.instance.bgFever.SetActive(true);
                GamePlay.instance.checkFever = true;
            }
            GamePlay.instance.checkStar = false;
        }
        else if (totalFeverTime <= 0)
        {
            // Runs on every frame that fever is idle at zero. Pitch is reset only when the main
            // timer is at 30 or more, so the low-time pitch stays in place below that.
            totalFeverTime = 0;
            if (totalTime >= 30)
            {
                SoundManager.instance.audioLoop.pitch = 1f;
            }
            GamePlay.instance.bgFever.SetActive(false);
            // Strip 1 returns to the origin and strip 2 to startPosition.
            GamePlay.instance.bgFever1.transform.localPosition = GamePlay.instance.startPosition * 0;
            GamePlay.instance.bgFever2.transform.localPosition = GamePlay.instance.startPosition;
            GamePlay.instance.checkFever = false;
        }
    }

    private void die()
    {
        // The free ad continue is offered only when 300 seconds have passed since Utils.epoch, the
        // time of the last ad continue.
        if (getEpochTime() - Utils.epoch < 300)
        {
            btFree.SetActive(false);
        }
        else
        {
            btFree.SetActive(true);
        }
        continuesPanel.gameObject.SetActive(true);
        // Called once per frame while time is out, so countCon falls from 5 in real seconds; the
        // bar shows countCon / 5.
        countCon -= Time.deltaTime;
        continuesBar.fillAmount = countCon / 5;
        showUseDiamond.text = "Use " + (10 * multiplier).ToString() + " Diamond for continues";

        // Shows the next whole second up; for example, countCon 3.4 displays 4.
        if (countCon > 4)
        {
            countConText.text = "5";
        }
        else if (countCon > 3)
        {
            countConText.text = "4";
        }
        else if (countCon > 2)
        {
            countConText.text = "3";
        }
        else if (countCon > 1)
        {
            countConText.text = "2";
        }
        else if (countCon > 0)
        {
            countConText.text = "1";
        }
        else
        {
            countConText.text = "0";
            // Only one clikNo is queued while countCon stays at zero or below.
            if (!IsInvoking("clikNo"))
                Invoke("clikNo", 0.25f);
        }

    }

    public void clikNo()
    {
        // Ends the run: restores the normal background and pitch, then loads the result screen.
        setColorDefault();
        SoundManager.instance.clickSFX();
        GameManager.instance.goToResultScore();
    }

    public void clickYes()
    {
        SoundManager.instance.clickSFX();

        // With too few diamonds nothing happens; the panel stays open and the countdown keeps
        // running toward the result screen.
        if (GameManager.instance.diamond >= 10 * multiplier)
        {
            GameManager.instance.diamond -= 10 * multiplier;
            multiplier++;
            // Refilling to 100 stops die() from being called, and countCon is reset for the next
            // time out.
            totalTime = 100;
            setColorDefault();
            continuesPanel.gameObject.SetActive(false);
            countCon = 5;
        }

    }

    public void beginReady()
    {
        // Shows whichever of the ready or go images matches end_ready.
        readyImage.gameObject.SetActive(!end_ready);
        goImage.gameObject.SetActive(end_ready);
    }

    public void endReady()
    {
        // end_ready is still false here, so the ready image appears. It is set true afterward so
        // that Update starts animating it.
        readyImage.gameObject.SetActive(!end_ready);
        goImage.gameObject.SetActive(end_ready);
        end_ready = true;
        Invoke("go", 1f);
    }

    public void go()
    {
        start = true;
        SoundManager.instance.goSFX();

        // end_ready is now true, so the ready image hides and the go image shows.
        readyImage.gameObject.SetActive(!end_ready);
        goImage.gameObject.SetActive(end_ready);
        GamePlay.instance.checkPause = false;
        fakeX1.gameObject.SetActive(false);
        fakeX2.gameObject.SetActive(false);
    }

    public void onClickShowAds()
    {
        SoundManager.instance.clickSFX();
        SoundManager.instance.setVolume(0);
        // The continue is granted before the ad plays; a fail result then sends the player to the
        // result screen instead.
        totalTime = 100;
        setColorDefault();
        continuesPanel.gameObject.SetActive(false);
        countCon = 5;
        // Records the time in Unix seconds and writes it to epoch.dat for the 300-second check in
        // die().
        Utils.epoch = getEpochTime();
        System.IO.File.WriteAllText(Application.persistentDataPath + "/epoch.dat", Utils.epoch.ToString());
        isAdsStart = true;
        Utils.ads.updateCallback(adsCallback);
        Utils.ads.onClickShowAds();
    }

    private void adsCallback(string result)
    {
        // Ignored unless this script started the ad, and either result clears the flag. Afterward
        // music is set to volume 1, not to the 0.5 that SoundManager starts with.
        if (isAdsStart)
        {
            switch (result)
            {
                case "fail":
                    isAdsStart = false;
                    GameManager.instance.goToResultScore();
                    break;
                case "success":
                    isAdsStart = false;
                    totalTime = 100;
                    setColorDefault();
                    continuesPanel.gameObject.SetActive(false);
                    countCon = 5;
                    break;
            }
            SoundManager.instance.setVolume(1);
        }
    }

    /// <summary>
    /// Current Unix time in whole seconds, cast to int.
    /// </summary>
    public int getEpochTime()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
    }

}
