/*
 * Runs the daily login reward panel. Start picks which of the claim and disabled buttons is shown
 * from GameManager.checkDailyLogin. It then has randomItem turn GameManager's randomType and
 * randomAmount into a reward, either fish with a money amount or diamonds. receiveItem credits
 * that reward once, clears the flag and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLogin : MonoBehaviour {
	public Button receive;
	public Button cantReceive;
	public Text amountText;
	public GameObject fish;
	public GameObject diamond;
	public int amount;
	public bool checkType;
	void Start () 
	{
		if (GameManager.instance.checkDailyLogin) 
		{
			cantReceive.gameObject.SetActive(false);
			receive.gameObject.SetActive(true);
		} 
		else if(!GameManager.instance.checkDailyLogin)
		{
			cantReceive.gameObject.SetActive(true);
			receive.gameObject.SetActive(false);
		}
		randomItem();
	}
		
	public void randomItem()
	{
		// Example: randomType 40 with randomAmount 60 gives fish worth 2000, and randomType 85
		// with randomAmount 60 gives 5 diamonds. A roll of 100 or more matches no branch and
		// leaves the shown item and amount unchanged.
		if (GameManager.instance.randomType <= 70) 
		{
			fish.gameObject.SetActive(true);
			diamond.gameObject.SetActive(false);
			checkType = true;
			if (GameManager.instance.randomAmount <= 50) 
			{
				amountText.text = 500.ToString();
				amount = 500;
			} 
			else if (GameManager.instance.randomAmount <= 70)
			{
				amountText.text = 2000.ToString();
				amount = 2000;
			}
			else if (GameManager.instance.randomAmount < 100)
			{
				amountText.text = 5000.ToString();
				amount = 5000;
			}
		} 
		else if (GameManager.instance.randomType < 100)
		{
			fish.gameObject.SetActive(false);
			diamond.gameObject.SetActive(true);
			checkType = false;
			if (GameManager.instance.randomAmount <= 50) 
			{
				amountText.text = 1.ToString();
				amount = 1;
			}
			else if (GameManager.instance.randomAmount <= 80)
			{
				amountText.text = 5.ToString();
				amount = 5;
			}
			else if (GameManager.instance.randomAmount < 100)
			{
				amountText.text = 10.ToString();
				amount = 10;
			}
		}
	}

	public void receiveItem()
	{
		SoundManager.instance.clickSFX();
		cantReceive.gameObject.SetActive(true);
		receive.gameObject.SetActive(false);
		// Because the flag is cleared here, a second call adds nothing, though the buttons are
		// still swapped and data still saved.
		if (GameManager.instance.checkDailyLogin) 
		{
			GameManager.instance.checkDailyLogin = false;
			if (checkType) 
			{
				print ("money = " + amount);
				GameManager.instance.money += amount;
				DataManager.instance.saveData ();
			}
			else
			{
				print ("diamond = " + amount);
				GameManager.instance.diamond += amount;
				DataManager.instance.saveData ();
			}
		}
		DataManager.instance.saveData ();
	}
}
