using UnityEngine;

public class WorldImageButtonClick : MonoBehaviour
{
	int world;
	GameObject menuController;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
