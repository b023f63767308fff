/*
 * Each frame, moves this object to the chosen bike's z plus distance, leaving x and y untouched;
 * Start picks that bike by saved Bike_Num (default 0).
 */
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
	public float distance = 0;
	public GameControl gameControl;
	public virtual void Start()
	{
		player = gameControl.bikes_[PlayerPrefs.GetInt("Bike_Num", 0)];
	}
	
	public virtual void Update()
	{
		Vector3 position = this.gameObject.transform.position;
		position.z = player.transform.position.z + distance;
		this.gameObject.transform.position = position;
	}
}
