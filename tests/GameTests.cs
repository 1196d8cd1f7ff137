/*
 * Runs the game end to end on the host's frames, one xUnit fact per behaviour, and checks what
 * each screen ends up showing or storing. The constructor sends console output into a
 * StringWriter, clears every static of the host, registers the scenes and loads the first screen.
 * Each test then feeds text commands to Commands.Run in order and asserts on found objects, on
 * PlayerPrefs, on GlobalVariables or on the captured log. Host, Time, Input, PlayerPrefs and
 * Console are all static and shared, which is why the assembly turns parallel test runs off.
 * Dispose puts the console back.
 */
using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh from the first screen and drives it with the start's commands.
public class GameTests : IDisposable
{
	/// <summary>
	/// Debug.Log and Debug.LogError write to Console, so once Console is redirected, every logged
	/// line lands here for tests to search.
	/// </summary>
	StringWriter output = new StringWriter();
	/// <summary>
	/// This is taken before SetOut runs, so Dispose can restore the writer that was in place when
	/// the test began.
	/// </summary>
	TextWriter console = Console.Out;

	/// <summary>
	/// The order matters. SetOut comes first so that logs from the first scene's Awake and Start
	/// are captured. Reset comes before Register because Reset clears the scene table. LoadLevel
	/// comes last because Host.Load looks the name up in that table and throws KeyNotFoundException
	/// if it is not there.
	/// </summary>
	public GameTests()
	{
		Console.SetOut(output);
		Host.Reset();
		Scenes.Register();
		Application.LoadLevel("first_screen");
	}

	public void Dispose() { Console.SetOut(console); }

