/*
 * An empty component; Scenes puts one on the colour box's dragger.
 */
using UnityEngine;

public class HSVDragger : MonoBehaviour {
}
