/*
 * Runs the in-level HUD from GameController's state. Start fills the timer and score labels and
 * hides the end panel. Each OnGUI call refreshes the time while the game is active, or the score
 * while it is not. On a timeout or bust it shows the end panel once, with its message and a zeroed
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour {

    private GameObject timeGUI;
    private GameObject scoreGUI;
	private GameObject gameController;
	public GameObject endGUI;
	public GameObject endGUIText;
	/// <summary>
	/// Latches after the end panel is shown, for either cause, so the panel is set up only once.
	/// </summary>
	private bool timeOut;

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController");
        timeGUI = GameObject.Find("TimerGUI");
		timeGUI.GetComponent<Text>().text = gameController.GetComponent<GameController>().getTime();
		scoreGUI = GameObject.Find("ScoreGUI");
		scoreGUI.GetComponent<Text>().text = gameController.GetComponent<GameController>().getScore();
		endGUI.SetActive(false);
	}

	void OnGUI(){
		// Timeout is checked before busted, so if both are set the panel reads Time Out!
		if (gameController.GetComponent<GameController>().timeOut){
			if (!timeOut){
				Debug.Log("Showing timeout panel");
				endGUI.SetActive(true);
				endGUIText.GetComponent<Text>().text = "Time Out!";
				timeGUI.GetComponent<Text>().text = 0.00.ToString("F2");
				timeOut = true;
			}
		} else if (gameController.GetComponent<GameController>().busted){
			if (!timeOut){
				Debug.Log("Showing busted panel");
				endGUI.SetActive(true);
				endGUIText.GetComponent<Text>().text = "Busted!";
				timeGUI.GetComponent<Text>().text = 0.00.ToString("F2");
				timeOut = true;
			}
		} else  {
			// Only one label changes per call: the score while inactive, the timer while active.
			if (!gameController.GetComponent<GameController>().isActive()) {
                scoreGUI.GetComponent<Text>().text = gameController.GetComponent<GameController>().getScore();
			} else {
				timeGUI.GetComponent<Text>().text = gameController.GetComponent<GameController>().getTime();
			}
		}
	}
}
