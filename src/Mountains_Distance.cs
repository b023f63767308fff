using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class Mountains_Distance : MonoBehaviour
{
	public GameObject player;
	public float distance = ((float)0);
	public GameControl gameControl;
	public virtual void Start()
	{
		// Bike_Num, default 0, must be a valid index into bikes_.
		player = gameControl.bikes_[PlayerPrefs.GetInt("Bike_Num", 0)];
	}
	
	public virtual void Update()
	{
		// Keeps this object a fixed distance along z from the bike; x and y stay put.
		float num = (float)(player.transform.position.z + distance);
		Vector3 position = (Vector3)this.gameObject.transform.position;
		float z;
		position.z = (float)(z = (float)num);
		Vector3 vector;
		this.gameObject.transform.position = (Vector3)(vector = (Vector3)position);
	}
}
