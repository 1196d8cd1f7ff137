using UnityEngine;

public class AI_FinishPoint : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		// The trigger hits a child collider two levels below the car root, so the message goes to
		// the grandparent; roots without LastCheked are ignored.
		if(other.tag == "AI_Car")
			other.transform.parent.parent.SendMessage("LastCheked",SendMessageOptions.DontRequireReceiver);
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
