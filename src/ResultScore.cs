using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs once when the results screen loads and saves the score and money.
/// </summary>
public class ResultScore : MonoBehaviour
{

    public Text currentScore;
    public Text highScore;
    public Text totalMoney;

    void Awake()
    {
        currentScore.text = string.Empty + GameManager.instance.currentScore;

        if (GameManager.instance.highScore < GameManager.instance.currentScore)
        {
            // High score only rises; a lower run leaves it unchanged.
            GameManager.instance.highScore = GameManager.instance.currentScore;
        }
        highScore.text = string.Empty + GameManager.instance.highScore;

        // Each point scored adds one coin.
        GameManager.instance.money += GameManager.instance.currentScore;
        totalMoney.text = string.Empty + GameManager.instance.money;

        DataManager.instance.saveData();
    }
}
