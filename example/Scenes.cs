// The host's part, which Unity's editor plays for the game: each scene built in code as Unity would
// load it, with fields and buttons wired as the inspector would.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

public static class Scenes
{
	/// <summary>
	/// The number of track scenes, registered as Level0 to Level2.
	/// </summary>
	public const int TrackCount = 3;

	public static void Register()
	{
		// Four quality names; SettingsMenu makes one drop-down item per name, at indexes 0 to 3.
		QualitySettings.names = new[] { "Fastest", "Simple", "Good", "Beautiful" };
		Host.Register("first_screen", FirstScreen);
		Host.Register("2", Menu);
		for (int i = 0; i < TrackCount; i++)
		{
			// Each lambda needs its own copy of the index. Capturing i itself would make every
			// track scene build with level 3, the loop's final value.
			int level = i;
			Host.Register("Level" + i, () => Track(level));
		}
	}

	/// <summary>
	/// A new object goes under parent when one is given, else at the root; passing active as false
	/// keeps panels and templates hidden until they are shown.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The label is a child Text named Label, which is where Commands.LabelOf and the menus find
	/// it; a null click adds no listener.
	/// </summary>
	static Button MakeButton(string name, GameObject parent, string label, UnityAction click)
	{
		var button = Make(name, parent).AddComponent<Button>();
		Label("Label", button.gameObject, label);
		if (click != null)
			button.onClick.AddListener(click);
		return button;
	}

	static void FirstScreen()
	{
		var root = Make("FirstScreen", null);
		root.AddComponent<AudioListener>();
		MakeButton("Play", root, "Play", root.AddComponent<first_screen>().Button);
		var testObject = Make("test", root);
		MakeButton("RequestAd", testObject, "Request Ad", testObject.AddComponent<test>().ddClick);
		// GlobalVariables.globalVariables is read when the button is clicked, not when it is
		// built, so the menu scene's GlobalVariables, set in its Awake, must exist by then.
		MakeButton("ShowAd", testObject, "Show Ad", () => GlobalVariables.globalVariables.GetComponent<AdsManager>().ShowAd());
	}

