/*
 * Sets the camera's aspect ratio to the screen's width-to-height ratio once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapCamera : MonoBehaviour {
    void Start()
    {
        GetComponent<Camera>().aspect = (float)Screen.width / Screen.height;
    }
    void Update()
    {

    }
}
