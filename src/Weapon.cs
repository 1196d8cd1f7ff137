/*
 * SQLite row model with an auto-incremented primary key and a name.
 */
using UnityEngine;
using SQLite;

public class Weapon 
{


	public Weapon() {}

	[AutoIncrement,PrimaryKey]
	public int _id { get; set;}

	public string name { get; set;}

}
