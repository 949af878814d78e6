/*
 * On the result screen, shows the finished run's score, raises the stored high score when it is
 * beaten, adds the score to the money balance and saves through DataManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultScore : MonoBehaviour
{

    public Text currentScore;
    public Text highScore;
    public Text totalMoney;

    void Awake()
    {
        currentScore.text = GameManager.instance.currentScore.ToString();

        if (GameManager.instance.highScore < GameManager.instance.currentScore)
        {
            GameManager.instance.highScore = GameManager.instance.currentScore;
        }
        highScore.text = GameManager.instance.highScore.ToString();

        // Every run's score is credited as spendable money, whether or not a record was set.
        GameManager.instance.money += GameManager.instance.currentScore;
        totalMoney.text = GameManager.instance.money.ToString();

        DataManager.instance.saveData();
    }
}
