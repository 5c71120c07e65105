using UnityEngine;
using UnityEngine.SceneManagement;


public class SnapshotScript : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		deactivateEnemies();
		Debug.Log("Taking snapshot");
		Time.timeScale = 0;
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().enabled = false;
		ScreenCapture.CaptureScreenshot("Captures/" + SceneManager.GetActiveScene().name + ".png");
	}

	// Update is called once per frame
	void Update()
	{
	}

	private void deactivateEnemies() {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies) {
			enemy.GetComponent<EnemyController>().active = false;
		}
	}
}
