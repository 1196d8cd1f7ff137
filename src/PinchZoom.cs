/*
 * Declares a component whose only member is the shared static DontTouchTime.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour {
	public static float DontTouchTime;
}
