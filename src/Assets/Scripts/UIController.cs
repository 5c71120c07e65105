/*
 * The Play button loads scene level001; the Settings button does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIController : MonoBehaviour
{
	public void PlayButton()
	{
		SceneManager.LoadScene("level001");
	}

	public void SettingsButton()
	{
	}
}
