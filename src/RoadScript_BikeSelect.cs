using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class RoadScript_BikeSelect : MonoBehaviour
{
	public float speed = ((float)0);
	public GameObject[] road_;
	private float min_point = ((float)0);
	private float max_point = ((float)0);
	public int i = 1;
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// While piece i is right of x -50, road_[0] and road_[1] scroll left at speed units per
		// second, so the array needs at least two pieces.
		if (!(road_[i].transform.position.x <= -50f))
		{
			float num = (float)(road_[0].transform.position.x - (float)(Time.deltaTime * (float)speed));
			Vector3 position = (Vector3)road_[0].transform.position;
			float x;
			position.x = (float)(x = (float)num);
			Vector3 vector;
			road_[0].transform.position = (Vector3)(vector = (Vector3)position);
			float num2 = (float)(road_[1].transform.position.x - (float)(Time.deltaTime * (float)speed));
			Vector3 position2 = (Vector3)road_[1].transform.position;
			float x2;
			position2.x = (float)(x2 = (float)num2);
			Vector3 vector2;
			road_[1].transform.position = (Vector3)(vector2 = (Vector3)position2);
		}
		else
		{
			// Once piece i passes -50, the next piece in turn is reset to x 352.77, recycling the
			// strip.
			if (i >= road_.Length - 1)
			{
				i = 0;
			}
			else
			{
				i++;
			}
			float num = (float)352.76934814453127f;
			Vector3 position = (Vector3)road_[i].transform.position;
			float x;
			position.x = (float)(x = (float)num);
			Vector3 vector;
			road_[i].transform.position = (Vector3)(vector = (Vector3)position);
		}
	}
}
