/*
 * Spins the wheel mesh about local Z each frame: rpm/60 revolutions per second, times -360
 * degrees.
 */
using UnityEngine;

public class wheelspin : MonoBehaviour 
{
	public Transform wheelTransform;
	public WheelCollider wheelCollider;
	
	void Start (){  
		wheelCollider = (WheelCollider)gameObject.GetComponent(typeof(WheelCollider));	 
	}
	
	void Update (){   		
		wheelTransform.Rotate(0, 0, (wheelCollider.rpm / 60) * -360 * Time.deltaTime);
	}
}
