/*
 * Holds a public integer CarType for each start position object.
 */
using UnityEngine;

public class AI_StartPosition : MonoBehaviour {

	public int CarType;
}
