/*
 * Follows the selected bike with the same easing camera logic as SmoothFollow. Start takes the
 * target from game_control.bikes_ using the saved Bike_Num (default 0). The yaw goal is the
 * target's own yaw, so the camera settles behind the bike rather than in front of it.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow_Cam2 : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float distance_set = 0;
	public float distanceDamping = 0;
	public float height = 5;
	public float heightDamping = 2;
	public float rotationDamping = 3;
	public GameControl game_control;
	public virtual void Start()
	{
		target = game_control.bikes_[PlayerPrefs.GetInt("Bike_Num", 0)].transform;
	}
	
	public virtual void SetTarget(Transform obj)
	{
		target = obj;
	}
	
	public virtual void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = this.gameObject.transform.eulerAngles.y;
		float currentHeight = this.gameObject.transform.position.y;
		// Yaw uses LerpAngle so that it wraps correctly, for example from 350 to 10 through 0.
		// Height and distance use plain Lerp with factor damping * deltaTime, which is about 0.05
		// per frame for rotationDamping 3 at 60 fps.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		// With distance_set and distanceDamping both defaulting to 0, distance stays at its
		// current value until they are set.
		distance = Mathf.Lerp(distance, distance_set, distanceDamping * Time.deltaTime);
		this.gameObject.transform.position = target.position;
		// Places the camera distance units behind the target along the eased yaw; the y value is
		// then replaced by the eased height.
		this.gameObject.transform.position = this.gameObject.transform.position - currentRotation * Vector3.forward * distance;
		Vector3 position = this.gameObject.transform.position;
		position.y = currentHeight;
		this.gameObject.transform.position = position;
		this.gameObject.transform.LookAt(target);
		Vector3 eulerAngles = this.gameObject.transform.eulerAngles;
		// Tilts the view 10 degrees upward after aiming at the target.
		eulerAngles.x -= 10;
		this.gameObject.transform.eulerAngles = eulerAngles;
	}
}