	static void Menu()
	{
		// The canvas carries the shared GlobalVariables and AdsManager, and every menu panel hangs
		// under it.
		var canvas = Make("Canvas", null);
		canvas.AddComponent<CanvasSynchronizer>();
		var gv = canvas.AddComponent<GlobalVariables>();
		canvas.AddComponent<AdsManager>();
		canvas.AddComponent<string_values>();
		// Templates and car prefabs sit under an inactive object so none of them shows; copies are
		// made with Instantiate, as SettingsMenu and GlobalVariables do.
		var prefabs = Make("Prefabs", canvas, false);
		var camera = Make("InterfaceCamera", canvas);
		camera.transform.position = new Vector3(0, 0, -10);
		gv.interfaceCamera = camera.AddComponent<Camera>();

		var mainMenu = Make("MainMenu", canvas);
		var menu = mainMenu.AddComponent<MainMenu>();
		mainMenu.AddComponent<AudioListener>();
		mainMenu.AddComponent<TiltWindow>();
		var levelSelect = Make("LevelSelect", canvas, false);
		var garageMenu = Make("GarageMenu", canvas, false);
		var settings = Make("Settings", canvas, false);
		gv.Results = Make("Results", canvas, false);
		// Each main-menu button hides the main menu and shows its own panel; the Menu button below
		// reverses this for all four panels.
		UnityAction<GameObject> open = panel => { mainMenu.SetActive(false); panel.SetActive(true); };
		// The menu gets the Text inside each button rather than the button itself; StartNewGame
		// loads Level0 through mLoadLevel.
		menu.StartNewGame = MakeButton("StartNewGame", mainMenu, "", () => gv.mLoadLevel(0)).GetComponentInChildren<Text>();
		menu.SelectLevel = MakeButton("SelectLevel", mainMenu, "", () => open(levelSelect)).GetComponentInChildren<Text>();
		menu.Garage = MakeButton("Garage", mainMenu, "", () => open(garageMenu)).GetComponentInChildren<Text>();
		menu.Settings = MakeButton("Settings", mainMenu, "", () => open(settings)).GetComponentInChildren<Text>();
		MakeButton("Menu", canvas, "Menu", () =>
		{
			foreach (var panel in new[] { levelSelect, garageMenu, settings, gv.Results })
				panel.SetActive(false);
			mainMenu.SetActive(true);
		});

		var levels = levelSelect.AddComponent<LevelSelectMenu>();
		levels.Content = Make("Levels", levelSelect);
		levels.ItemPrefab = Make("LevelItem", prefabs);
		var item = levels.ItemPrefab.AddComponent<SelectLevelItem>();
		levels.ItemPrefab.AddComponent<Button>().onClick.AddListener(item.Click);
		item.Label = Label("Label", levels.ItemPrefab);
		item.icon = Make("Icon", levels.ItemPrefab).AddComponent<RawImage>();

		// The same garage object is handed to GlobalVariables, whose Awake copies it into the
		// static GarageMenu.
		gv.garageMenu = garageMenu;
		garageMenu.AddComponent<GarageMenu>();
		garageMenu.AddComponent<AudioListener>();
		BuildGarage(garageMenu, prefabs);

		var settingsMenu = settings.AddComponent<SettingsMenu>();
		// The quality list starts hidden. The quality button only shows it, and SettingsMenu.Start
		// fills it from the item template.
		settingsMenu.QualitySettingsDropDown = Make("QualityDropDown", settings, false);
		settingsMenu.QualitySettingsButton = MakeButton("QualityButton", settings, "", () => settingsMenu.QualitySettingsDropDown.SetActive(true)).gameObject;
		settingsMenu.QualitySettingsDropDownItemPrefab = Make("QualityItem", prefabs);
		var quality = settingsMenu.QualitySettingsDropDownItemPrefab.AddComponent<QualitySettingsDropDownItemPrefab>();
		settingsMenu.QualitySettingsDropDownItemPrefab.AddComponent<Button>().onClick.AddListener(quality.mOnClick);
		quality.m_text = Label("Label", settingsMenu.QualitySettingsDropDownItemPrefab);

		gv.ResultsContent = Make("ResultsContent", gv.Results);
		// Results starts hidden, and so does the rate button inside it; the button gets no
		// listener here.
		gv.ButtonRateIt = MakeButton("RateIt", gv.Results, "Rate it", null).gameObject;
		gv.ButtonRateIt.SetActive(false);
		gv.ResultsContentElementPrefab = Make("ResultRow", prefabs);
		var row = gv.ResultsContentElementPrefab.AddComponent<ResultsContentElement>();
		row.CarName = Label("CarName", gv.ResultsContentElementPrefab);
		row.CarResult = Label("CarResult", gv.ResultsContentElementPrefab);
		row.Award = Label("Award", gv.ResultsContentElementPrefab);

		var hud = Make("HUD", canvas);
		gv.lapCounter = Label("LapCounter", hud);
		gv.lapTime = Label("Position", hud);
		gv.debugText = Label("DebugText", hud);
		// Each pedal gets a 100 by 100 by 10 collider and values for InterfaceObject: the
		// accelerator has right 0.9, the brake 0.1, and both have top 0.15.
		gv.Accelerator = Pedal("Accelerator", hud, 0.9f);
		gv.Brake = Pedal("Brake", hud, 0.1f);

		// Array order is the car id, used by both PlayerCarId and AI_StartPosition.CarType, so a
		// track's starts 1 and 2 get the Coupe and the Speedster.
		gv.CarPrefabs = new[] {
			Car("Roadster", prefabs, 180, 2000, new Color(0.8f, 0.1f, 0.1f)),
			Car("Coupe", prefabs, 220, 2500, new Color(0.1f, 0.3f, 0.8f)),
			Car("Speedster", prefabs, 260, 3200, new Color(0.9f, 0.8f, 0.1f)) };
	}

