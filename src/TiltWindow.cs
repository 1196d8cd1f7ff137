/*
 * Tilts this object slightly toward the mouse, easing the rotation each frame around the rotation
 * it had at start.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
	public Vector2 range = new Vector2(5f, 3f);
	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;
	
	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}
	
	void Update ()
	{
		var mouse = Input.mousePosition;
		
		var halfWidth	= Screen.width * 0.5f;
		var halfHeight	= Screen.height * 0.5f;
		
		// Mouse offset from screen centre, scaled to -1..1. At the right edge x is 1, giving a yaw
		// of range.x, which is 5 degrees by default.
		var x = Mathf.Clamp((mouse.x - halfWidth )/halfWidth , -1f, 1f);
		var y = Mathf.Clamp((mouse.y - halfHeight)/halfHeight, -1f, 1f);

		// Moves a fraction deltaTime*5 of the remaining way each frame, so the tilt eases in.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
