/*
 * Handles the level's end trigger and hands the finish over to LevelController. When the player
 * enters without having timed out, it stops the timer and disables camera following. It then gives
 * every object tagged End the active material, scores the run and plays the end sound. Finally it
 * switches the player to flying out and sets LevelController.finishing. Leaving the trigger sets
 * the same player and level flags but does not score. Start also plays the player's start sound
 * when the scene loads.
 */
using UnityEngine;

public class EndController : MonoBehaviour {
    
    private GameObject mainCamera;
    private GameObject player;
    private GameObject[] end;
    private bool finishing;
    private GameObject gameController;
    private GameObject levelController;
    public Material endActiveMaterial;

	void Start () {
        mainCamera = GameObject.FindWithTag("MainCamera");
        player = GameObject.FindWithTag("Player");
	    // The level's start sound is played from here, when this trigger initialises.
	    player.GetComponent<PlayerAudioController>().playStart();
        end = GameObject.FindGameObjectsWithTag("End");
        gameController = GameObject.FindWithTag("GameController");
        levelController = GameObject.FindWithTag("LevelController");
	}
	
	// Update is called once per frame
	void Update () {

	}
	
    void OnTriggerEnter(Collider collider) {
        // The player is recognised by object name, so any collider whose object has the same name
        // also counts.
        if (collider.gameObject.name == player.name && !player.GetComponent<PlayerController>().timeout) {
            Debug.Log("Player hit end");
			gameController.GetComponent<GameController>().stopTimer();
            mainCamera.GetComponent<CameraController>().enabled = false;
            foreach (GameObject segment in end) {
                MeshRenderer rend = segment.GetComponent<MeshRenderer>();
                rend.material = endActiveMaterial;
            }
            // The score is calculated after the timer is stopped, so it uses the final time.
            gameController.GetComponent<GameController>().calculateScore();
			player.GetComponent<PlayerAudioController>().playEnd();
            player.GetComponent<PlayerController>().active = false;
            player.GetComponent<PlayerController>().flyingOut = true;
            // LevelController picks this flag up in its Update and begins its delayed scene
            // change.
            levelController.GetComponent<LevelController>().finishing = true;
        }
    }

    void OnTriggerExit(Collider collider) {
        // Exit repeats only the flags; the timer, score and materials are handled on entry.
        if (collider.gameObject.name == player.name && !player.GetComponent<PlayerController>().timeout) {
            Debug.Log("Player exited end");
            player.GetComponent<PlayerController>().active = false;
            player.GetComponent<PlayerController>().flyingOut = true;
            levelController.GetComponent<LevelController>().finishing = true;
        }
    }
}
