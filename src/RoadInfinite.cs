/*
 * Recycles road segments in front of the camera. Once the camera passes 300 units beyond segment
 * i, i advances cyclically and the segment at the new index moves 2 * inc_ forward along z, which
 * is 3992 with the default.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class RoadInfinite : MonoBehaviour
{
	public GameObject[] road_;
	public Vector3 init_ = Vector3.zero;
	public float next_pos = 0;
	public float inc_ = 1996;
	public GameObject cam_;
	public bool bool_ = false;
	public int i = 1;
	public virtual void Start()
	{
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = -1;
		cam_ = GameObject.FindGameObjectWithTag("MainCamera");
		bool_ = false;
	}
	
	public virtual void Update()
	{
		if (!(cam_.transform.position.z <= road_[i].transform.position.z + 300))
		{
			if (i >= road_.Length - 1)
			{
				i = 0;
			}
			else
			{
				i++;
			}
			Vector3 position = road_[i].transform.position;
			position.z += inc_ * 2;
			road_[i].transform.position = position;
		}
	}
}
