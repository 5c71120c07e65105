/*
 * Once the player crosses x = 0, the camera follows the player from 3 units above and the game
 * timer starts. Until then the camera holds the timer stopped.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	private GameObject player;
	private Vector3 offset;
	private GameObject gameController;
	private GameObject levelController;
	public bool active;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
		gameController = GameObject.FindWithTag("GameController");
		offset = new Vector3(0, 3, 0);
		active = false;
	}
	// Update is called once per frame
	void FixedUpdate () {
		if (active){
			// Lerp clamps its factor to 1, so 3.0 snaps the camera straight onto the target each
			// step instead of easing toward it.
			transform.position = Vector3.Lerp(transform.position, player.transform.position + offset, 3.0f);
		} else {
			if (player.transform.position.x > 0.0f) {
				active = true;
				gameController.GetComponent<GameController>().startTimer();
			} else {
				// This branch calls stopTimer on every physics step while the player stays at x <=
				// 0.
				active = false;
				gameController.GetComponent<GameController>().stopTimer();
			}
		}
	}
	
}
