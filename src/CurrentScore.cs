/*
 * Sets the shared score to zero on Awake and redraws it into the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentScore : MonoBehaviour {
	private Text currentScore;

	void Awake () 
	{
		this.currentScore = GetComponent<Text> ();
		GameManager.instance.currentScore = 0;
	}

	void Update () 
	{
		currentScore.text = GameManager.instance.currentScore.ToString();
	}
}
