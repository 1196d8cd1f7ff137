using UnityEngine;

/// <summary>
/// The colour picker's state; the garage polls currentColor and paints with it.
/// </summary>
public class HSVPicker : MonoBehaviour {
	public Color currentColor = Color.white;

	public void AssignColor(Color color){
		currentColor = color;
	}
}
