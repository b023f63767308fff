/*
 * Moves a camera each LateUpdate to follow target, easing yaw, height and distance toward goals
 * instead of snapping to them. The yaw goal is the target's yaw plus 180, so the camera settles on
 * the target's front side and looks back at it.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float distance_set;
	public float distanceDamping;
	public float height = 5;
	public float heightDamping = 2;
	public float rotationDamping = 3;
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
		float wantedRotationAngle = 180 + target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = this.gameObject.transform.eulerAngles.y;
		float currentHeight = this.gameObject.transform.position.y;
		// Each lerp closes damping * deltaTime of the remaining gap per frame. With heightDamping
		// 2 at 60 fps, that is about 3.3% per frame.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		// distance eases toward distance_set. If distanceDamping is 0, the factor is 0 and
		// distance stays unchanged.
		distance = Mathf.Lerp(distance, distance_set, distanceDamping * Time.deltaTime);
		this.gameObject.transform.position = target.position;
		// Steps back along the eased yaw from the target's position; the height is then replaced
		// by the eased value.
		this.gameObject.transform.position = this.gameObject.transform.position - currentRotation * Vector3.forward * distance;
		Vector3 position = this.gameObject.transform.position;
		position.y = currentHeight;
		this.gameObject.transform.position = position;
		this.gameObject.transform.LookAt(target);
		Vector3 eulerAngles = this.gameObject.transform.eulerAngles;
		// After LookAt aims straight at the target, the pitch is lowered by 10 degrees, tilting
		// the view upward.
		eulerAngles.x -= 10;
		this.gameObject.transform.eulerAngles = eulerAngles;
	}
}
