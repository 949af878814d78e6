/*
 * Creates one inactive instance of each character prefab under this object and adds it to
 * GameManager.listCharactor, then activates only the instance at checkCharacterID.
 */
using UnityEngine;

public class ChangeChar : MonoBehaviour {
	void Start () 
	{
		createChar();
		currentChar();
	}

	public void createChar(){
		GameObject newChar;
		for (int i = 0; i < GameManager.instance.amountChar; i++)
		{
			newChar = Instantiate(GameManager.instance.prefabObj[i]);
			newChar.transform.SetParent(transform,false);
			newChar.SetActive(false);
			if(GameManager.instance.isGamePlay){
				newChar.transform.localPosition = new Vector3(2f,-40f,-0.1f);
				newChar.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 1;
			}
			GameManager.instance.listCharactor.Add(newChar);
		}
	}

	public void currentChar(){
		for (int i = 0; i < GameManager.instance.amountChar; i++) {
			GameManager.instance.listCharactor[i].SetActive(false);
		}
		// checkCharacterID must be a valid index into listCharactor, or this line throws.
		GameManager.instance.listCharactor[GameManager.instance.checkCharacterID].SetActive(true);
	}
}
