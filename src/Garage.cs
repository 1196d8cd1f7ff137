/*
 * Runs the garage screen: it shows one car prefab at a time on the podium, lets the player buy it,
 * and recolors its materials, tires and felloes with an HSV picker and two sliders, saving the
 * result as JSON in PlayerPrefs. InstantiateCar is the hub; it rebuilds the car, reloads the JSON,
 * applies the saved colors and rebuilds the material buttons. StartColorPick, TireClick and
 * FelloeClick pick a target through the shared TireSet, FelloeSet and CurrentMaterial fields, and
 * Update then copies each new picker color onto that target. ColorsChanged blocks switching cars
 * until the player saves or discards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using SimpleJSON;

public class Garage : MonoBehaviour {
	public GameObject canvas;
	public GameObject podium;
	public int CarId;
	public GameObject CarGO;
	public CarDesign carDesign;
	public CarController carController;
	public GameObject Lock;
	public GameObject SaveChanges;
	/// <summary>
	/// Set by Update whenever the picker color moves; cleared by saving, by the No button and by
	/// LoadMaterialButtons after a car is loaded.
	/// </summary>
	bool ColorsChanged;
	public GameObject ColorPicker;
	public Text CarSelectorText;
	public Button NextCarButton;
	public Button PrevCarButton;
	public Slider MetallicSlider;
	public Slider SmoothnessSlider;
	HSVPicker mHSVPicker;
	/// <summary>
	/// Last picker color already applied; Update compares against it every frame, so it is reset
	/// right after each AssignColor to keep merely opening the picker from counting as an edit.
	/// </summary>
	Color LastColorPickerColor;
	Material CurrentMaterial;
	/// <summary>
	/// Tire takes precedence over felloe, and both over CurrentMaterial, in Update and in both
	/// slider handlers.
	/// </summary>
	bool TireSet;
	bool FelloeSet;
	public Image CurrentButtonImage;
	public Image TireButtonImage;
	public Image FelloeButtonImage;
	public GameObject m_ColorSelectorPrefab;
	public GameObject MaterialButtonsContent;
	/// <summary>
	/// Keyed by car id as a string (car 3 is "3"); each entry holds "materials", "price" and
	/// "available".
	/// </summary>
	JSONClass json_cars_info;
	public Text TextPrice;
	public Text TextTopspeed;
	public Text TextFullTorqueOverAll;
	public Button BuyButton;
	public Text BuyButtonText;
	public Text TextMoney;

	/// <summary>
	/// Writes every car material's r, g, b, a, _Metallic and _Glossiness under its material name,
	/// then the Tire and Felloe groups, and stores the whole JSON under "cars_info".
	/// </summary>
	public void SaveUserColors(){
		foreach (Material CarMaterial in carDesign.CarMaterials) {
			json_cars_info[CarId.ToString()]["materials"][CarMaterial.name]["a"].AsFloat = CarMaterial.color.a;
			json_cars_info[CarId.ToString()]["materials"][CarMaterial.name]["r"].AsFloat = CarMaterial.color.r;
			json_cars_info[CarId.ToString()]["materials"][CarMaterial.name]["g"].AsFloat = CarMaterial.color.g;
			json_cars_info[CarId.ToString()]["materials"][CarMaterial.name]["b"].AsFloat =CarMaterial.color.b;
			json_cars_info[CarId.ToString()]["materials"][CarMaterial.name]["_Metallic"].AsFloat = CarMaterial.GetFloat("_Metallic");
			json_cars_info[CarId.ToString()]["materials"][CarMaterial.name]["_Glossiness"].AsFloat = CarMaterial.GetFloat("_Glossiness");
		}
		// Only element 0 of each group is read; the handlers always write the same values to every
		// tire or felloe material, and each array needs at least one entry.
		json_cars_info[CarId.ToString()]["materials"]["Tire"]["r"].AsFloat = carDesign.Tire[0].color.r;
		json_cars_info[CarId.ToString()]["materials"]["Tire"]["g"].AsFloat = carDesign.Tire[0].color.g;
		json_cars_info[CarId.ToString()]["materials"]["Tire"]["b"].AsFloat = carDesign.Tire[0].color.b;
		json_cars_info[CarId.ToString()]["materials"]["Tire"]["_Metallic"].AsFloat = carDesign.Tire[0].GetFloat("_Metallic");
		json_cars_info[CarId.ToString()]["materials"]["Tire"]["_Glossiness"].AsFloat = carDesign.Tire[0].GetFloat("_Glossiness");
		json_cars_info[CarId.ToString()]["materials"]["Felloe"]["r"].AsFloat = carDesign.Felloe[0].color.r;
		json_cars_info[CarId.ToString()]["materials"]["Felloe"]["g"].AsFloat = carDesign.Felloe[0].color.g;
		json_cars_info[CarId.ToString()]["materials"]["Felloe"]["b"].AsFloat = carDesign.Felloe[0].color.b;
		json_cars_info[CarId.ToString()]["materials"]["Felloe"]["_Metallic"].AsFloat = carDesign.Felloe[0].GetFloat("_Metallic");
		json_cars_info[CarId.ToString()]["materials"]["Felloe"]["_Glossiness"].AsFloat = carDesign.Felloe[0].GetFloat("_Glossiness");

		PlayerPrefs.SetString("cars_info", json_cars_info.ToString());
		ColorsChanged = false;
		Debug.Log(json_cars_info);
	}

	public void SaveUserColors2(){
	}

	/// <summary>
	/// Writes the slider value as _Glossiness to every tire or felloe material, or else to
	/// CurrentMaterial, which must already be set by StartColorPick.
	/// </summary>
	public void SmoothnessChanged(){
		if (TireSet){
			foreach (Material CarMaterial in carDesign.Tire) {
				CarMaterial.SetFloat("_Glossiness", SmoothnessSlider.value);
			}
			return;
		}
		
		if (FelloeSet){
			foreach (Material CarMaterial in carDesign.Felloe) {
				CarMaterial.SetFloat("_Glossiness", SmoothnessSlider.value);
			}
			return;
		}
		CurrentMaterial.SetFloat("_Glossiness", SmoothnessSlider.value);
	}

	/// <summary>
	/// Same routing as SmoothnessChanged, but for the _Metallic property.
	/// </summary>
	public void MetallicChanged(){
		if (TireSet){
			foreach (Material CarMaterial in carDesign.Tire) {
				CarMaterial.SetFloat("_Metallic", MetallicSlider.value);
			}
			return;
		}

		if (FelloeSet){
			foreach (Material CarMaterial in carDesign.Felloe) {
				CarMaterial.SetFloat("_Metallic", MetallicSlider.value);
			}
			return;
		}
		CurrentMaterial.SetFloat("_Metallic", MetallicSlider.value);
	}

	/// <summary>
	/// Matches each saved material key to a car material by name; the break means only the first
	/// material with that name is recolored.
	/// </summary>
	public static void SetUserColors(int CarId, JSONClass json_cars_info, CarDesign carDesign){
		var materials = json_cars_info[CarId.ToString()]["materials"];
		foreach (JSONNode material in materials.Childs) {
			foreach (Material CarMaterial in carDesign.CarMaterials){
				if (material.Key == CarMaterial.name){
					CarMaterial.color = new Color(material["r"].AsFloat,material["g"].AsFloat,material["b"].AsFloat,material["a"].AsFloat);
					CarMaterial.EnableKeyword("_Metallic");
					CarMaterial.SetFloat("_Metallic", material["_Metallic"].AsFloat);
					CarMaterial.EnableKeyword("_Glossiness");
					CarMaterial.SetFloat("_Glossiness", material["_Glossiness"].AsFloat);
					break;
				}
			}
		}

		// SimpleJSON's missing-key node compares equal to null, so a car with no saved Felloe
		// entry keeps its prefab felloe colors.
		if (materials["Felloe"] != null){
			// The three-argument Color constructor sets alpha to 1, since tire and felloe alpha is
			// never saved.
			Color FelloeColor = new Color(json_cars_info[CarId.ToString()]["materials"]["Felloe"]["r"].AsFloat,
										  json_cars_info[CarId.ToString()]["materials"]["Felloe"]["g"].AsFloat,
										  json_cars_info[CarId.ToString()]["materials"]["Felloe"]["b"].AsFloat);
			foreach (Material CarMaterial in carDesign.Felloe){
				CarMaterial.color = FelloeColor;
				CarMaterial.EnableKeyword("_Metallic");
				CarMaterial.SetFloat("_Metallic", json_cars_info[CarId.ToString()]["materials"]["Felloe"]["_Metallic"].AsFloat);
				CarMaterial.EnableKeyword("_Glossiness");
				CarMaterial.SetFloat("_Glossiness", json_cars_info[CarId.ToString()]["materials"]["Felloe"]["_Glossiness"].AsFloat);
			}
		}
		
		if (materials["Tire"] != null){
			Color TireColor = new Color(json_cars_info[CarId.ToString()]["materials"]["Tire"]["r"].AsFloat,
										json_cars_info[CarId.ToString()]["materials"]["Tire"]["g"].AsFloat,
										json_cars_info[CarId.ToString()]["materials"]["Tire"]["b"].AsFloat);
			foreach (Material CarMaterial in carDesign.Tire){
				CarMaterial.color = TireColor;
				CarMaterial.EnableKeyword("_Metallic");
				CarMaterial.SetFloat("_Metallic", json_cars_info[CarId.ToString()]["materials"]["Tire"]["_Metallic"].AsFloat);
				CarMaterial.EnableKeyword("_Glossiness");
				CarMaterial.SetFloat("_Glossiness", json_cars_info[CarId.ToString()]["materials"]["Tire"]["_Glossiness"].AsFloat);
			}
		}
	}

	public static void SetUserColors22(int CarId, JSONClass json_cars_info, CarDesign carDesign){
	}

	void SetUserColors(){
		SetUserColors(CarId, json_cars_info, carDesign);
	}

	/// <summary>
	/// Saves colors first so the chosen look persists, records the car in memory and in
	/// PlayerPrefs, then loads level ReachedLevel - 1.
	/// </summary>
	public void SelectAndPlayButtonPressed(){
		SaveUserColors();
		GlobalVariables.globalVariables.PlayerCarId = CarId;
		PlayerPrefs.SetInt("PlayerCarId",CarId);
		GlobalVariables.globalVariables.mLoadLevel(GlobalVariables.globalVariables.ReachedLevel - 1);
	}

	/// <summary>
	/// With too little money the button is just disabled. Otherwise, for example, 500 money and
	/// price 300 leave 200. Money and availability are stored, and the car is rebuilt so the lock
	/// hides and the color buttons appear.
	/// </summary>
	public void BuyButtonPressed(){
		Debug.Log ("BuyButtonPressed");
		float mPrice = json_cars_info[CarId.ToString()]["price"].AsFloat;
		if (GlobalVariables.MyMoney < mPrice){
			BuyButton.interactable = false;
			return;
		}
			
		GlobalVariables.MyMoney -= mPrice;
		PlayerPrefs.SetFloat("MyMoney",GlobalVariables.MyMoney);
		json_cars_info[CarId.ToString()]["available"].AsBool = true;
		PlayerPrefs.SetString("cars_info", json_cars_info.ToString());
		ColorPicker.SetActive(false);
		InstantiateCar(CarId);
	}

	public void CarNameButtonPressed(){
		PinchZoom.DontTouchTime = 100000;
	}

	public void YesSaveButtonPressed(){
		SaveUserColors();
		SaveChanges.SetActive(false);
	}

	public void NoSaveButtonPressed(){
		ColorsChanged = false;
		SaveChanges.SetActive(false);
	}

	/// <summary>
	/// With unsaved colors, only the save prompt appears and the car does not change; after Yes or
	/// No clears ColorsChanged, the next press moves. The increment relies on CarSelectorSetup
	/// disabling Next at the last index.
	/// </summary>
	public void NextCarButtonPressed(){
		if (ColorsChanged){
			SaveChanges.SetActive(true);
			return;
		}
		ColorPicker.SetActive(false);
		CarId++;
		InstantiateCar(CarId);
		PinchZoom.DontTouchTime = 100000;
	}

	public void PrevCarButtonPressed(){
		if (ColorsChanged){
			SaveChanges.SetActive(true);
			return;
		}
		ColorPicker.SetActive(false);
		CarId--;
		InstantiateCar(CarId);
		PinchZoom.DontTouchTime = 100000;
	}

	/// <summary>
	/// With 5 prefabs, id 0 disables Prev and id 4 disables Next; any id in between enables both.
	/// </summary>
	void CarSelectorSetup(int mCarId){
		if (mCarId == 0){
			PrevCarButton.interactable = false;
		}else{
			PrevCarButton.interactable = true;
		}
		if (mCarId >= GlobalVariables.globalVariables.CarPrefabs.Length - 1){
			NextCarButton.interactable = false;
		}else {
			NextCarButton.interactable = true;
		}

		CarSelectorText.text = GlobalVariables.globalVariables.CarPrefabs[mCarId].name;
	}

	void InstantiateCar(int mCarId){
		// Removes the previous car and anything else on the podium except children tagged
		// "Respawn".
		foreach (Transform child in podium.transform) {
			if(child.tag != "Respawn")Destroy(child.gameObject);
		}
		Debug.Log(mCarId);
		CarGO = GameObject.Instantiate(GlobalVariables.globalVariables.CarPrefabs[mCarId], Vector3.zero, Quaternion.identity) as GameObject;
		CarGO.transform.parent = podium.transform;
		// SendMessage needs a receiver for LoadGarageStates on the new car, or Unity logs an
		// error.
		CarGO.SendMessage("LoadGarageStates");
		CarSelectorSetup(mCarId);

		{
			// Order matters: carDesign and json_cars_info must be set before SetUserColors, and
			// colors must be applied before LoadMaterialButtons copies them into the swatches.
			carController = CarGO.GetComponent<CarController>();
			carDesign = CarGO.GetComponent<CarDesign>();
			mHSVPicker = ColorPicker.GetComponent<HSVPicker>();
			LastColorPickerColor = mHSVPicker.currentColor;
			carDesign.CarModel.GetComponent<Renderer>().receiveShadows = false;
			json_cars_info = GlobalVariables.Load_json_cars_info();
			SetUserColors();
			LoadMaterialButtons();
			LoadCarSettings();
		}
	}

	void LoadCarSettings(){
		TextTopspeed.text = "Top Speed " + carController.m_Topspeed;
		TextFullTorqueOverAll.text = "Full Torque Over All " + carController.m_FullTorqueOverAllWheels;
		TextPrice.text = "Price " + json_cars_info[CarId.ToString()]["price"].AsFloat;
	}

	/// <summary>
	/// Clears the old buttons. A car not yet bought shows only the lock and the buy button, for
	/// example "Buy $300 available: $500" on three lines, enabled only if money covers the price.
	/// </summary>
	void LoadMaterialButtons(){
		foreach (Transform child in MaterialButtonsContent.transform) {
			Destroy(child.gameObject);
		}

		if (!json_cars_info[CarId.ToString()]["available"].AsBool){
			float mPrice = json_cars_info[CarId.ToString()]["price"].AsFloat;
			BuyButtonText.text = "Buy \n$" + mPrice + "\navailable: $" + GlobalVariables.MyMoney;
			if (GlobalVariables.MyMoney < mPrice){
				BuyButton.interactable = false;
			}else{
				BuyButton.interactable = true;
			}
			Lock.SetActive(true);
			return;
		}
		Lock.SetActive(false);

		int i = 0;
		// Adds one button per car material, then one Tire and one Felloe button at the end.
		foreach (Material CarMaterial in carDesign.CarMaterials) {
			GameObject newItem = Instantiate(m_ColorSelectorPrefab) as GameObject;
			newItem.GetComponent<RectTransform>().SetParent(MaterialButtonsContent.GetComponent<RectTransform>());
			newItem.GetComponent<RectTransform>().localScale = Vector3.one;
			ColorSelectorPrefab mColorSelectorPrefab = newItem.GetComponent<ColorSelectorPrefab>();
			mColorSelectorPrefab.MaterialName.text = CarMaterial.name;
			mColorSelectorPrefab.ColorLaber.color = CarMaterial.color;
			mColorSelectorPrefab.garage = this;
			// Index into carDesign.CarMaterials that ColorSelectorPrefab passes back to
			// StartColorPick.
			mColorSelectorPrefab.MaterialNumber = i;
			i++;
		}
		{
			GameObject newItem = Instantiate(m_ColorSelectorPrefab) as GameObject;
			newItem.GetComponent<RectTransform>().SetParent(MaterialButtonsContent.GetComponent<RectTransform>());
			newItem.GetComponent<RectTransform>().localScale = Vector3.one;
			ColorSelectorPrefab mColorSelectorPrefab = newItem.GetComponent<ColorSelectorPrefab>();
			mColorSelectorPrefab.MaterialName.text = "Tire";
			mColorSelectorPrefab.ColorLaber.color = carDesign.Tire[0].color;
			mColorSelectorPrefab.garage = this;
			// MaterialNumber stays 0 here, so StartColorPick receives CarMaterials[0] but the tire
			// flag makes it read the tire values.
			mColorSelectorPrefab.tireSet = true;
		}
		{
			GameObject newItem = Instantiate(m_ColorSelectorPrefab) as GameObject;
			newItem.GetComponent<RectTransform>().SetParent(MaterialButtonsContent.GetComponent<RectTransform>());
			newItem.GetComponent<RectTransform>().localScale = Vector3.one;
			ColorSelectorPrefab mColorSelectorPrefab = newItem.GetComponent<ColorSelectorPrefab>();
			mColorSelectorPrefab.MaterialName.text = "Felloe";
			mColorSelectorPrefab.ColorLaber.color = carDesign.Felloe[0].color;
			mColorSelectorPrefab.garage = this;
			mColorSelectorPrefab.felloeSet = true;
		}
		ColorsChanged = false; //initial colors are set
	}
	
	void Start () {
		TextMoney.text = "$" + GlobalVariables.MyMoney;
		// Starts on the player's current car.
		CarId = GlobalVariables.globalVariables.PlayerCarId;
		InstantiateCar (CarId);
	}

	/// <summary>
	/// Loads the picker and sliders from the target's current values: the first tire or felloe
	/// material, or else the given material.
	/// </summary>
	public void StartColorPick(Material CarMaterial, bool tireSet, bool felloeSet){
		TireSet = tireSet;
		FelloeSet = felloeSet;
		ColorPicker.SetActive(true);
		CurrentMaterial = CarMaterial;
		if (tireSet){
			mHSVPicker.AssignColor(carDesign.Tire[0].color);
			MetallicSlider.value = carDesign.Tire[0].GetFloat("_Metallic");
			SmoothnessSlider.value = carDesign.Tire[0].GetFloat("_Glossiness");
		}else if (felloeSet){
			mHSVPicker.AssignColor(carDesign.Felloe[0].color);
			MetallicSlider.value = carDesign.Felloe[0].GetFloat("_Metallic");
			SmoothnessSlider.value = carDesign.Felloe[0].GetFloat("_Glossiness");
		}else {
			mHSVPicker.AssignColor(CarMaterial.color);
			MetallicSlider.value = CurrentMaterial.GetFloat("_Metallic");
			SmoothnessSlider.value = CurrentMaterial.GetFloat("_Glossiness");
		}
		// Syncs with the color just assigned so Update does not treat loading the picker as a
		// change.
		LastColorPickerColor = mHSVPicker.currentColor;
	}

	public void ChangeColorClick (){
		Debug.Log ("button");
	}

	/// <summary>
	/// Unlike StartColorPick, this leaves the sliders and CurrentMaterial untouched.
	/// </summary>
	public void FelloeClick(){
		CurrentButtonImage = FelloeButtonImage;
		TireSet = false;
		FelloeSet = true;
		ColorPicker.SetActive(true);
		mHSVPicker.AssignColor(carDesign.Felloe[0].color);
		LastColorPickerColor = mHSVPicker.currentColor;
	}

	public void TireClick(){
		CurrentButtonImage = TireButtonImage;
		TireSet = true;
		FelloeSet = false;
		ColorPicker.SetActive(true);
		mHSVPicker.AssignColor(carDesign.Tire[0].color);
		LastColorPickerColor = mHSVPicker.currentColor;
	}

	public void ClosePickerClick(){
		ColorPicker.SetActive(false);
	}

	public void Update() {
		// Runs only on frames where the picker color differs from the last applied one.
		if(LastColorPickerColor != mHSVPicker.currentColor) {
			ColorsChanged = true;
			// Updates the swatch and the stored color in one assignment.
			CurrentButtonImage.color = LastColorPickerColor = mHSVPicker.currentColor;
			if (TireSet){
				foreach (Material CarMaterial in carDesign.Tire) {
					CarMaterial.color = LastColorPickerColor;
				}
				return;
			}
			
			if (FelloeSet){
				foreach (Material CarMaterial in carDesign.Felloe) {
					CarMaterial.color = LastColorPickerColor;
				}
				return;
			}
			// Body materials keep their own alpha: with alpha 0.5 and picker color (1,0,0,1), the
			// material becomes (1,0,0,0.5). Tire and felloe take the picker's alpha.
			Color TempColor = LastColorPickerColor;
			TempColor.a = CurrentMaterial.color.a;
			CurrentMaterial.color = TempColor;
		}

		// Escape hides the garage menu, the canvas and this object.
		if (Input.GetKeyDown(KeyCode.Escape)){
			GlobalVariables.GarageMenu.SetActive(false);
			canvas.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
