// Stand-in for Unity's Standard Assets (UnityStandardAssets.Vehicles.Car.CarController and
// UnityStandardAssets.Utility.WaypointProgressTracker): the members the game's scripts use, with a
// plain drive that moves the car forward by its throttle.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
	public class CarController : MonoBehaviour
	{
		public GameObject[] m_WheelMeshes = new GameObject[4];
		public float m_Topspeed = 200;
		public float m_FullTorqueOverAllWheels = 2500;
		public float SteerInput, AccelInput, BrakeInput, HandbrakeInput;

		public void Move(float steering, float accel, float footbrake, float handbrake)
		{
			SteerInput = Mathf.Clamp(steering, -1, 1);
			AccelInput = Mathf.Clamp(accel, 0, 1);
			BrakeInput = -1 * Mathf.Clamp(footbrake, -1, 0);
			HandbrakeInput = Mathf.Clamp(handbrake, 0, 1);
			transform.position = transform.position + new Vector3(0, 0, AccelInput * m_Topspeed * Time.deltaTime * Time.timeScale);
		}
	}
}

namespace UnityStandardAssets.Utility
{
	public class WaypointProgressTracker : MonoBehaviour
	{
		public float progressDistance;
		Vector3 lastPosition;

		void Start() { lastPosition = transform.position; }

		void Update()
		{
			progressDistance += (transform.position - lastPosition).magnitude;
			lastPosition = transform.position;
		}
	}
}
