/*
 * Runs the hop loop over a track of pooled objects kept in listPool, front entry first. Start lays
 * out seven starting objects, with a fixed tutorial set on first login. Each ClickX1 or ClickX2
 * spawns one or two objects at the back, makes the selected character jump, steps every tracked
 * object, then drops one or two entries from the front. On a double step the front object goes to
 * listRemove and keeps moving. deactivateObject applies a touched object's effect to score and
 * power-up flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {
	private static GamePlay _instance; 
	/// <summary>
	/// getObjectState values, cast to int, go to ObjectPool.getPoolObject with a matching name,
	/// while objectTypeState records the kind activateObject picked.
	/// </summary>
	public enum objectTypeState { Fish, Dog, Hole, Double, Barrier, AddTime, Star}; 
    public enum getObjectState { Fish, Dog, Hole, Double, Barrier, AddTime, Star};

	public enum levelState {levelOne, levelTwo, levelThree };

    public objectTypeState objectTypeStateNow;
    public getObjectState getObjectStateNow;
    public levelState levelStateNow;

	public GameObject bgGamePlay,bgFever,bgFever1,bgFever2;
	public GameObject textFever;

	public Button buttonX1_st,buttonX2_st, buttonX1_nd, buttonX2_nd;

	/// <summary>
	/// deactivateObject sets checkDog or checkHole on a hazard hit and checkDouble, checkBarrier,
	/// checkAddTime or checkStar on a pickup. typeIsFish forces the next spawn to be a fish.
	/// </summary>
	public bool typeIsFish,checkDog,checkHole,checkDouble,checkBarrier ,checkAddTime,checkStar,checkFever,checkPause;

    /// <summary>
    /// On first read this finds the scene's GamePlay and caches it; the result is null if the scene
    /// has none.
    /// </summary>
    public static GamePlay instance
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = GameObject.FindObjectOfType<GamePlay> ();
			}
			return _instance;
		}
	}

	public GameObject Spawnpoint,objectType;
	public Vector3 bgMove = new Vector3(1060,1060,0);
	public Vector3 startPosition = new Vector3(2120,2120,0);

	/// <summary>
	/// These are the per-slot offset and shrink for the starting layout.
	/// </summary>
	public float moveX = 150,moveY = 110,upScale = 0.1f,doubleTime,
    barrierTime, timeMove = 0.3f, timeScale = 0.3f;

	/// <summary>
	/// randNum is the per-spawn roll. countStar, countPowerUp and countLevel each grow by one per
	/// spawn, and countTutorial grows only while checkTutorial is set.
	/// </summary>
	public int randNum,countTutorial,countStar,countPowerUp,countLevel,fishPercent,dogPercent,holePercent;

	/// <summary>
	/// Track objects, front first: spawns append at the end, and deactivateObjectList removes from
	/// index 0.
	/// </summary>
	public List<GameObject> listPool = new List<GameObject>();
	/// <summary>
	/// Objects taken off the front by a double step keep moving here until their stepMove reaches
	/// 11, and are then deactivated.
	/// </summary>
	public List<GameObject> listRemove = new List<GameObject>();

	public bool checkTutorial;
	public GameObject Current;

	void Start () 
	{	
		GameManager.instance.isGamePlay = true;
		// The tutorial layout is built once, and clearing the flag gives later runs the all-fish
		// start.
		if (GameManager.instance.checkFirstLogIn) 
		{
			createPoolTutorial ();
			GameManager.instance.checkFirstLogIn = false;
		} 
		else 
		{
			createPoolStartPosition ();
		}

		buttonX1_st.gameObject.SetActive (!GameManager.instance.flipButton);
		buttonX2_st.gameObject.SetActive (!GameManager.instance.flipButton);
		buttonX1_nd.gameObject.SetActive (GameManager.instance.flipButton);
		buttonX2_nd.gameObject.SetActive (GameManager.instance.flipButton);
	}
		
    #region Click X1,X2
    /// <summary>
    /// The new object is appended before the move so it steps with the rest, and the front entry is
    /// dropped only after it has moved.
    /// </summary>
    public void ClickX1()
    {
        activateObject(false);
        JumpX1();
        MoveX1();
        deactivateObjectList(false);
    }

	public void ClickX2()
	{
		activateObject (true);
		JumpX2 ();
		MoveX2 ();
        deactivateObjectList(true);
	}
    #endregion

    #region CreatePool & Active & Deactive
    public void createPoolStartPosition()
    {
        // Slot i sits at (-200 + 150i, -300 + 110i) with scale 0.8 - 0.1i and stepMove 6 - i. Slot
        // 0 is at (-200, -300) with scale 0.8 and stepMove 6, and slot 6 is at (700, 360) with
        // scale 0.2 and stepMove 0.
        for (int i = 0; i < 7; i++)
        {
            objectType = ObjectPool.instance.getPoolObject("Fish", (int)getObjectState.Fish);
            objectType.transform.localPosition = new Vector3(-200 + moveX * i, -300 + moveY * i, 0);
            objectType.transform.localScale = new Vector3(0.8f - upScale * i, 0.8f - upScale * i, 0f);
            objectType.GetComponent<ObjectMove>().stepMove = 6 - i;
            objectType.SetActive(true);
            listPool.Add(objectType);
        }
    }

	public void createPoolTutorial()
	{
		// This uses the same layout as createPoolStartPosition, but slot 2 is a Dog, slot 4 a Hole
		// and slot 6 a Double, and the other slots are fish.
		for (int i = 0; i < 7; i++) 
		{	
			objectType = ObjectPool.instance.getPoolObject("Fish", (int)getObjectState.Fish);
			if (i == 2) {
				objectType = ObjectPool.instance.getPoolObject("Dog", (int)getObjectState.Dog);
			} else if (i == 4) {
				objectType = ObjectPool.instance.getPoolObject ("Hole", (int)getObjectState.Hole);
			} else if (i == 6) {
				objectType = ObjectPool.instance.getPoolObject ("Double", (int)getObjectState.Double);
			} else if (i == 7) {
				objectType = ObjectPool.instance.getPoolObject ("Barrier", (int)getObjectState.Barrier);
			} else if (i == 8) {
				objectType = ObjectPool.instance.getPoolObject ("AddTime", (int)getObjectState.AddTime);
			} else if (i == 9) {
				objectType = ObjectPool.instance.getPoolObject ("Star", (int)getObjectState.Star);
			}
			objectType.transform.localPosition = new Vector3 (-200 + moveX * i, -300 + moveY * i, 0);
			objectType.transform.localScale = new Vector3 (0.8f - upScale * i, 0.8f - upScale * i, 0f);
			objectType.GetComponent<ObjectMove> ().stepMove = 6 - i;
			objectType.SetActive (true);
			listPool.Add (objectType);
		}
	}

	public void activateObject(bool isX2)
	{
		// The int overload of Random.Range excludes its upper bound, so randNum runs from 0 to 99
		// and each cutoff below counts out of 100 values.
		randNum = Random.Range(0, 100);
		getLevelState(countLevel);
        if (checkTutorial)
        {
			
			// The first three tutorial spawns are fixed as Barrier, AddTime and Star. After that
			// the normal selection applies.
			if (countTutorial == 0) {
				objectTypeStateNow = objectTypeState.Barrier;
			} else if (countTutorial == 1) {
				objectTypeStateNow = objectTypeState.AddTime;
			} else if (countTutorial == 2) {
				objectTypeStateNow = objectTypeState.Star;
			} else if (countTutorial >= 3) {
				if (countStar == 13) 
				{
					if (randNum <= 100) {
						objectTypeStateNow = objectTypeState.Star;
					} else {
						objectTypeStateNow = objectTypeState.Fish;
					}
					countStar = 0;
				} else if (countPowerUp == 50) {
					if (randNum <= 45) {
						objectTypeStateNow = objectTypeState.Double;
					} else if (randNum <= 90) {
						objectTypeStateNow = objectTypeState.Barrier;
					} else if (randNum < 100) {
						objectTypeStateNow = objectTypeState.AddTime;
					}
					countPowerUp = 0;
				} else if (randNum <= fishPercent || typeIsFish) {
					objectTypeStateNow = objectTypeState.Fish;
					typeIsFish = false;
				} else if (randNum <= dogPercent && !typeIsFish) {
					objectTypeStateNow = objectTypeState.Dog;
					typeIsFish = true;
				} else if (randNum < holePercent && !typeIsFish) {
					objectTypeStateNow = objectTypeState.Hole;
					typeIsFish = true;
				}
			}
			countTutorial++;
			countPowerUp++;
			countStar++;
			countLevel++;

			getObjectTypeState();
			objectType.GetComponent<ObjectMove>().callX1();
			objectType.SetActive (true);
			listPool.Add (objectType);

            if (isX2)
            {
                objectType = ObjectPool.instance.getPoolObject("Fish", (int)getObjectState.Fish);
                typeIsFish = false;
                objectType.GetComponent<ObjectMove>().callX2();
                objectType.SetActive(true);
                listPool.Add(objectType);
            }
        }
        else
        {
			// Priority runs from the star slot when countStar is 13, to the power-up slot when
			// countPowerUp is 50, to fish, dog and hole by the level cutoffs. Example at level two
			// with randNum 97: it is not at most 70 and not at most 95, but it is below 100, so
			// the pick is Hole. If no branch matches, objectTypeStateNow keeps its previous value.
			if (countStar == 13) 
			{
				// A roll of 0 to 50 gives a Star, and 51 to 99 gives a Fish.
				if (randNum <= 50) {
					objectTypeStateNow = objectTypeState.Star;
				} else {
					objectTypeStateNow = objectTypeState.Fish;
				}
				countStar = 0;
			} else if (countPowerUp == 50) {
				// The power-up split is 0 to 45 for Double, 46 to 90 for Barrier and 91 to 99 for
				// AddTime.
				if (randNum <= 45) {
					objectTypeStateNow = objectTypeState.Double;
				} else if (randNum <= 90) {
					objectTypeStateNow = objectTypeState.Barrier;
				} else if (randNum < 100) {
					objectTypeStateNow = objectTypeState.AddTime;
				}
				countPowerUp = 0;
			} else if (randNum <= fishPercent || typeIsFish) {
				objectTypeStateNow = objectTypeState.Fish;
				typeIsFish = false;
			} else if (randNum <= dogPercent && !typeIsFish) {
				objectTypeStateNow = objectTypeState.Dog;
				typeIsFish = true;
			} else if (randNum < holePercent && !typeIsFish) {
				objectTypeStateNow = objectTypeState.Hole;
				typeIsFish = true;
			}
			// Counters are tested before they grow, so with countStar starting at 0 the first star
			// slot comes on the 14th spawn.
			countPowerUp++;
			countStar++;
			countLevel++;

			// getObjectTypeState replaces objectType with a pooled object of the chosen kind, and
			// that object is appended to the back of listPool.
			getObjectTypeState();
			objectType.GetComponent<ObjectMove>().callX1();
			objectType.SetActive (true);
			listPool.Add (objectType);

            // A double step also appends a fish and clears typeIsFish, so the next pick is not
            // forced to be a fish.
            if (isX2)
            {
                objectType = ObjectPool.instance.getPoolObject("Fish", (int)getObjectState.Fish);
                typeIsFish = false;
                objectType.GetComponent<ObjectMove>().callX2();
                objectType.SetActive(true);
                listPool.Add(objectType);
            }
        }
		
	}

	public void deactivateObjectList(bool isX2)
	{
		// A double step moves the front object to listRemove, where MoveX2 keeps stepping it, and
		// only drops the next one from the list. A single step drops the front entry without
		// deactivating it.
		if (isX2) 
		{
			listRemove.Add (listPool [0]);
			listPool.RemoveAt (0);
		}
		listPool.RemoveAt (0);
	}

	public void deactivateObject(GameObject obj,string type)
	{		
		// A fish scores 3 during fever, 2 under Double and 1 otherwise.
		if (type == "Fish") 
		{
			if (checkFever) 
				GameManager.instance.currentScore += 3;
			else if (checkDouble) 
				GameManager.instance.currentScore += 2;
			else if (!checkDouble)
				GameManager.instance.currentScore += 1;
		} 
		else if (type == "Dog") 
		{
			// A barrier or fever absorbs the hit: the barrier ends at once, and no hit flag is
			// set.
			if (checkBarrier || checkFever) 
            {
				SoundManager.instance.hitBarrierSFX ();
                barrierTime = 0;
                checkBarrier = false;
			} 
			else 
			{
				Handheld.Vibrate();
				SoundManager.instance.hitSFX ();
				// The iTween shake runs on the background for 0.3 seconds. Its amounts are this
				// component's own local x and y plus 50.
				Hashtable hash = new Hashtable ();
				hash.Add ("isLocal", true);
				hash.Add ("x", transform.localPosition.x + 50);
				hash.Add ("y", transform.localPosition.y + 50);
				hash.Add ("time", 0.3f);
				hash.Add ("oncompletetarget", bgGamePlay);
				iTween.ShakePosition (bgGamePlay, hash);

				checkDog = true;
			}
		} 
		else if (type == "Hole") 
		{
			if (checkBarrier || checkFever) 
            {
				SoundManager.instance.hitBarrierSFX ();
                barrierTime = 0;
                checkBarrier = false;
			} 
			else 
			{
				SoundManager.instance.hitSFX ();
				Hashtable hash = new Hashtable ();
				hash.Add ("isLocal", true);
				hash.Add ("x", transform.localPosition.x + 50);
				hash.Add ("y", transform.localPosition.y + 50);
				hash.Add ("time", 0.3f);
				hash.Add ("oncompletetarget", bgGamePlay);
				iTween.ShakePosition (bgGamePlay, hash);

				checkHole = true;
			}
		} 
		else if (type == "Double") 
		{
			SoundManager.instance.itemSFX ();
			// Double and Barrier start a 10 timer and raise their flag, and a Star adds 10 points
			// only during fever.
			doubleTime = 10;
			checkDouble = true;
		} 
		else if (type == "Barrier") 
		{
			SoundManager.instance.itemSFX ();
			barrierTime = 10;
			checkBarrier = true;
		} 
		else if (type == "AddTime") 
		{
			SoundManager.instance.itemSFX ();
			checkAddTime = true;
		} 
		else if (type == "Star") 
		{
			SoundManager.instance.starSFX ();
			if (checkFever)
				GameManager.instance.currentScore += 10;
			checkStar = true;
		}
		obj.GetComponent<ObjectMove>().stepMove =0;
		obj.SetActive (false);		
	}

	public void getObjectTypeState()
	{
		switch (objectTypeStateNow) 
		{
			case objectTypeState.Fish:
				objectType = ObjectPool.instance.getPoolObject("Fish", (int)getObjectState.Fish);
				break;
			case objectTypeState.Dog:
				objectType = ObjectPool.instance.getPoolObject("Dog", (int)getObjectState.Dog);
				break;
			case objectTypeState.Hole:
				objectType = ObjectPool.instance.getPoolObject ("Hole", (int)getObjectState.Hole);
				break;
			case objectTypeState.Double:
				objectType = ObjectPool.instance.getPoolObject ("Double", (int)getObjectState.Double);
				break;
			case objectTypeState.Barrier:
				objectType = ObjectPool.instance.getPoolObject ("Barrier", (int)getObjectState.Barrier);
				break;
			case objectTypeState.AddTime:
				objectType = ObjectPool.instance.getPoolObject ("AddTime", (int)getObjectState.AddTime);
				break;
			case objectTypeState.Star:
				objectType = ObjectPool.instance.getPoolObject ("Star", (int)getObjectState.Star);
				break;
		 } 
	}

	public void getLevelState(int cnt)
	{
		// Example: countLevel 30 is level one, 75 is level two and 120 is level three. Past 150
		// the counter resets to 0, but this call keeps the previous level's cutoffs.
		if (cnt <= 50) {
			levelStateNow = levelState.levelOne;
		} else if (cnt <= 100) {
			levelStateNow = levelState.levelTwo;
		} else if (cnt <= 150) {
			levelStateNow = levelState.levelThree;
		}else if (cnt > 150) {
			countLevel = 0;
		}

		// These are cutoffs on randNum. Level one gives fish for 0 to 80 and dog for 81 to 99,
		// with no holes. Level three gives fish for 0 to 50, dog for 51 to 80 and hole for 81 to
		// 99.
		switch (levelStateNow) 
		{
			case levelState.levelOne :
				fishPercent = 80;
				dogPercent = 100;
				holePercent = 0;
				break;
			case levelState.levelTwo :
				fishPercent = 70;
				dogPercent = 95;
				holePercent = 100;
				break;
			case levelState.levelThree :
				fishPercent = 50;
				dogPercent = 80;
				holePercent = 100;
				break;
		} 
	}
	#endregion

	#region MoveX1,MoveX2
	public void MoveX1()
	{	
		foreach (GameObject g in listPool) 
		{
			g.GetComponent<ObjectMove> ().MoveX1 ();
		}
		foreach (GameObject g in listRemove) 
		{
			g.GetComponent<ObjectMove> ().MoveX1 ();
		}
		// At most one listRemove object is retired per step, once its stepMove reaches 11.
		if (listRemove.Count> 0 && listRemove [0].GetComponent<ObjectMove> ().stepMove >= 11) {
			listRemove [0].SetActive (false);
			listRemove.RemoveAt (0);
		}
	}

	public void MoveX2()
	{
		foreach (GameObject g in listPool) 
		{
			g.GetComponent<ObjectMove> ().MoveX2 ();
		}
		foreach (GameObject g in listRemove) 
		{
			g.GetComponent<ObjectMove> ().MoveX2 ();
		}
		if (listRemove.Count> 0 && listRemove [0].GetComponent<ObjectMove> ().stepMove >= 11)
        {
			listRemove [0].SetActive (false);
			listRemove.RemoveAt (0);
		}
	}
	#endregion

	#region Jump
	public void JumpX1()
	{
		// Only the entry equal to the character at checkCharacterID jumps.
		foreach (GameObject g in GameManager.instance.listCharactor) 
		{
			if (g == GameManager.instance.listCharactor [GameManager.instance.checkCharacterID]) 
			{
				g.GetComponent<Player> ().JumpX1 ();
			}
		}
	}

	public void JumpX2()
	{
		foreach (GameObject g in GameManager.instance.listCharactor) 
		{
			if (g == GameManager.instance.listCharactor [GameManager.instance.checkCharacterID]) 
			{
				g.GetComponent<Player> ().JumpX2 ();
			}
		}
	}
	#endregion
}