	static void BuildGarage(GameObject garageMenu, GameObject prefabs)
	{
		var garage = Make("Garage", garageMenu).AddComponent<Garage>();
		garage.podium = Make("Podium", garageMenu);
		Make("Spotlight", garage.podium).tag = "Respawn";
		var ui = garage.canvas = Make("GarageCanvas", garageMenu);
		garage.CarSelectorText = MakeButton("CarName", ui, "", garage.CarNameButtonPressed).GetComponentInChildren<Text>();
		garage.PrevCarButton = MakeButton("Prev", ui, "<", garage.PrevCarButtonPressed);
		garage.NextCarButton = MakeButton("Next", ui, ">", garage.NextCarButtonPressed);
		garage.TextTopspeed = Label("TopSpeed", ui);
		garage.TextFullTorqueOverAll = Label("Torque", ui);
		garage.TextPrice = Label("Price", ui);
		garage.TextMoney = Label("Money", ui);
		// The lock starts hidden and holds the Buy button, so buying can only be reached while the
		// lock is shown.
		garage.Lock = Make("Lock", ui, false);
		garage.Lock.AddComponent<Image>();
		garage.BuyButton = MakeButton("Buy", garage.Lock, "", garage.BuyButtonPressed);
		garage.BuyButtonText = garage.BuyButton.GetComponentInChildren<Text>();
		MakeButton("SelectAndPlay", ui, "Select and Play", garage.SelectAndPlayButtonPressed);
		// The save question starts hidden, with its Yes and No buttons inside it.
		garage.SaveChanges = Make("SaveChanges", ui, false);
		Label("Question", garage.SaveChanges, "Save changes?");
		MakeButton("Yes", garage.SaveChanges, "Yes", garage.YesSaveButtonPressed);
		MakeButton("No", garage.SaveChanges, "No", garage.NoSaveButtonPressed);
		var scroll = Make("MaterialScroll", ui);
		scroll.AddComponent<ColorScrollRect>();
		garage.MaterialButtonsContent = Make("MaterialButtons", scroll);

		// The picker starts hidden; its HSVPicker holds the colour that the pick command sets.
		garage.ColorPicker = Make("ColorPicker", ui, false);
		garage.ColorPicker.AddComponent<HSVPicker>();
		var box = Make("HsvBox", garage.ColorPicker);
		box.AddComponent<HsvBoxSelector>().dragger = Make("Dragger", box).AddComponent<HSVDragger>();
		garage.MetallicSlider = Make("Metallic", garage.ColorPicker).AddComponent<Slider>();
		// The slider's new value is dropped, and MetallicChanged and SmoothnessChanged are called
		// with no argument.
		garage.MetallicSlider.onValueChanged.AddListener(value => garage.MetallicChanged());
		garage.SmoothnessSlider = Make("Smoothness", garage.ColorPicker).AddComponent<Slider>();
		garage.SmoothnessSlider.onValueChanged.AddListener(value => garage.SmoothnessChanged());
		MakeButton("ClosePicker", garage.ColorPicker, "Close", garage.ClosePickerClick);

		// This is the template for one row per material. Its own Button calls ChangeColorClick,
		// and it has a name label and a colour swatch.
		garage.m_ColorSelectorPrefab = Make("ColorSelector", prefabs);
		var selector = garage.m_ColorSelectorPrefab.AddComponent<ColorSelectorPrefab>();
		selector.ButtonChangeColor = garage.m_ColorSelectorPrefab.AddComponent<Button>();
		selector.ButtonChangeColor.onClick.AddListener(selector.ChangeColorClick);
		selector.MaterialName = Label("MaterialName", garage.m_ColorSelectorPrefab);
		selector.ColorLaber = Make("Swatch", garage.m_ColorSelectorPrefab).AddComponent<Image>();
	}

