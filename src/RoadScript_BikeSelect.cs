/*
 * Scrolls road_[0] and road_[1] left along x at speed units per second for the bike selection
 * backdrop. When road_[i] reaches x -50, i advances cyclically and the piece at the new index
 * snaps back to a fixed x. No scrolling happens on that frame.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class RoadScript_BikeSelect : MonoBehaviour
{
	public float speed = 0;
	public GameObject[] road_;
	private float min_point = 0;
	private float max_point = 0;
	public int i = 1;
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if (!(road_[i].transform.position.x <= -50f))
		{
			Vector3 position = road_[0].transform.position;
			position.x -= Time.deltaTime * speed;
			road_[0].transform.position = position;
			Vector3 position2 = road_[1].transform.position;
			position2.x -= Time.deltaTime * speed;
			road_[1].transform.position = position2;
		}
		else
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
			position.x = 352.76934814453127f;
			road_[i].transform.position = position;
		}
	}
}
