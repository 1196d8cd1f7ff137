/*
 * When enabled, the menu switches off its own AudioListener if more than one enabled listener is
 * found, otherwise switches it on, then makes itself the current panel.
 */
using UnityEngine;

public class GarageMenu : MonoBehaviour {

	void OnEnable(){
		AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
		int enabledCount = 0;
		foreach (AudioListener listener in listeners)
		{
			if (listener.enabled) 
			{
				enabledCount++;
			}
		}

		if (enabledCount > 1) //still active previous AudioListener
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
