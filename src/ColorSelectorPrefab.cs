/*
 * Each list button stands for one car material or the tire or felloe set; a click points the
 * garage at its swatch and opens the color picker on that target.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSelectorPrefab : MonoBehaviour {
	public Garage garage;
	public Text MaterialName;
	public Button ButtonChangeColor;
	public Image ColorLaber;
	public int MaterialNumber;
	public bool tireSet;
	public bool felloeSet;

	public void ChangeColorClick (){
		Debug.Log( "ChangeColorClick: MaterialNumber " + MaterialNumber);
		garage.CurrentButtonImage = ColorLaber;
		garage.StartColorPick(garage.carDesign.CarMaterials[MaterialNumber],tireSet,felloeSet);
	}
}
