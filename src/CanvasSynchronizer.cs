using UnityEngine;

public class CanvasSynchronizer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
		// Passing the component keeps its GameObject alive across scene loads.
		DontDestroyOnLoad (this);
	}

}
