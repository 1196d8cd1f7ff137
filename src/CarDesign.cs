/*
 * On Awake, collects the car body materials whose names split into exactly three dash-separated
 * parts, sorts them by name ignoring case, then renames each to its trimmed middle part; it also
 * picks the tire and felloe materials from each wheel mesh of the CarController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class CarDesign : MonoBehaviour
{
    public GameObject CarModel;
    public GameObject[] WheelModels;
    public List<Material> CarMaterials;
    private CarController carController;
	public Material[] Tire=new Material[4],Felloe=new Material[4];
	void Awake(){
		carController = GetComponent<CarController> ();
		WheelModels = carController.m_WheelMeshes;
		CarMaterials= new List<Material>();
		foreach(Material carMaterial in CarModel.GetComponent<Renderer>().materials)
		{
			var nameParts=carMaterial.name.Split('-');

			if (nameParts.Length==3){
				CarMaterials.Add(carMaterial);
			}
		}
		// Sorting comes before renaming, so the order follows the full names; for example,
		// "1-Body-x" sorts before "2-Paint-x".
		CarMaterials.Sort(new MaterialNameComparer()); 
		foreach (var carMaterial in CarMaterials) {
			var nameParts=carMaterial.name.Split('-');
			carMaterial.name=nameParts[1].Trim();
		}

		int index = 0;
		foreach (var item in WheelModels) {
			foreach(Material element in item.GetComponent<Renderer>().materials)
			{

				if (element.name == "Tire (Instance)") {
					// Tire and Felloe hold four entries each, so more than four wheel meshes would
					// push index out of range.
					Tire [index] = element;
				}
				if (element.name == "Felloe (Instance)") {
					Felloe [index] = element;
				}
			} 
			index++;
		}
	}
	void Update(){
		
	}
	public class MaterialNameComparer : IComparer<Material>
	{ 
		public int Compare(Material x, Material y) 
		{ 
			return string.Compare(x.name, y.name, true); 
		} 
	} 
}
