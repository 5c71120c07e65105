/*
 * Binds the trails and particles toggles to GameController's settings. Start copies the stored
 * values into the toggles. ok copies them back, applies them to the player, then saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsUIController : MonoBehaviour
{
	public GameController gameController;
	public GameObject trails;
	public GameObject particles;

	// Start is called before the first frame update
	void Start()
	{
		Debug.Log("Starting settings menu");
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); 
		trails.GetComponent<Toggle>().isOn = gameController.trails;
		particles.GetComponent<Toggle>().isOn = gameController.particles;
	}

	// Update is called once per frame
	void Update()
	{

	}
	public void ok() {
		adjustQuality();
		// Save runs after adjustQuality, so it stores the toggles' current state.
		gameController.Save();
	}

	public void adjustQuality () {
		gameController.trails = trails.GetComponent<Toggle>().isOn;
		gameController.particles = particles.GetComponent<Toggle>().isOn;
		// This needs an object tagged Player with a PlayerController in the current scene.
		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().adjustQuality();
	}
}
