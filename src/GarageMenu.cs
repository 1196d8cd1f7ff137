using UnityEngine;

public class GarageMenu : MonoBehaviour {

	void OnEnable(){
		AudioListener[] gos = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
		int index = 0;
		foreach (AudioListener go in gos)
		{
			if (go.enabled) 
			{
				index++;
			}
		}

		// The count includes this object's listener if it is already enabled, so above one another
		// listener is active and this one is switched off.
		if (index > 1) //still active previus AudioListener
		{
			GetComponent<AudioListener>().enabled = false;
		}else
		{
			GetComponent<AudioListener>().enabled = true;
		}
		GlobalVariables.LastPanelEnabled = GlobalVariables.CurrentPanelEnabled;
		GlobalVariables.CurrentPanelEnabled = gameObject;
	}
}
