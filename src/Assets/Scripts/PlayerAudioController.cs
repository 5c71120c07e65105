using UnityEngine;

public class PlayerAudioController : MonoBehaviour
{
	public AudioSource sound;
	public AudioClip start;
	public AudioClip end;

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void playEnd(){
		sound.clip = end;
		sound.Play();
	}
	public void playStart(){
		sound.clip = start;
		sound.Play();
	}
}
