/*
 * Inspector values for a level: an award array and maximum lap count.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
	public float[] avards;
    public int LapCountMax = 3;
}
