using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


/// <summary>
/// Same as SmoothFollow but without the 180 degree offset, so the camera sits behind the target;
/// the target is the selected bike.
/// </summary>
[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow_Cam2 : MonoBehaviour
{
	public Transform target;
	public float distance = ((float)10);
	public float distance_set = ((float)0);
	public float distanceDamping = ((float)0);
	public float height = ((float)5);
	public float heightDamping = ((float)2);
	public float rotationDamping = ((float)3);
	public GameControl game_control;
	public virtual void Start()
	{
		// Bike_Num must index bikes_; SetTarget can replace the target later.
		target = game_control.bikes_[PlayerPrefs.GetInt("Bike_Num", 0)].transform;
	}
	
	public virtual void SetTarget(Transform obj)
	{
		target = obj;
	}
	
	public virtual void LateUpdate()
	{
		// Returns until a target is set, and again once it is destroyed.
		if (!((bool)target))
		{
			return;
		}
		float y = (float)target.eulerAngles.y;
		float num = (float)(target.position.y + height);
		float num2 = (float)this.gameObject.transform.eulerAngles.y;
		float num3 = (float)this.gameObject.transform.position.y;
		// Damping times deltaTime gives frame-rate dependent easing; for example, 3 * 0.016 closes
		// about 5% of the gap per frame.
		num2 = (float)Mathf.LerpAngle(num2, y, (float)(rotationDamping * Time.deltaTime));
		num3 = (float)Mathf.Lerp(num3, num, (float)(heightDamping * Time.deltaTime));
		Quaternion quaternion = (Quaternion)Quaternion.Euler((float)0, num2, (float)0);
		// With distanceDamping at its default 0 the distance stays at 10.
		distance = (float)Mathf.Lerp(distance, distance_set, (float)(distanceDamping * (float)Time.deltaTime));
		this.gameObject.transform.position = (Vector3)target.position;
		this.gameObject.transform.position = (Vector3)(this.gameObject.transform.position - quaternion * Vector3.forward * distance);
		float num4 = (float)num3;
		Vector3 position = (Vector3)this.gameObject.transform.position;
		float y2;
		float y3;
		position.y = (float)(y3 = (float)(y2 = (float)num4));
		Vector3 vector2;
		this.gameObject.transform.position = (Vector3)(vector2 = (Vector3)position);
		this.gameObject.transform.LookAt(target);
		float num5 = (float)this.gameObject.transform.eulerAngles.x - 10;
		Vector3 eulerAngles = (Vector3)this.gameObject.transform.eulerAngles;
		float x;
		float x2;
		eulerAngles.x = (float)(x2 = (float)(x = (float)num5));
		Vector3 vector4;
		this.gameObject.transform.eulerAngles = (Vector3)(vector4 = (Vector3)eulerAngles);
	}
}
