/*
 * At start, gives the surface its own copy of one of two Resources materials, chosen by whether
 * the parent marker's materialType is 0, with alpha set from surfaceOpacity.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Material targetMaterial;
		if(transform.parent.GetComponent<MarkerScript>().objectScript.materialType == 0){
			// Instantiating the loaded material keeps the alpha change off the shared asset.
			targetMaterial = Instantiate(Resources.Load("surfaceMaterial", typeof(Material))) as Material;
		}else{
			targetMaterial = Instantiate(Resources.Load("surfaceAlphaMaterial", typeof(Material))) as Material;
		}
		Color tempColor = targetMaterial.color;
		tempColor.a = transform.parent.GetComponent<MarkerScript>().objectScript.surfaceOpacity;
		targetMaterial.color = tempColor;
		gameObject.GetComponent<MeshRenderer>().sharedMaterial = targetMaterial;
	}
}
