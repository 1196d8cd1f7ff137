/*
 * Pins this object to a fixed fraction of the screen. When the screen size changes, the point is
 * converted to world space through the interface camera.
 */
using UnityEngine;
using System.Collections;

public class InterfaceObject : MonoBehaviour
{
	/// <summary>
	/// These are fractions of screen width and height. For example, right 0.9 on a 1000-pixel-wide
	/// screen gives x = 900 pixels.
	/// </summary>
	public float right;
	public float top;
	
	int ScreenWidth;
	int ScreenHeight;
	
	void Start ()
	{
	}

	IEnumerator UpdatePosition()
	{
		// Waits for the next fixed update before reading the screen size and converting.
		yield return new WaitForFixedUpdate();
		Vector3 unscaledPoint		= new Vector3 (Screen.width*right, Screen.height*top, 0);
		Vector3 globalWorldPoint	= GlobalVariables.InterfaceCamera.ScreenToWorldPoint (unscaledPoint);
		// Only x and y are replaced, so z keeps the object's current depth.
		Vector3 tempPos				= transform.position;
		tempPos.x					= globalWorldPoint.x;
		tempPos.y					= globalWorldPoint.y;
		transform.position			= tempPos;
	}

	void Update ()
	{
		// The size fields start at zero, so the first Update sees a change and places the object.
		if (ScreenWidth	!= Screen.width	 |
		    ScreenHeight 	!= Screen.height )
		{
			Debug.Log("InterfaceObject:preUpdatePosition");
			StartCoroutine(UpdatePosition());
			ScreenWidth		= Screen.width	;
			ScreenHeight	= Screen.height	;
		}
	}
}
