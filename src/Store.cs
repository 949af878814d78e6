/*
 * Runs the shop screen. Players browse and buy characters with money, pick the active one, trade
 * money for diamonds, and can claim free diamonds through a rewarded ad at most once every 300
 * seconds. currentCatNumber is the character being viewed. setupCatShop redraws its price label
 * and toggles the buy, can't-buy, select and now-selected widgets, and it runs again after every
 * move, purchase or selection. Prices come from Utils.jdConfig, ownership from
 * GameManager.listBuy, and changed balances are saved with DataManager.saveData.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour
{

    /// <summary>
    /// Replaced in Start by an array sized from the config's character total.
    /// </summary>
    public int[] priceCat = new int[7];

    public Text textMoney;
    public Text textDiamond;
    public Text textPriceCat;
    public int currentCatNumber;
    public Image canNotBuyCat;
    public Image confrimPanelCat;
    public Image nowSelectCat;
    public Image cannotBuy10Diamond;
    public Image diamondPanel;
    public Image confrimPanelDiamond;
    public Button selectorCatButton;
    public Button buyCatButton;
    public Button buyDiamond_10Button;
    private bool checkHaveCat;
    /// <summary>
    /// Cached size of GameManager.listBuy. It must be refreshed after each purchase, or
    /// setupCatShop scans only the older entries.
    /// </summary>
    private int lenList;
    private int buyDiamondNumber;

    public GameObject btFreeDiamond;
    public bool isAdsStart;

    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        currentCatNumber = GameManager.instance.checkCharacterID;
        lenList = GameManager.instance.listBuy.Count;
        setButtonCannotBuy();
        showMoney();
        showDiamond();

        // The short delay makes setupCatShop run after Start has finished, by which point the loop
        // below has filled priceCat for it to read.
        Invoke("setupCatShop", .01f);

        var totalChar = Utils.jdConfig["game_config"]["game_total_character"].AsInt;
        priceCat = new int[totalChar];
        for (int i = 0; i < totalChar; i++)
        {
            priceCat[i] = Utils.jdConfig["game_config"]["game_character_price"][i].AsInt;
        }

        // The free-diamond button stays hidden until 300 seconds have passed since the last claim;
        // epochShop holds that claim time in Unix seconds.
        if (getEpochTime() - Utils.epochShop < 300)
        {
            btFreeDiamond.SetActive(false);
        }
        else
        {
            btFreeDiamond.SetActive(true);
        }
    }

    public void clickRightButton()
    {
        SoundManager.instance.clickSFX();
        // Stops at the last index, amountChar - 1. The shown model is hidden before the index
        // moves, so only one character is visible.
        if (currentCatNumber != (GameManager.instance.amountChar - 1))
        {
            GameManager.instance.listCharactor[currentCatNumber].SetActive(false);
            currentCatNumber++;
            setupCatShop();
        }
    }

    public void clickLeftButton()
    {
        SoundManager.instance.clickSFX();
        // Stops at index 0.
        if (currentCatNumber != 0)
        {
            GameManager.instance.listCharactor[currentCatNumber].SetActive(false);
            currentCatNumber--;
            setupCatShop();
        }
    }

    public void setupCatShop()
    {
        GameManager.instance.listCharactor[currentCatNumber].SetActive(true);
        // Index 0 is always labeled free, as is every index below game_start_character. For
        // example, with a start value of 3, characters 0 to 2 show FREE!!. This sets the label
        // only; ownership still comes from listBuy below.
        if (currentCatNumber == 0)
        {
            textPriceCat.text = "FREE!!";
        }
        else
        {
            if(Utils.jdConfig["game_config"]["game_start_character"].AsInt > currentCatNumber)
            {
                textPriceCat.text = "FREE!!";
            }else{
                textPriceCat.text = priceCat[currentCatNumber].ToString() + " $";
            }
        }
        // Scans the owned list for the viewed index. With an empty list the loop does not run, and
        // checkHaveCat keeps whatever the previous call left.
        for (int i = 0; i < lenList; i++)
        {
            if (GameManager.instance.listBuy[i] == currentCatNumber)
            {
                checkHaveCat = true;
                break;
            }
            else
            {
                checkHaveCat = false;
            }
        }

        // If owned, no buy widgets show, only the now-selected marker or the select button. If not
        // owned, the buy button shows when money reaches the price, otherwise the can't-buy image.
        if (checkHaveCat == true)
        {
            buyCatButton.gameObject.SetActive(false);
            canNotBuyCat.gameObject.SetActive(false);
            if (GameManager.instance.checkCharacterID == currentCatNumber)
            {
                nowSelectCat.gameObject.SetActive(true);
                selectorCatButton.gameObject.SetActive(false);
            }
            else
            {
                nowSelectCat.gameObject.SetActive(false);
                selectorCatButton.gameObject.SetActive(true);
            }
        }
        else
        {
            nowSelectCat.gameObject.SetActive(false);
            selectorCatButton.gameObject.SetActive(false);
            if (priceCat[currentCatNumber] <= GameManager.instance.money)
            {
                buyCatButton.gameObject.SetActive(true);
                canNotBuyCat.gameObject.SetActive(false);
            }
            else
            {
                buyCatButton.gameObject.SetActive(false);
                canNotBuyCat.gameObject.SetActive(true);
            }
        }
    }

    public void clickBuyCat()
    {
        // openWindow stays raised while the confirmation panel is open and is cleared again in
        // clickNoCat.
        GameManager.instance.openWindow = true;
        confrimPanelCat.gameObject.SetActive(true);
    }

    public void clickYesCat()
    {
        // The price is subtracted without checking it again here; the buy button only appears when
        // money covers the price, as each purchase refreshes both buy buttons.
        GameManager.instance.money -= priceCat[currentCatNumber];
        showMoney();
        GameManager.instance.listBuy.Add(currentCatNumber);
        // Refreshes the cached count so setupCatShop's scan includes the new purchase and shows it
        // as owned.
        lenList = GameManager.instance.listBuy.Count;
        setupCatShop();
        setButtonCannotBuy();
        // Closes the confirmation panel and clears openWindow before the save.
        clickNoCat();
        DataManager.instance.saveData();
    }

    public void clickNoCat()
    {
        GameManager.instance.openWindow = false;
        confrimPanelCat.gameObject.SetActive(false);
    }

    public void showMoney()
    {
        textMoney.text = GameManager.instance.money.ToString();
    }

    public void clickSelector()
    {
        // Changes the active character in GameManager only; nothing is saved here.
        GameManager.instance.checkCharacterID = currentCatNumber;
        setupCatShop();
    }

    public void clickCloseDiamond()
    {
        GameManager.instance.openWindow = false;
        diamondPanel.gameObject.SetActive(false);
    }

    public void clickOpenDiamond()
    {
        GameManager.instance.openWindow = true;
        diamondPanel.gameObject.SetActive(true);
    }

    public void clickBuyDiamond()
    {
        // Unlike the character confirmation, this leaves openWindow alone; clickOpenDiamond set it
        // when the diamond panel opened.
        confrimPanelDiamond.gameObject.SetActive(true);
    }

    public void clickYesDiamond()
    {
        // The trade is fixed at 3000 money for 10 diamonds, the same threshold setButtonCannotBuy
        // uses.
        GameManager.instance.diamond += 10;
        GameManager.instance.money -= 3000;
        clickNoDiamond();
        showDiamond();
        showMoney();
        DataManager.instance.saveData();
        // Refreshes both buy buttons since the balance may now be under 3000 or a character's price.
        setButtonCannotBuy();
        setupCatShop();
    }

    public void clickNoDiamond()
    {
        confrimPanelDiamond.gameObject.SetActive(false);
    }

    public void setButtonCannotBuy()
    {
        // For example, with 2999 money the can't-buy image shows instead of the 10-diamond button.
        if (GameManager.instance.money >= 3000)
        {
            cannotBuy10Diamond.gameObject.SetActive(false);
            buyDiamond_10Button.gameObject.SetActive(true);
        }
        else
        {
            cannotBuy10Diamond.gameObject.SetActive(true);
            buyDiamond_10Button.gameObject.SetActive(false);
        }
    }

    public void showDiamond()
    {
        textDiamond.text = GameManager.instance.diamond.ToString();
    }

    public void onFreeDiamond()
    {
        SoundManager.instance.clickSFX();
        // Music is silenced for the ad, and adsCallback sets it back to volume 1.
        SoundManager.instance.setVolume(0);
        // The claim time is recorded and written to epochShop.dat before the ad plays, so the
        // 300-second wait applies whatever the ad's result.
        Utils.epochShop = getEpochTime();
        System.IO.File.WriteAllText(Application.persistentDataPath + "/epochShop.dat", Utils.epochShop.ToString());
        btFreeDiamond.SetActive(false);
        isAdsStart = true;
        Utils.ads.updateCallback(adsCallback);
        Utils.ads.onClickShowAdsOnce();
    }

    private void adsCallback(string result)
    {
        // Acts only while an ad started here is pending. Fail or success clears the flag, so later
        // callbacks are ignored, and success adds 2 diamonds. Any other result leaves the flag set
        // but still restores the volume.
        if (isAdsStart)
        {
            switch (result)
            {
                case "fail":
                    isAdsStart = false;
                    break;
                case "success":
                    isAdsStart = false;
                    GameManager.instance.diamond += 2;
                    showDiamond();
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
