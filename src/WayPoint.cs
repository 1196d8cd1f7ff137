/*
 * Checkpoint trigger: a Player-tagged collider entering it deactivates this point and activates
 * NextPoint; on a LastPoint it first sends LastCheked to the collider's grandparent object.
 */
using UnityEngine;
using System.Collections;

public class WayPoint: MonoBehaviour {
	public GameObject NextPoint;
	public static ArrayList AllPoints;
	public bool LastPoint;
	public GameObject PointMark;
	public GameObject Award;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			if(LastPoint)
			{
				other.transform.parent.parent.SendMessage("LastCheked", SendMessageOptions.DontRequireReceiver);  
			}

			gameObject.SetActive(false); 
			NextPoint.SetActive(true);
		}
	}


	void Start () {
		if (AllPoints == null) { 
			AllPoints = new ArrayList ();
		}
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
