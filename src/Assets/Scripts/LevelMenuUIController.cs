/*
 * Fills a ten-button level menu for the selected world with preview images and enables each button
 * by the GameController's unlock progress. setWorld changes the world and redraws; before it is
 * called the world is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelMenuUIController : MonoBehaviour {

	public ScrollRect scroller;
	public GameController gameController;
	public GameObject textWorld;
	private int world;
	public GameObject[] levels = new GameObject[10];

	// Start is called before the first frame update
	void Start()
	{
		Debug.Log("Starting level menu");
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); 
		updateImages();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void updateImages(){
		textWorld.GetComponent<Text>().text = "World " + world;
		// Scrolls back to the start whenever the world changes.
		scroller.horizontalNormalizedPosition = 0;
		// Element i shows level i+1, so the levels array needs ten entries.
		for (byte i = 0; i < 10; i++ ){
			levels[i].GetComponent<Image>().sprite = getImage(world, i + 1);
			levels[i].GetComponent<Button>().interactable = isUnlocked(world, i + 1);
		}
	}

	Sprite getImage(int world, int level) {
		// Resource name is world then two-digit level; e.g. world 2 level 3 loads
		// "LevelImages/Level203", falling back to LevelXY when absent.
		string paddedLevel = level.ToString().PadLeft(2, '0');
		Sprite sprite = Resources.Load<Sprite>("LevelImages/Level" + world + paddedLevel);
		if (sprite == null){
			sprite = Resources.Load<Sprite>("LevelImages/LevelXY");
		}
		return sprite;
	}

	/// <summary>
	/// Unlocked: every level of a lower world, level 1 of any higher world, and in the highest
	/// world levels up to highestLevel+1; e.g. highest (1,4) unlocks world 1 level 5 but not 6.
	/// </summary>
	public bool isUnlocked (int world, int level) {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); 
		if (gameController.highestWorld > world){
			return true;
		} else if (gameController.highestWorld < world) {
			if (level == 1) {
				return true;
			} else {
				return false;
			}
		} else {
			if (gameController.highestLevel + 1  >= level){
				return true;
			}
		}
		return false;
	}

	public void setWorld(int world) {
		this.world = world;
		updateImages();
	}
}