	/// <summary>
	/// Commands run one after another, in the order given, so each one sees the state that the
	/// previous one left.
	/// </summary>
	static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Commands.Run(command);
	}

	static GlobalVariables Global { get { return GlobalVariables.globalVariables; } }
	static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// The search only covers active objects. The first match is taken in root order and then depth
	/// first, and the index throws IndexOutOfRangeException when no such object is active.
	/// </summary>
	static T One<T>() { return ((T[])(object)UnityEngine.Object.FindObjectsOfType(typeof(T)))[0]; }
	/// <summary>
	/// For each direct child of parent, in child order, this takes the first T found in that
	/// child's subtree, inactive objects included. A child with no T gives null, so the array
	/// always has one entry per child.
	/// </summary>
	static T[] Children<T>(GameObject parent) { return parent.transform.Cast<Transform>().Select(t => t.GetComponentInChildren<T>()).ToArray(); }
	/// <summary>
	/// Clicking Play and waiting one frame brings up the main menu; the extra commands then run
	/// from there.
	/// </summary>
	static void Menu(params string[] then) { Run("click Play", "frames 1"); Run(then); }
	static void OpenGarage() { Menu("click Garage", "frames 1"); }
	/// <summary>
	/// The level list needs a frame to appear. After clicking level 1, the race scene gets two
	/// frames before the test looks at it.
	/// </summary>
	static void StartRace() { Menu("click Select Level", "frames 1", "click 1", "frames 2"); }
	/// <summary>
	/// One lap means the player car passing WayPoint1, WayPoint2 and WayPoint3 in that order.
	/// </summary>
	static void Lap() { Run("trigger WayPoint1 Player", "trigger WayPoint2 Player", "trigger WayPoint3 Player"); }
	/// <summary>
	/// These are the label colours of the swatches in MaterialButtonsContent, in the same order as
	/// the part names (Body, Roof, Trim, Tire, Felloe).
	/// </summary>
	static Color[] Swatches() { return Children<ColorSelectorPrefab>(One<Garage>().MaterialButtonsContent).Select(s => s.ColorLaber.color).ToArray(); }

	[Fact]
	public void FirstScreenPlayLoadsTheMenuAndStays()
	{
		Run("click Play");
		Assert.NotNull(Find("FirstScreen"));
		Assert.True(Find("MainMenu").activeSelf);
	}

	[Fact]
	public void FirstRunCopiesTheDatabaseAndLogsItsCarNames()
	{
		// Deleting the copy first means the next frame has to copy the database again, which is
		// what the test checks.
		string copy = Application.persistentDataPath + "/testdb.sqlite";
		File.Delete(copy);
		Run("frames 1");
		Assert.True(File.Exists(copy));
		Assert.Contains("Name: Coupe;", output.ToString());
	}

	[Fact]
	public void AnAdShowsOnlyOnceLoaded()
	{
		Menu("click Request Ad", "click Show Ad", "frames 1", "click Show Ad");
		// [\s\S]* matches across line breaks, so the test only requires "IsLoaded false" to be
		// logged somewhere before the shown-ad line.
		Assert.Matches("IsLoaded false[\\s\\S]*Interstitial ad .* shown", output.ToString());
	}

	[Fact]
	public void MainMenuShowsItsLabelsPausedWithOneListener()
	{
		Menu();
		Assert.Equal(new[] { "Start New Game", "Select Level", "Garage", "Settings" }, Children<Text>(Find("MainMenu")).Select(t => t.text));
		// With timeScale at 0, Time.time stops and the car's forward step of throttle × speed ×
		// deltaTime × timeScale is zero.
		Assert.Equal(0, Time.timeScale);
		Assert.Single((AudioListener[])UnityEngine.Object.FindObjectsOfType(typeof(AudioListener)), l => l.enabled);
	}

	[Fact]
	public void LevelSelectOpensTracksBelowReachedLevelOnly()
	{
		// This is set before the menu opens so that the level list reads 2. Items 1 and 2 then
		// open and item 3 is locked.
		PlayerPrefs.SetInt("ReachedLevel", 2);
		Menu("click Select Level", "frames 1");
		Assert.Equal(new[] { "1", "2", "3" }, Children<SelectLevelItem>(Find("Levels")).Select(i => i.Label.text));
		Assert.Equal(new[] { "0", "1", "locked" }, Children<RawImage>(Find("Levels")).Select(i => i.texture.name));
		Run("click 3");
		Assert.Null(Find("Track2"));
		// Item labels start at 1 while track names and CurrentLevel start at 0, so item 2 loads
		// Track1 and sets CurrentLevel to 1.
		Run("click 2");
		Assert.NotNull(Find("Track1"));
		Assert.Equal(1, Global.CurrentLevel);
	}

	[Fact]
	public void GarageShowsTheCarAndLocksTheOthers()
	{
		OpenGarage();
		var garage = One<Garage>();
		Assert.Equal("Roadster(Clone)", garage.CarGO.name);
		Assert.Equal(new[] { "Roadster", "Top Speed 180", "Full Torque Over All 2000", "Price 0", "$0" },
			new[] { garage.CarSelectorText, garage.TextTopspeed, garage.TextFullTorqueOverAll, garage.TextPrice, garage.TextMoney }.Select(t => t.text));
		Assert.False(garage.PrevCarButton.interactable);
		Run("click >", "click >");
		Assert.False(garage.NextCarButton.interactable);
		Assert.True(garage.Lock.activeSelf);
		Assert.Equal("Buy \n$5000\navailable: $0", garage.BuyButtonText.text);
	}

	[Fact]
	public void BuyingSpendsThePriceOnlyWithEnoughMoney()
	{
		// Car 2 costs 5000 and car 1 costs 1000. With 1200, car 2's Buy stays off, while car 1 can
		// be bought and leaves 1200 − 1000 = 200.
		PlayerPrefs.SetFloat("MyMoney", 1200);
		OpenGarage();
		var garage = One<Garage>();
		Run("click >", "click >");
		Assert.False(garage.BuyButton.interactable);
		Run("click <");
		// At 900, which is below car 1's price of 1000, the Buy click changes nothing and the lock
		// stays.
		GlobalVariables.MyMoney = 900;
		Run("click Buy");
		Assert.False(garage.BuyButton.interactable);
		Assert.True(garage.Lock.activeSelf);
		GlobalVariables.MyMoney = 1200;
		// The earlier refusal turned Buy off, so the test turns it back on before the purchase
		// that should succeed.
		garage.BuyButton.interactable = true;
		Run("click Buy");
		Assert.Equal(200, PlayerPrefs.GetFloat("MyMoney"));
		Assert.False(garage.Lock.activeSelf);
		Assert.True(GlobalVariables.Load_json_cars_info()["1"]["available"].AsBool);
	}

	[Fact]
	public void PickedColourPaintsTheMaterialAndItsSwatch()
	{
		OpenGarage();
		Assert.Equal(new[] { "Body", "Roof", "Trim", "Tire", "Felloe" }, Children<ColorSelectorPrefab>(One<Garage>().MaterialButtonsContent).Select(s => s.MaterialName.text));
		// The Metallic slider feeds _Metallic and the Smoothness slider feeds _Glossiness, both on
		// the body's material.
		Run("click Body", "frames 1", "pick 0 1 0", "slide Metallic 0.7", "slide Smoothness 0.3", "frames 1");
		var body = One<Garage>().carDesign.CarMaterials[0];
		Assert.Equal(new Color(0, 1, 0), body.color);
		Assert.Equal(new[] { 0.7f, 0.3f }, new[] { body.GetFloat("_Metallic"), body.GetFloat("_Glossiness") });
		Assert.Equal(new Color(0, 1, 0), Swatches()[0]);
	}

	[Fact]
	public void WheelsTakeThePickedAlphaAndTheBodyKeepsItsOwn()
	{
		OpenGarage();
		var garage = One<Garage>();
		var picker = garage.ColorPicker.GetComponent<HSVPicker>();
		Run("click Body", "frames 1");
		// AssignColor sets the colour with alpha 0.5 directly. Commands cannot do this, because
		// "pick" takes only r, g and b.
		picker.AssignColor(new Color(0, 0, 1, 0.5f));
		Run("frames 1", "click Tire", "frames 1", "slide Metallic 0.9");
		picker.AssignColor(new Color(1, 0, 0, 0.5f));
		Run("frames 1");
		// The body comes back with alpha 1, the tires keep the picked 0.5, and the felloes keep
		// their grey of 0.7, since they were never picked.
		Assert.Equal(new Color(0, 0, 1, 1), garage.carDesign.CarMaterials[0].color);
		Assert.All(garage.carDesign.Tire, m => Assert.Equal(new Color(1, 0, 0, 0.5f), m.color));
		Assert.All(garage.carDesign.Tire, m => Assert.Equal(0.9f, m.GetFloat("_Metallic")));
		Assert.All(garage.carDesign.Felloe, m => Assert.Equal(new Color(0.7f, 0.7f, 0.7f), m.color));
	}

	[Fact]
	public void UnsavedColoursAskBeforeSwitchingAndNoDropsThem()
	{
		OpenGarage();
		var garage = One<Garage>();
		Run("click Body", "frames 1", "pick 0 1 0", "frames 1", "click >");
		Assert.True(garage.SaveChanges.activeSelf);
		Assert.Equal(0, garage.CarId);
		Run("click No", "click >", "click <");
		// After No, switching away and back reloads the stored red body. cars_info is still ""
		// (the PlayerPrefs default), which shows nothing was saved.
		Assert.Equal(new Color(0.8f, 0.1f, 0.1f), garage.carDesign.CarMaterials[0].color);
		Assert.Equal("", PlayerPrefs.GetString("cars_info"));
	}

	[Fact]
	public void SavedColoursComeBackOnTheGarageAndRaceCar()
	{
		OpenGarage();
		Run("click Tire", "frames 1", "pick 0 0 1", "frames 1", "click Body", "frames 1", "pick 0 1 0", "frames 1");
		// Yes saves before the switch, so coming back with < shows the saved colours, not the
		// defaults.
		Run("click >", "click Yes", "click >", "click <");
		var garage = One<Garage>();
		Assert.Equal(1, GlobalVariables.Load_json_cars_info()["0"]["materials"]["Body"]["g"].AsFloat);
		Assert.Equal(new Color(0, 1, 0), garage.carDesign.CarMaterials[0].color);
		// Index 3 is the Tire swatch, the fourth part in the list.
		Assert.Equal(new Color(0, 0, 1), Swatches()[3]);
		Run("click Select and Play");
		var car = Global.ProgressTrackers[0].GetComponent<CarDesign>();
		Assert.Equal(new Color(0, 1, 0), car.CarMaterials[0].color);
		Assert.All(car.Tire, m => Assert.Equal(new Color(0, 0, 1), m.color));
	}

	[Fact]
	public void SelectAndPlayStartsTheNewestTrackWithTheShownCar()
	{
		PlayerPrefs.SetInt("ReachedLevel", 2);
		OpenGarage();
		Run("click >", "click Select and Play");
		Assert.NotNull(Find("Track1"));
		// One > from car 0 leaves car 1 on show, and that is the id stored for the race.
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerCarId"));
		Assert.Equal("Coupe(Clone)", Global.ProgressTrackers[0].name);
	}

	[Fact]
	public void EscapeClosesTheGarage()
	{
		OpenGarage();
		Run("key Escape");
		Assert.False(GlobalVariables.GarageMenu.activeSelf);
	}

	[Fact]
	public void RaceStartsWithTheAICarsAndTiltAndPedalsDrive()
	{
		StartRace();
		Assert.Equal("loop 0/2", GlobalVariables.LapCounter.text);
		Assert.Equal(3, GlobalVariables.EnemiesCount);
		var ai = Global.ProgressTrackers[2];
		Assert.Equal("Speedster(Clone)", ai.name);
		Assert.False(ai.GetComponent<VehicleControls>().enabled);
		Assert.Equal("AI_Car", ai.GetComponentInChildren<Collider>().tag);
		// "tilt 0.5" steers by 0.5, and a touch at (720, 72) lands on the accelerator (its
		// position is checked in ScreenHelpersPlaceTiltAndKeep). The car moves forward, so its
		// tracker's distance grows.
		Run("tilt 0.5", "touch 720 72", "frames 10");
		var car = Global.ProgressTrackers[0].GetComponent<CarController>();
		Assert.Equal(new[] { 0.5f, 1f }, new[] { car.SteerInput, car.AccelInput });
		Assert.True(Global.ProgressTrackers[0].progressDistance > 0);
		Assert.Equal("pos 1/3", GlobalVariables.LapTime.text);
		// A touch at (80, 72) releases the throttle and applies the brake.
		Run("touch 80 72", "frames 10");
		Assert.Equal(0, car.AccelInput);
		Assert.True(car.BrakeInput > 0);
		// Once the AI's distance exceeds the player's, the next frame ranks the player second.
		ai.progressDistance = 1000;
		Run("frames 1");
		Assert.Equal("pos 2/3", GlobalVariables.LapTime.text);
	}

	[Fact]
	public void WinningTheLastLapPaysThePrizeAndOpensTheNextTrack()
	{
		StartRace();
		// This stray WayPoint2, before any lap, still leaves the counter at 1/2 after one full
		// lap.
		Run("trigger WayPoint2 Player");
		Lap();
		Assert.Equal("loop 1/2", GlobalVariables.LapCounter.text);
		Lap();
		// Finishing first on the newest track pays 1500 and raises ReachedLevel from 1 to 2.
		Assert.Equal(1500, PlayerPrefs.GetFloat("MyMoney"));
		Assert.Equal(2, PlayerPrefs.GetInt("ReachedLevel"));
		Assert.True(Global.ButtonRateIt.activeSelf);
		var row = Global.ResultsContent.GetComponentInChildren<ResultsContentElement>();
		Assert.Equal(new[] { "Super Player", "$1500" }, new[] { row.CarName.text, row.Award.text });
	}

	[Fact]
	public void OnlyAWinOfTheNewestTrackOpensOneAndLatePlacesWinNothing()
	{
		PlayerPrefs.SetInt("ReachedLevel", 2);
		StartRace();
		// The race is on level 1 while ReachedLevel is already 2. Winning it pays 1500 but opens
		// no track.
		Lap();
		Lap();
		Assert.Equal(1500, GlobalVariables.MyMoney);
		Assert.Equal(2, Global.ReachedLevel);
		Run("click Menu", "click Select Level", "frames 1", "click 2", "frames 2");
		// Listing two AI cars as winners first puts the player third on the newest track. Third
		// place wins $0, so money and ReachedLevel stay the same.
		GlobalVariables.WinnersList.Add(Global.ProgressTrackers[1].gameObject);
		GlobalVariables.WinnersList.Add(Global.ProgressTrackers[2].gameObject);
		Lap();
		Lap();
		Assert.Equal(1500, GlobalVariables.MyMoney);
		Assert.Equal(2, Global.ReachedLevel);
		Assert.Equal(new[] { "$2000", "$800", "$0" }, Children<ResultsContentElement>(Global.ResultsContent).Skip(1).Select(r => r.Award.text));
	}

	[Fact]
	public void AQualityItemSetsTheLevelAndClosesTheList()
	{
		Menu("click Settings", "frames 1", "click QualityButton");
		var settings = One<SettingsMenu>();
		Assert.Equal(QualitySettings.names, Children<Text>(settings.QualitySettingsDropDown).Select(t => t.text));
		Run("click Good");
		// The item labelled Good sets quality level 2, so it is the third of
		// QualitySettings.names.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal("Good", settings.QualitySettingsButton.GetComponentInChildren<Text>().text);
		Assert.False(settings.QualitySettingsDropDown.activeSelf);
	}

	[Fact]
	public void ScreenHelpersPlaceTiltAndKeep()
	{
		Menu("touch 600 300", "frames 5");
		Assert.Equal(new Vector3(720, 72, 0), Global.Accelerator.transform.position);
		Assert.NotEqual(Quaternion.identity, Find("MainMenu").transform.localRotation);
		Run("click Garage", "frames 1");
		Assert.False(GlobalVariables.GarageMenu.GetComponent<AudioListener>().enabled);
		Run("click Menu", "click Select Level", "frames 1", "click 1", "frames 1");
		Assert.NotNull(Find("Canvas"));
		// The map camera takes the screen's shape: 800 ÷ 480 ≈ 1.667.
		Assert.Equal(800f / 480f, Find("MapCamera").GetComponent<Camera>().aspect);
	}

	[Fact]
	public void RoadSurfaceTakesThePlainOrAlphaMaterialWithTheMarkersOpacity()
	{
		// "load" goes to a level scene by name directly, without using the menus.
		Run("load Level0", "frames 1");
		var surface = Find("Surface").GetComponent<MeshRenderer>().sharedMaterial;
		Assert.Equal("surfaceMaterial(Clone)", surface.name);
		Assert.Equal(0.5f, surface.color.a);
		Run("load Level1", "frames 1");
		Assert.Equal("surfaceAlphaMaterial(Clone)", Find("Surface").GetComponent<MeshRenderer>().sharedMaterial.name);
	}

	[Fact]
	public void ColourPartsTrackDragsLogThePointerAndPrintHsv()
	{
		OpenGarage();
		Run("click Body", "touch 120 200", "touch off");
		Assert.False(One<ColorScrollRect>().Dragging);
		// The logged pair is the pointer position followed by a zero Vector3.
		Assert.Contains("(120.0, 200.0) (0.0, 0.0, 0.0)", output.ToString());
		Run("touch 120 200", "drag 130 210");
		Assert.True(One<ColorScrollRect>().Dragging);
		Run("touch off");
		Assert.False(One<ColorScrollRect>().Dragging);
		// The HSV value prints as its three parts in braces, separated by commas.
		Assert.Equal("{1,0.5,0.25}", new HsvColor(1, 0.5, 0.25).ToString());
	}

	[Fact]
	public void JsonReadsWritesThroughMissingKeysAndRoundTrips()
	{
		JSONClass json = GlobalVariables.Load_json_cars_info();
		Assert.Equal(1000, json["1"]["price"].AsFloat);
		// With SimpleJSON, reading through missing keys gives a node that compares equal to null
		// instead of throwing.
		Assert.True(json["9"]["materials"] == null);
		json["1"]["available"].AsBool = true;
		// Writing through the missing keys creates them, so the materials branch of car 1 exists
		// once this line runs.
		json["1"]["materials"]["Body"]["r"].AsFloat = 0.25f;
		JSONClass again = JSONNode.Parse(json.ToString()).AsObject;
		Assert.True(again["1"]["available"].AsBool);
		Assert.Equal(0.25f, again["1"]["materials"]["Body"]["r"].AsFloat);
		// The indented form from ToString("") parses back to the same compact text.
		Assert.Equal(again.ToString(), JSONNode.Parse(json.ToString("")).ToString());
		Assert.Null(again[3]);
		// Remove(2) takes out the third entry, car "2" priced 5000, and returns it. Removing a
		// missing key returns null.
		Assert.Equal("5000", again.Remove(2)["price"].Value);
		Assert.Null(again.Remove("9"));
		var car = again["0"];
		Assert.Same(car, again.Remove(car));
		var bytes = new MemoryStream();
		again.Serialize(new BinaryWriter(bytes));
		Assert.Equal((byte)JSONBinaryTag.Class, bytes.ToArray()[0]);
		// Three cars, minus the one removed by index, none for "9", and one removed by node,
		// leaves a count of 1. It is written as an Int32 right after the Class tag byte.
		Assert.Equal(1, BitConverter.ToInt32(bytes.ToArray(), 1));
	}

	[Fact]
	public void AIPilotNameIsOneOfTheList()
	{
		Menu();
		Assert.Contains(string_values.GetRandomAIPilotName(), string_values.AIPilotNames);
	}
}
