/*
 * Sets up each level scene and moves on when the level ends. Start passes this level's time limit
 * to GameController and fills the level and timer labels. When the end trigger sets finishing,
 * Update starts a coroutine that waits three real-time seconds and records the highest level. It
 * then loads the scene nextLevel build indices ahead, or returns to the Intro scene when nextLevel
 * is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

    private GameObject player;
    public bool finishing;
	private GameObject gameController;
	public Material endActiveMaterial;
    public float time;
	/// <summary>
	/// Build index offset to the next level scene; 0 marks the last level.
	/// </summary>
	public int nextLevel = 1;
	// Use this for initialization
	void Start () {
		finishing = false;
		gameController = GameObject.FindWithTag ("GameController");
		gameController.GetComponent<GameController>().setTimer(time);
		GameObject.Find("GUI").SetActive(true);
		// The label is cut from fixed positions in the scene name, so Level102 reads 1-02. Any
		// name shorter than eight characters throws here.
		GameObject.Find("LevelGUI").GetComponent<Text>().text = SceneManager.GetActiveScene().name.Substring(5,1) + "-" + SceneManager.GetActiveScene().name.Substring(6,2);
		GameObject.Find("TimerGUI").GetComponent<Text>().text = time.ToString("F2");
		Debug.Log("Starting world " + gameController.GetComponent<GameController>().getWorld() + " level " + gameController.GetComponent<GameController>().getLevel() + " with id " + SceneManager.GetActiveScene().buildIndex);
		// This flag makes the menu reopen on this world's level list the next time it starts.
		gameController.GetComponent<GameController>().returning = true;
	}

	void Update() {
		if (finishing) {
			// Cleared at once so each setting of the flag starts the coroutine only once.
			finishing = false;
			StartCoroutine (Waiting());
		}
	}

	IEnumerator Waiting(){
		Debug.Log("Finishing level " );
		// The real-time wait still ends when Time.timeScale is 0.
		yield return new WaitForSecondsRealtime(3);
		gameController = GameObject.FindWithTag ("GameController");
		gameController.GetComponent<GameController>().setHighestLevel();
		if (nextLevel != 0){
			Debug.Log("Loading next level " + (SceneManager.GetActiveScene().buildIndex + nextLevel));
			// The level number and build index both advance by nextLevel, which keeps them in
			// step.
			gameController.GetComponent<GameController>().setLevel(gameController.GetComponent<GameController>().getLevel() + nextLevel);
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + nextLevel);
		} else {
			Debug.Log("Last level, returning to menu");
			Return();
		}
	}

	public void Return() {
		SceneManager.LoadScene("Intro");
	}

	public void Replay() {
		Debug.Log("Player replaying level " + SceneManager.GetActiveScene().buildIndex);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
}
