// Stand-in for the road tool's marker component: only the object settings that SurfaceScript reads.
using UnityEngine;

public class MarkerScript : MonoBehaviour
{
	public ObjectSettings objectScript = new ObjectSettings();

	public class ObjectSettings
	{
		public int materialType;
		public float surfaceOpacity = 1;
	}
}
