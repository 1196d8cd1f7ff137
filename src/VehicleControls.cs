/*
 * Drives the player's car from device tilt and on-screen pedal touches, and keeps the lap,
 * race-time and position displays current. Update reads input and feeds CarController.Move each
 * frame; once the race is done it switches to a fixed slow input. Each LastCheked call counts one
 * finished lap. On the final lap it pays a prize by finishing place, saves money and progress to
 * PlayerPrefs, adds the car to the winners list and shows the results. FixedUpdate ranks the car
 * by counting the progress trackers ahead of it.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;

public class VehicleControls : MonoBehaviour
{
	public GameObject m_Accelerator;
	public GameObject m_Brake;
	public GameObject m_Left;
	public GameObject m_Right;

	public	int LapCount;
	public	float LapTime;
	public	float BestLapTime;
	public	float LapStartTime;
	public	float RaceTime;
	public	float StartRaceTime;

	CarController Car;
	public WaypointProgressTracker waypointProgressTracker;

	public float AxisHorizontal;
	public float AxisVertical;
	public bool RaceDone=false;

	/// <summary>
	/// Ignored while the component is disabled. Each call closes a lap: its time runs from the
	/// previous call, or from Start, and the lap start is then reset to now.
	/// </summary>
	public void LastCheked()
	{
		if (!enabled)
			return;
		Debug.Log ("VehicleControls:LastCheked");

		LapTime	= Time.time - LapStartTime;
		LapCount++;
		GlobalVariables.LapCounter.text	= string_values.lap + " " + LapCount + "/" + GlobalVariables.LapCountMax;
		LapStartTime = Time.time;

		if (LapTime < BestLapTime) 
			BestLapTime = LapTime;
		
		// Uses ==, so the finish branch runs only on the call that reaches LapCountMax exactly.
		// Later calls keep counting laps without paying again.
		if (LapCount == GlobalVariables.LapCountMax) 
		{
			RaceDone=true;
			GlobalVariables.DebugText.text+="\nприехали\n";
			RaceTime = Time.time - StartRaceTime;

			float AvardMoney = 0;
			// The prize is indexed by how many cars have already finished, so first place reads
			// avards[0]. If the index or any reference on the way fails, the exception is caught
			// and the prize is zero.
			try{
				AvardMoney = GlobalVariables.globalVariables.levelSettings.avards [GlobalVariables.WinnersList.Count];
			}
			catch(System.Exception) {
				AvardMoney = 0;
			}

			GlobalVariables.MyMoney += AvardMoney;
			PlayerPrefs.SetFloat ("MyMoney", GlobalVariables.MyMoney);

			// An empty winners list means this car finished first, which counts as a win.
			if (GlobalVariables.WinnersList.Count == 0) {
				Debug.Log ("Win. CurrentLevel=" + GlobalVariables.globalVariables.CurrentLevel + " ReachedLevel=" + GlobalVariables.globalVariables.ReachedLevel);
				GlobalVariables.globalVariables.ButtonRateIt.SetActive (true);
				// Progress unlocks only when the won level is the latest reached one. For example,
				// ReachedLevel 3 with CurrentLevel 2 raises it to 4, while replaying level 0
				// changes nothing.
				if (GlobalVariables.globalVariables.CurrentLevel == GlobalVariables.globalVariables.ReachedLevel - 1) {
					GlobalVariables.globalVariables.ReachedLevel++;
					PlayerPrefs.SetInt ("ReachedLevel", GlobalVariables.globalVariables.ReachedLevel);
				}
			} 
			// Added after the prize lookup, so the index above counts only the cars ahead of this
			// one.
			GlobalVariables.WinnersList.Add (this.gameObject);
			GlobalVariables.globalVariables.Results.SetActive(true);
			GlobalVariables.globalVariables.ShowRaceResults ();
		}
	}

	void Start ()
	{
		Car						= GetComponent<CarController>();
		waypointProgressTracker	= GetComponent <WaypointProgressTracker>();

		GlobalVariables.globalVariables.Results.SetActive(false);

		GlobalVariables.LapCounter.text= string_values.lap + " " + LapCount + "/" + GlobalVariables.LapCountMax;

		StartRaceTime = LapStartTime = Time.time;
		// Large start value, so the first completed lap always becomes the best lap.
		BestLapTime=1000000;
	}

	void Update ()
	{
		AxisHorizontal = Input.acceleration.x;	// -1..1
		// Throttle eases back toward zero by 0.05 per frame. One touch on a pedal then moves it
		// 0.2 toward ±1, so the net gain is 0.15 per frame.
		AxisVertical = Mathf.MoveTowards (AxisVertical, 0, 0.05f);

		// Ended and cancelled touches are skipped. Each other touch is ray cast from the interface
		// camera for up to 100 units, and every hit is checked against the pedal objects.
		foreach (Touch touch in Input.touches) {
			if (     touch.phase != TouchPhase.Ended
			         && touch.phase != TouchPhase.Canceled)
			{
				Ray ray = GlobalVariables.InterfaceCamera.ScreenPointToRay (touch.position);
				RaycastHit[] rayHits = Physics.RaycastAll (ray.origin, ray.direction, 100.0f);
				foreach	(RaycastHit rayHit in rayHits)
				{
					if (rayHit.collider.gameObject == m_Accelerator)
						AxisVertical = Mathf.MoveTowards (AxisVertical, 1, 0.2f);
					if (rayHit.collider.gameObject == m_Brake)	
						AxisVertical = Mathf.MoveTowards (AxisVertical, -1, 0.2f);
				}
			}
		}
		// After the finish, the car keeps rolling with steering 0.2, no accel, and footbrake and
		// handbrake of 0.2.
		if (RaceDone) {
			Car.Move (0.2f, 0, 0.2f, 0.2f);
		} else {
			// The same axis goes to both accel and footbrake. CarController uses the positive part
			// to accelerate and the negative part to brake or reverse.
			Car.Move (AxisHorizontal, AxisVertical, AxisVertical, 0f);
		}
	}



	void FixedUpdate ()
	{
		// Position is the number of trackers further along than this car. With two ahead, i is 2
		// and the label reads pos 3. Null trackers are skipped.
		float ProgressDistance = waypointProgressTracker.progressDistance;
		int i = 0;
		foreach (WaypointProgressTracker tracker in GlobalVariables.globalVariables.ProgressTrackers)
			if (tracker != null)
			if (ProgressDistance < tracker.progressDistance)
				i++;

		// The position is written into the LapTime text, out of EnemiesCount.
		GlobalVariables.LapTime.text= "pos "+(i+1) + "/" + GlobalVariables.EnemiesCount;
	}
}
