/*
 * Switches between the home, world, level and settings panels, and starts the chosen level. Start
 * reads the last world and level played from GameController. After a return from a level, it
 * clears that flag and opens the level list for that world; otherwise it shows the home panel.
 * Choosing a level stores the world and level in GameController and then loads the scene named
 * after them.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuUIController : MonoBehaviour
{

    public int worldSelected;
    public int levelSelected;
    public GameController gameController;

	public GameObject homeMenu;
	public GameObject worldMenu;
	public GameObject levelMenu;
	public GameObject settingsMenu;

	// Start is called before the first frame update
	public void Start()
	{
		Debug.Log("Starting menu");
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		worldSelected = gameController.getLastWorldPlayed();
		levelSelected = gameController.getLastLevelPlayed();
		if (gameController.returning){
			gameController.returning = false;
			Debug.Log("Player returning from " + worldSelected + "-" + levelSelected);
			setWorldClicked(worldSelected);
		} else {
			showHomeMenu();
		}
	}

    public void playLevel() {
		Debug.Log("Player is going to play level " + worldSelected + "-" + levelSelected.ToString("00"));
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); 
		gameController.setWorld(worldSelected);
		gameController.setLevel(levelSelected);
		// The scene name is Level, then the world number, then the level as two digits: world 1,
		// level 3 loads Level103.
		SceneManager.LoadScene("Level" + worldSelected + levelSelected.ToString("00"));
    }

	//botones
	public void playClicked() {
		showWorldMenu();
	}

	public void settingsClicked() {
		showSettingsMenu();
	}

	public void setWorldClicked(int world) {
		worldSelected = world;
		// The level menu is given the world before it is made visible.
		levelMenu.GetComponent<LevelMenuUIController>().setWorld(world);
		showLevelMenu();
	}

	/// <summary>
	/// Clicking a level starts it immediately; no confirmation step follows.
	/// </summary>
	public void setLevelClicked(int level) {
		levelSelected = level;
		playLevel();
	}

	/// <summary>
	/// Each show method activates exactly one of the four panels and hides the other three.
	/// </summary>
	public void showHomeMenu() {
		homeMenu.SetActive(true);
		worldMenu.SetActive(false);
		levelMenu.SetActive(false);
		settingsMenu.SetActive(false);
	}
	
	public void showWorldMenu() {
		homeMenu.SetActive(false);
		worldMenu.SetActive(true);
		levelMenu.SetActive(false);
		settingsMenu.SetActive(false);
	}

	public void showLevelMenu() {
		homeMenu.SetActive(false);
		worldMenu.SetActive(false);
		levelMenu.SetActive(true);
		settingsMenu.SetActive(false);
	}

	public void showSettingsMenu() {
		homeMenu.SetActive(false);
		worldMenu.SetActive(false);
		levelMenu.SetActive(false);
		settingsMenu.SetActive(true);
	}
}
