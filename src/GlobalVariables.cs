/*
 * Holds shared game state and sets up each race. Awake publishes this instance and its inspector
 * references as statics and loads money, reached level and car id from PlayerPrefs, so other code
 * can use those statics only after Awake has run. mLoadLevel records the level and loads its track
 * scene. OnLevelWasLoaded then finds the track's LevelSettings, spawns the player's car and one AI
 * car per start point from CarPrefabs, and gathers their progress trackers. ShowRaceResults later
 * turns WinnersList into result rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using SimpleJSON;

/// <summary>
/// The game's shared state. One instance lives on the menu canvas, which is kept across scene
/// loads; it starts each track's race and fills the results.
/// </summary>
public class GlobalVariables : MonoBehaviour {
	public static GlobalVariables globalVariables;
	public static float MyMoney;
	public static GameObject GarageMenu;
	public static GameObject LastPanelEnabled;
	public static GameObject CurrentPanelEnabled;
	public static Camera InterfaceCamera;
	public static int LevelMaxCount;
	public static Text LapCounter;
	public static Text LapTime;
	public static Text DebugText;
	public static int LapCountMax;
	public static int EnemiesCount;
	public static List<GameObject> WinnersList = new List<GameObject>();

	// Inspector fields that Awake copies into the statics above.
	public GameObject garageMenu;
	public Camera interfaceCamera;
	public int levelMaxCount = 3;
	public Text lapCounter;
	public Text lapTime;
	public Text debugText;

	public int PlayerCarId;
	public int ReachedLevel = 1;
	public int CurrentLevel;
	public GameObject[] CarPrefabs;
	public LevelSettings levelSettings;
	public GameObject ButtonRateIt;
	public GameObject Results;
	public GameObject ResultsContent;
	public GameObject ResultsContentElementPrefab;
	public GameObject Accelerator;
	public GameObject Brake;
	public WaypointProgressTracker[] ProgressTrackers = new WaypointProgressTracker[0];

	void Awake(){
		globalVariables = this;
		// Before the first save these give no money, level 1 reached and car 0 chosen.
		MyMoney = PlayerPrefs.GetFloat("MyMoney", 0);
		ReachedLevel = PlayerPrefs.GetInt("ReachedLevel", 1);
		PlayerCarId = PlayerPrefs.GetInt("PlayerCarId", 0);
		GarageMenu = garageMenu;
		InterfaceCamera = interfaceCamera;
		LevelMaxCount = levelMaxCount;
		LapCounter = lapCounter;
		LapTime = lapTime;
		DebugText = debugText;
	}

	/// <summary>
	/// The saved cars data, or the shipped one before the first save.
	/// </summary>
	public static JSONClass Load_json_cars_info(){
		// An empty saved string means nothing has been saved yet, so the cars_info text resource
		// is read instead.
		string text = PlayerPrefs.GetString("cars_info", "");
		if (text == "")
			text = (Resources.Load("cars_info") as TextAsset).text;
		return JSONNode.Parse(text).AsObject;
	}

	public void mLoadLevel(int level){
		CurrentLevel = level;
		// CurrentPanelEnabled must be set before this is called; it is hidden before the track
		// loads.
		CurrentPanelEnabled.SetActive(false);
		Application.LoadLevel("Level" + level);
	}

	void OnLevelWasLoaded(int level){
		LevelSettings[] settings = FindObjectsOfType(typeof(LevelSettings)) as LevelSettings[];
		// Scenes with no LevelSettings, such as the menu, spawn nothing.
		if (settings.Length == 0)
			return;
		levelSettings = settings[0];
		LapCountMax = levelSettings.LapCountMax;
		WinnersList = new List<GameObject>();

		// The player's car starts at the LevelSettings object's position, has its controls wired
		// to the shared pedals and gets its saved colours.
		GameObject player = Instantiate(CarPrefabs[PlayerCarId], levelSettings.transform.position, levelSettings.transform.localRotation) as GameObject;
		VehicleControls controls = player.GetComponent<VehicleControls>();
		controls.m_Accelerator = Accelerator;
		controls.m_Brake = Brake;
		Garage.SetUserColors(PlayerCarId, Load_json_cars_info(), player.GetComponent<CarDesign>());
		List<WaypointProgressTracker> trackers = new List<WaypointProgressTracker>();
		trackers.Add(player.GetComponent<WaypointProgressTracker>());

		foreach (AI_StartPosition start in FindObjectsOfType(typeof(AI_StartPosition)) as AI_StartPosition[]){
			GameObject car = Instantiate(CarPrefabs[start.CarType], start.transform.position, start.transform.localRotation) as GameObject;
			// AI copies lose the player controls and retag their collider AI_Car, which leaves the
			// Player tag to the player's car.
			car.GetComponent<VehicleControls>().enabled = false;
			car.GetComponentInChildren<Collider>().tag = "AI_Car";
			trackers.Add(car.GetComponent<WaypointProgressTracker>());
		}
		ProgressTrackers = trackers.ToArray();
		// The player's tracker comes first and the count includes it, so a track with two AI
		// starts gives 3.
		EnemiesCount = ProgressTrackers.Length;
	}

	/// <summary>
	/// One row per finisher, in finishing order; places past the end of avards win nothing.
	/// </summary>
	public void ShowRaceResults(){
		// Old rows are removed first so that a second race does not add to the first race's list.
		foreach (Transform child in ResultsContent.transform)
			Destroy(child.gameObject);
		for (int i = 0; i < WinnersList.Count; i++){
			GameObject row = Instantiate(ResultsContentElementPrefab) as GameObject;
			row.transform.SetParent(ResultsContent.transform);
			ResultsContentElement element = row.GetComponent<ResultsContentElement>();
			element.CarName.text = string_values.DefaultPlayerName;
			element.CarResult.text = WinnersList[i].GetComponent<VehicleControls>().RaceTime.ToString("0.00");
			// Place i takes avards[i]. On Level1 the first finisher gets $2000, the second $800
			// and the third $0.
			element.Award.text = "$" + (i < levelSettings.avards.Length ? levelSettings.avards[i] : 0);
		}
	}

	public void RequestInterstitial(){
		GetComponent<AdsManager>().RequestInterstitial();
	}
}
