using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


/// <summary>
/// Chase camera running in LateUpdate so it uses the target's position after this frame's movement.
/// </summary>
[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = ((float)10);
	public float distance_set;
	public float distanceDamping;
	public float height = ((float)5);
	public float heightDamping = ((float)2);
	public float rotationDamping = ((float)3);
	public virtual void SetTarget(Transform obj)
	{
		target = obj;
	}
	
	public virtual void LateUpdate()
	{
		if (!((bool)target))
		{
			return;
		}
		// The 180 degree offset puts the camera in front of the target, looking back at it.
		float num = (float)(180 + target.eulerAngles.y);
		float num2 = (float)(target.position.y + height);
		float num3 = (float)this.gameObject.transform.eulerAngles.y;
		float num4 = (float)this.gameObject.transform.position.y;
		num3 = (float)Mathf.LerpAngle(num3, num, rotationDamping * Time.deltaTime);
		num4 = (float)Mathf.Lerp(num4, num2, heightDamping * Time.deltaTime);
		Quaternion quaternion = (Quaternion)Quaternion.Euler((float)0, num3, (float)0);
		// distanceDamping has no default; at 0 the distance stays at 10.
		distance = (float)Mathf.Lerp(distance, distance_set, distanceDamping * Time.deltaTime);
		this.gameObject.transform.position = (Vector3)target.position;
		this.gameObject.transform.position = (Vector3)(this.gameObject.transform.position - quaternion * Vector3.forward * distance);
		float num5 = (float)num4;
		Vector3 position = (Vector3)this.gameObject.transform.position;
		float y2;
		float y3;
		position.y = (float)(y3 = (float)(y2 = (float)num5));
		Vector3 vector2;
		this.gameObject.transform.position = (Vector3)(vector2 = (Vector3)position);
		this.gameObject.transform.LookAt(target);
		// Pitch is lowered by 10 degrees after LookAt, raising the view above the target.
		float num6 = (float)this.gameObject.transform.eulerAngles.x - 10;
		Vector3 eulerAngles = (Vector3)this.gameObject.transform.eulerAngles;
		float x;
		float x2;
		eulerAngles.x = (float)(x2 = (float)(x = (float)num6));
		Vector3 vector4;
		this.gameObject.transform.eulerAngles = (Vector3)(vector4 = (Vector3)eulerAngles);
	}
}
