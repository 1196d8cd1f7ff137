using UnityEngine;

public class MyCarSettings : MonoBehaviour {
	/// <summary>
	/// On the garage podium the car is only shown, so its race driving is turned off.
	/// </summary>
	public void LoadGarageStates(){
		GetComponent<VehicleControls>().enabled = false;
	}
}
