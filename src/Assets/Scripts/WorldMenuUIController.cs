/*
 * Enables the world-select buttons the player has reached and scrolls the list back to its start;
 * reads progress from the tagged GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WorldMenuUIController : MonoBehaviour {

	public ScrollRect scroller;
	public GameController gameController;
	public GameObject[] worlds = new GameObject[10];

	// Use this for initialization
	void Start () {
		Debug.Log ("Starting world menu");
		gameController = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();

		updateImages ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void updateImages()
	{
		scroller.horizontalNormalizedPosition = 0;

		for (int i = 0; i < worlds.Length; i++) 
		{
			// Each worlds entry needs a Button component.
			worlds [i].GetComponent<Button> ().interactable = isUnlocked (i);
		}
	}

	public bool isUnlocked(int world)
	{
		if (gameController.highestWorld >= world) 
		{
			return true;
		}

		// With highestWorld 2 and highestLevel 10, world 3 unlocks but world 4 stays locked.
		if (gameController.highestWorld + 1 == world && gameController.highestLevel == 10) 
		{
			return true;
		}

		return false;
	}
}
