using UnityEngine;

public class first_screen : MonoBehaviour {
	public void Button()
	{

		Application.LoadLevel("2");
	}

	void Awake()
	{
		// Survives scene loads, so this object remains after scene "2" opens.
		DontDestroyOnLoad(this);
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