	static GameObject Pedal(string name, GameObject hud, float right)
	{
		var pedal = Make(name, hud);
		pedal.AddComponent<Collider>().size = new Vector3(100, 100, 10);
		var place = pedal.AddComponent<InterfaceObject>();
		place.right = right;
		place.top = 0.15f;
		return pedal;
	}

	static Material Paint(string name, Color color)
	{
		return new Material(name) { color = color };
	}

	static GameObject Car(string name, GameObject prefabs, float topSpeed, float torque, Color paint)
	{
		var car = Make(name, prefabs);
		var controller = car.AddComponent<CarController>();
		controller.m_Topspeed = topSpeed;
		controller.m_FullTorqueOverAllWheels = torque;
		var body = Make("Body", car);
		// Four body materials in a fixed order. Only the first takes the car's own paint; the roof
		// and the glass are white and the trim is dark grey.
		body.AddComponent<MeshRenderer>().sharedMaterials = new[] {
			Paint("01-Body-x", paint), Paint("02-Roof-x", Color.white), Paint("03-Trim-x", new Color(0.2f, 0.2f, 0.2f)), Paint("Glass", Color.white) };
		for (int i = 0; i < 4; i++)
		{
			// Fills wheel slots 0 to 3 of the controller's m_WheelMeshes, each with Tire and
			// Felloe materials.
			controller.m_WheelMeshes[i] = Make("Wheel" + i, car);
			controller.m_WheelMeshes[i].AddComponent<MeshRenderer>().sharedMaterials = new[] {
				Paint("Tire", new Color(0.1f, 0.1f, 0.1f)), Paint("Felloe", new Color(0.7f, 0.7f, 0.7f)) };
		}
		// The collider sits two levels down, under Colliders, and is tagged Player;
		// GlobalVariables retags this child collider AI_Car on each AI copy.
		var collider = Make("Collider", Make("Colliders", car));
		collider.tag = "Player";
		collider.AddComponent<Collider>();
		car.AddComponent<CarDesign>().CarModel = body;
		car.AddComponent<VehicleControls>();
		car.AddComponent<WaypointProgressTracker>();
		car.AddComponent<MyCarSettings>();
		return car;
	}

	static void Track(int level)
	{
		var track = Make("Track" + level, null);
		var settings = track.AddComponent<LevelSettings>();
		// Awards for first and second place: level 0 gives 1500 and 800, and level 2 gives 2500
		// and 800.
		settings.avards = new float[] { 1500 + 500 * level, 800 };
		settings.LapCountMax = 2;
		// WayPoint1 to WayPoint3, of which only WayPoint1 starts active.
		var points = Enumerable.Range(1, 3).Select(i => Make("WayPoint" + i, track, i == 1)).ToArray();
		for (int i = 0; i < points.Length; i++)
		{
			var point = points[i].AddComponent<WayPoint>();
			// The links form a ring: 1 to 2, 2 to 3, and 3 back to 1 by the modulo. Only the third
			// point is marked LastPoint.
			point.NextPoint = points[(i + 1) % points.Length];
			point.LastPoint = i == points.Length - 1;
		}
		Make("AI_FinishPoint", track).AddComponent<AI_FinishPoint>();
		// Two AI starts, at x = 3 and x = 6, asking for car types 1 and 2.
		for (int i = 1; i <= 2; i++)
		{
			var start = Make("AI_Start" + i, track);
			start.transform.position = new Vector3(3 * i, 0, 0);
			start.AddComponent<AI_StartPosition>().CarType = i;
		}
		var marker = Make("RoadMarker", track).AddComponent<MarkerScript>();
		// The material type alternates with the level: 0, 1 and 0 for Level0 to Level2.
		marker.objectScript.materialType = level % 2;
		marker.objectScript.surfaceOpacity = 0.5f;
		var surface = Make("Surface", marker.gameObject);
		surface.AddComponent<MeshRenderer>();
		surface.AddComponent<SurfaceScript>();
		var map = Make("MapCamera", track);
		map.AddComponent<Camera>();
		map.AddComponent<MapCamera>();
	}
}
