/*
 * On start, copies the bundled testdb asset from Resources to persistent storage if no copy exists
 * there, then opens it with SQLite and logs the name of every row in the cars table, read as
 * Weapon objects. ddClick forwards to GlobalVariables.globalVariables.RequestInterstitial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SQLite;
public class test : MonoBehaviour {

	public void ddClick(){

		GlobalVariables.globalVariables.RequestInterstitial();
	}
	void Start () {

		string destinationPath = Application.persistentDataPath + "/testdb.sqlite";
		if (!File.Exists(destinationPath))
		{
			TextAsset textAsset    =  (TextAsset)Resources.Load("db/testdb");
			File.WriteAllBytes(destinationPath, textAsset.bytes);

		}


		using (var db = new SQLiteConnection(destinationPath, false))
		{
			IEnumerable<Weapon> names = db.Query<Weapon>("SELECT * FROM cars");
			foreach (Weapon w in names)
			{
				Debug.Log (w.name);
				Debug.Log(string.Format("Name: {0};", w.name));
			}
			db.Close();

		}
	
	}

}
